/*
 * Holds the player's stats and drives movement, combat state, summoning, spells, damage and the
 * HUD. Awake caches singletons, scene objects and UI found by tag or path. Start computes stats
 * from the level and stones, sizes the bars and starts MP regeneration. Joystick input arrives
 * through sendPosition and is applied in FixedUpdate unless an animator bool such as knock, summon
 * or a magic flag blocks it. Each action sets its bool and starts resetAllState, which clears the
 * other action bools and later its own. LateUpdate copies hp, mp, gold, level and exp to the UI.
 */
using UnityEngine;
using System;
using System.Collections;

public class PlayerCtrl : MonoBehaviour {

	public int combeMax = 7;
	/// <summary>
	/// Counts attack presses; pressAttackBtn raises it and PlayerAnimatorEvent.checkComboHit
	/// compares it against each combo step.
	/// </summary>
	public int comboHit = 0;
	public int hp;
	public int mp;
	/// <summary>
	/// MP added every second by regenerateMP: 1 plus the mp-recover stone bonus.
	/// </summary>
	private int mpRecover = 1;
	public int att;
	public int level = 1;
	
	private float exp;
	private float gold;
	public int dex;

	public int magic1att;
	public int magic2att;
	public int magic3att;
	public int magic4att;

	private StageGameManager sgm;

	public UIWidget screenWidget;

	private float runSpeed = 8.7f;
	
	public GameObject summonSfx;
	public GameObject levelupSfx;

	public Transform cameraPos;
	public PlayerFxSword playerSword;
	
	Transform tm;
	Animator anit;
	private GameObject HP_gm;
	private GameObject MP_gm;
	private UISlider HP_slider;
	private UISlider MP_slider;
	private UISlider  EXP_slider;	// 경험치 게이지 바

	/// <summary>
	/// Set in setUserUI from the current hp and mp, and used as the slider denominators.
	/// </summary>
	private int hpMax;
	private int mpMax;
	private int expMax;

	public GameObject hpBarPos;
	private GameObject damagePrefab;
	
	// 골드
	UILabel gold_label;
	UILabel level_label;
	UILabel exp_label;

	/// <summary>
	/// Last joystick vector from sendPosition: w is its x and h its y.
	/// </summary>
	private float w;
	private float h;

	bool playerAlive = true;
	
	private bool sfxFlag;
	public AudioSource sfxAudio;
	public AudioClip dieClip;
	public AudioClip knockClip;
	public AudioClip summonClip;

	AccountManager am;
	MonsterManager mm;
	SkillManager skm;

	void Awake() {
		am = AccountManager.Instance;
		mm = MonsterManager.Instance;
		skm = SkillManager.Instance;

		tm = gameObject.transform;
		// Other scripts find the player by this name: PlayerClickEvent looks it up, and
		// PlayerMonsterAttackType skips it among the allies.
		name = "Player";
		anit = gameObject.GetComponentInChildren<Animator>();
		sgm = GameObject.FindGameObjectWithTag("SGM").GetComponent<StageGameManager>();

		level = am.userInfo.level;
		exp = am.userInfo.exp;
		gold = 0;		// 스테이지 클리어시 총합으로 합산하기로..
		
		// Gives PlayerCamera on the main camera its follow target.
		Camera.main.gameObject.GetComponent<PlayerCamera>().camPosTm = cameraPos;
		screenWidget = GameObject.FindGameObjectWithTag("NGUIscreenSize").GetComponent<UIWidget>();

		sfxFlag = CommonData.getSFXflag();
		
		HP_gm = GameObject.FindGameObjectWithTag("PlayerHP");
		MP_gm = GameObject.FindGameObjectWithTag("PlayerMP");
		
		EXP_slider = GameObject.Find("UI Root/Camera/UserUI/EXP").GetComponent<UISlider>();
		exp_label = GameObject.Find("UI Root/Camera/UserUI/EXP/Label").GetComponent<UILabel>();
		
		damagePrefab = Resources.Load("UIPrefab/hpDamagePrefab") as GameObject;
		
		gold_label = GameObject.FindGameObjectWithTag("GoldLabel").GetComponent<UILabel>();
		level_label = GameObject.FindGameObjectWithTag("LevelLabel").GetComponent<UILabel>();
	}

	void Start () {
		setUserStat();
		setUserUI();
		StartCoroutine(regenerateMP());
	}
	
