/// <summary>
/// Monster kinds. The names are also the UserInfo fields and the data keys read by reflection, and
/// the order is the spawn order of StageGameManager; Count ends the list.
/// </summary>
public enum MONSTER_ID {
	treeman1,
	treeman2,
	treeman3,
	archer,
	sword,
	magic1,
	magic2,
	magic3,
	troll1,
	troll2,
	Count
}

public enum SKILL_ID {
	fireball,
	fireball2,
	giantfireball,
	rageblast,
	Count
}

public enum STONE_ID {
	hp_stone,
	mp_stone,
	mprecover_stone,
	att_stone,
	gold_stone,
	dex_stone,
	Count
}

/// <summary>
/// Store products: the four gold packs and the four fireball skills.
/// </summary>
public enum ITEM_ID_GROUP {
	gold_1,
	gold_2,
	gold_3,
	gold_4,
	fireball_1,
	fireball_2,
	fireball_3,
	fireball_4,
	Count
}

/// <summary>
/// Stage places; each names its "Terrain/" prefab.
/// </summary>
public enum LOCATION_ID {
	forest,
	castle
}

/// <summary>
/// Damage types handed to hit(): 0 a plain hit, 1 a knock-down.
/// </summary>
public class MONSTER_ATTACK_TYPE {
	public const int SLASH = 0;
	public const int PUNCHKUCK = 1;
}
