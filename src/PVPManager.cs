using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The PVP scene's manager: seeks the opponent, puts both line-ups on the field, and when one side
/// is gone saves the match and opens the result panel. playSound and stopSound play and stop the
/// n-th clip.
/// </summary>
public class PVPManager : MonoBehaviour {
	public static PVPManager instance;

	public AudioClip[] clips;
	private AudioSource[] sources;

	[SerializeField]
	private PVPResultPanel resultPanel;

	private UserInfo enermyInfo;
	private bool fighting;

	void Awake() {
		instance = this;
		sources = new AudioSource[clips.Length];
		for(int i = 0; i < clips.Length; i++) {
			sources[i] = gameObject.AddComponent<AudioSource>();
			sources[i].clip = clips[i];
		}
	}

	void Start() {
		PVPSelectedInfo selInfo = AccountManager.Instance.pvpSelectedInfo;
		if(selInfo.revenge_flag == 1) {
			WWWSender.Instance.getPVPRevenge(selInfo.pvp_m_no, startMatch);
		} else {
			WWWSender.Instance.getPVPOpponent(startMatch);
		}
	}

	void startMatch(UserInfo info, WWWHelper.STATUS_CODE code) {
		if(info == null || code != WWWHelper.STATUS_CODE.success) {
			SystemMessageManager.Instance.show("No opponent found", () => SceneManager.LoadScene("menu"));
			return;
		}
		enermyInfo = info;
		putLineUp(AccountManager.Instance.userInfo, false);
		putLineUp(enermyInfo, true);
		fighting = true;
		playSound(0);
		playSound(1);
	}

	/// <summary>
	/// Allies stand on the near side facing the enemies, enemies 10 units away facing back.
	/// </summary>
	void putLineUp(UserInfo owner, bool enermyFlag) {
		for(int i = 0; i < owner.pvp_monsters.Count; i++) {
			MONSTER_ID monsterId = owner.pvp_monsters[i];
			MonsterInfo mInfo = MonsterManager.Instance.getMonsterInfo(monsterId, CommonData.getMonsterLevel(owner, monsterId));
			Vector3 pos = new Vector3((i - 1) * 3, 0, enermyFlag ? 5 : -5);
			GameObject gm = (GameObject)Instantiate(Resources.Load("CharacterPrefab/" + monsterId.ToString(), typeof(GameObject)),
			                                        pos, Quaternion.Euler(0, enermyFlag ? 180 : 0, 0));
			MonsterAI ma = gm.GetComponent<MonsterAI>();
			ma.enermyFlag = enermyFlag;
			ma.setBasic(mInfo);
		}
	}

	/// <summary>
	/// The match ends once, when either side has no monster left; it is won when the opponent's side is gone.
	/// </summary>
	void Update() {
		if(!fighting) return;
		int allyCnt = GameObject.FindGameObjectsWithTag("ally").Length;
		int enermyCnt = GameObject.FindGameObjectsWithTag("enermy").Length;
		if(allyCnt > 0 && enermyCnt > 0) return;

		fighting = false;
		bool won = enermyCnt == 0;
		int win = enermyInfo.pvp_monsters.Count - enermyCnt;
		int lose = AccountManager.Instance.userInfo.pvp_monsters.Count - allyCnt;
		bool revenge = AccountManager.Instance.pvpSelectedInfo.revenge_flag == 1;
		WWWSender.Instance.addPVP(enermyInfo.m_no, won, revenge, win, lose, (WWWHelper.STATUS_CODE code) => {
			resultPanel.gameObject.SetActive(true);
			resultPanel.set(enermyInfo, won);
		});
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
