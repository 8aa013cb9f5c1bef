/*
 * Plain data holders that Unity can serialize: each private field carries SerializeField and is
 * read and written through a matching public property marked ExposeProperty. MFEventData keeps a
 * type, a count and a gold amount, and MonsterStatData keeps a detail entry plus one entry per
 * monster kind. All values are strings, and nothing here parses them.
 */
using UnityEngine;


[System.Serializable]
public class MFEventData {
	/// <summary>
	/// SerializeField lets Unity save these private fields while code reaches them only through the
	/// properties below.
	/// </summary>
	[SerializeField]
	string type;
	[SerializeField]
	string count;
	[SerializeField]
	string gold;
	
	[ExposeProperty]
	public string Type {
		get { return type; }
		set { type = value; }
	}
	[ExposeProperty]
	public string Count {
		get { return count; }
		set { count = value; }
	}
	[ExposeProperty]
	public string GOLD {
		get { return gold; }
		set { gold = value; }
	}
}

/// <summary>
/// Field names match the MONSTER_ID names that StageGameManager spawns, treeman1 through troll2.
/// </summary>
[System.Serializable]
public class MonsterStatData {
	[SerializeField]
	string detail;
	[SerializeField]
	string treeman1;
	[SerializeField]
	string treeman2;
	[SerializeField]
	string treeman3;
	[SerializeField]
	string archer;
	[SerializeField]
	string sword;
	[SerializeField]
	string magic1;
	[SerializeField]
	string troll1;
	[SerializeField]
	string magic3;
	[SerializeField]
	string magic2;
	[SerializeField]
	string troll2;

	[ExposeProperty]
	public string Detail {
		get { return detail; }
		set { detail = value; }
	}
	[ExposeProperty]
	public string Treeman1 {
		get { return treeman1; }
		set { treeman1 = value; }
	}
	[ExposeProperty]
	public string Treeman2 {
		get { return treeman2; }
		set { treeman2 = value; }
	}
	[ExposeProperty]
	public string Treeman3 {
		get { return treeman3; }
		set { treeman3 = value; }
	}
	[ExposeProperty]
    public string Archer {
		get { return archer; }
		set { archer = value; }
	}
	[ExposeProperty]
    public string Sword {
		get { return sword; }
		set { sword = value; }
	}
	[ExposeProperty]
	public string Magic1 {
		get { return magic1; }
		set { magic1 = value; }
	}
	[ExposeProperty]
	public string Troll1 {
		get { return troll1; }
		set { troll1 = value; }
	}
	[ExposeProperty]
	public string Magic3 {
		get { return magic3; }
		set { magic3 = value; }
	}
	[ExposeProperty]
	public string Magic2 {
		get { return magic2; }
		set { magic2 = value; }
	}
	[ExposeProperty]
	public string Troll2 {
		get { return troll2; }
		set { troll2 = value; }
	}
}
