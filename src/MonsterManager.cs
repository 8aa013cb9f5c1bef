using System.Collections.Generic;

/// <summary>
/// Monster stats by kind and level, from Data/monster.
/// </summary>
public class MonsterManager {
	private static MonsterManager instance;
	private List<MonsterInfo> monsters;

	public static MonsterManager Instance {
		get {
			if(instance == null) {
				instance = new MonsterManager();
			}
			return instance;
		}
	}

	private MonsterManager() {
		monsters = new MFJsonParser().parseMonsterData();
	}

	public MonsterInfo getMonsterInfo(MONSTER_ID id, int level) {
		return monsters.Find(info => info.id == id && info.level == level);
	}

	public MonsterInfo getMaxMonsterInfo(MONSTER_ID id) {
		MonsterInfo first = monsters.Find(info => info.id == id);
		return getMonsterInfo(id, first.max_level);
	}
}
