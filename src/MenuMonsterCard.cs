/*
 * Drives one monster card: a locked card shows its opening price, an owned card shows stats, bars
 * and level-up price, with the level read from AccountManager and stats from MonsterManager.
 * Opening and levelling up both pass a gold check and then send the same enforce request, whose
 * callback redraws the card on success. The equip toggle edits the working line-up of the
 * MonsterPanel that init supplies before drawUI runs, and it refuses to add past the slot count
 * for the player's level.
 */
using UnityEngine;
public class MenuMonsterCard : MonoBehaviour {
	public UILabel title_label, level_label, att_label, dex_label, hp_label, mp_label;

	[SerializeField]
	private GameObject attObj, dexObj, hpObj, mpObj;
	[SerializeField]
	private UILabel levelLabel;

	public UISprite icon_sprite;
	public GameObject level_btn;
	[SerializeField]
	private UILabel level_btn_label;

	public UIWidget HP_widget, ATT_widget, DEX_widget;
	public UIToggle equipped_widget;

	private MONSTER_ID monsterID;
	/// <summary>
	/// Set only by drawUI for an owned card, and clickLevelupButton's level-up branch reads its
	/// price from here.
	/// </summary>
	private MonsterInfo monsterInfo;

	private AccountManager am;
	private MonsterManager mm;
	private SystemMessageManager smm;
	private MenuGameManager mgm;
	/// <summary>
	/// HP bar width taken in Awake; all three stat bars scale from this one width, so they share a
	/// full length.
	/// </summary>
	private float originalWidth;
	private MonsterPanel monsterPanel;
	private bool isToggleInit;

	private void Awake(){
		mgm = MenuGameManager.Instance;
		am = AccountManager.Instance;
		mm = MonsterManager.Instance;
		smm = SystemMessageManager.Instance;

		originalWidth = HP_widget.width;
	}

	public void init(MonsterPanel monsterPanel, MONSTER_ID id){
		monsterID = id;
		this.monsterPanel = monsterPanel;
		drawUI();
	}

	private void drawUI(){
		int level = am.getUsersMonsterLevel(monsterID);
		icon_sprite.spriteName = monsterID.ToString();
		// Level 0 means not owned: level-1 data supplies the name and opening price, and the stat
		// rows and toggle are hidden.
		if(level == 0) {
			MonsterInfo _monsterInfo = mm.getMonsterInfo(monsterID, 1);
			title_label.text = _monsterInfo.name;
			level_label.text = "Open card";
			level_btn_label.text = string.Format("{0} Gold", _monsterInfo.open_gold.ToString ("n0"));
			attObj.SetActive(false);
			dexObj.SetActive(false);
			hpObj.SetActive(false);
			mpObj.SetActive(false);
			equipped_widget.gameObject.SetActive(false);
		}else{
			monsterInfo = mm.getMonsterInfo(monsterID, level);

			int att = monsterInfo.att;
			int dex = monsterInfo.dex;
			int hp = monsterInfo.hp;
			int max_level = monsterInfo.max_level;
			int required_mp = monsterInfo.summon_mp;


			attObj.SetActive(true);
			dexObj.SetActive(true);
			hpObj.SetActive(true);
			mpObj.SetActive(true);

			equipped_widget.gameObject.SetActive(true);
			title_label.text = monsterInfo.name;
			level_label.text = string.Format("Level {0}", level.ToString("n0"));
			att_label.text = att.ToString("n0");
			dex_label.text = dex.ToString("n0");
			hp_label.text = hp.ToString("n0");
			mp_label.text = string.Format("Need {0} mana", required_mp.ToString("n0"));
			MonsterInfo maxInfo = mm.getMaxMonsterInfo(monsterID);
			setWidgetWidth(ATT_widget, att,  maxInfo.att);
			setWidgetWidth(DEX_widget, dex,  maxInfo.dex);
			setWidgetWidth(HP_widget, hp,  maxInfo.hp);
			// At the top level the level label and button are replaced, so no further price is
			// shown.
			if(level >= max_level) {
				level_label.text = "MAX LEVEL";
				level_btn.SetActive(false);
			}
			else {
				level_btn.SetActive(true);
				level_btn_label.text = string.Format("{0} Gold", monsterInfo.user_levelup_gold.ToString ("n0"));
			}

			equipped_widget.gameObject.SetActive(true);

			// The toggle mirrors the panel's working line-up, not the saved one, so unsaved picks
			// survive a redraw.
			bool isOn = monsterPanel.containsMonsterCard(monsterID);
			equipped_widget.Set (isOn, false);
		}
	}

