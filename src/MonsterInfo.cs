/*
 * Plain record of one monster's figures: combat stats, gold costs and rewards, user score and
 * level-up values, unlock stage, speed, attack distances and attack counts, with no behaviour of
 * its own.
 */
using UnityEngine;

public class MonsterInfo {
	public int idx;
	public MONSTER_ID id;
	public int level;
	public int hp;
	public int att;
	public int dex;
	public int exp;
	public int reward_gold;
	public int user_levelup_gold;
	public int user_levelup_percentage;
	public int user_score;
	public string name;
	public int user_monster_score_weight;
	public int mass;
	public int open_gold;
	public int summon_mp;
	public int max_level;
	public int open_stage;
	public string attack_type;
	public float speed;
	public int max_distance;
	public int min_distance;
	public int multi_attack;
	public int max_multi_attack;
	public int special_attack_count;
}
