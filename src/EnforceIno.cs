/*
 * Holds one enforce result; any id left unset stays at its enum's Count member.
 */
using UnityEngine;

public class EnforceIno {
	public float gold;
	public float need_gold;
	public bool is_levelup;
	public int level;
	public int percent;
	public SKILL_ID skill_id = SKILL_ID.Count;
	public STONE_ID stone_id = STONE_ID.Count;
	public MONSTER_ID monster_id = MONSTER_ID.Count;
}