	/// <summary>
	/// Rebuilds the stats from the level spec plus stone bonuses, which also refills hp and mp to
	/// their full values. The sword tier depends on base attack alone: under 5 gives tier 1, 5–9
	/// tier 2, 10–14 tier 3 and 15 or more tier 4, so att 12 selects setSword3.
	/// </summary>
	void setUserStat() {
		StoneManager sm = StoneManager.Instance;
		UserInfo info = am.userInfo;
		UserSpecInfo su = am.getUserSpecInfo(level);
		hp = su.hp + sm.getStoneSpecInfo(STONE_ID.hp_stone, info.hp_stone);
		mp = su.mp + sm.getStoneSpecInfo(STONE_ID.mp_stone, info.mp_stone);
		att = su.att + sm.getStoneSpecInfo(STONE_ID.att_stone, info.att_stone);
		mpRecover = 1 + sm.getStoneSpecInfo(STONE_ID.mprecover_stone, info.mprecover_stone);
		float baseDex = su.dex;
		float dexplus = baseDex * (sm.getStoneSpecInfo(STONE_ID.dex_stone, info.dex_stone)/100f);
		// The dex bonus is a percent of base dex: base 20 with a 10 stone value gives 22.
		baseDex = (int)(baseDex + dexplus);
		dex = (int)baseDex;
		
		int refAtt = su.att;
		if( refAtt < 5 ) {
			playerSword.setSword1();
		} else if( refAtt < 10 ) {
			playerSword.setSword2();
		} else if( refAtt < 15 ) {
			playerSword.setSword3();
		} else {
			playerSword.setSword4();
		}
		
		// 스킬
		SetSkillSlot(SKILL_ID.fireball, "magic1icon");
		SetSkillSlot(SKILL_ID.fireball2, "magic2icon");
		SetSkillSlot(SKILL_ID.giantfireball, "magic3icon");
		SetSkillSlot(SKILL_ID.rageblast, "magic4icon");
	}
	
	public void gotchaMonster(float delta_gold, float delta_exp) {		// 몬스터 사냥시 게임매니져를 통해 보상을 전달
		// Exp goes first because it may level the player up before the stage manager checks for a
		// clear.
		addExp(delta_exp);
		addGold(delta_gold);
		sgm.checkStageCleared();
	}
	
	void addExp(float delta_exp) {
		exp += delta_exp;

		// Handles one level per call, and levelUp sets exp to 0, so surplus is dropped: 90 of 100
		// plus 30 levels up with exp 0.
		if( exp >= expMax ) {
			// 레벨업!!
			levelUp();
		}
	}
	public float getExp() {
		return exp;
	}
	
	private void addGold(float delta_gold) {
		gold += delta_gold;
	}

	public float getGold() {
		return gold;
	}

	// 스킬 버튼 SetActive 오브젝트 잡아서 설정
	void SetSkillSlot(SKILL_ID id, string tagName) {
		
		GameObject gm = GameObject.FindGameObjectWithTag(tagName);
		if( gm == null ) {
			return;
		}
		if( am.getSkillLevel(id) > 0 ) {
			gm.SetActive(true);
		} else {
			gm.SetActive(false);
		}
	}

	/// <summary>
	/// Must run after setUserStat, because the maximums are taken from hp and mp at the time of the
	/// call. Each bar's width equals its stat, clamped between 100 and 40% of the screen width; on
	/// a 1280-wide screen hp 800 draws 512 wide and hp 60 draws 100.
	/// </summary>
	public void setUserUI() {
		UserSpecInfo su = am.getUserSpecInfo(level);
		
		hpMax = hp;
		mpMax = mp;
		expMax = su.expfornextlevel;
		
		int hpWidth = hp;
		int mpWidth = mp;
		int expWidth = expMax/20;
		
		int maxWidth = (int)(screenWidget.width * 0.4f);
		int minWidth = 100;
		
		if (hp > maxWidth) {
			hpWidth = maxWidth;
		} else if(hp < minWidth) {
			hpWidth = minWidth;
		}
		if (mp > maxWidth) {
			mpWidth = maxWidth;
		} else if(mp < minWidth) {
			mpWidth = minWidth;
		}
		if (expWidth > maxWidth) {
			expWidth = maxWidth;
		} else if(expWidth < minWidth) {
			expWidth = minWidth;
		}
		
		HP_gm.transform.GetComponent<UIWidget>().width = hpWidth;
		MP_gm.transform.GetComponent<UIWidget>().width = mpWidth;

		HP_slider = HP_gm.GetComponent<UISlider>();
		MP_slider = MP_gm.GetComponent<UISlider>();
	}

