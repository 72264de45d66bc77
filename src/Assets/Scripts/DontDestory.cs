using UnityEngine;

public class DontDestory : MonoBehaviour {

	static DontDestory i;

	void Awake() {
		if (i == null) {
			i = this;
			DontDestroyOnLoad (gameObject);
		}
		else
			Destroy (gameObject);
	}
}
