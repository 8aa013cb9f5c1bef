/*
 * Spawns the effects and hit objects for a monster's attacks, copying side, target and damage from
 * the MonsterAI on the same object onto each spawned ArrowEvent, FireBallEvent or
 * HitColloderEvent. TriggerFireBall1, the G magic2 shot and magic3 type 1 deal att and call
 * setFirstAttack. TriggerFireBall2, the S magic2 shot and magic3 type 2 deal double att and call
 * resetFirstAttack. That feeds the counter MonsterAI uses to choose attack2. The sword handlers
 * switch the collider cc and the SwordEvent flag around a swing.
 */
using UnityEngine;

public class MonsterAnimatorEvent : MonoBehaviour {
	private Transform tm;
	private MonsterAI ma;
	public GameObject bow;
	public CapsuleCollider cc;	
	public Transform firePos;
	
	public GameObject slashSfx1;
	public GameObject slashSfx2;
	
	public GameObject arrowSfx1;
	
	public GameObject fireballSfx1;
	public GameObject fireballSfx2;
	
	public GameObject fireballExplodeSfx1;
	public GameObject fireballExplodeSfx2;
	
	//magicans
	public GameObject groundFx_L;
	public GameObject groundFx_M;
	
	public GameObject sphearCollider_S;
	public GameObject sphearCollider_M;
	public GameObject sphearCollider_L;
	
	public GameObject magic2Sfx1;
	public GameObject magic2Sfx2;
	
	public GameObject magic3Sfx1;
	public GameObject magic3Sfx2;
	
	public SwordEvent sws;

	public AudioClip attack1Audio;
	public AudioClip attack2Audio;
	
	/// <summary>
	/// Caches the transform and MonsterAI used by the handlers and starts with cc off, so the
	/// weapon collider only hits between swordOn and swordOff.
	/// </summary>
	void OnEnable() {
		tm = transform;
		ma = gameObject.GetComponent<MonsterAI>();
		
		if (cc != null)
			cc.enabled = false;
	}
	
	//슬레쉬 공격
	//typeDir 1 == taget foward
	//typeDir 2 == taget right
	void OnSlash1(int typeDir) {
		
		Quaternion temp = Quaternion.identity;
		Vector3 pos = Vector3.zero;
		
		// Only typeDir 1 and 2 set a pose; any other value spawns the effect at the world origin
		// with no rotation.
		if ( typeDir == 1 ) {
			temp = Quaternion.Euler(new Vector3(0f, -90f, -180f));
			pos = tm.position + new Vector3(0f, 3f, 0f);
		} else if ( typeDir == 2 ) {
			temp = Quaternion.Euler(new Vector3(0f, 120f, 0f));
			pos = tm.position + new Vector3(0f, 3f, 0f);
		}
		
		Instantiate(slashSfx1, pos, temp);
	}
	void OnSlash2(int typeDir) {		
		Quaternion temp = Quaternion.identity;
		Vector3 pos = Vector3.zero;
		
		if ( typeDir == 1 ) {
			// Places the slash 3.2 units ahead and 2 up; any typeDir other than 1 spawns it at the
			// world origin.
			pos = tm.position + new Vector3(0f, 2f, 0f) + (tm.forward * 3.2f);
		}
		
		Instantiate(slashSfx2, pos, temp);
		
	}
	
	//활 공격
	void TriggerArrow() {
		
		GameObject go = Instantiate(arrowSfx1, bow.transform.position, Quaternion.identity) as GameObject;
		ArrowEvent ae = go.GetComponent<ArrowEvent>();
		ae.enermyFlag = ma.enermyFlag;
		ae.targetTm = ma.targetTm;
		ae.damage = ma.att;
		
		//origin attack
		ae.damageType = MONSTER_ATTACK_TYPE.SLASH;
		
		ma.audio1Play(attack1Audio, 1f, 1f, 1);
	}
	
