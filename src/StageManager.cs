using System.Collections.Generic;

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
		int max = 0;
		foreach(StageInfo info in stages) {
			if(info.stage > max) max = info.stage;
		}
		return max;
	}
}
