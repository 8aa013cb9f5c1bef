/*
 * Shows the logged-in account's level, stats, open slot count and account buttons. Start caches
 * four manager singletons and the full HP bar width, then calls drawUI. drawUI writes base stats
 * with stone bonuses into labels and shrinks four bars to the ratio of current to maximum values.
 * The click handlers play the button sound, then open the register or rename panels or confirm a
 * logout.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UserInfoPanel : MonoBehaviour {
	
	private MenuGameManager mgm;
	private AccountManager am;
	private StoneManager sm;
	private SystemMessageManager smm;
	
	
	public UILabel level_lbl;	
	public UILabel hp_lbl;
	public UILabel mp_lbl;
	public UILabel att_lbl;
	public UILabel dex_lbl;
	public UILabel slot_lbl;
	public UILabel mid_lbl;
	
	public UIWidget hp_widget;
	public UIWidget mp_widget;
	public UIWidget att_widget;
	public UIWidget dex_widget;
	
	public GameObject registBtnGm;
	public GameObject logoutBtnGm;
	public GameObject renameBtnGm;
	
	private float originalWidth;
	
	[SerializeField]
	private GameObject registFormPanel;
	
	[SerializeField]
	private GameObject renameFormPanel;
	
	void Start() {
		mgm = MenuGameManager.Instance;
		am = AccountManager.Instance;
		sm = StoneManager.Instance;
		smm = SystemMessageManager.Instance;
		
		// Read before drawUI resizes hp_widget; all four bars are scaled from this one width.
		originalWidth = hp_widget.width;
		
		//드로잉 UI
		drawUI();
	}
	
	
	private void drawUI() {
		
		UserInfo ui = am.userInfo;
		
		//유저 능력치 계산
		int user_level = ui.level;
		int user_hp_stone = sm.getStoneSpecInfo(STONE_ID.hp_stone, ui.hp_stone);
		int user_mp_stone = sm.getStoneSpecInfo(STONE_ID.mp_stone, ui.mp_stone);
		int user_att_stone = sm.getStoneSpecInfo(STONE_ID.att_stone, ui.att_stone);
		int user_dex_stone = sm.getStoneSpecInfo(STONE_ID.dex_stone, ui.dex_stone);
		
		//max 능력치 계산
		int max_stone_level = sm.getMaxLevel();
		// Every stat's maximum bonus uses the stone level from getMaxLevel; paired with
		// getUserMaxSpecInfo it gives each bar's full-scale value.
		int max_hp_stone = sm.getStoneSpecInfo(STONE_ID.hp_stone, max_stone_level);
		int max_mp_stone = sm.getStoneSpecInfo(STONE_ID.mp_stone, max_stone_level);
		int max_att_stone = sm.getStoneSpecInfo(STONE_ID.att_stone, max_stone_level);
		int max_dex_stone = sm.getStoneSpecInfo(STONE_ID.dex_stone, max_stone_level);
		
		
		
		UserSpecInfo spec = am.getUserSpecInfo(user_level);
		UserSpecInfo maxSpec = am.getUserMaxSpecInfo();
		
		
		level_lbl.text = string.Format("LV. {0}", user_level);
		// n0 prints a whole number with the culture's group separators, for example 12345 as
		// 12,345 in en-US: base stat, then stone bonus.
		hp_lbl.text = string.Format("{0} (+{1})", spec.hp.ToString("n0"), user_hp_stone.ToString("n0"));
		mp_lbl.text = string.Format("{0} (+{1})", spec.mp.ToString("n0"), user_mp_stone.ToString("n0"));
		att_lbl.text = string.Format("{0} (+{1})", spec.att.ToString("n0"), user_att_stone.ToString("n0"));
		dex_lbl.text = string.Format("{0} (+{1})", spec.dex.ToString("n0"), user_dex_stone.ToString("n0"));
		slot_lbl.text = string.Format("{0} OPEN SLOTS", CommonData.possibleMonsterSlotCnt(user_level));
		mid_lbl.text = ui.id;
		
		
		float cur_hp = CommonData.getCalculatedValueWithPercentage(spec.hp, user_hp_stone);		
		float max_hp = CommonData.getCalculatedValueWithPercentage(maxSpec.hp, max_hp_stone);		
		float cur_mp = CommonData.getCalculatedValueWithPercentage(spec.mp, user_mp_stone);		
		float max_mp = CommonData.getCalculatedValueWithPercentage(maxSpec.mp, max_mp_stone);		
		float cur_att = CommonData.getCalculatedValueWithPercentage(spec.att, user_att_stone);		
		float max_att = CommonData.getCalculatedValueWithPercentage(maxSpec.att, max_att_stone);		
		float cur_dex = CommonData.getCalculatedValueWithPercentage(spec.dex, user_dex_stone);		
		float max_dex = CommonData.getCalculatedValueWithPercentage(maxSpec.dex, max_dex_stone);		
		
		
		setWidgetWidth(hp_widget, cur_hp, max_hp);
		setWidgetWidth(mp_widget, cur_mp, max_mp);
		setWidgetWidth(att_widget, cur_att, max_att);
		setWidgetWidth(dex_widget, cur_dex, max_dex);
		
		
		// A guest (is_guest 1) gets Register instead of Rename; Logout shows for both.
		if (ui.is_guest == 1) {
			registBtnGm.SetActive(true);
			logoutBtnGm.SetActive(true);
			renameBtnGm.SetActive(false);
		} else {
			registBtnGm.SetActive(false);
			logoutBtnGm.SetActive(true);
			renameBtnGm.SetActive(true);
		}
	}
	
	private void setWidgetWidth(UIWidget widget, float curVal, float maxVal) {
		
		// Original width 200, current 50 and max 200 give 0.25 and a width of 50; the cast to int
		// truncates.
		float percent = curVal / maxVal;
		float width = originalWidth * percent;
		widget.width = (int)width;
	}
	
	public void clickRegistBtn() {
		mgm.playNormalBtn();
		registFormPanel.SetActive(true);
	}
	
	public void clickLogoutBtn() {
		mgm.playNormalBtn();
		
		UserInfo ui = am.userInfo;
		string msg;
		
		if (ui.is_guest == 1) {
			msg = "Your guest account will be removed, are you sure?\nOr you can regist your account.";
		} else {
			msg = "Are you sure?";
		}
		
		// The first callback runs on OK, the second on NO.
		smm.show(msg, "OK", "NO", 
			()=> 
			{
				mgm.playNormalBtn();
				smm.showLoadingPanel();
				WWWSender.Instance.logout((WWWHelper.STATUS_CODE code)=> 
				{
					smm.showLoadingPanel();
					if (code == WWWHelper.STATUS_CODE.success) {
						// User info is cleared only when logout succeeds, but the login scene
						// loads either way.
						am.clearUserInfo();
					}
					SceneManager.LoadScene("login");
				});
			}, 
			()=> 
			{
				mgm.playNormalBtn();
			});
		
	}
	
	public void clickRenameBtn() {
		mgm.playNormalBtn();
		renameFormPanel.SetActive(true);
	}
}
