/*
 * Lets the player pick three owned monsters for PVP by moving rows between two grids: owned
 * monsters already in the saved PVP line-up start in the bottom grid, the rest in the top. On play
 * the bottom grid must hold exactly three rows; their ids, in grid order, are compared with the
 * saved line-up, and the pvp scene loads either at once or after the server accepts the new
 * line-up.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class PVPSubPanel : MonoBehaviour {
	public UIGrid top_grid;
	public UIGrid btm_grid;
	[SerializeField]
	private GameObject pvpMonsterCradRowPrefab;
	private List <MONSTER_ID> ownedMonsterCardList;
	private List <MONSTER_ID> selectedMonsterCardList;
	private MenuGameManager mgm;
	private AccountManager am;
	private void Awake(){
		mgm = MenuGameManager.Instance;
		am = AccountManager.Instance;
	}
	private void Start () {
		CommonData.showFadeMsg (gameObject, "Drag & Drop down 3 monster cards you have");

		MonsterManager mm = MonsterManager.Instance;
		List<MONSTER_ID> selectedCards = am.userInfo.pvp_monsters;
		foreach (MONSTER_ID id in Enum.GetValues(typeof(MONSTER_ID))) {
			if(id == MONSTER_ID.Count){
				continue;
			}
			int level = am.getUsersMonsterLevel(id);
			// Monsters at level 0 are not owned and get no row.
			if(level == 0){
				continue;
			}
			MonsterInfo monsterInfo = mm.getMonsterInfo(id, level);
			GameObject parentObj;
			if(selectedCards != null && selectedCards.Contains(id)){
				parentObj = btm_grid.gameObject;
			}else{
				parentObj = top_grid.gameObject;
			}
			PVPMonsterCardRow row = NGUITools.AddChild(parentObj, pvpMonsterCradRowPrefab).GetComponent<PVPMonsterCardRow>();
			row.init(monsterInfo);
		}
		top_grid.Reposition ();
		btm_grid.Reposition ();
	}
	public void closeBtn(){
		mgm.playNormalBtn ();

		closePanel ();
	}

	private void closePanel(){
		gameObject.SetActive(false);
	}

	public void touchPlay(){
		List<Transform> list = btm_grid.GetChildList();

		if(list.Count != 3){
			CommonData.showFadeMsg (gameObject, "Please, select 3 cards");
			return;
		}
		List<MONSTER_ID> newList = new List<MONSTER_ID>();
		foreach(Transform trans in list){
			newList.Add(trans.GetComponent<PVPMonsterCardRow>().monsterId);
		}
		bool isSame = true;

		List<MONSTER_ID> myList = am.userInfo.pvp_monsters;

		// Order matters here too: the same three monsters reordered are saved again before the
		// scene loads.
		if (myList == null || myList.Count != newList.Count) {
			isSame = false;
		} else {
			for (int i = 0, imax = newList.Count; i < imax; i++) {
				if(newList[i] != myList[i]){
					isSame = false;
					break;
				}
			}
		}

		if (isSame) {
			SceneManager.LoadScene ("pvp");
		} else {
			SystemMessageManager smm = SystemMessageManager.Instance;
			smm.showLoadingPanel();
			WWWSender.Instance.savePVPMonster(newList, delegate(WWWHelper.STATUS_CODE code) {
				// On success the scene loads with the loading panel still shown; on failure it is
				// hidden and a retry message appears.
				if(code == WWWHelper.STATUS_CODE.success){
					SceneManager.LoadScene ("pvp");
				}else{
					smm.hideLoadingPanel();
					CommonData.showFadeMsg (gameObject, "Please, try again.");
				}

			});
		}

	}

}
