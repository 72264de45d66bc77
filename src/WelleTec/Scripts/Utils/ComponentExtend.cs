/*
 * Extensions: a parent-chain component search that starts at the component's own transform,
 * GetComponent wrappers that return null for a null object, and a setter for a GUITexture's alpha.
 */
using UnityEngine;

public static class ComponentExtend
{
	public static Component GetComponentInParent(this Component component, System.Type type)
	{
		Transform parent = component.transform;
		// Walks up to the root, checking this object first, and returns null if no object on the
		// chain has the type.
		while (parent != null)
		{
			if (parent.GetComponent(type) != null)
			{
				return parent.GetComponent(type);
			}
			parent = parent.parent;
		}

		return null;
	}

	public static T GetComponentInParent<T>(this Component component) where T : Component
	{
		// Casting null gives null, so no match returns null.
		return (T)component.GetComponentInParent(typeof(T));
	}
	
	
	public static Component SafeGetComponent(this GameObject gameObject, System.Type type)
	{
		// Unity's overloaded equality also treats destroyed objects as null here.
		if(gameObject == null)
			return null;
		
		return gameObject.GetComponent(type);
	}

	public static T SafeGetComponent<T>(this GameObject gameObject) where T : Component
	{
		return (T)gameObject.SafeGetComponent(typeof(T));
	}
	
	public static Component SafeGetComponent(this Component component, System.Type type)
	{
		if(component == null)
			return null;
		
		return component.GetComponent(type);
	}
	
	public static T SafeGetComponent<T>(this Component component) where T : Component
	{
		return (T)component.SafeGetComponent(typeof(T));
	}
	
	
	public static void SetTextureColorA(this GUITexture gui, float a)
	{
		// Color is a struct copy, so it is edited and then assigned back.
		Color c = gui.color;
		c.a = a;
		gui.color = c;
	}
}
