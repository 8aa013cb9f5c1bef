using UnityEngine;

/// <summary>
/// The PVP scene's sounds: playSound and stopSound play and stop the n-th clip.
/// </summary>
public class PVPManager : MonoBehaviour {
	public static PVPManager instance;

	public AudioClip[] clips;
	private AudioSource[] sources;

	void Awake() {
		instance = this;
		sources = new AudioSource[clips.Length];
		for(int i = 0; i < clips.Length; i++) {
			sources[i] = gameObject.AddComponent<AudioSource>();
			sources[i].clip = clips[i];
		}
	}

	public void playSound(int n) {
		if(CommonData.getSFXflag()) {
			sources[n].Play();
		}
	}

	public void stopSound(int n) {
		sources[n].Stop();
	}
}
