/*
 * Selects one of two camera shake strengths, Strong or Weak.
 */
using UnityEngine;

public enum CamShakeIntensity
{
	Strong,
	Weak
}
