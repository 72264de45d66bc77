/*
 * Holds two adjustable integers, armor and damage, on a component.
 */
using UnityEngine;

public class MyPlayer : MonoBehaviour 
{
	public int armor = 75;

	public int damage = 26;
}
