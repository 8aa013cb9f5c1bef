/*
 * Plays music on the required AudioSource when CommonData's BGM flag is on. It plays either a
 * looping stage track chosen by level or a one-shot clip for a completed or failed stage. Each
 * play stops the current clip first.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BGM : MonoBehaviour {
	public AudioClip completeBgm;
	public AudioClip failedBgm;
	public AudioClip[] bgms = new AudioClip[8];

	public void BGMPlay(int level){
		if (!CommonData.getBGMflag ()) {
			return;
		}

		// Levels divisible by 5 use bgms[0], and other levels get one track per band of ten: level
		// 23 gives index 3 and level 25 gives 0. From 70 up, the int form of Random.Range picks
		// from 1 to Length-2.
		int index = 0;
		if (level % 5 == 0) {
			index = 0;
		}
		else if (level < 10) {
			index = 1;
		} else if(level < 20){
			index = 2;
		}else if(level < 30){
			index = 3;
		}else if(level < 40){
			index = 4;
		}else if(level < 50){
			index = 5;
		}else if(level < 60){
			index = 6;
		}else if(level < 70){
			index = 7;
		}else {
			index = Random.Range (1, bgms.Length - 1);
		}

		playBGM (bgms [index], 0.2f, true);
	}

	public void completeBGMPlay(){
		if (!CommonData.getBGMflag ()) {
			return;
		}
		playBGM (completeBgm, 0.5f, false);
	}

	public void failedBGMPlay(){
		if (!CommonData.getBGMflag ()) {
			return;
		}
		playBGM (failedBgm, 0.5f, false);
	}

	private void playBGM(AudioClip clip, float volume, bool loopFlag){
		AudioSource audioSource = GetComponent<AudioSource> ();

		if (audioSource.isPlaying) {
			audioSource.Stop ();
		}

		audioSource.loop = loopFlag;
		audioSource.clip = clip;
		audioSource.volume = volume;

		audioSource.Play ();
	}
}
