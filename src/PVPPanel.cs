/*
 * Main PVP panel: on start it requests the match history and adds a PVPHistoryRow for each record,
 * and its buttons open the monster-pick sub-panel or the rank panel, or close it. A plain play and
 * a revenge from a history row both reach openPVPSubPanel after setting the account's PVP
 * selection.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PVPPanel : MonoBehaviour {
	[SerializeField]
	private GameObject playBtn_gm;
	[SerializeField]
	private GameObject content_gm;
	[SerializeField]
	private GameObject history_gm;
	[SerializeField]
	private GameObject parentGridObj;
	[SerializeField]
	private GameObject pvpHistoryRowPrefab;

	[SerializeField]
	private GameObject pvpSubPanel;
	[SerializeField]
	private GameObject pvpRankPanelObj;

	private SystemMessageManager smm;
	private MenuGameManager mgm;

	private void Awake(){
		smm = SystemMessageManager.Instance;
		mgm = MenuGameManager.Instance;
	}
	private void Start(){
		drawUI();
	}

	private void drawUI(){
		smm.showLoadingPanel();
		WWWSender.Instance.getPVPHistory (delegate(System.Collections.Generic.List<PVPRecord> list, WWWHelper.STATUS_CODE code) {
			smm.hideLoadingPanel();
			// On a failed request or a null list, only the loading panel is hidden and no rows are
			// drawn.
			if(code == WWWHelper.STATUS_CODE.success && list != null){
				int w_cnt = 0;
				int l_cnt = 0;
				for(int i = 0; i < list.Count; i++){
					PVPRecord pvpInfo = list[i];
					if(pvpInfo.win_flag == 1){
						++w_cnt;
					}else{
						++l_cnt;
					}
					PVPHistoryRow row = NGUITools.AddChild(parentGridObj, pvpHistoryRowPrefab).GetComponent<PVPHistoryRow>();
					row.init(pvpInfo, this);
				}
				parentGridObj.GetComponent<UIGrid>().Reposition();
			}
		});
	}
	public void clickPlayBtn(){
		mgm.playNormalBtn ();

		// A plain match resets the selection to no opponent number and no revenge, clearing
		// anything a revenge touch left.
		PVPSelectedInfo selInfo = new PVPSelectedInfo ();
		selInfo.pvp_m_no = 0;
		selInfo.revenge_flag = 0;

		AccountManager.Instance.pvpSelectedInfo = selInfo;

		openPVPSubPanel ();
	}

	public void openPVPSubPanel(){
		pvpSubPanel.SetActive (true);
	}
	public void clickCloseBtn(){
		mgm.playNormalBtn ();
		closePanel ();
	}

	private void closePanel(){
		gameObject.SetActive (false);
	}
	public void clickPVPRankPanel(){
		mgm.playNormalBtn ();

		pvpRankPanelObj.SetActive (true);
	}
}