	//파이어볼 공격
	void TriggerFireBall1() {
		GameObject go = Instantiate(fireballSfx1, firePos.position, Quaternion.identity) as GameObject;
		FireBallEvent fbe = go.GetComponent<FireBallEvent>();
		fbe.enermyFlag = ma.enermyFlag;
		fbe.targetTm = ma.targetTm;
		fbe.hitSfx = fireballExplodeSfx1;
		fbe.damage = ma.att;
		
		//origin attack
		fbe.damageType = MONSTER_ATTACK_TYPE.SLASH;
		
		ma.setFirstAttack();
	}
	void TriggerFireBall2() {
		GameObject go = Instantiate(fireballSfx2, firePos.position, Quaternion.identity) as GameObject;
		FireBallEvent fbe = go.GetComponent<FireBallEvent>();
		fbe.enermyFlag = ma.enermyFlag;
		fbe.targetTm = ma.targetTm;
		fbe.hitSfx = fireballExplodeSfx2;
		// Double damage with PUNCHKUCK, so this hit knocks back; resetting the counter lets
		// attack1 resume afterward.
		fbe.damage = ma.att * 2;
		
		//fire type fireball attack
		fbe.damageType = MONSTER_ATTACK_TYPE.PUNCHKUCK;
		
		ma.resetFirstAttack();
	}
	
	
	//만뜩
	void groundFx(string type) {
		Vector3 pos = tm.position;
		
		// L deals triple att with knock-back, M double att without; any other type spawns nothing.
		// Neither changes the attack counter.
		if (type == "L") {
			Instantiate(groundFx_L, pos, Quaternion.identity);	
			//fire type sphereCollider instance
			GameObject sphereColliderIns = Instantiate(sphearCollider_L, pos, Quaternion.identity) as GameObject;
			HitColloderEvent aee = sphereColliderIns.GetComponent<HitColloderEvent>();
			aee.damage = ma.att * 3;
			
			//fire type fireball attack
		    aee.damageType = MONSTER_ATTACK_TYPE.PUNCHKUCK;
			
		    
			aee.enermyFlag = ma.enermyFlag;
			
		} else if (type == "M") {
			Instantiate(groundFx_M, pos, Quaternion.identity);
			
			GameObject sphereColliderIns = Instantiate(sphearCollider_M, pos, Quaternion.identity) as GameObject;
			HitColloderEvent aee = sphereColliderIns.GetComponent<HitColloderEvent>();
			aee.damage = ma.att * 2;
			
			//origin attack
			aee.damageType = MONSTER_ATTACK_TYPE.SLASH;
			
			aee.enermyFlag = ma.enermyFlag;
		}
	}
	
	//reserved
	void groundFx2(string type) {
		
		//type,fxDistance,damageType	//ex: L,1.0,0		
		System.Collections.Generic.List<string> lt = new System.Collections.Generic.List<string>( type.Split(',') );
		if (lt.Count != 3) return;

		string type_of_collider = lt[0];
		// float.Parse and int.Parse use the current culture and throw on malformed text, so the
		// decimal field depends on the culture's separator.
		float fxDistance = float.Parse(lt[1]);
		int attackType = int.Parse(lt[2]);

		Vector3 pos = tm.position + (tm.forward * fxDistance );

		// L deals double att and M single att, less than groundFx gives for the same sizes; the
		// damage type comes from the third field.
		if (type_of_collider == "L") {
			Instantiate(groundFx_L, pos, Quaternion.identity);	
			GameObject sphereColliderIns = Instantiate(sphearCollider_L, pos, Quaternion.identity) as GameObject;
			HitColloderEvent aee = sphereColliderIns.GetComponent<HitColloderEvent>();
			aee.damage = ma.att * 2;
			
		    aee.damageType = attackType;
			
			aee.enermyFlag = ma.enermyFlag;

		} else if (type_of_collider == "M") {
			Instantiate(groundFx_M, pos, Quaternion.identity);
			
			GameObject sphereColliderIns = Instantiate(sphearCollider_M, pos, Quaternion.identity) as GameObject;
			HitColloderEvent aee = sphereColliderIns.GetComponent<HitColloderEvent>();
			aee.damage = ma.att;
			
			aee.damageType = attackType;
			
			aee.enermyFlag = ma.enermyFlag;
		}
	}
	
	
	void magic2Sfx(string type) {
		if ("G".Equals(type)) {
			//sfx ground
			Instantiate(groundFx_M, tm.position, Quaternion.identity);
			
			if (ma.targetTm) {
				// Subtracts the world forward axis, so the hit lands one unit toward negative z
				// from the target, whatever way the monster faces.
				Vector3 vv = ma.targetTm.position - Vector3.forward;
				Instantiate(magic2Sfx1, vv, Quaternion.identity);
				
				//sfx magic shot
				//어택 콜라이더
				GameObject sphereColliderIns = Instantiate(sphearCollider_M, vv, Quaternion.identity) as GameObject;
				HitColloderEvent aee = sphereColliderIns.GetComponent<HitColloderEvent>();
				aee.damage = ma.att;
				
				//origin attack
			    aee.damageType = MONSTER_ATTACK_TYPE.SLASH;
			
				aee.enermyFlag = ma.enermyFlag;	
			}
			// Counted even with no target, so a cast that spawns no hit still advances toward the
			// second attack.
			AddFirstAttack();
		} else if ("S".Equals(type)) {
			if (ma.targetTm) {
				Vector3 pos = ma.targetTm.position;
				Instantiate(magic2Sfx2, pos, Quaternion.identity);
				
				//sfx magic shot
				//어택 콜라이더
				GameObject sphereColliderIns = Instantiate(sphearCollider_L, pos, Quaternion.identity) as GameObject;
				HitColloderEvent aee = sphereColliderIns.GetComponent<HitColloderEvent>();
				aee.damage = ma.att * 2;
				
				//fire type fireball attack
			    aee.damageType = MONSTER_ATTACK_TYPE.PUNCHKUCK;
			
				aee.enermyFlag = ma.enermyFlag;
			}
			// Resets the count even when no target exists and nothing was spawned.
			RestAttackCount();
		}
	}
	
