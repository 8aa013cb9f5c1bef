/*
 * Requests the PVP ranking when shown and adds a PVPRankRow per entry; closing only hides the
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class PVPRankPanel : MonoBehaviour {
	private MenuGameManager mgm;
	[SerializeField]
	private GameObject rowPrefab;
	[SerializeField]
	private UIGrid grid;

	private void Awake(){
		mgm = MenuGameManager.Instance;
	}
	private void Start () {
		SystemMessageManager smm = SystemMessageManager.Instance;
		smm.showLoadingPanel ();
		WWWSender.Instance.getPVPRank (delegate(WWWHelper.STATUS_CODE code, List<PVPRank> rows, int left_sec) {
			smm.hideLoadingPanel();
			GameObject parentObject = grid.gameObject;
			// Ranks are numbered from 1 in the order the rows arrive in the callback.
			int rank = 1;
			
			foreach(var row in rows){
				PVPRankRow prefab = NGUITools.AddChild(parentObject, rowPrefab).GetComponent<PVPRankRow>();
				prefab.init(rank, row);
				
				++rank;
			}
			grid.Reposition();
			
		});
	}

	public void closeWindow(){
		mgm.playNormalBtn ();
		gameObject.SetActive(false);
	}
}
