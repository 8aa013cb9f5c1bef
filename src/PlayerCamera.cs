/*
 * Follows the transform PlayerCtrl assigns, easing each LateUpdate toward an offset behind and
 * above it: 10 back and 2.5 up when close, 25 back and 15.5 up when far. toggleCloseCam flips
 * between them.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour {

	public Transform camPosTm;
	Transform tm;

	public bool closeCamerPos = true;

	void Start () {
		tm = gameObject.transform;
	}
	
	void LateUpdate() {
		if( camPosTm == null ) {
			return;
		}
		Vector3 move;
		if( closeCamerPos ) {
			move = camPosTm.position - Vector3.forward*10 + Vector3.up * 2.5f;
		} else {
			move = camPosTm.position - Vector3.forward*25 + Vector3.up * 15.5f;
		}
		tm.position = Vector3.Slerp(tm.position, move, Time.deltaTime*5);
	}

	public void toggleCloseCam() {
		closeCamerPos = closeCamerPos==true ? false:true;
	}
}
