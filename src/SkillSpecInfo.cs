/*
 * Per-level row of Data/skill_spec, filled by JsonUtility through matching field names.
 */
using UnityEngine;

public class SkillSpecInfo{
	public int level;
	public int fireball;
	public int fireball2;
	public int giantfireball;
	public int rageblast;
}
