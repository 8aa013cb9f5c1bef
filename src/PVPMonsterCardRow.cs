/*
 * Shows one monster's icon, name and stats in a PVP pick row and keeps its id, which PVPSubPanel
 * reads back from the rows in its bottom grid.
 */
using UnityEngine;

public class PVPMonsterCardRow : MonoBehaviour {
	public UISprite icon_sprite;
	public UILabel name_lbl;
	public UILabel hp_lbl, att_lbl, dex_lbl;

	public MONSTER_ID monsterId;

	public void init(MonsterInfo monsterInfo){
		monsterId = monsterInfo.id;
		icon_sprite.spriteName = monsterInfo.id.ToString();
		name_lbl.text = monsterInfo.name;
		hp_lbl.text = monsterInfo.hp.ToString("n0");
		att_lbl.text = monsterInfo.att.ToString("n0");
		dex_lbl.text = monsterInfo.dex.ToString("n0");
	}
}
