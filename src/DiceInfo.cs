/*
 * One row of Data/dice, filled by JsonUtility in MFJsonParser.parseDiceInfo.
 */
using UnityEngine;

public class DiceInfo
{
	public int idx;
	public int bet_gold;
	public int open_stage;
}
