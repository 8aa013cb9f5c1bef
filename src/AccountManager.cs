using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Keeps the signed-in player's account and the match being set up, across scenes, and answers the
/// player's levels and specs from Data/user_spec.
/// </summary>
public class AccountManager {
	private static AccountManager instance;

	public UserInfo userInfo = new UserInfo();
	public PVPSelectedInfo pvpSelectedInfo;

	private List<UserSpecInfo> userSpecs;

	public static AccountManager Instance {
		get {
			if(instance == null) {
				instance = new AccountManager();
			}
			return instance;
		}
	}

	private AccountManager() {
		userSpecs = new MFJsonParser().parseUserSpec();
	}

	public int getUsersMonsterLevel(MONSTER_ID id) {
		return CommonData.getMonsterLevel(userInfo, id);
	}

	public int getSkillLevel(SKILL_ID id) {
		return (int)typeof(UserInfo).GetField(id.ToString()).GetValue(userInfo);
	}

	public int getStoneLevel(STONE_ID id) {
		return (int)typeof(UserInfo).GetField(id.ToString()).GetValue(userInfo);
	}

	public UserSpecInfo getUserSpecInfo(int level) {
		return userSpecs.Find(spec => spec.level == level);
	}

	public UserSpecInfo getUserMaxSpecInfo() {
		return getUserSpecInfo(getUserMaxLevel());
	}

	public int getUserMaxLevel() {
		return userSpecs.Select(spec => spec.level).DefaultIfEmpty(0).Max();
	}

	public void clearUserInfo() {
		userInfo = new UserInfo();
		pvpSelectedInfo = new PVPSelectedInfo();
	}
}
