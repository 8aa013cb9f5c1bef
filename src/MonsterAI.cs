/*
 * Drives one ally or enemy monster. setBasic loads stats from a MonsterInfo and reactivates the
 * object that Awake deactivated, which lets Start launch the findEnermy coroutine. That coroutine
 * reselects targetTm about once a second. FixedUpdate then chases, backs away from or attacks that
 * target by setting the Animator booleans trace, attack1 and attack2. MonsterAnimatorEvent
 * advances or resets the first-attack counter that decides when attack2 is picked. hit applies
 * incoming damage and shows a floating number; on death it rewards the player, retags the object
 * as body and destroys it three seconds later.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(MonsterAnimatorEvent))]
[RequireComponent(typeof(AudioSource))]
public class MonsterAI : MonoBehaviour {
	
	public string monsterName;
	public int monsterLevel = 1;
	
	//능력치
	public int hp;
	public int att;
	public int dex;
	public int gold;
	public int exp;
	
	public float maxDistance;
	public float minDistance;
	
	public bool enermyFlag;
	public bool secondAttack;
	/// <summary>
	/// When secondAttack is true, attack2 is picked once firstAttackCnt reaches this count;
	/// setBasic turns secondAttack off when the count is zero or less.
	/// </summary>
	public int secondAttackCount;
	
	public float runSpeed;
	
	
	
	
	
	/// <summary>
	/// Counts first attacks since the last second attack; it is changed through setFirstAttack and
	/// resetFirstAttack.
	/// </summary>
	public int firstAttackCnt;
	
	
	//몬스터 방향 변수
	private Transform tm;
	private Animator anit;
	public Transform targetTm;
	
	public CapsuleCollider punchCc;
	
	//타격 받을때
	public bool targetPalyer = false;
	public GameObject hpBarPos;
	private GameObject damagePrefab;	
	
	//공격 타입
	//1. Punch
	//2. Sword
	//3. Bow
	//4. Magic 1
	//5. Magic 2
	//6. Magic 3
	public int attackType; 
	private bool sfxFlag;
	private AudioSource voiceAudio;
	
	public AudioClip bornClip;
	public AudioClip knockClip;
	public AudioClip dieClip;
	
	/// <summary>
	/// Full-path state hashes compared with layer 0's current state in FixedUpdate, so dying or
	/// knocked-back monsters stop steering.
	/// </summary>
	private int knock1State = Animator.StringToHash("Base Layer.knock1");
	private int knock2State = Animator.StringToHash("Base Layer.knock2");
	private int dieState = Animator.StringToHash("Base Layer.die");
	
	void Awake() {
		tm = gameObject.transform;
		anit = gameObject.GetComponent<Animator>();
		voiceAudio = gameObject.GetComponent<AudioSource>();
		
		
		sfxFlag = CommonData.getSFXflag();
		// Starts inactive so Start, and with it the targeting coroutine, does not run until
		// setBasic has filled in the stats and reactivated the object.
		gameObject.SetActive(false);
	}
	
	void Start () {
		StartCoroutine( findEnermy() );
	}
	
	public void setAttackType(int attackType) {
		this.attackType = attackType;
	}
	
	public void setBasic(MonsterInfo info) {
		
		monsterLevel = info.level;
		// A level of zero or less destroys the object before it is ever activated or starts
		// targeting.
		if (monsterLevel <= 0) {
			Destroy(gameObject);
			return;
		}
		
		if (enermyFlag == false) {
			tag = "ally";
		} else {
			tag = "enermy";
			// Random.Range with int arguments excludes the upper bound, so number is 1 to 9 and
			// about one enemy in nine goes after the player.
			int number = Random.Range(1, 10);
			if (number == 1) {
				targetPalyer = true;
			}
		}
		//정보입력
		gameObject.name = info.name;		
		Rigidbody rigidbody = GetComponent<Rigidbody>();
		// A single MonsterInfo value sets drag, angular drag and mass alike.
		rigidbody.drag = rigidbody.angularDrag = rigidbody.mass = info.mass;		
		maxDistance = info.max_distance;
		minDistance = info.min_distance;
		runSpeed = info.speed;
		
		secondAttackCount = info.special_attack_count;
		
		secondAttack = secondAttackCount <= 0 ? false : true;
		
		
		hp = info.hp;
		att = info.att;
		dex = info.dex;
		gold = info.reward_gold;
		exp = info.exp;
		
		damagePrefab = (GameObject)Resources.Load("UIPrefab/hpDamagePrefab");
		
		
		gameObject.SetActive(true);
	}
	
	//물리 엔진 
	void FixedUpdate() {
		
		int curStateHash = anit.GetCurrentAnimatorStateInfo(0).nameHash;
		
		if (curStateHash == dieState) {
			return;
		}
		
		//NPC 타입
		if (enermyFlag == false && attackType == 3) {		
			Transform pt = GameObject.Find("Player").GetComponent<Transform>();
			tm.LookAt(pt);
			
			//what is distance between npc and player
			if ( Vector3.Distance(tm.position, pt.position) >= 5.0f) {
				
				//trace player
				anit.SetBool("trace", true);
				anit.SetBool("attack1", false);
				anit.SetBool("attack2", false);
				tm.Translate(tm.forward * runSpeed * Time.deltaTime, Space.World);
				
			} else {
				//stop trace player and attack
				anit.SetBool("trace", false);
			}
			
			return;
		}
		
		
		//what is target wait
		if (targetTm == null || curStateHash == knock1State || curStateHash == knock2State) {
			anit.SetBool("trace", false);
			anit.SetBool("attack1", false);
			anit.SetBool("attack2", false);
			return;
		}
			
		//앞을 보는벡터(transform.forward)의 각도를 구해 좌표에 곱해주어 이동 좌표가 나오는 것
		tm.LookAt(targetTm);	//타겟팅
		float distance = Vector3.Distance(targetTm.position, tm.position);
		
		// Three distance bands: closer than minDistance backs away, minDistance to maxDistance
		// attacks, farther chases. With min 2 and max 6, a target 1 unit away causes a retreat, 4
		// units an attack, 8 units a chase.
		if (distance <= maxDistance) {
			if (distance < minDistance) {
				
				if (punchCc) punchCc.enabled = false;
				
				//back run
				Quaternion rotation = Quaternion.LookRotation(tm.position - targetTm.position);
				tm.rotation = rotation;
				tm.Translate(tm.forward * runSpeed * Time.deltaTime, Space.World);
				
				
				anit.SetBool("trace", true);
				anit.SetBool("attack1", false);
				anit.SetBool("attack2", false);
				
			} else {
				anit.SetBool("trace", false);
				
				if ( secondAttack ) {
					
					
					// With secondAttackCount 3, picks are attack1 until three first attacks are
					// counted, then attack2 until resetFirstAttack sets the count back to zero.
					if ( firstAttackCnt >= secondAttackCount ) {
						
						//second attack
						anit.SetBool("attack1", false);
						anit.SetBool("attack2", true);
					} else {
						anit.SetBool("attack1", true);
						anit.SetBool("attack2", false);
					}
					
					
				} else {

					anit.SetBool("attack1", true);
					anit.SetBool("attack2", false);
				}

			}
			
		} else {
			
			if (punchCc) punchCc.enabled = false;
			
			anit.SetBool("trace", true);
			anit.SetBool("attack1", false);
			anit.SetBool("attack2", false);
			tm.Translate(tm.forward * runSpeed * Time.deltaTime, Space.World);
		}

	}
	
	void LateUpdate() {
	}
	
	public void setFirstAttack() {
		if ( secondAttack ) {
			firstAttackCnt++;
		}
	}
	
	public void resetFirstAttack() {
		if ( secondAttack ) {
			firstAttackCnt = 0;
		}
	}
	
	//몬스터가 맞을시
	public void hit(int[] opts) {
		
		if (opts.Length != 2) return;		
		// opts[0] is raw damage and opts[1] the attack type. Up to a quarter of the raw value is
		// added, truncated, then dex is subtracted: raw 20 with dex 5 gives 15 to 20.
		int damage = opts[0] + (int)Random.Range(0.0f, (opts[0] * 0.25f)) - dex;
		
		// Only a negative result becomes 1; exactly 0 stays 0 and is shown as miss.
		if (damage < 0) {
			damage = 1;
		}
		
		// Capped at the remaining hp so the popup shows the hp actually lost.
		if (damage > hp) {
			damage = hp;
			hp = 0;
		} else {
			hp -= damage;
		}
		
		
		GameObject ab = Instantiate(damagePrefab) as GameObject;
		if (damage > 0) {
			// The last argument is 2 for an ally and 1 for an enemy.
			ab.GetComponent<floatHPDamage>().setInstance(hpBarPos, damage + string.Empty, enermyFlag == false ? 2 : 1);
		} else {
			ab.GetComponent<floatHPDamage>().setInstance(hpBarPos, "miss", enermyFlag == false ? 2 : 1);
		}
		
		
		
		if (hp <= 0) {
			
			hp = 0;
			// The body tag drops the corpse out of the ally and enermy tag searches, and
			// findEnermy stops keeping a target tagged body.
			tag = "body";
			
			//setdie
			audio1Play(dieClip, 1f, 1f, 1);
			anit.SetBool("die", true);
			gameObject.GetComponent<CapsuleCollider>().enabled = false;
			
			//punch collider disable
			if (punchCc) punchCc.enabled = false;
			
			if (enermyFlag) {
				GameObject player = GameObject.Find("Player");
				if (player) {
					PlayerCtrl pc = player.GetComponent<PlayerCtrl>();
					// Gold and exp go to the player only when an enemy dies.
					pc.gotchaMonster(gold, exp);
				}
			}
			
			// Leaves the corpse in place for the die animation, then destroys it after 3 seconds.
			Invoke("gone", 3.0f);
		} else {
			// Only PUNCHKUCK hits knock back, for 0.5 seconds, during which FixedUpdate keeps the
			// monster still.
			if (opts[1] == MONSTER_ATTACK_TYPE.PUNCHKUCK) {
				
				//knock-back sfx play
				if (knockClip)
					audio1Play(knockClip, 1f, 1f, 1);
				
				setKnockState();
				Invoke("resetKnockState", 0.5f);
			}
		}
	}
	
	private void setKnockState() {
		anit.SetBool("knock", true);
	}
	private void resetKnockState() {
		anit.SetBool("knock", false);
	}
	
	
	void gone() {
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Each pass waits one second, picks a target, then starts a fresh copy of itself, so targeting
	/// repeats for as long as the object lives.
	/// </summary>
	IEnumerator findEnermy() {
		
		//적 몬스터가 플레이어를 노릴때 타겟팅을 플레이어로 세팅하기		
		if (enermyFlag && targetPalyer) {
			if (GameObject.Find("Player")) {
				targetTm = GameObject.Find("Player").GetComponent<Transform>();
			} else {
				targetPalyer = false;
			}
			yield return null;
		}
		
		//NPC 타입
		if (enermyFlag == false && attackType == 3) {
			targetTm = null;
			yield return null;
		}
		
		//타겟 변경은 1초당 1번정도
		yield return new WaitForSeconds(1.0f);
		
		GameObject[] tms;
		//내 타입이 적이면 우리편을 찾는다
		if (enermyFlag) {
			tms = GameObject.FindGameObjectsWithTag ("ally");
		} else {
			tms = GameObject.FindGameObjectsWithTag ("enermy");
		}
		
		//우리편이고 적이 다섯명 이하면 타겟 변경하지 않기
		if (enermyFlag == false && tms.Length <= 5 && targetTm != null && !"body".Equals(targetTm.tag)) {
		} else if (tms.Length > 0) {
			
			float distance = 0.0f;
			int index = 0;
			
			Transform playerTm = null;
			// An ally with attack type 2 measures candidates from the Player's position, so it
			// picks the enemy closest to the player rather than to itself.
			if (tag == "ally" && attackType == 2) {
				playerTm = GameObject.Find("Player").GetComponent<Transform>();
			}
			
			for (int i = 0; i < tms.Length; i++) {
				
				float tempDistance = 0.0f;
				
				if (tag == "ally" && attackType == 2) {
					tempDistance = Vector3.Distance(tms[i].transform.position, playerTm.position);
				} else {
					tempDistance = Vector3.Distance(tms[i].transform.position, tm.position);
				}
				
				if (i == 0) {
					index = 0;
					distance = tempDistance;
				} else {
					// Strict less-than keeps the earlier candidate on a tie.
					if (tempDistance < distance) {
						index = i;
						distance = tempDistance;
					}
				}
			}
			
			targetTm = tms[index].transform;		
		
		} else {
			// No candidates leaves targetTm null, and FixedUpdate then idles.
			targetTm = null;
		}
		StartCoroutine( findEnermy() );
	}
	
	public void audio1Play(AudioClip clip, float vol, float pitch, int type) {
		
		// sfxFlag is read once in Awake, so a later settings change does not reach monsters
		// already spawned.
		if (!sfxFlag) return;
		
		voiceAudio.volume = vol;
		voiceAudio.pitch = pitch;
		voiceAudio.PlayOneShot(clip);
	}
}