	/// <summary>
	/// Order matters: a dead or knocked-down player does nothing, and summon or magic stop running.
	/// Turning still works during a combo, while moving does not.
	/// </summary>
	void FixedUpdate () {
		if( !playerAlive ) {
			return;
		}
		if( anit.GetBool("knock") ) {
			return;
		}
		if( anit.GetBool("summon") ) {
			anit.SetBool("run", false);
			return;
		}
		if( anit.GetBool("magic1") ) {
			anit.SetBool("run", false);
			return;
		}
		if( anit.GetBool("magic2") ) {
			anit.SetBool("run", false);
			return;
		}
		if( anit.GetBool("magic3") ) {
			anit.SetBool("run", false);
			return;
		}
		if( anit.GetBool("magic4") ) {
			anit.SetBool("run", false);
			return;
		}

		if( w!=0 || h!=0 ) {
			// The stick's x maps to world +x and its y to world +z. With w 1 and h 0 the angle is
			// 0, giving yaw 90 (facing +x); with h 1 the angle is 270, giving yaw 360 (facing +z).
			float rotY = ContAngle(new Vector3(h,0,w), new Vector3(0,0,1));
			tm.rotation = Quaternion.Euler(new Vector3(0, rotY+90, 0));
		}
		
		if( anit.GetBool("combo") ) {	// 콤보 액션
			return;
		}
		
		if( w!=0 || h!=0 ) {
			anit.SetBool("run", true);
			// Translating along local z after the rotation moves the player in its facing
			// direction at runSpeed units per second.
			tm.Translate(new Vector3(0f, 0, runSpeed*Time.deltaTime));
		} else {
			anit.SetBool("run", false);
		}
	}
	
	void LateUpdate() {
		// At zero hp only the HP bar is zeroed and the rest of the HUD stops updating.
		if( hp == 0 ) {
			HP_slider.value = 0;
			return;
		}
		float newValue = (float)hp / (float)hpMax;
		HP_slider.value = newValue;
		
		newValue = (float)mp / (float)mpMax;
		MP_slider.value = newValue;
		
		gold_label.text = gold.ToString("n0");
		level_label.text = level.ToString();

		// The exp bar and label stop changing once the maximum level is reached.
		if( level < am.getUserMaxLevel()) {
			newValue = (float)exp / expMax;
			EXP_slider.value = newValue;
			exp_label.text = exp.ToString("n0") + " / " + expMax.ToString("n0");
		}
	}

	public void pressAttackBtn() {
		anit.SetBool("run", false);
		anit.SetBool("combo", true);
		comboHit++;
	}
	
	/// <summary>
	/// Once a second, adds mpRecover capped at mpMax, and leaves mp untouched if it already exceeds
	/// the cap; with mp 48, recover 3 and max 50 the result is 50. It restarts itself, so it runs
	/// for the component's lifetime.
	/// </summary>
	IEnumerator regenerateMP() {
		yield return new WaitForSeconds(1.0f);
		
		if (mp > mpMax) {
			
		} else {
			int temp_mp = mp + mpRecover;
			if( temp_mp > mpMax ) {
				temp_mp = mpMax;
			}
			mp = temp_mp;
		}
		StartCoroutine(regenerateMP());
	}
	
	void levelUp() {
		// A player at the max level stays there.
		if( level >= am.getUserMaxLevel()) {
			return;
		}
		
		level++;
		exp = 0;
		
		Instantiate(levelupSfx, tm.position, Quaternion.identity);
		
		GameObject damage_gm = Instantiate(damagePrefab) as GameObject;
		damage_gm.GetComponent<floatHPDamage>().setInstance(hpBarPos, "Level Up!", 3);	// 3 = level up type
		
		// Refills the stats for the new level and then resizes the bars to match.
		setUserStat();
		setUserUI();
	}

	public void summonMonster(MONSTER_ID monsterId) {
		
		// Summons are ignored once the player has died.
		if( playerAlive ) {
			StartCoroutine(summonMonsterCo(monsterId));
		}
	}
	
	/// <summary>
	/// The MP cost comes from the monster's info at the user's level for that monster. On success
	/// the summon bool is set, the MP is paid and resetAllState(2) clears "summon" after 0.6 s.
	/// After 0.3 s the monster is loaded from Resources by its enum name and spawned 3 units ahead.
	/// It is marked friendly and given the current squad order.
	/// </summary>
	IEnumerator summonMonsterCo(MONSTER_ID monsterId) {
		int monster_level = am.getUsersMonsterLevel(monsterId);
		
		MonsterInfo mInfo = mm.getMonsterInfo(monsterId, monster_level);
		int summon_mp = mInfo.summon_mp;
		
		if( mp >= summon_mp ) {
			anit.SetBool("summon", true);
			mp -= summon_mp;
			StartCoroutine(resetAllState(2));
			audio1Play(summonClip, 1, 1, 2);
			yield return new WaitForSeconds(0.3f);
			Vector3 pos = tm.position + tm.forward * 3;
			Instantiate(summonSfx, pos, Quaternion.identity);
			GameObject gm = (GameObject)Instantiate(Resources.Load("CharacterPrefab/" + monsterId.ToString(), 
			                                                        typeof(GameObject)), pos, Quaternion.identity);
			
			MonsterAI ma = gm.GetComponent<MonsterAI>();
			ma.enermyFlag = false;

			ma.setBasic(mInfo);
			ma.setAttackType(FindObjectOfType<PlayerMonsterAttackType>().attackType);
			sgm.makeVoice(ma.bornClip, 0.01f, 1f);
		} else {
			sgm.showFadeMsg("Not Enough MP");
		}
		yield return null;
	}
	
