/*
 * Per-level row of Data/skill_gold, filled by JsonUtility through matching field names.
 */
using UnityEngine;

public class SkillGoldInfo{
	public int level;
	public int fireball;
	public int fireball2;
	public int giantfireball;
	public int rageblast;
	public int levelup_success_percentage;
}
