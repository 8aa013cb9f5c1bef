/*
 * One summon card per owned monster: init sets the monster, uses its name as the icon sprite and
 * shows the card, and a click asks the player to summon that monster.
 */
using UnityEngine;

public class PlayerMonsterIconEvent : MonoBehaviour {

	PlayerCtrl pc;
	MONSTER_ID monsterId;
    public UISprite iconSprite;

    // Use this for initialization
    public void init (MONSTER_ID _monsterId,PlayerCtrl _pc) {
		monsterId=_monsterId;
		iconSprite.spriteName=monsterId.ToString();
		pc=_pc;
        gameObject.SetActive(true);
    }

    public void clickSummon(){
		if(pc!=null)pc.summonMonster(monsterId);
	}
}