	public void castMagic(SKILL_ID skill_id) {
		// Another spell cannot start while any magic flag is still set.
		if( anit.GetBool("magic1") || anit.GetBool("magic2") || anit.GetBool("magic3") || anit.GetBool("magic4") ) {
			return;
		}
		int skill_level = am.getSkillLevel(skill_id);
		int skill_MpOri = skm.getSkillSpecInfo(skill_id, skill_level);
		
		int magic_mp = CommonData.getSkillSummonMP(skill_id);
		
		if( mp < magic_mp ) {
			sgm.showFadeMsg("Not Enough MP");
			return;
		}
		
		mp -= magic_mp;
		
		// Spells 1–4 map to resetAllState codes 3–6, which clear their flags after 0.6, 0.6, 0.8
		// and 1.4 s.
		switch(skill_id) {
		case SKILL_ID.fireball:
			anit.SetBool("magic1", true);
			StartCoroutine(resetAllState(3));
			break;
		case SKILL_ID.fireball2:
			anit.SetBool("magic2", true);
			StartCoroutine(resetAllState(4));
			break;
		case SKILL_ID.giantfireball:
			anit.SetBool("magic3", true);
			StartCoroutine(resetAllState(5));
			break;
		case SKILL_ID.rageblast:
			anit.SetBool("magic4", true);
			StartCoroutine(resetAllState(6));
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Code 1 clears every action bool at once. Codes 2–7 clear every bool except their own at
	/// once, wait, and then clear their own: summon 0.6 s, magic1 and magic2 0.6 s, magic3 0.8 s,
	/// magic4 1.4 s, knock 1.0 s.
	/// </summary>
	IEnumerator resetAllState(int flag) {
		if( flag == 1 ) {		// 리셋 전체
			anit.SetBool("run", false);
			anit.SetBool("combo", false);
			anit.SetBool("summon", false);
			anit.SetBool("knock", false);
			anit.SetBool("magic1", false);
			anit.SetBool("magic2", false);
			anit.SetBool("magic3", false);
			anit.SetBool("magic4", false);
			yield return null;
		} else if ( flag == 2 ) {		// summon
			anit.SetBool("run", false);
			anit.SetBool("combo", false);
			anit.SetBool("knock", false);
			anit.SetBool("magic1", false);
			anit.SetBool("magic2", false);
			anit.SetBool("magic3", false);
			anit.SetBool("magic4", false);
			
			yield return new WaitForSeconds(0.6f);
			anit.SetBool("summon", false);
		} else if ( flag == 3 ) {		// magic1
			anit.SetBool("run", false);
			anit.SetBool("combo", false);
			anit.SetBool("summon", false);
			anit.SetBool("knock", false);
			anit.SetBool("magic2", false);
			anit.SetBool("magic3", false);
			anit.SetBool("magic4", false);
			
			yield return new WaitForSeconds(0.6f);
			anit.SetBool("magic1", false);
		} else if ( flag == 4 ) {		// magic2
			anit.SetBool("run", false);
			anit.SetBool("combo", false);
			anit.SetBool("summon", false);
			anit.SetBool("knock", false);
			anit.SetBool("magic1", false);
			anit.SetBool("magic3", false);
			anit.SetBool("magic4", false);
			
			yield return new WaitForSeconds(0.6f);
			anit.SetBool("magic2", false);
		} else if ( flag == 5 ) {		// magic3
			anit.SetBool("run", false);
			anit.SetBool("combo", false);
			anit.SetBool("summon", false);
			anit.SetBool("knock", false);
			anit.SetBool("magic1", false);
			anit.SetBool("magic2", false);
			anit.SetBool("magic4", false);
			
			yield return new WaitForSeconds(0.8f);
			anit.SetBool("magic3", false);
		} else if ( flag == 6 ) {		// magic4
			anit.SetBool("run", false);
			anit.SetBool("combo", false);
			anit.SetBool("summon", false);
			anit.SetBool("knock", false);
			anit.SetBool("magic1", false);
			anit.SetBool("magic2", false);
			anit.SetBool("magic3", false);
			
			yield return new WaitForSeconds(1.4f);
			anit.SetBool("magic4", false);
		} else if ( flag == 7 ) {		// knock
			anit.SetBool("run", false);
			anit.SetBool("combo", false);
			anit.SetBool("summon", false);
			anit.SetBool("magic1", false);
			anit.SetBool("magic2", false);
			anit.SetBool("magic3", false);
			anit.SetBool("magic4", false);
			
			yield return new WaitForSeconds(1.0f);
			anit.SetBool("knock", false);
		}
	}
	
	// 몬스터와 부딛혀서 맞았을때.. 펑션
	public void hit(int [] opts) {
		// Calls with anything other than exactly two values are ignored.
		if( opts.Length != 2 ) {
			return;
		}

		// 상태에따라 데미지를 처리하고, hp가 0이하일때는 die flag
		// opts[0] : damege
		// opts[1] : 0:nothing, 1:knockout... ..
		int damage = opts[0] + (int)(UnityEngine.Random.Range(0,opts[0]*0.25f)) - dex;
		if( damage <= 0 ) {
			damage = UnityEngine.Random.Range(1, 10);
		}
		if( damage > hp ) {
			damage = hp;
			hp = 0;
		} else {
			hp -= damage;
		}

		GameObject damage_gm = Instantiate(damagePrefab) as GameObject;
		// The damage is 0 here only when hp was already 0, so "miss" shows only then.
		if( damage > 0 ) {
			damage_gm.GetComponent<floatHPDamage>().setInstance(hpBarPos, damage + "", 2);
		} else {
			damage_gm.GetComponent<floatHPDamage>().setInstance(hpBarPos, "miss", 2);
		}
		
		// On death the player is retagged "body", plays the die animation and stops moving and
		// summoning, and the stage manager is told. A surviving player hit by PUNCHKUCK is knocked
		// down for 0.3 s, during which FixedUpdate ignores input.
		if( hp <= 0 ) {
			hp = 0;
			tag = "body";
			anit.SetBool("die", true);
			audio1Play(dieClip, 0.5f, 1f, 1);
			playerAlive = false;
			sgm.setPlayerDead();
		} else if( opts[1] == MONSTER_ATTACK_TYPE.PUNCHKUCK ) {		// 맞아서 쓰러지는 상태
			audio1Play(knockClip, 0.3f, 1f, 1);
			setKnockState();
			
			Invoke("resetKnockState", 0.3f);
		}
	}
	
	void setKnockState() {
		anit.SetBool("knock", true);
	}
	
	void resetKnockState() {
		anit.SetBool("knock", false);
	}

	public void sendPosition(Vector2 pos) {
		w = pos.x;
		h = pos.y;
	}
	/// <summary>
	/// Type 1 goes through the stage manager's voice player and type 2 through this object's audio
	/// source; other types, and every type when the SFX setting read in Awake is off, stay silent.
	/// </summary>
	public void audio1Play(AudioClip clip, float vol, float pitch, int type) {
		if( !sfxFlag ) {
			return;
		}
		if( type == 1 ) {
			sgm.makeVoice(clip, vol, pitch);
		} else if( type == 2 ) {
			sfxAudio.volume = vol;
			sfxAudio.pitch = pitch;
			sfxAudio.PlayOneShot(clip);
		}
	}
	/// <summary>
	/// Returns the turn from fwd to targetDir around the up axis in the range 0 up to 360.
	/// Vector3.Angle gives only 0–180, so a clockwise result from AngleDir is mirrored to 360 minus
	/// the angle.
	/// </summary>
	float ContAngle(Vector3 fwd, Vector3 targetDir) {
		float angle = Vector3.Angle(fwd, targetDir);
		
		if (AngleDir(fwd, targetDir, Vector3.up) == -1) {
			angle = 360f - angle;
			
			if (angle > 359.9999f) {
				angle -= 360.0f;
			}
			return angle;
		} else {
			return angle;
		}
	}
	/// <summary>
	/// The sign of the cross product's y-component tells which side targetDir is on; 0 means the
	/// vectors are parallel or opposite.
	/// </summary>
	int AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up) {
		Vector3 perp = Vector3.Cross(fwd, targetDir);
		float dir = Vector3.Dot(perp, up);
		
		if (dir > 0f) {
			return 1;
		} else if (dir < 0f) {
			return -1;
		} else {
			return 0;
		}
	}
}
