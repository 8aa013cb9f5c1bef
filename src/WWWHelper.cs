using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum API_PATH {
	change_name,
	admin_push_test,
	test,
	login,
	login_guest,
	logout,
	enroll,
	basic, // gold, details; user information
	stage,
	monster_summon,
	unit_command,
	monster_collect,
	battle,
	pvp_seek,
	pvp_seek_revenge,
	pvp_add,
	pvp_history,
	pvp_limit_refresh,
	ad,
	dice,
	prediction_shop,
	enforce_info,
	enforce,
	buy_tutorial_monster,
	escape,
	item,
	chapter4_clear,
	rate,
	event_clear,
	type_avata,
	dama,
	gacha_set,
	gacha,
	piggy_bank,
	heart_get,
	remain_time,
	monsters,
	print_session,
	check_old_login,
	enroll_old_login,
	pvp_monsters,
	pvp_rank,
	purchase_015
}

public class WWWHelper : MonoBehaviour {
	public enum STATUS_CODE {
		success = 100,

		no_sess_value = 150,
		no_m_no_sess_vale = 160,

		dup_id = 3000,
		no_matched_user = 3001,
		wrong_type_id = 3002,
		dup_name = 3003,
		already_registed_old_id = 3004,

		cant_found_pvp_enermy = 4000,

		not_enough_gold = 5000,

		failed = -100,
		failed_db = -200,
		failed_sessoin = -300,

		lack_of_parameters = -1000,

		need_client_update = -5000,

		not_valid_item = -6000,

		not_passed_iap_validation = -7000,
		not_valid_iap_receipt = -7001,
		dup_iap_receipt = -7002
	}

	private static WWWHelper instance;

	private string url = "https://mf.api.example:4000/v1/";

	// The server's address: PlayerPrefs "api_url" when set, otherwise the one written above.
	private string apiUrl {
		get { return PlayerPrefs.GetString("api_url", url); }
	}

	private Dictionary<string, string> headers = new Dictionary<string, string>();

	public static WWWHelper Instance {
		get {
			if(instance == null) {
				instance = FindObjectOfType<WWWHelper>(); 
			}

			if(instance == null) {
				var go = new GameObject();
				go.name = "WWWHelper";
				instance = go.AddComponent (typeof(WWWHelper)) as WWWHelper;
			}
			return instance;
		}
	}

	void Start () {
		string id = PlayerPrefs.GetString("mf_id");
		headers.Add("Cookie", id);
	}

	private string getAPIRealPath(API_PATH api_path) {
		string api = api_path.ToString();
		switch(api_path) {
			case API_PATH.pvp_seek_revenge:
				api = "pvp/seek_revenge";
				break;
			case API_PATH.basic:
				api = string.Empty;
				break;
			case API_PATH.login_guest:
			case API_PATH.purchase_015:
			case API_PATH.print_session:
			case API_PATH.check_old_login:
			case API_PATH.enroll_old_login:
			case API_PATH.change_name:
				// do nothing
				break;
			default:
				api =  api.Replace('_', '/');
				break;
		}
		return api;
	}

	public void get(API_PATH api_path, Action<JSONObject, STATUS_CODE> callBackAction, IDictionary<string, string> data = null, bool extractSession=false) {
		string request = string.Format("{0}{1}?", apiUrl, getAPIRealPath(api_path));
		if(data != null) {
			foreach(KeyValuePair<string, string> kv in data) {
				request = string.Format("{0}&{1}={2}", request, kv.Key, Uri.EscapeDataString(kv.Value));
			}
		}

		
		WWW www = new WWW(request, null, headers);
		StartCoroutine(waitForRequest(api_path, www, callBackAction, extractSession));
	}

	public void post(API_PATH api_path, Action<JSONObject, STATUS_CODE> callBackAction, IDictionary<string, string> data = null, bool extractSession=false) {

		string requestUrl = string.Format("{0}{1}", apiUrl, getAPIRealPath(api_path));

		WWWForm form = new WWWForm();
		if(data != null) {
			foreach(KeyValuePair<string, string> kv in data) {
				form.AddField(kv.Key, kv.Value);
			}
		}

		WWW www = new WWW(requestUrl, form.data, headers);
		StartCoroutine(waitForRequest(api_path, www, callBackAction, extractSession));
	}

	private IEnumerator waitForRequest(API_PATH api_path, WWW www, Action<JSONObject, STATUS_CODE> callBackAction, bool extractSession=false) {
		float timer = 0f;
		bool failed = false;
		while(!www.isDone) {
			if(timer > 10f) {
				failed = true;
				break;
			}
			timer += Time.deltaTime;
			yield return null;
		}

		if(failed || !string.IsNullOrEmpty(www.error)) {
			callBackAction(null, STATUS_CODE.failed);
		} else {
			JSONObject jsonObject = extractWWWResult(www.text);
			if(jsonObject == null) {
				callBackAction(null, STATUS_CODE.failed);
				www.Dispose();
				yield break;
			}

			int status = (int)jsonObject.GetField("status").n;

			STATUS_CODE statusCode = STATUS_CODE.failed;
			try {
				statusCode = (STATUS_CODE)status;
			} catch (Exception e) {
				#if UNITY_EDITOR
				Debug.LogErrorFormat("[WWW] Retrive status code failed:{0}, {1}", www.url, e.ToString());
				Debug.LogFormat("[WWW]{0}", www.text);
				#endif
				statusCode = STATUS_CODE.failed;
			}

			if(status <= 0) {
				#if UNITY_EDITOR
				if(statusCode != STATUS_CODE.success) {
					Debug.LogFormat("[WWW]{0} STATUS:{1}", api_path, statusCode);
				}
				#endif
				
				if(extractSession) {
					extractSessionID(www);
				}
				callBackAction(null, statusCode);
				
			} else {
				
				if(extractSession) {
					extractSessionID(www);
				}
				callBackAction(jsonObject, statusCode);
			}
		}
		www.Dispose();
	}
		
	private JSONObject extractWWWResult(string txt) {
		if(string.IsNullOrEmpty(txt)) {
			return null;
		}
		try {
			JSONObject jsonObject = new JSONObject(txt, -2, false, false);
			if(jsonObject == null || jsonObject.IsObject == false) {
				#if UNITY_EDITOR
				Debug.LogWarningFormat("[WWW] Extract www result failed:{0}", txt);
				#endif
				return null;
			}
			return jsonObject;
		} catch(Exception e) {
			Debug.LogFormat("[WWW] Extract www result failed:{0}", e.ToString());
			return null;
		}
	}

	private void extractSessionID(WWW www) {
		if(www.responseHeaders.ContainsKey("SET-COOKIE")) {
			string[] cookies;
			char[] delimiterChars = { ';' };
			cookies = www.responseHeaders["SET-COOKIE"].Split(delimiterChars);

			foreach(string cookie in cookies) {
				if(string.IsNullOrEmpty(cookie)) continue;

				if(cookie.IndexOf("mf_id") >= 0) {
					headers = new Dictionary<string, string>();
					headers.Add("Cookie", cookie);

					PlayerPrefs.SetString("mf_id", cookie);
					break;
				}
			}
		}
	}
}
