/*
 * Declares a single-value UI change enum and three callback delegate types.
 */
using UnityEngine;

public enum UIChangeType {
	Uniform
}


public delegate void Delegate_ButtonClick();
public delegate void Void_Int_Delegate(int num);
public delegate void OnPurcasePackageSuccess(string skuId);
