using UnityEngine;
using System.Collections;

public class StageCompletePanel : MonoBehaviour {

	[SerializeField]
	UILabel title_lbl;
	[SerializeField]
	UILabel time_lbl;
	[SerializeField]
	UILabel stage_clear_gold_lbl;
	[SerializeField]
	UILabel stone_gold_lbl;
	[SerializeField]
	GameObject next_level_obj;

	StageGameManager sgm;
	BGM bgm;
	PlayerCtrl pc;

	StageManager sm;
	StoneManager stm;
	AccountManager am;
	SystemMessageManager smm;

	void Awake(){
		sm=StageManager.Instance;
		stm=StoneManager.Instance;
		am=AccountManager.Instance;
		smm=SystemMessageManager.Instance;

		sgm=GameObject.FindGameObjectWithTag("SGM").GetComponent<StageGameManager>();
		bgm=GameObject.FindGameObjectWithTag("BGM").GetComponent<BGM>();
		pc=FindObjectOfType<PlayerCtrl>();
	}

	/// <summary>
	/// Defaults to a loss, so a call with no argument awards no stage gold.
	/// </summary>
	public void init(bool isWon=false){
		StartCoroutine(playCompleteBGM(isWon));

		// The loading panel stays up until the save callback runs, whatever status code comes
		// back.
		smm.showLoadingPanel ();

		int current_stage=CommonData.curStage;
		float stage_clear_gold=0;
		// Only a win gets the stage reward and the kill gold; a loss earns zero gold and so zero stone bonus.
		if(isWon)stage_clear_gold=sm.getStageInfo(current_stage).gold_reward+pc.getGold();
		int stone_gold_ratio=stm.getStoneSpecInfo(STONE_ID.gold_stone,am.getStoneLevel(STONE_ID.gold_stone));
		//시계석
		float stone_gold=stage_clear_gold*(stone_gold_ratio/100f);

		float earned_gold=stage_clear_gold+stone_gold;
		float total_gold=am.userInfo.gold + earned_gold;
		//기존 스테이지 보다 깼으면 
		int open_stage=am.userInfo.open_stage;
		// Unlocks the next stage only when the player beat the newest open stage and it is not the
		// last one; replaying older stages never moves it.
		if(isWon &&  open_stage==CommonData.curStage && open_stage<sm.getMaxStage())open_stage=open_stage+1;


		WWWSender.Instance.saveStage(total_gold, earned_gold, pc.level,pc.getExp(), open_stage, isWon,(WWWHelper.STATUS_CODE code)=>{
			smm.hideLoadingPanel();
			
			// The labels are filled only after the server answers, so the panel shows the final
			// figures rather than a guess.
			setUI(isWon, stage_clear_gold, stone_gold);
		});
	}

	void setUI(bool isWon, float stage_clear_gold, float stone_gold){
		if(isWon){
			string temp=string.Format("Stage {0} Clear!",CommonData.curStage);
			title_lbl.text= temp;

			next_level_obj.SetActive(true);
		}else {
			string temp=string.Format("Stage {0} Failed!",CommonData.curStage);
			title_lbl.text= temp;

			// After a loss, "next" is still offered when a later stage is already open.
			if(CommonData.curStage<am.userInfo.open_stage){
				next_level_obj.SetActive(true);
			}else {
				next_level_obj.SetActive(false);
			}
		}
		stage_clear_gold_lbl.text="0";
		stone_gold_lbl.text="0";
		time_lbl.text=getTimeStr();
		StartCoroutine(countUpUI(0,(int)stage_clear_gold , stage_clear_gold_lbl));
		StartCoroutine(countUpUI(0,(int)stone_gold , stone_gold_lbl));
	}

	IEnumerator playCompleteBGM(bool isWon){
		yield return new WaitForSeconds(1f);
		if(isWon){
			bgm.completeBGMPlay();
		}else {
			bgm.failedBGMPlay();
		}
	}

	string getTimeStr(){
		System.DateTime start=sgm.stageBeginTime;
		System.DateTime end=System.DateTime.Now;
		System.TimeSpan diff=end-start;
		// Whole minutes, so a run of 1h05m shows "65".
		int minute=(int)diff.TotalMinutes;
		return minute.ToString("d2")+" : "+diff.Seconds.ToString("d2");
	}
	IEnumerator countUpUI(int prev_gold, int gold , UILabel target_lbl){
		//포인트 증감 애니메이션 설정		
		float pointAnimDurationSec = 2f;	//증감 완료시간
		float pointAnimTimer       = 0f;	//타이머
		
		float displayedGold      = prev_gold;			//현재 표시갯수
		//현재 포인트가 플레이 포인트에 다. 다다를 때 까지 루프.
		while(displayedGold!=gold){
			//포인트 증감 애니메이션
			//증감타이머+
			pointAnimTimer += Time.deltaTime;
			//현재 포인트 변경 갯수
			float prcComplete = pointAnimTimer / pointAnimDurationSec;
			//현재 표시 포인트 변경. 
			displayedGold      = Mathf.Lerp( prev_gold, gold, prcComplete);			
			//포인트 표시의 변경		
			target_lbl.text = displayedGold.ToString("n0");
			yield return new WaitForFixedUpdate();
		}
	}

}
