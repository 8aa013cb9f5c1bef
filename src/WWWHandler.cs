/*
 * Caches the shared WWWHelper and the menu's MenuGameManager for the member register, login and
 * status-save calls. The MenuGameManager is found by tag in Awake and stays null when no object
 * carries that tag.
 */
using UnityEngine;

public class WWWHandler : MonoBehaviour {
	private WWWHelper wHelper;
	private string tmp_userid;

	private MenuGameManager mgm;

	void Awake() {
		if(GameObject.FindGameObjectWithTag("MenuGameManager")) {
			mgm = GameObject.FindGameObjectWithTag("MenuGameManager").GetComponent<MenuGameManager>();
		}
		wHelper = WWWHelper.Instance;
	}

	public void registMember(string userid, string pwd) {
	}

	private void registMemberHandler(int id, WWW www) {
	}

	public void loginMember(string userid, string pwd) {
	}

	private void loginMemberHandler(int id, WWW www) {
	}

	public void statusSave(string from) {
	}

	private void statusSaveHandler(int id, WWW www) {
	}
}
