using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows ads through the ad SDK; the rewarded one reports how it ended.
/// </summary>
public class ADManager : MonoBehaviour {
	public void showGoogleAd() {
		Advertisement.Show("interstitial");
	}

	public void showUnityAd(System.Action<ShowResult> callback) {
		ShowOptions options = new ShowOptions();
		options.resultCallback = callback;
		Advertisement.Show("rewardedVideo", options);
	}
}
