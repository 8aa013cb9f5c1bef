using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The stages, from Data/stage.
/// </summary>
public class StageManager {
	private static StageManager instance;
	private List<StageInfo> stages;

	public static StageManager Instance {
		get {
			if(instance == null) {
				instance = new StageManager();
			}
			return instance;
		}
	}

	private StageManager() {
		stages = new MFJsonParser().parseStageInfo();
	}

	public StageInfo getStageInfo(int stage) {
		return stages.Find(info => info.stage == stage);
	}

	public int getMaxStage() {
		return stages.Select(info => info.stage).DefaultIfEmpty(0).Max();
	}
}
