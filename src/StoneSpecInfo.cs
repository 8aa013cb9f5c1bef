/*
 * Per-level row of Data/stone_spec, read by JsonUtility in MFJsonParser.parseStoneSpec.
 */
using UnityEngine;

public class StoneSpecInfo{
	public int level;
	public int hp_stone;
	public int mp_stone;
	public int dex_stone;
	public int mprecover_stone;
	public int att_stone;
	public int gold_stone;
}
