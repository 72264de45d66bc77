/*
 * Instantiates uiPrefab as a child of this object when it wakes.
 */
using UnityEngine;

public class PrefabLoader : MonoBehaviour
{
    public GameObject uiPrefab;
    void Awake()
    {
        NGUITools.AddChild(this.gameObject, uiPrefab);
    }

	void Update () {
		
	}
}
