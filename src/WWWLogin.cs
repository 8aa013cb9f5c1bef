/*
 * Fetches the shared WWWHelper on Start, then runs loadDefault.
 */
using UnityEngine;

public class WWWLogin : MonoBehaviour {
	private WWWHelper wHelper;

	void Start() {
		wHelper = WWWHelper.Instance;
		loadDefault();
	}

	private void loadDefault() {
	}
}
