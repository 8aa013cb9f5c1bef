using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Skill costs and specs by level, from Data/skill_gold and Data/skill_spec. The
/// column of a row is the skill's own name.
/// </summary>
public class SkillManager {
	private static SkillManager instance;
	private List<SkillGoldInfo> golds;
	private List<SkillSpecInfo> specs;

	public static SkillManager Instance {
		get {
			if(instance == null) {
				instance = new SkillManager();
			}
			return instance;
		}
	}

	private SkillManager() {
		MFJsonParser parser = new MFJsonParser();
		golds = parser.parseSkillGold();
		specs = parser.parseSkillSpec();
	}

	public int getMaxLevel() {
		return specs.Select(spec => spec.level).DefaultIfEmpty(0).Max();
	}

	/// <summary>
	/// Gold to raise the skill from this level; 0 when the table has no such level.
	/// </summary>
	public int getGoldInfo(SKILL_ID id, int level) {
		SkillGoldInfo row = golds.Find(info => info.level == level);
		return row == null ? 0 : (int)typeof(SkillGoldInfo).GetField(id.ToString()).GetValue(row);
	}

	public int getSkillSpecInfo(SKILL_ID id, int level) {
		SkillSpecInfo row = specs.Find(info => info.level == level);
		return row == null ? 0 : (int)typeof(SkillSpecInfo).GetField(id.ToString()).GetValue(row);
	}
}
