/*
 * A trigger hitbox that sends "hit" with {damage, damageType} to each opposing object it touches,
 * once per object. enermyFlag picks the target tag: "ally" when set, "enermy" otherwise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HitColloderEvent : MonoBehaviour {
	public string hitTargetName;
	public int damage;
	public int damageType;

	public bool enermyFlag;

	public List<int> hitGms = new List<int>();

	/// <summary>
	/// Returns false only for an id not seen before, and records that id. Once 10 ids are stored,
	/// every new object counts as already hit, so one hitbox damages at most 10 objects.
	/// </summary>
	bool checkHitGm(int gmid){
		for (int i = 0; i < hitGms.Count; ++i) {
			if (hitGms [i] == gmid) {
				return true;
			}
		}

		if (hitGms.Count < 10) {
			hitGms.Add (gmid);
			return false;
		}

		return true;
	}


	void OnTriggerEnter (Collider col) {
		if (enermyFlag) {
			if (col.tag == "ally" && !checkHitGm(col.gameObject.GetInstanceID())) {
				StartCoroutine (hitControl (col.gameObject));
			}
		} else {
			if (col.tag == "enermy" && !checkHitGm(col.gameObject.GetInstanceID())) {
				StartCoroutine (hitControl (col.gameObject));
			}
		}
	}


	IEnumerator hitControl(GameObject gm){
		int[] opts = new int[2];
		opts [0] = damage;
		opts [1] = damageType;

		gm.SendMessage ("hit", opts, SendMessageOptions.DontRequireReceiver);

		yield return null;
	}
}
