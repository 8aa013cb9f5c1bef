/*
 * Keeps a single instance across scene loads; any extra instance destroys its own GameObject on
 * Start.
 */
using UnityEngine;

public class DonotDestoyObject : MonoBehaviour {

	private void Start(){
		if (FindObjectsOfType (typeof(DonotDestoyObject)).Length > 1) {
			Destroy (this.gameObject);
			return;
		}
		DontDestroyOnLoad (this);
	}
}
