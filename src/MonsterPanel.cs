/*
 * Builds one MenuMonsterCard per monster type and keeps the line-up that the cards edit as a
 * working list, separate from the account's saved list. On close the two lists are compared in
 * order; any difference is sent to the server, and otherwise the panel just closes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MonsterPanel : MonoBehaviour {
	[SerializeField]
	private GameObject monsterCardPrefab;
	[SerializeField]
	private UIGrid grid;

	private List<MONSTER_ID> tmpMonsters;

	private AccountManager am;
	private void Awake(){
		am = AccountManager.Instance;
		// A copy of the saved line-up, so that the cards' edits can be told from it.
		tmpMonsters = new List<MONSTER_ID> (am.userInfo.monsters);
	}
	private void Start(){
		drawCard();
	}
	private void drawCard(){
		GameObject gridObj = grid.gameObject;
		// Cards are made in enum order up to the Count member, which ends the loop and gets no
		// card.
		foreach(MONSTER_ID id in Enum.GetValues(typeof(MONSTER_ID))){
			if(id == MONSTER_ID.Count){
				break;
			}
			MenuMonsterCard card = NGUITools.AddChild(gridObj, monsterCardPrefab).GetComponent<MenuMonsterCard>();
			card.init(this, id);
		}
		grid.Reposition();
	}
	public int getMonsterCardCount(){
		return tmpMonsters.Count;
	}

	public bool containsMonsterCard(MONSTER_ID id){
		bool contains =  tmpMonsters.Contains (id);
		return contains;
	}

	public void addMonsterCard(MONSTER_ID id){
		tmpMonsters.Add (id);
	}

	/// <summary>
	/// Remove drops only the first matching entry.
	/// </summary>
	public void removeMonsterCard(MONSTER_ID id){
		if (containsMonsterCard (id)) {
			tmpMonsters.Remove(id);
		}
	}
	public void clickCloseButon(){
		MenuGameManager.Instance.playNormalBtn();
		compareMonsterCards ();
	}

	private void compareMonsterCards(){
		List<MONSTER_ID> curMonsters = am.userInfo.monsters;
		bool isSame = true;

		// The comparison is order-sensitive: the same monsters in another order count as a change
		// and trigger a save.
		if (curMonsters.Count != tmpMonsters.Count) {
			isSame = false;
		} else {
			for (int i = 0, imax = tmpMonsters.Count; i < imax; i++) {
				if(tmpMonsters[i] != curMonsters[i]){
					isSame = false;
					break;
				}
			}
		}

		if(!isSame){
			saveMonsterCard();
		}else{
			closePanel();
		}
	}

	private void saveMonsterCard(){
		SystemMessageManager sm = SystemMessageManager.Instance;
		sm.showLoadingPanel();

		// The account takes the new line-up once the server accepts it; the save callback closes the
		// panel whatever status code comes back.
		WWWSender.Instance.saveMonsters (tmpMonsters, delegate(WWWHelper.STATUS_CODE code) {
			sm.hideLoadingPanel();
			if(code == WWWHelper.STATUS_CODE.success){
				// A fresh copy, so later card edits to the working list don't reach the account
				// until the next save.
				am.userInfo.monsters = new List<MONSTER_ID> (tmpMonsters);
			}
			closePanel();
		});
	}

	private void closePanel(){
		gameObject.SetActive (false);
	}
}
