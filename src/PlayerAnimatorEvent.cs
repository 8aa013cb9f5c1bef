/*
 * Turns callbacks on the player's animated object into combat effects: slash particles, ground
 * shockwaves with damaging sphere colliders, fireball projectiles, sword hit windows and combo
 * bookkeeping. Its private methods have no callers here except each other, so they are reached by
 * name, as Unity animation events or SendMessage do. Attack values come from the PlayerCtrl on the
 * same object, and sounds go through PlayerCtrl.audio1Play with type 2, the player's own audio
 * source. Every fireball is built by generateFireBall, which picks a prefab pair and a damage type
 * from a type number and marks the projectile as player-owned. swordOn and swordOff open and close
 * the PlayerFxSword raycast window, and closing it clears the list of already-struck targets.
 */
using UnityEngine;

public class PlayerAnimatorEvent : MonoBehaviour {
	/// <summary>
	/// Cached in Awake from the same GameObject; every handler below relies on these being present.
	/// </summary>
	private Animator anit;
	private PlayerCtrl pc;
	private Transform tm;

	public PlayerFxSword sfs;

	public GameObject slashSfx1;
	public GameObject slashSf2;
	public GameObject groundFx_L;
	public GameObject groundFx_M;
	public GameObject sphearCollider_M;
	public GameObject sphearCollider_L;
	public GameObject fireballSfx1;
	public GameObject fireballExplodeSfx1;
	public GameObject fireballSfx2;
	public GameObject fireballExplodeSfx2;
	public GameObject magicPos;

	public AudioClip slashClip;
	public AudioClip combo5Clip;
	public AudioClip combo6Clip;
	public AudioClip combo7Clip;

	void Awake () {
		anit = gameObject.GetComponent<Animator>();
		pc = gameObject.GetComponent<PlayerCtrl>();
		tm = gameObject.GetComponent<Transform>();
	}
	
	void Start () {
	
	}
	
	/// <summary>
	/// Only "l2r", "r2l" and "u2d" set a position 3 units above the player and play the slash
	/// sound; the effect is spawned after the branch whatever the string.
	/// </summary>
	void ptcSlash(string dir) {
		Quaternion rotation = Quaternion.identity;
		Vector3 pos = Vector3.zero;

		if( "l2r".Equals(dir) ) {
			rotation = Quaternion.Euler(new Vector3(0,-90,-180));
			pos = tm.position + new Vector3(0,3,0);
			pc.audio1Play(slashClip, 1, 1, 2);
		} else if( "r2l".Equals(dir) ) {
			rotation = Quaternion.Euler(new Vector3(0,120,0));
			pos = tm.position + new Vector3(0,3,0);
			pc.audio1Play(slashClip, 1, 1, 2);
		} else if( "u2d".Equals(dir) ) {
			pos = tm.position + new Vector3(0, 3, 0);
			// The vertical slash takes the player's current yaw so it follows the facing, while
			// the two horizontal slashes use fixed world rotations.
			rotation = Quaternion.Euler(new Vector3(0,tm.eulerAngles.y,90));
			pc.audio1Play(slashClip, 1, 1, 2);
		}
		Instantiate(slashSfx1, pos, rotation);
	}

	void ptcSlash2() {
		// The offset is in the player's own axes: 3 units ahead and 2 up.
		Vector3 pos = tm.position + tm.forward * 3 + tm.up * 2;
		Instantiate(slashSf2, pos, Quaternion.identity);
		pc.audio1Play(combo5Clip, 1, 1, 2);
	}

