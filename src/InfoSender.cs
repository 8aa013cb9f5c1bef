/*
 * Reports hp from the attached MonsterAI, or from PlayerCtrl when there is no MonsterAI.
 */
using UnityEngine;

public class InfoSender : MonoBehaviour {
	public int getHP(){
		if (gameObject.GetComponent<MonsterAI> () != null) {
			return gameObject.GetComponent<MonsterAI> ().hp;
		}
		return gameObject.GetComponent<PlayerCtrl> ().hp;
	}



}
