/*
 * Cycles the squad order on a command button through 1, 2, 3 and back to 1 (attack, cover me,
 * follow me), shows the matching icon and plays its voice line. It then pushes the new value to
 * every object tagged "ally" except the player. PlayerCtrl also reads attackType when summoning,
 * so new monsters start with the current order.
 */
using UnityEngine;
using System.Collections;

public class PlayerMonsterAttackType : MonoBehaviour {

	public int attackType = 1;
	public Transform attack;
	public Transform coverme;
	public Transform followme;

	private StageGameManager sgm;
	
	public AudioClip attackAudio;
	public AudioClip covermeAudio;
	public AudioClip followAudio;
	
	void Start () {
		sgm = GameObject.FindGameObjectWithTag("SGM").GetComponent<StageGameManager>();
	}
	
	public void clickAttackType () {
		// 커멘드 버튼 이미지가 바뀌면서.. 레이 오버랩 때문에 숨겨야함.
		if( attackType == 1 ) {
			attackType = 2;
		} else if( attackType == 2 ) {
			attackType = 3;
		} else if( attackType == 3 ) {
			attackType = 1;
		}
		// A value outside 1–3 is neither advanced nor applied.
		if( attackType == 1 ) {
			attack.gameObject.SetActive(true);
			coverme.gameObject.SetActive(false);
			followme.gameObject.SetActive(false);
			
			sgm.makeVoice(attackAudio, 0.5f, 1.0f);
			StartCoroutine(changeAttackType());
		} else if( attackType == 2 ) {
			attack.gameObject.SetActive(false);
			coverme.gameObject.SetActive(true);
			followme.gameObject.SetActive(false);
			
			sgm.makeVoice(covermeAudio, 0.5f, 1.0f);
			StartCoroutine(changeAttackType());
		} else if( attackType == 3 ) {
			attack.gameObject.SetActive(false);
			coverme.gameObject.SetActive(false);
			followme.gameObject.SetActive(true);
			
			sgm.makeVoice(followAudio, 0.5f, 1.0f);
			StartCoroutine(changeAttackType());
		}
	}
	
	IEnumerator changeAttackType() {
		// The player carries the name "Player", set in PlayerCtrl.Awake, and is skipped; every
		// other ally must have a MonsterAI component.
		GameObject [] allies = GameObject.FindGameObjectsWithTag("ally");
		for (int i = 0; i < allies.Length; i++) {
			if ("Player".Equals(allies[i].name)) {
				continue;
			}
			allies[i].GetComponent<MonsterAI>().attackType = attackType;
		}
		yield return null;
	}
}
