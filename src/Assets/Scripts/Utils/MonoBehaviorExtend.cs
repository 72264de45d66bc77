/*
 * Extension that returns the T on the same object, adding a new one only when none exists.
 */
using UnityEngine;

//--------扩展类，并不是必须继承才能使用的
public static class MonoBehaviourExtend
{
	public static T GetOrAddComponent<T>(this Component child) where T : Component 
	{
		T result = child.GetComponent<T>();
		if(result == null)
		{
			result = child.gameObject.AddComponent<T>();
		}
		return result;
	}
	
	
}
