/*
 * When the collider is clicked, waits 0.4 seconds, then spawns effectToPlay at effectPos, tilted
 * by effectAngle around the x axis.
 */
using UnityEngine;
using System.Collections;

public class Button : MonoBehaviour {
	public Transform effectToPlay;
	public Vector3 effectPos;
	public float effectAngle;

	private void OnMouseDown(){
		StartCoroutine (PlayEffect ());
	}

	IEnumerator PlayEffect(){
		yield return new WaitForSeconds (0.4f);
		Instantiate (effectToPlay, effectPos, Quaternion.Euler (effectAngle, 0, 0));
	}
}
