using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Stone specs and costs by level, from Data/stone_spec and Data/stone_gold. A level with no row,
/// such as 0 or one past the top, answers 0.
/// </summary>
public class StoneManager {
	private static StoneManager instance;
	private List<StoneSpecInfo> specs;
	private List<StoneGoldInfo> golds;

	public static StoneManager Instance {
		get {
			if(instance == null) {
				instance = new StoneManager();
			}
			return instance;
		}
	}

	private StoneManager() {
		MFJsonParser parser = new MFJsonParser();
		specs = parser.parseStoneSpec();
		golds = parser.parseStoneGold();
	}

	public int getStoneSpecInfo(STONE_ID id, int level) {
		StoneSpecInfo row = specs.Find(info => info.level == level);
		return row == null ? 0 : (int)typeof(StoneSpecInfo).GetField(id.ToString()).GetValue(row);
	}

	public int getStoneGoldInfo(STONE_ID id, int level) {
		StoneGoldInfo row = golds.Find(info => info.level == level);
		return row == null ? 0 : (int)typeof(StoneGoldInfo).GetField(id.ToString()).GetValue(row);
	}

	public int getMaxLevel() {
		return specs.Select(spec => spec.level).DefaultIfEmpty(0).Max();
	}
}
