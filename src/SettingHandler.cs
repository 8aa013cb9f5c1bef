/*
 * Restores the sound-effect and music switches from PlayerPrefs flags on Awake and rewrites those
 * flags when the player toggles them, showing the matching on or off object and asking the menu
 * manager to play a click sound.
 */
using UnityEngine;

public class SettingHandler : MonoBehaviour
{
	
	public GameObject bgmOnGm;
	public GameObject bgmOffGm;
	public GameObject sfxOnGm;
	public GameObject sfxOffGm;
	
	private MenuGameManager mgm;
	
	
	void Awake(){
		// The menu manager must exist under this tag before Awake runs, because every toggle
		// method calls it.
		this.mgm=GameObject.FindGameObjectWithTag("MenuGameManager").GetComponent<MenuGameManager>();
		int sfxFlag=PlayerPrefs.GetInt("sfxFlag",0);
		int bgmFlag=PlayerPrefs.GetInt("bgmFlag",0);
		// Stored values other than 0 or 1 match no case, so both switch objects keep their current
		// state.
		switch(sfxFlag){//0开启音效，1关闭音效
		case 0:
			onSfx();
			break;
		case 1:
			offSfx();
			break;
		}
		switch(bgmFlag){//0开启bgm,1关闭bgm
		case 0:
			// False skips refreshSoundSetting during startup.
			onMusic(false);
			break;
		case 1:
			offMusic(false);
			break;
		}
	}
	
	public void onSfx(){
		PlayerPrefs.SetInt("sfxFlag",0);
		sfxOnGm.SetActive(true);
		sfxOffGm.SetActive(false);
		mgm.playNormalBtn();
	}

	public void offSfx(){
		PlayerPrefs.SetInt("sfxFlag",1);
		sfxOffGm.SetActive(true);
		sfxOnGm.SetActive(false);
		mgm.playNormalBtn();
	}


	private void onMusic(bool isRefreshMGM=true){
		mgm.playNormalBtn();
		PlayerPrefs.SetInt("bgmFlag",0);
		bgmOnGm.SetActive(true);
		bgmOffGm.SetActive(false);
		if(isRefreshMGM){
			mgm.refreshSoundSetting();
		}
	}
	
	private void offMusic(bool isRefreshMGM=true){
		mgm.playNormalBtn();
		PlayerPrefs.SetInt("bgmFlag",1);
		bgmOffGm.SetActive(true);
		bgmOnGm.SetActive(false);
		if(isRefreshMGM){
			mgm.refreshSoundSetting();
		}
	}
	
	public void clickOffMusic(){
		onMusic(true);
	}
	
	public void clickOnMusic(){
		offMusic(true);
	}
}
