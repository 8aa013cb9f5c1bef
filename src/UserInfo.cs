/*
 * Plain record of one account as the client holds it: identity and device fields, gold, exp, level
 * and stage progress, six stone fields, ten unit fields, four more named ints, score, ladder and
 * two monster lists. Both lists start out null in a new UserInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserInfo {
	public int m_no;
	public string id;
	public string os;
	public string lang;
	public string app_ver;
	public float gold;
	public float exp;
	public string name;
	public int level;
	public int open_stage;
	public int is_guest;
	public int rate_flag;

	public int hp_stone;
	public int mp_stone;
	public int mprecover_stone;
	public int att_stone;
	public int gold_stone;
	public int dex_stone;


	public int treeman1;
	public int treeman2;
	public int treeman3;
	public int archer;
	public int sword;
	public int magic1;
	public int magic2;
	public int magic3;
	public int troll1;
	public int troll2;

	public int fireball;
	public int fireball2;
	public int giantfireball;
	public int rageblast;
	public int score;
	public int pvp_ladder;

	public List<MONSTER_ID> monsters;
	public List<MONSTER_ID> pvp_monsters;
}
