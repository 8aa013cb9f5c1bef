/*
 * Row of Data/user_spec, read by JsonUtility in MFJsonParser.parseUserSpec.
 */
using UnityEngine;

public class UserSpecInfo
{
	public int idx;
	public int level;
	public int hp;
	public int mp;
	public int att;
	public int dex;
	public int expfornextlevel;
}
