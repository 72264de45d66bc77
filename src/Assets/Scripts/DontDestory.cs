/*
 * Keeps the first object carrying this component alive across scene loads and destroys the whole
 * GameObject of any later duplicate.
 */
using UnityEngine;

public class DontDestory : MonoBehaviour {

	static DontDestory instance;

	void Awake() {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
		else
			Destroy (gameObject);
	}
}
