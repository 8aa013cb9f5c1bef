using UnityEngine;

/// <summary>
/// The menu scene's sounds, music and shared panels. Button sounds are heard only while sound
/// effects are on, the music only while music is on.
/// </summary>
public class MenuGameManager : MonoBehaviour {
	public AudioSource sfxAudio;
	public AudioSource bgmAudio;
	public AudioClip normalBtnClip;
	public AudioClip negativeBtnClip;
	public AudioClip purchaseClip;

	[SerializeField]
	private UserCardUI userCardUI;
	[SerializeField]
	private GameObject storePanel;

	private static MenuGameManager instance;

	public static MenuGameManager Instance {
		get {
			if(instance == null) {
				GameObject gm = GameObject.FindGameObjectWithTag("MenuGameManager");
				if(gm) instance = gm.GetComponent<MenuGameManager>();
			}
			return instance;
		}
	}

	void Start() {
		refreshSoundSetting();
	}

	public void playNormalBtn() {
		playSfx(normalBtnClip);
	}

	public void playNegativeBtn() {
		playSfx(negativeBtnClip);
	}

	public void playPurchaseSound() {
		playSfx(purchaseClip);
	}

	private void playSfx(AudioClip clip) {
		if(CommonData.getSFXflag()) {
			sfxAudio.PlayOneShot(clip);
		}
	}

	public void refreshWealthUI() {
		userCardUI.refreshGoldUI();
	}

	public void openStorePanel() {
		storePanel.SetActive(true);
	}

	public void refreshSoundSetting() {
		if(CommonData.getBGMflag()) {
			if(!bgmAudio.isPlaying) bgmAudio.Play();
		} else {
			bgmAudio.Stop();
		}
	}
}
