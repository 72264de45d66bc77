using UnityEngine;

//单态类父类，通过Singleton<脚本名>.Instance获取唯一实例，场景中没有时自动创建
public class Singleton<T>:MonoBehaviour  where T :  MonoBehaviour 
{
	private static T _instance;
	private static object _lock = new object();
	
	public static T Instance
	{
		get
		{
			// Lock the access to the singleton instance
			lock (_lock) 
			{
				// Only the first access searches the scene; later calls return the cached
				// instance.
				if (_instance == null) 
				{
					// Find the instance in the scene
					_instance = (T) FindObjectOfType(typeof(T));
					// If there is more than 1 instance available within the scene, log an error
					if (FindObjectsOfType(typeof(T)).Length > 1)
					{
						Debug.LogError("[Singleton] Something went really wrong  - there should never be more than 1 singleton!" +
							" Reopening the scene might fix it.");
						// When duplicates exist, the first one found is cached and returned, and
						// no new object is made.
						return _instance;
					}
					// If there is still no instance, create a new one
					
					if (_instance == null)
					{
						// When nothing is in the scene, a new GameObject carrying T is created and
						// cached.
						GameObject singleton = new GameObject(); // Create a new gameobject
						_instance = singleton.AddComponent<T>(); // Add the singleton script as a component to the gameobject
						singleton.name = "(singleton) " + typeof(T).ToString();// Optionally rename the gameObject within the scene hirechy
					}
				}
				return _instance;
			}  
			
		}
	}

}