	/// <summary>
	/// "M" spawns a shockwave dealing 3x attack as SLASH, and "L" one dealing 5x attack as
	/// PUNCHKUCK; with att 10 that is 30 or 50. Any other string does nothing.
	/// </summary>
	void groundFx(string type) {
		Vector3 pos = tm.position;
		if( "M".Equals(type) ) {
			Instantiate(groundFx_M, pos, Quaternion.identity);
			GameObject col = Instantiate(sphearCollider_M, pos,Quaternion.identity) as GameObject;
			HitColloderEvent hcEvent = col.GetComponent<HitColloderEvent>();
			hcEvent.damage = pc.att * 3;
			hcEvent.damageType = MONSTER_ATTACK_TYPE.SLASH;
			// False marks the collider as the player's, as opposed to an enemy's.
			hcEvent.enermyFlag = false;

			pc.audio1Play(combo6Clip, 1, 1, 2);
		} else if( "L".Equals(type) ) {
			Instantiate(groundFx_L, pos, Quaternion.identity);
			GameObject col = Instantiate(sphearCollider_L, pos,Quaternion.identity) as GameObject;
			HitColloderEvent hcEvent = col.GetComponent<HitColloderEvent>();
			hcEvent.damage = pc.att * 5;
			hcEvent.damageType = MONSTER_ATTACK_TYPE.PUNCHKUCK;
			hcEvent.enermyFlag = false;

			pc.audio1Play(combo7Clip, 1, 1, 2);
		}
	}
	void castMagic1() {
		Vector3 pos = magicPos.transform.position;
		// Flattening to the player's height keeps the fireball direction horizontal.
		pos.y = tm.position.y;
		Vector3 dir = pos - tm.position;
		generateFireBall(dir, 1, pc.magic1att);
	}
	void castMagic2() {
		Vector3 pos = magicPos.transform.position;
		pos.y = tm.position.y;
		Vector3 dir = pos - tm.position;
		// After the subtraction and the re-addition the two fireballs fly along dir minus
		// (0.2,0,0) and along dir itself; from dir (1,0,0) they get (0.8,0,0) and then (1,0,0).
		dir -= new Vector3(0.2f,0,0);
		generateFireBall(dir, 1, pc.magic2att);
		dir += new Vector3(0.2f,0,0);
		generateFireBall(dir, 1, pc.magic2att);
	}
	void castMagic3() {
		Vector3 pos = magicPos.transform.position;
		pos.y = tm.position.y;
		Vector3 dir = pos - tm.position;
		generateFireBall(dir, 2, pc.magic3att);
	}
	/// <summary>
	/// Spawns a large shockwave dealing plain attack damage, then eight type-2 fireballs from the
	/// player's position. The first has a zero direction and the other seven point along horizontal
	/// axis and diagonal directions.
	/// </summary>
	void magic4GroundFx() {
		Vector3 pos = tm.position;
		Instantiate(groundFx_L, pos, Quaternion.identity);
		GameObject col = Instantiate(sphearCollider_L, pos,Quaternion.identity) as GameObject;
		HitColloderEvent hcEvent = col.GetComponent<HitColloderEvent>();
		hcEvent.damage = pc.att;
		hcEvent.damageType = MONSTER_ATTACK_TYPE.SLASH;
		hcEvent.enermyFlag = false;
		pc.audio1Play(combo7Clip, 1, 1, 2);

		Vector3 dir = new Vector3(0,0,0);
		generateFireBall(dir, 2, pc.magic4att);
		dir = new Vector3(1,0,1);
		generateFireBall(dir, 2, pc.magic4att);
		dir = new Vector3(1,0,0);
		generateFireBall(dir, 2, pc.magic4att);
		dir = new Vector3(1,0,-1);
		generateFireBall(dir, 2, pc.magic4att);
		dir = new Vector3(-1,0,-1);
		generateFireBall(dir, 2, pc.magic4att);
		dir = new Vector3(-1,0,1);
		generateFireBall(dir, 2, pc.magic4att);
		dir = new Vector3(-1,0,0);
		generateFireBall(dir, 2, pc.magic4att);
		dir = new Vector3(0,0,-1);
		generateFireBall(dir, 2, pc.magic4att);
	}

	/// <summary>
	/// Type 1 uses the first fireball and explosion prefabs with SLASH damage, type 2 the second
	/// pair with PUNCHKUCK. Any other type returns without spawning.
	/// </summary>
	void generateFireBall(Vector3 dir, int type, int damage) {
		GameObject gm;
		GameObject hitSfx;
		int damageType = MONSTER_ATTACK_TYPE.SLASH;
		if( 1 == type) {
			gm = fireballSfx1;
			hitSfx = fireballExplodeSfx1;
			damageType = MONSTER_ATTACK_TYPE.SLASH;
		} else if( 2 == type) {
			gm = fireballSfx2;
			hitSfx = fireballExplodeSfx2;
			damageType = MONSTER_ATTACK_TYPE.PUNCHKUCK;
		} else {
			return;
		}
		// The projectile appears 2 units above the player's feet and gets its direction, explosion
		// prefab and damage through FireBallEvent.
		GameObject pm = Instantiate(gm, tm.position + new Vector3(0,2.0f, 0), Quaternion.identity) as GameObject;
		FireBallEvent pmFireBall = pm.GetComponent<FireBallEvent>();
		pmFireBall.enermyFlag = false;
		pmFireBall.targetDir = dir;
		pmFireBall.hitSfx = hitSfx;
		pmFireBall.damage = damage;
		pmFireBall.damageType = damageType;
	}

	void swordOn() {
		sfs.swordFlag = true;
	}
	void swordOff() {
		sfs.swordFlag = false;
		// Clearing the struck IDs lets the same enemies be hit again on the next swing.
		sfs.hitGms.Clear();
	}
	void setHitCnt(int hit) {
		pc.comboHit = hit;
	}
	void resetMagic() {
		anit.SetBool("magic", false);
	}
	/// <summary>
	/// Closes the sword window, then ends the combo unless the attack button was pressed at least c
	/// times; with c 3, a comboHit of 2 resets to 0 and clears "combo", while 3 lets the animation
	/// continue.
	/// </summary>
	void checkComboHit(int c) {
		swordOff();
		if( pc.comboHit < c ) {
			pc.comboHit = 0;
			anit.SetBool("combo", false);
		}
	}
}