	private void setWidgetWidth(UIWidget widget, float curVal, float maxVal){
		// Bar length is the stat's share of its max-level value, floored at 50 so low stats stay
		// visible; with a width of 200, hp 10 of 100 gives 20, raised to 50, and att 60 of 120
		// gives 100.
		float newWidth = originalWidth * (curVal / maxVal);
		if(newWidth < 50)
			newWidth = 50;
		widget.width = (int)newWidth;
	}

	public void clickLevelupButton(){
		mgm.playNormalBtn();
		// Level is re-read from the account, so a card opened since the last draw takes the
		// level-up branch.
		int level = am.getUsersMonsterLevel(monsterID);
		float userGold = am.userInfo.gold;
		if(level == 0) {
			MonsterInfo info = mm.getMonsterInfo(monsterID, 1);
			int openGold = info.open_gold;
			if(openGold > userGold){
				showNotEnoughGoldMsgPanel();
				return;
			}
			smm.showLoadingPanel();
			wwwSenderEnforce();
		}
		else {
			int levelupGold = monsterInfo.user_levelup_gold;

			if(levelupGold > userGold) {
				showNotEnoughGoldMsgPanel();
				return;
			}
			smm.showLoadingPanel();
			wwwSenderEnforce();
		}
	}

	private void wwwSenderEnforce(){
		WWWSender.Instance.enforce(monsterID, delegate(WWWHelper.STATUS_CODE code, EnforceIno enforceInfo) { 
			smm.hideLoadingPanel();
			string msg = "Level up Failed!";
			if(enforceInfo.is_levelup){
				msg = "Level up Successed!";
				mgm.playPurchaseSound();
			}else{
				mgm.playNegativeBtn();
			}
			// The card is redrawn only after the message is dismissed and only on a successful
			// level-up; the wealth display is refreshed in both cases.
			smm.show(msg, () => {
				if(enforceInfo.is_levelup){
					drawUI();
				}
				mgm.playNormalBtn();
				mgm.refreshWealthUI();
			}
			);
		});
	}

	private void showNotEnoughGoldMsgPanel(){
		mgm.playNegativeBtn();
		smm.show("Not enough gold", "OK", "GO TO SHOP",
			() => {
				mgm.playNormalBtn();
			},
			() => { // 상점 창으로 넘어감
				mgm.playNormalBtn();
				mgm.openStorePanel();
			});
	}

	public void clickToggleButton(){
		mgm.playNormalBtn();
		// The first call after the card is created only sets the flag and changes nothing in the
		// line-up.
		if(!isToggleInit){
			isToggleInit = true;
			return;
		}
		bool isOn = equipped_widget.value;
		if(!isOn){
			monsterPanel.removeMonsterCard(monsterID);
		}else{
			int maxMonsters = CommonData.possibleMonsterSlotCnt(am.userInfo.level);
			int curMonsters = monsterPanel.getMonsterCardCount();
			// When the slots are full, the message lists the slot counts at levels 14, 19, 24 and
			// 25, and the toggle is switched back off, leaving the line-up unchanged.
			if(maxMonsters <= curMonsters){
				int lv14 = CommonData.possibleMonsterSlotCnt(14);
				int lv19 = CommonData.possibleMonsterSlotCnt(19);
				int lv24 = CommonData.possibleMonsterSlotCnt(24);
				int lv25 = CommonData.possibleMonsterSlotCnt(25);
				string msg = string.Format("Slot is already full ({0}/{0})\n ~ Level. 14 : {1} slots open\n ~ Level. 19 : {2} slots open\n ~ Level. 24 : {3} slots open\n ~ : {4} slots open",
				                           maxMonsters, lv14, lv19, lv24, lv25);
				smm.show(msg, () => {
					mgm.playNormalBtn();
				});
				equipped_widget.Set (false, false);
				return;
			}
			monsterPanel.addMonsterCard(monsterID);
		}
	}
}
