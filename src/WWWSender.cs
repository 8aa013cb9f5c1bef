/*
 * Turns game actions into server requests and applies the replies to the account. Each public
 * method packs its arguments as string pairs and hands them to WWWHelper.get or post with a
 * callback. That callback parses the reply through MFJsonParser and updates
 * AccountManager.Instance.userInfo when the status is success, then calls the caller's callback.
 * Calls return at once, and results arrive later from WWWHelper's coroutine. Login-type calls pass
 * extractSession, so a mf_id cookie in the reply replaces the stored session cookie.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WWWSender : MonoBehaviour {
	/// <summary>
	/// wh and wp are set in Awake, so every request method relies on Awake having run first.
	/// </summary>
	private WWWHelper wh;
	private MFJsonParser wp;

	private static WWWSender instance;

	void Awake() {
		wh = WWWHelper.Instance;
		wp = new MFJsonParser();
	}

	/// <summary>
	/// Returns the scene's WWWSender, or creates a bare GameObject with the component when none
	/// exists; AddComponent runs Awake, so a created instance already has wh and wp.
	/// </summary>
	public static WWWSender Instance {
		get {
			if(instance == null) {
				instance = GameObject.FindObjectOfType<WWWSender>();
			}

			if(instance == null) {
				GameObject go = new GameObject();
                instance = go.AddComponent<WWWSender>();
			}

			return instance;
		}
	}

	/// <summary>
	/// WWWHelper passes a non-null JSON object only for positive statuses, so on success
	/// recv.session_id can be read, and the bool is true only when that string is non-empty.
	/// </summary>
	public void isValidSession(System.Action<WWWHelper.STATUS_CODE, bool> callBack) {

		wh.get(API_PATH.print_session, (jsonObject, statusCode) => {
			bool isValidated = false;
			if(statusCode == WWWHelper.STATUS_CODE.success) {
				string session_id = jsonObject.GetField("recv").GetField("session_id").str;
				if(!string.IsNullOrEmpty(session_id)) {
					isValidated = true;
				}
			}
			callBack(statusCode, isValidated);
		});
	}

	/// <summary>
	/// basic maps to an empty path, so this GET goes to the base URL itself, e.g. apiUrl followed
	/// by "?&amp;app_ver=" and the version.
	/// </summary>
	public void getBase(System.Action<WWWHelper.STATUS_CODE> callBack) {
		
		IDictionary<string, string> data = new Dictionary<string, string>();
		data.Add("app_ver", CommonData.APP_VER);

		wh.get(API_PATH.basic, (jsonObject, statusCode) => {
			UserInfo uinfo = new UserInfo();
			// Any status other than success leaves a fresh empty UserInfo in place of the account,
			// so callers must check the status before trusting userInfo.
			if(statusCode == WWWHelper.STATUS_CODE.success) {
				uinfo = wp.parseUserInfo(jsonObject);
			}
			AccountManager.Instance.userInfo = uinfo;
			callBack(statusCode);
		}, data, extractSession: true);
	}


	/// <summary>
	/// Only forwards the status; the reply body is ignored and no session cookie is taken, since
	/// extractSession stays false.
	/// </summary>
	public void checkOldLogin(string m_no, string m_id, System.Action<WWWHelper.STATUS_CODE> callBack) {
		
		IDictionary<string, string> data = new Dictionary<string, string>();
		data.Add("m_no",  m_no);
		data.Add("m_id",  m_id);

		wh.post(API_PATH.check_old_login, (jsonObject, statusCode) => {
			callBack(statusCode);
		}, data);
	}

	/// <summary>
	/// Sends the old account's number and id with a new password, plus platform, system language
	/// and app version; userInfo is replaced on every reply, and any mf_id cookie becomes the
	/// session.
	/// </summary>
	public void enrollOldLogin(string m_no, string m_id, string pw, System.Action<WWWHelper.STATUS_CODE> callBack) {
		
		IDictionary<string, string> data = new Dictionary<string, string>();
		data.Add("m_no",  m_no);
		data.Add("m_id",  m_id);
		data.Add("pw",  pw);
		data.Add("os", CommonData.getPlatform());
		data.Add("lang", Application.systemLanguage.ToString());
		data.Add("app_ver", CommonData.APP_VER);
		
		wh.post(API_PATH.enroll_old_login, (jsonObject, statusCode) => {
			UserInfo uinfo = new UserInfo();
			if(statusCode == WWWHelper.STATUS_CODE.success) {
				uinfo = wp.parseUserInfo(jsonObject);
			}
			AccountManager.Instance.userInfo = uinfo;
			callBack(statusCode);
		}, data, extractSession: true);
	}

	/// <summary>
	/// On success userInfo comes from the parsed reply, otherwise it is reset to an empty UserInfo.
	/// Either way, a mf_id cookie in the reply becomes the new session.
	/// </summary>
	public void login(string id, string pw, System.Action<WWWHelper.STATUS_CODE> callBack) {
		
		IDictionary<string, string> data = new Dictionary<string,string>();
		data.Add("id", id);
		data.Add("pw", pw);
		data.Add("app_ver", CommonData.APP_VER);

		wh.post(API_PATH.login, (jsonObject, statusCode) => {
			UserInfo uinfo = new UserInfo();
			if(statusCode == WWWHelper.STATUS_CODE.success) {
				uinfo = wp.parseUserInfo(jsonObject);
			}
			AccountManager.Instance.userInfo = uinfo;
			callBack(statusCode);
		}, data, extractSession: true);
	}

	/// <summary>
	/// Sends only a password with language, platform and app version; the login_guest path keeps
	/// its underscore because getAPIRealPath leaves it untouched.
	/// </summary>
	public void loginGuest(string pw, System.Action<WWWHelper.STATUS_CODE> callBack) {
		
		IDictionary<string, string> data = new Dictionary<string,string>();
		data.Add("pw", pw);
		data.Add("lang", Application.systemLanguage.ToString());
		data.Add("os",CommonData.getPlatform());
		data.Add("app_ver", CommonData.APP_VER);

		wh.post(API_PATH.login_guest, (jsonObject, statusCode) => {
			UserInfo uinfo = new UserInfo();
			if(statusCode == WWWHelper.STATUS_CODE.success) {
				uinfo = wp.parseUserInfo(jsonObject);
			}
			AccountManager.Instance.userInfo = uinfo;
			callBack(statusCode);
		}, data, extractSession: true);
	}

	/// <summary>
	/// Unlike the login calls, a failed enroll leaves userInfo as it was, and no session cookie is
	/// taken from the reply.
	/// </summary>
	public void enroll(string id, string pw, string name, System.Action<WWWHelper.STATUS_CODE> callBack) {
		
		IDictionary<string, string> data = new Dictionary<string,string>();
		data.Add("id", id);
		data.Add("pw", pw);
		data.Add("name", name);

		wh.post(API_PATH.enroll, (jsonObject, statusCode) => {
			if(statusCode == WWWHelper.STATUS_CODE.success) {
				UserInfo uinfo = wp.parseUserInfo(jsonObject);
				AccountManager.Instance.userInfo = uinfo;
			}
			callBack(statusCode);
		}, data);
	}

	/// <summary>
	/// Clears userInfo only on success; extractSession lets a mf_id cookie in the reply replace the
	/// stored one.
	/// </summary>
	public void logout(System.Action<WWWHelper.STATUS_CODE> callBack) {

		wh.get(API_PATH.logout, (jsonObject, statusCode) => {
			if(statusCode == WWWHelper.STATUS_CODE.success) {
				AccountManager.Instance.userInfo = new UserInfo();
			}
			callBack(statusCode);
		}, null, extractSession: true);
	}

	/// <summary>
	/// purchase_015 is sent as written, the item enum's name becomes item_id, and userInfo is
	/// replaced from the reply only on success.
	/// </summary>
	public void purchase(ITEM_ID_GROUP item_id, string receipt, System.Action<WWWHelper.STATUS_CODE> callBack) {
		IDictionary<string, string> data = new Dictionary<string,string>();
		
		data.Add("os", CommonData.getPlatform());
		data.Add("item_id", item_id.ToString());
		data.Add("receipt",receipt);

		wh.post(API_PATH.purchase_015, (jsonObject, statusCode) => {
			if(statusCode == WWWHelper.STATUS_CODE.success) {
				AccountManager.Instance.userInfo = wp.parseUserInfo(jsonObject);
			}
			callBack(statusCode);
		}, data);
	}

	public void saveStage(float gold, float gold_delta, int level, float exp, int open_stage, bool completed, System.Action<WWWHelper.STATUS_CODE> callBack) {
		
		IDictionary<string, string> data = new Dictionary<string,string>();

		// InvariantCulture writes 1234.5 as "1234.5" even where the device locale would give
		// "1234,5"; open_stage goes out under the key stage.
		data.Add("gold", gold.ToString(System.Globalization.CultureInfo.InvariantCulture));
		data.Add("gold_delta", gold_delta.ToString(System.Globalization.CultureInfo.InvariantCulture));
		data.Add("level", level.ToString());
		data.Add("exp", exp.ToString(System.Globalization.CultureInfo.InvariantCulture));
		data.Add("stage", open_stage.ToString());
		data.Add("completed", completed ? "true" : "false");

		wh.post(API_PATH.stage, (jsonObject, statusCode) => {
			// The local account takes the values that were sent, not values from the reply;
			// gold_delta and completed are not stored locally.
			if(statusCode == WWWHelper.STATUS_CODE.success) {
				AccountManager mgr = AccountManager.Instance;
				mgr.userInfo.gold = gold;
				mgr.userInfo.level = level;
				mgr.userInfo.exp = exp;
				mgr.userInfo.open_stage = open_stage;
			}
			callBack(statusCode);
		}, data);
	}

	public void saveDice(float added_gold, System.Action<WWWHelper.STATUS_CODE, float> callBack) {
		
		IDictionary<string, string> data = new Dictionary<string,string>();
		
		data.Add("gold_delta", added_gold.ToString(System.Globalization.CultureInfo.InvariantCulture));

		// The server's gold total replaces the local one, and the callback gets the server's
		// gold_delta, or 0 when the call fails.
		wh.post(API_PATH.dice, (jsonObject, statusCode) => {
			float gold = 0f;
			float gold_delta = 0f;
			if(statusCode == WWWHelper.STATUS_CODE.success) {
				JSONObject json = wp.checkJsonObject(jsonObject);
				gold = json.GetField("gold").f;
				gold_delta = json.GetField("gold_delta").f;
				AccountManager.Instance.userInfo.gold = gold;
			}
			callBack(statusCode, gold_delta);
		}, data);
	}

	public void saveAD(System.Action<WWWHelper.STATUS_CODE, float> callBack) {

		// Same reply handling as saveDice, but sent as a GET with no data.
		wh.get(API_PATH.ad, (jsonObject, statusCode) => {
			float gold = 0f;
			float gold_delta = 0f;
			if(statusCode == WWWHelper.STATUS_CODE.success) {
				JSONObject json = wp.checkJsonObject(jsonObject);
				gold = json.GetField("gold").f;
				gold_delta = json.GetField("gold_delta").f;
				AccountManager.Instance.userInfo.gold = gold;
			}
			callBack(statusCode, gold_delta);
		});
	}

	public void saveRate(int _rate_flag, System.Action<WWWHelper.STATUS_CODE> callBack) {
		IDictionary<string, string> data = new Dictionary<string,string>();
		data.Add("rate_flag", _rate_flag.ToString());
		wh.post(API_PATH.rate, (jsonObject, statusCode) => {
			int rate_flag = 0;
			if(statusCode == WWWHelper.STATUS_CODE.success) {
				JSONObject json = wp.checkJsonObject(jsonObject);
				// The returned rate_flag is read as a float and truncated to int before it is
				// stored; the callback gets only the status.
				rate_flag = (int)json.GetField("rate_flag").f;
				AccountManager.Instance.userInfo.rate_flag = rate_flag;
			}
			callBack(statusCode);
		}, data);
	}

	/// <summary>
	/// Each overload sends the member's name as id and its ENFORCE_TYPE name as type, e.g. any
	/// SKILL_ID goes out with type "SKILL".
	/// </summary>
	public void enforce(MONSTER_ID id, System.Action<WWWHelper.STATUS_CODE, EnforceIno> callBack) {
		enforceSub(id.ToString(), ENFORCE_TYPE.MONSTER, callBack);
	}

	public void enforce(SKILL_ID id, System.Action<WWWHelper.STATUS_CODE, EnforceIno> callBack) {
		enforceSub(id.ToString(), ENFORCE_TYPE.SKILL, callBack);
	}

	public void enforce(STONE_ID id, System.Action<WWWHelper.STATUS_CODE, EnforceIno> callBack) {
		enforceSub(id.ToString(), ENFORCE_TYPE.STONE, callBack);
	}

	private void enforceSub(string id, ENFORCE_TYPE type, System.Action<WWWHelper.STATUS_CODE, EnforceIno> callBack) {
		
		IDictionary<string, string> data = new Dictionary<string,string>();
		
		data.Add("id", id);
		data.Add("type", type.ToString());

		wh.post(API_PATH.enforce, (jsonObject, statusCode) => {
			if(statusCode == WWWHelper.STATUS_CODE.success) {
				EnforceIno inoObj = wp.parseEnforceInfoResult(jsonObject, id, type);

				// The id string and the new level are passed to CommonData.setUserInfoField, then
				// the returned gold replaces the local gold before the callback runs.
				CommonData.setUserInfoField(id, inoObj.level);

				AccountManager.Instance.userInfo.gold = inoObj.gold;
				callBack(statusCode, inoObj);
			} else {
				// A failed call reads as a level-up that did not happen.
				callBack(statusCode, new EnforceIno());
			}
		}, data);
	}


	/// <summary>
	/// The list is null, not empty, whenever the status is not success; the path becomes
	/// pvp/history.
	/// </summary>
	public void getPVPHistory(System.Action<List<PVPRecord>, WWWHelper.STATUS_CODE> callBack) {
		wh.get(API_PATH.pvp_history, (jsonObj, statusCode) => {
			if(statusCode == WWWHelper.STATUS_CODE.success) {
				List<PVPRecord> recordList = wp.parsePVPHistoryList(jsonObj);
				callBack(recordList, statusCode);
			} else {
				callBack(null, statusCode);
			}
		});
	}

	public void addPVP(int m_no_pvp, bool win_flag, bool revenge_flag,  int win, int lose, System.Action<WWWHelper.STATUS_CODE> callBack) {
		
		IDictionary<string, string> data = new Dictionary<string,string>();
		data.Add("m_no_pvp", m_no_pvp.ToString());
		// Booleans go out as "1" or "0" here, unlike saveStage's "true" and "false".
		data.Add("win_flag", win_flag ? "1" : "0");
		data.Add("revenge_flag", revenge_flag ? "1" : "0");
		data.Add("win", win.ToString());
		data.Add("lose", lose.ToString());

		wh.post(API_PATH.pvp_add, (jsonObj, statusCode) => {
			callBack(statusCode);
		}, data);
	}

	public void getPVPRevenge(int m_no_pvp, System.Action<UserInfo, WWWHelper.STATUS_CODE> callBack) {
		
		IDictionary<string, string> data = new Dictionary<string,string>();
		data.Add("m_no_pvp", m_no_pvp.ToString());

		// The path becomes pvp/seek_revenge; the UserInfo from the reply goes only to the
		// callback, and the local account is left alone.
		wh.post(API_PATH.pvp_seek_revenge, (jsonObject, statusCode) => {
			UserInfo uinfo = wp.parseUserInfo(jsonObject);
			callBack(uinfo, statusCode);
		}, data);
	}



	public void getPVPOpponent(System.Action<UserInfo, WWWHelper.STATUS_CODE> callBack) {
		// GET to pvp/seek; the UserInfo parsed from the reply goes to the callback, and userInfo
		// is unchanged.
		wh.get(API_PATH.pvp_seek, (jsonObject, statusCode) => {
			
			UserInfo uinfo = wp.parseUserInfo(jsonObject);
			callBack(uinfo, statusCode);
		});
	}

	/// <summary>
	/// Builds a JSON array of enum names and posts its text as one form field; userInfo.monsters is
	/// not updated here.
	/// </summary>
	public void saveMonsters(List<MONSTER_ID> monsterNameList, System.Action<WWWHelper.STATUS_CODE> callBack) {
		JSONObject monsters = new JSONObject();
		for(int i=0,p=monsterNameList.Count;i<p;i++) {
			monsters.Add(monsterNameList[i].ToString());
		}

		IDictionary<string, string> data = new Dictionary<string,string>();
		
		data.Add("monsters", monsters.ToString());

		wh.post(API_PATH.monsters, (jsonObj, code) => {
			callBack(code);
		}, data);
	}

	public void savePVPMonster(List<MONSTER_ID> monsterNameList, System.Action<WWWHelper.STATUS_CODE> callBack) {

		JSONObject monsters = new JSONObject();
		for(int i=0,p=monsterNameList.Count;i<p;i++) {
			monsters.Add(monsterNameList[i].ToString());
		}

		IDictionary<string, string> data = new Dictionary<string,string>();
		
		data.Add("monsters", monsters.ToString());

		wh.post(API_PATH.pvp_monsters, (jsonObj, code) => {
			if(code == WWWHelper.STATUS_CODE.success) {
				// Stores the caller's list itself, not a copy, so later changes to monsterNameList
				// also show in userInfo.pvp_monsters; the path is pvp/monsters.
				AccountManager.Instance.userInfo.pvp_monsters = monsterNameList;
			}
			callBack(code);
		}, data);
	}

	public void getPVPRank(System.Action<WWWHelper.STATUS_CODE, List<PVPRank>, int> callBack) {
		wh.get(API_PATH.pvp_rank, (jsonObj, code) => {
			
			List<PVPRank> interPVPRankList = new List<PVPRank>();
			int rank = 0;
			// The callback always gets a list: empty with rank 0 on failure, and the ?? keeps the
			// empty list when the parser returns null.
			if(code == WWWHelper.STATUS_CODE.success) {
				interPVPRankList = wp.parsePVPRank(jsonObj, out rank) ?? interPVPRankList;
			}

			callBack(code, interPVPRankList, rank);
			
		});
	}

	public void setName(string name, System.Action<WWWHelper.STATUS_CODE> callBack) {
		IDictionary<string, string> data = new Dictionary<string,string>();
		
		data.Add("name", name);

		// change_name is sent as written; the local name changes only after the server reports
		// success.
		wh.post(API_PATH.change_name, (jsonObject, code) => {
			if(code == WWWHelper.STATUS_CODE.success) {
				AccountManager.Instance.userInfo.name = name;
			}
			callBack(code);
		}, data);
	}
}
