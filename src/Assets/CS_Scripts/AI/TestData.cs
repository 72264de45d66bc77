using UnityEngine;

public class TestData : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// Prints a unit vector whose components are each about 0.577, which is 1/√3.
		print( Vector3.one.normalized );
	}
	
	// Update is called once per frame
	void Update () 
	{
		test1 ();

		test2 ();
	}

	void test1()
	{
		string key = null;
		
		for( int i = 0; i < 10000; i++ )
		{
		}
	}

	void test2()
	{
		string key = null;
		
		for( int i = 0; i < 10000; i++ )
		{
			key = string.Empty + i.ToString();
		}
	}
}