	void magic3Sfc(int type) {
		
		//공격 1
		if (type == 1) {
			// Placed 5 units ahead and 1.4 up in the monster's own frame, so this hit needs no
			// target.
			Vector3 pos = tm.position + (tm.up * 1.4f) + (tm.forward * 5.0f);
			Instantiate(magic3Sfx1, pos, Quaternion.identity);
			
			//sfx magic shot
			//어택 콜라이더
			GameObject sphereColliderIns = Instantiate(sphearCollider_S, pos, Quaternion.identity) as GameObject;
			HitColloderEvent aee = sphereColliderIns.GetComponent<HitColloderEvent>();
			aee.damage = ma.att;
			
			//fire type fireball attack
			aee.damageType = MONSTER_ATTACK_TYPE.PUNCHKUCK;
			
			aee.enermyFlag = ma.enermyFlag;	
			
			AddFirstAttack();	
		//공격 2
		} else if (type == 2) {
			if (ma.targetTm) {
				Vector3 pos = ma.targetTm.position;
				Instantiate(magic3Sfx2, pos, Quaternion.identity);
				
				//sfx magic shot
				//어택 콜라이더
				GameObject sphereColliderIns = Instantiate(sphearCollider_S, pos, Quaternion.identity) as GameObject;
				HitColloderEvent aee = sphereColliderIns.GetComponent<HitColloderEvent>();
				aee.damage = ma.att * 2;
				
				//fire type fireball attack
				aee.damageType = MONSTER_ATTACK_TYPE.PUNCHKUCK;
				
				aee.enermyFlag = ma.enermyFlag;	
			}
			RestAttackCount();
		}
		
	}
	
	void AddFirstAttack() {
		ma.setFirstAttack();
	}
	void RestAttackCount() {
		ma.resetFirstAttack();
	}
	
	/// <summary>
	/// Sets the sword flag and plays attack1Audio but leaves cc as it is; swordOn is the variant
	/// that enables the collider.
	/// </summary>
	void swordSwordOn() {
		if (sws != null) {
			ma.audio1Play(attack1Audio, 1f, 1f, 1);
			sws.swordFlag = true;
		}
	}
	
	void swordSwordOff() {
		if (cc != null)
			cc.enabled = false;
		if (sws != null) {
			sws.swordFlag = false;
			// Empties hitGms so the next swing starts with an empty list.
			sws.hitGms.Clear();
		}
	}
	//슬레쉬 스킬(검)
	void swordOn () {

		if (cc != null)
			cc.enabled = true;
		if (sws != null)
			sws.swordFlag = true;

	}


	/// <summary>
	/// Same as swordSwordOff but reached without the sword sound on the way in.
	/// </summary>
	void swordOff () {

		if (cc != null)
			cc.enabled = false;
		
		if (sws != null) {
			//플러그를 끊는다		
			sws.swordFlag = false;
			sws.hitGms.Clear();
		}
	}
}
