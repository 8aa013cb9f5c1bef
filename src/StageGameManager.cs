/*
 * Runs one battle stage. Awake reads the stage number, plans how many of each enemy kind to spawn,
 * builds the terrain, the player and one summon card per owned monster, and picks a spawn
 * interval. Start then starts the music, the spawn coroutine and the stage title. Enemies appear
 * one per interval in a fixed kind order, with spawning held while 15 are on the field, until the
 * planned total is reached. The result panel opens three seconds after checkStageCleared finds no
 * enemy left or after setPlayerDead, and every LateUpdate refreshes the HP totals and the balance
 * slider.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement ;
using Holoville.HOTween;
using System;

public class StageGameManager : MonoBehaviour {

	public GameObject vsGm;
	public PlayerCtrl pc;
	public UILabel allyHPlb, enermyHPlb;
	UISlider vsSlider;
	public GameObject pauseMenu;
	public GameObject stageMsg;
	public AudioClip btnClickSfx;

	/// <summary>
	/// beginMonsterTimer skips a spawn tick while this many objects tagged "enermy" are alive.
	/// </summary>
	int enermyLimitedCnt=15;	//적 최대 필드 숫자

	[SerializeField]
	GameObject stageMonsterCardPrefab;
	[SerializeField]
	GameObject monsterCardGridObj;

	/// <summary>
	/// Copied from CommonData.curStage in Awake; it selects the spawn interval, the monster stats
	/// and the music.
	/// </summary>
	int curStage=0;

	/// <summary>
	/// Planned spawn count per enemy kind, taken from the stage info.
	/// </summary>
	int treeman1Cnt=0 , treeman2Cnt=0 , treeman3Cnt=0 , archerCnt=0 , swordCnt=0 , magic1Cnt=0 , magic2Cnt=0, magic3Cnt=0 , troll1Cnt=0 , troll2Cnt=0;
	/// <summary>
	/// How many of each kind have spawned so far; generateMonsterPlan raises each one until it
	/// equals its planned count.
	/// </summary>
	int treeman1CCnt=0 , treeman2CCnt=0 , treeman3CCnt=0 , archerCCnt=0 , swordCCnt=0 , magic1CCnt=0 , magic2CCnt=0, magic3CCnt=0 , troll1CCnt=0 , troll2CCnt=0;

	float enermyGenerateTime=0;
	/// <summary>
	/// enermyMaxCnt is the sum of all planned counts, enermyCurCnt counts spawns so far, and
	/// enermyAliveCnt holds the tagged enemies counted on the last tick.
	/// </summary>
	int enermyMaxCnt=0 , enermyCurCnt=0 , enermyAliveCnt=0;
	public GameObject enermysummonSfx;

	[SerializeField]
	AudioSource audioVoice;
	/// <summary>
	/// Set in Start; StageCompletePanel subtracts it from the current time to show the play time.
	/// </summary>
	public DateTime stageBeginTime;

	public StageCompletePanel stageCompletePanel;
	MonsterManager mm;
	[SerializeField]
	UISprite stageSprite;

	void Awake () {
		// timeScale is global and outlasts scene loads, so a stage reloaded from the pause menu
		// would otherwise start frozen.
		Time.timeScale=1f;
		curStage = CommonData.curStage;
		mm=MonsterManager.Instance;
		StageInfo stInfo = StageManager.Instance.getStageInfo(curStage);
		// A stage past the last one sends the player back to the menu and skips all setup.
		if(curStage>StageManager.Instance.getMaxStage()){
            goMenuSceneAction ();
			return;
		}
		//각 스테이지 생성할 몬스터 갯수 불러옴
		treeman1Cnt = stInfo.treeman1;
		treeman2Cnt = stInfo.treeman2;
		treeman3Cnt = stInfo.treeman3;
		archerCnt = stInfo.archer;
		swordCnt = stInfo.sword;
		magic1Cnt = stInfo.magic1;
		magic2Cnt = stInfo.magic2;
		magic3Cnt = stInfo.magic3;
        troll1Cnt = stInfo.troll1;
        troll2Cnt = stInfo.troll2;

		//몬스터 생성할 갯수.
		enermyMaxCnt = treeman1Cnt + treeman2Cnt + treeman3Cnt + archerCnt + swordCnt + magic1Cnt + magic2Cnt + magic3Cnt + troll1Cnt + troll2Cnt;

		//맵 생성
		Instantiate(Resources.Load("Terrain/"+stInfo.location.ToString(), typeof(GameObject)), Vector3.zero, Quaternion.identity );

		//player 생성
		GameObject player = Instantiate( Resources.Load("CharacterPrefab/Player", typeof(GameObject) ), Vector3.zero , Quaternion.identity ) as GameObject;
		pc=player.GetComponent<PlayerCtrl>();
		List<MONSTER_ID> monsters=AccountManager.Instance.userInfo.monsters;
		// One card for each entry in the owned list, so a duplicate entry gives a duplicate card;
		// Reposition afterwards lays out the new children.
		foreach(MONSTER_ID ma in monsters){
			PlayerMonsterIconEvent pmie=NGUITools.AddChild(monsterCardGridObj , stageMonsterCardPrefab).GetComponent<PlayerMonsterIconEvent>();
			pmie.init(ma,pc);
		}
		monsterCardGridObj.GetComponent<UIGrid>().Reposition();

		// Spawn interval by stage: 1 to 4 gives 1.27 s, 5 to 11 gives 0.8 s, 12 to 16 gives 0.55
		// s, 17 to 24 gives 0.42 s, and 25 or more gives 0.3 s, e.g. stage 12 spawns every 0.55 s.
		if(curStage<5){
			enermyGenerateTime=1.27f;
		}else if(curStage<12){
			enermyGenerateTime=0.8f;
		}else if(curStage<17){
			enermyGenerateTime=0.55f;
		}else if(curStage<25){
			enermyGenerateTime=0.42f;
		}else {
			enermyGenerateTime=0.3f;
		}

		// Keeps the game running while the application is not focused.
		Application.runInBackground = true;
	}

	void Start(){
		vsSlider=vsGm.GetComponent<UISlider>();
		BGM bgm = GameObject.FindGameObjectWithTag("BGM").GetComponent<BGM>();
		bgm.BGMPlay(curStage);
		StartCoroutine(beginMonsterTimer());
		stageBeginTime=System.DateTime.Now;

		StartCoroutine(showStageLabel());
	}
	/// <summary>
	/// The alpha rises 0.015 per step, so the fade takes about 67 steps; each short wait resumes on
	/// a following frame. After a one-second hold the label is tweened upward over one second.
	/// </summary>
	IEnumerator showStageLabel(){
		string txt=string.Format("STAGE {0}",curStage);
		stageSprite.GetComponentInChildren<UILabel>().text=txt;
		stageSprite.alpha=0;
		stageSprite.transform.localPosition=Vector3.zero;
		while(stageSprite.alpha<1f){
			stageSprite.alpha+=0.015f;
			yield return new WaitForSeconds(0.0005f);
		}
		yield return new WaitForSeconds(1f);

		HOTween.To(stageSprite.transform , 1f , "position" , new Vector3(0,2,0) , true ,EaseType.EaseInExpo ,0);
	}


	/// <summary>
	/// Each pass spawns at most one enemy; WaitForSeconds uses scaled time, so spawning stops while
	/// the game is paused at timeScale 0.
	/// </summary>
	IEnumerator beginMonsterTimer(){
		while(enermyCurCnt<enermyMaxCnt){
			enermyAliveCnt=GameObject.FindGameObjectsWithTag("enermy").Length;
			if(enermyAliveCnt<enermyLimitedCnt){
				generateMonsterPlan();
			}
            yield return new WaitForSeconds(enermyGenerateTime);
		}
	}


	/// <summary>
	/// A player death shows the result panel as a loss.
	/// </summary>
	public void setPlayerDead(){
		StartCoroutine(showGameOverUI(false));
	}

	/// <summary>
	/// Nothing happens until every planned enemy has spawned, and the stage counts as cleared only
	/// when no object tagged "enermy" is left.
	/// </summary>
	public void checkStageCleared(){
		if(enermyCurCnt<enermyMaxCnt)return;
		int enermyCnt=GameObject.FindGameObjectsWithTag("enermy").Length;
		if(enermyCnt==0){
			StartCoroutine(showGameOverUI(true));
		}
	}

	/// <summary>
	/// The panel is activated before init because its Awake fetches the managers it uses and a
	/// coroutine cannot start on an inactive object.
	/// </summary>
	IEnumerator showGameOverUI(bool is_cleared){
		yield return new WaitForSeconds(3f);
		stageCompletePanel.gameObject.SetActive(true);
		stageCompletePanel.init(is_cleared);
	}

	public void showFadeMsg(GameObject parentGm , string msg){
		GameObject uiMsg = NGUITools.AddChild(parentGm, Resources.Load("UIPrefab/floatTextMsg") as GameObject );
		uiMsg.SetActive(true);
		//Text Setting
		UILabel lb = uiMsg.GetComponentInChildren<UILabel>();
		lb.text=msg;
	}

	/// <summary>
	/// Attaches the message under the object found at the path "UI Root/Camera".
	/// </summary>
	public void showFadeMsg(string msg){
		showFadeMsg(GameObject.Find("UI Root/Camera") , msg);
	}

	/// <summary>
	/// Kinds are taken in a fixed order, all treeman1 first and troll2 last, one enemy per call;
	/// e.g. treeman1 = 2 and archer = 1 spawn treeman1, treeman1, archer.
	/// </summary>
	void generateMonsterPlan(){
		if(treeman1CCnt<treeman1Cnt){
			treeman1CCnt++;
			enermyCurCnt++;
			StartCoroutine(generateMonster(MONSTER_ID.treeman1));
		}else if(treeman2CCnt<treeman2Cnt){
			treeman2CCnt++;
			enermyCurCnt++;
			StartCoroutine(generateMonster(MONSTER_ID.treeman2));
		}else if(treeman3CCnt<treeman3Cnt){
			treeman3CCnt++;
			enermyCurCnt++;
			StartCoroutine(generateMonster(MONSTER_ID.treeman3));
		}else if(archerCCnt<archerCnt){
			archerCCnt++;
			enermyCurCnt++;
			StartCoroutine(generateMonster(MONSTER_ID.archer));
		}else if(swordCCnt<swordCnt){
			swordCCnt++;
			enermyCurCnt++;
			StartCoroutine(generateMonster(MONSTER_ID.sword));
		}else if(magic1CCnt<magic1Cnt){
			magic1CCnt++;
			enermyCurCnt++;
			StartCoroutine(generateMonster(MONSTER_ID.magic1));
		}else if(magic2CCnt<magic2Cnt){
			magic2CCnt++;
			enermyCurCnt++;
			StartCoroutine(generateMonster(MONSTER_ID.magic2));
		}else if(magic3CCnt<magic3Cnt){
			magic3CCnt++;
			enermyCurCnt++;
			StartCoroutine(generateMonster(MONSTER_ID.magic3));
		}else if(troll1CCnt<troll1Cnt){
			troll1CCnt++;
			enermyCurCnt++;
			StartCoroutine(generateMonster(MONSTER_ID.troll1));
		}else if(troll2CCnt<troll2Cnt){
			troll2CCnt++;
			enermyCurCnt++;
			StartCoroutine(generateMonster(MONSTER_ID.troll2));
		}
	}

	IEnumerator generateMonster(MONSTER_ID monsterId){
		// The integer overload of Random.Range excludes its maximum, so x is a whole number from
		// -20 to 19 and z one from 10 to 19.
		Vector3 pos = new Vector3(UnityEngine.Random.Range(-20 , 20), 0, UnityEngine.Random.Range(10,20) );

		Instantiate(enermysummonSfx , pos , Quaternion.identity);

		// The prefab is loaded by the enemy's enum name under CharacterPrefab.
		GameObject gm = (GameObject)Instantiate(Resources.Load("CharacterPrefab/"+monsterId.ToString(), typeof(GameObject)) , pos , Quaternion.identity);

		// Stats depend on both the enemy kind and the current stage.
		MonsterInfo monsterInfo=mm.getMonsterInfo(monsterId,curStage);
		
		MonsterAI ma = gm.GetComponent<MonsterAI>();
		ma.enermyFlag = true;
		ma.attackType=1;	//방향 유지
		ma.setBasic(monsterInfo);

		yield return null;
	}

    /// <summary>
    /// Sums the HP from InfoSender on each ally and each enemy every frame; the player is skipped
    /// by name, and the shown ally count subtracts one to leave it out as well.
    /// </summary>
    private void LateUpdate()
    {
        GameObject[] allys = GameObject.FindGameObjectsWithTag("ally");
		GameObject[] enermys = GameObject.FindGameObjectsWithTag("enermy");
		int allyHp=0 , enermysHp=0;
		if( allys.Length > 0 ){
			for(int i=0 ; i<allys.Length ; i++ ){
				if( "Player(Clone)".Equals(allys[i].name)||"Player".Equals(allys[i].name) )continue;
				allyHp+= allys[i].GetComponent<InfoSender>().getHP();
			}
		}
		if( enermys.Length > 0 ){
			for(int i=0 ; i<enermys.Length ; i++ ){  
				enermysHp+= enermys[i].GetComponent<InfoSender>().getHP();
			}
		}
		allyHPlb.text=allyHp.ToString("n0")+"("+(allys.Length-1)+")";
		enermyHPlb.text=enermysHp.ToString("n0")+"("+enermys.Length+")";

		// The slider shows the ally share of total HP, e.g. ally 300 and enemy 100 give 1/(1/3+1)
		// = 0.75.
		// With neither side on the field the slider stands at the middle.
		float vs=(allyHp+enermysHp==0) ? 1f : (float)enermysHp/(float)allyHp;
		// With ally HP at 0 and some enemy HP, the float division gives infinity and the slider
		// reads 0.
		vsSlider.value=1f/(vs+1);
	}

	/// <summary>
	/// Plays nothing when sound effects are off, and a clip already playing is cut off because
	/// every voice shares one AudioSource.
	/// </summary>
	public void makeVoice(AudioClip clip, float vol, float ptch){
		if( !CommonData.getSFXflag() ) return;
		
		if( audioVoice.isPlaying ) {
			audioVoice.Stop();
		}
		audioVoice.clip=clip;
		audioVoice.volume=vol;
		audioVoice.pitch=ptch;
		audioVoice.Play();
	}

	public void playNormalBtn(){
		makeVoice(btnClickSfx , 0.07f , 1);
	}

	/// <summary>
	/// A timeScale of 0 also halts the spawn timer and the delayed result panel until offMenu
	/// restores it.
	/// </summary>
	public void onMenu(){
		playNormalBtn();
		Time.timeScale=0;
		pauseMenu.SetActive(true);
	}

	public void offMenu(){
		playNormalBtn();
		pauseMenu.SetActive(false);
		Time.timeScale=1f;
	}

	public void goMenuSceneAction(){
		playNormalBtn();
		offMenu();
		Time.timeScale=1f;
        SceneManager.LoadScene("menu");
	}

	/// <summary>
	/// The clicked object's name must be an exact SKILL_ID member name, or Enum.Parse throws.
	/// </summary>
	public void castPlayerMagic(GameObject gm){
		string skillName=gm.name;
		SKILL_ID skillId=(SKILL_ID)Enum.Parse(typeof(SKILL_ID),skillName);
		pc.castMagic(skillId);
	}

	/// <summary>
	/// Reloads the stage scene, and Awake reads the same curStage again.
	/// </summary>
	public void goReplay(){
		SceneManager.LoadScene("stage");
	}

	public void goNextStage(){
		// Advances the persisted stage before reloading; past the last stage, Awake sends the
		// player to the menu.
		CommonData.curStage++;
		SceneManager.LoadScene("stage");
	}
}
