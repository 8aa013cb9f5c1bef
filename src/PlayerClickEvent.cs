/*
 * Forwards a UI click to the object named "Player" by sending methodName with the parameterValues
 * array, and ignores a missing receiver.
 */
using UnityEngine;

public class PlayerClickEvent : MonoBehaviour {
	public string methodName;
	public Object[] parameterValues;
	GameObject targetGm;
	void Start () {
		targetGm = GameObject.Find("Player");
	}
	
	void OnClick() {
		targetGm.SendMessage(methodName, parameterValues, SendMessageOptions.DontRequireReceiver);
	}
}
