/*
 * While swordFlag is on, as PlayerAnimatorEvent sets it, casts a ray each frame along the blade
 * from tm1 toward tm2. The first object hit that is tagged "enermy" is sent "hit" with the
 * player's attack and SLASH. hitGms records the instance IDs already struck, so each target takes
 * one hit per window until swordOff clears the list. setSword1 to setSword4 switch on
 * progressively more blade effects, chosen by PlayerCtrl from base attack.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerFxSword : MonoBehaviour {
	public float swordLength = 3;
	
	public GameObject buff;
	
	public GameObject Light;
	public GameObject Fire;
	public GameObject LensFlare;

	public Transform tm1;
	public Transform tm2;
	public GameObject hitSfx;
	
	public bool swordFlag;
	public List<int> hitGms;
	public PlayerCtrl pc;
	
	public AudioSource audioSource;
	public AudioClip swordHit;
	
	private bool sfxFlag;

	void Awake() {
		hitGms = new List<int>(5);
		
		audioSource = GetComponent<AudioSource>();
		sfxFlag = CommonData.getSFXflag();
	}
	
	void Update () {
		// raycast 이용해서 칼라인으로 충돌했을 경우
		if (!swordFlag) {
			return;
		}
		
		RaycastHit hit;
		Vector3 overrangePos = tm2.position - tm1.position;
		// The ray runs from tm1 toward tm2 and is as long as the blade.
		Vector3 swordDir = overrangePos.normalized * swordLength;
		
		if( Physics.Raycast (new Ray(tm1.position, swordDir), out hit, swordLength)) {
			if("enermy".Equals(hit.transform.tag)) {
		        GameObject hitGm = hit.collider.gameObject;
				int hitGmId = hitGm.GetInstanceID();
				bool gotchaFlag = false;

				for (int i=0; i<hitGms.Count; i++) {
					if (hitGms[i] == hitGmId) {
						gotchaFlag = true;
						break;
					}
				}
				
				if (!gotchaFlag) {
					// Because the add runs while Count is 5 or less, at most six distinct targets
					// are struck per window; later new targets are skipped until the list is
					// cleared.
					if (hitGms.Count > 5) {
						return;
					}
					hitGms.Add(hitGmId);
					Instantiate(hitSfx, hit.point, Quaternion.identity);
					audio1Play(swordHit, 0.3f, 1f);
					int [] opts = new int[2];
					opts[0] = pc.att;	// damage
					opts[1] = MONSTER_ATTACK_TYPE.SLASH;	// knock
					// The two values match PlayerCtrl.hit's format: damage, then attack type.
					hitGm.SendMessage("hit", opts, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	/// <summary>
	/// The SFX setting is read once in Awake, so changing it later has no effect on this sword.
	/// </summary>
	void audio1Play(AudioClip clip, float vol, float pitch) {
		if( !sfxFlag ) {
			return;
		}
		audioSource.volume = vol;
		audioSource.pitch = pitch;
		audioSource.PlayOneShot(clip);
	}

	public void setSword1() {
		buff.SetActive(false);
		Light.SetActive(false);
		LensFlare.SetActive(false);
		Fire.SetActive(false);
	}
	public void setSword2() {
		buff.SetActive(true);
		Light.SetActive(true);
		LensFlare.SetActive(false);
		Fire.SetActive(false);
	}
	public void setSword3() {
		buff.SetActive(true);
		Light.SetActive(true);
		LensFlare.SetActive(true);
		Fire.SetActive(false);
	}
	public void setSword4() {
		buff.SetActive(true);
		Light.SetActive(true);
		LensFlare.SetActive(true);
		Fire.SetActive(true);
	}
}
