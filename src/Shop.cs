/*
 * Declares private string constants for four gold entries and four fireball skill entries; the
 * class has no methods or other fields.
 */
using UnityEngine;

public class Shop : MonoBehaviour {
	private const string gold_2_1 = "gold_2_1";
	private const string gold_2_2 = "gold_2_2";
	private const string gold_2_3 = "gold_2_3";
	private const string gold_2_4 = "gold_2_4";
	
	private const string skill_fire_ball = "skill_fireball";
	private const string skill_fireballx2 = "skill_fireball2";
	private const string skill_giantfireball = "skill_fireball3";
	private const string skill_rageblast = "skill_fireball4";
}
