/*
 * Plain record for one stage: its number, eleven int fields named after units, a location and a
 * gold reward.
 */
using UnityEngine;

public class StageInfo {
	public int stage;
	public int treeman1;
	public int treeman2;
	public int treeman3;
	public int archer;
	public int sword;
	public int magic1;
	public int troll1;
	public int magic3;
	public int magic2;
	public int troll2;
	public int kingflag;
	public LOCATION_ID location;
	public float gold_reward;
}
