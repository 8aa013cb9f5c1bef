/*
 * Turns JSON into typed game data from two sources: server replies, whose payload sits in a "recv"
 * field unwrapped by checkJsonObject, and table files under Resources/Data. Monster lists arrive
 * as JSON text inside string fields, so getPVPMonsterListFromJson and getMonsterListFromJson
 * unescape and parse them a second time. Error handling differs by method. Some skip a bad record,
 * some stop at it and keep what was read, and some return null or a default. The table loaders
 * other than the store ones let exceptions reach the caller.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class MFJsonParser
{
	/// <summary>
	/// Returns obj's "recv" field, or null when obj is null or the field is absent. The server
	/// parsers below start here, and those that skip the null check rely on their next access
	/// throwing into their own catch.
	/// </summary>
	public JSONObject checkJsonObject(JSONObject obj)
	{
		JSONObject element = null;
		try
		{
			if (obj == null) return null;
			element = obj.GetField("recv");
			if (element == null) return null;
		}
		catch (System.Exception ex)
		{
			Debug.LogFormat("[WWWParser] error : {0}", ex.ToString());
		}
		return element;
	}

	/// <summary>
	/// Reads Data/lang_currency. One try covers everything, so a missing asset or a bad record is
	/// logged and the items read before it are returned. A root that is not an array gives an empty
	/// list.
	/// </summary>
	public List<StoreCurrencyItem> parseStoreCurrencyItems ()
	{
		List<StoreCurrencyItem> items = new List<StoreCurrencyItem>();

		try
		{
			string assetFile = "Data/lang_currency";
			TextAsset itemsTxt = Resources.Load(assetFile) as TextAsset;

			JSONObject root = new JSONObject (itemsTxt.ToString (), -2, false, false);
			if (root.IsArray) {
				for (int idx = 0, max = root.Count;idx < max;++idx) {
					JSONObject storeItem = root[idx];
					StoreCurrencyItem item = new StoreCurrencyItem();
					// Numbers come through the float field f and the cast truncates, so 3.9 would
					// become 3.
					item.idx = (int)storeItem.GetField ("idx").f;
					item.currency = storeItem.GetField("currency").str;
					item.lang = storeItem.GetField("lang").str;
					items.Add (item);
				}
			}else{
				Debug.LogErrorFormat ("[MFParser] Not a array : {0}", itemsTxt);
			}

		}catch(System.Exception ex){
			Debug.LogErrorFormat ("[MFParser] Exception :{0}", ex.ToString());
		}

		return items;
	}

	/// <summary>
	/// Reads Data/shop, keeping only entries whose os equals the current platform. The asset load
	/// and root parse sit outside any try, so a missing asset throws to the caller. Each record has
	/// its own try, so one bad record is logged and skipped.
	/// </summary>
	public List<StoreItem> parseStoreItems ()
	{
		string assetFile = "Data/shop";
		TextAsset itemsTxt = Resources.Load(assetFile) as TextAsset;

		List<StoreItem> items = new List<StoreItem>();

		JSONObject root = new JSONObject (itemsTxt.ToString (), -2, false, false);
		if (root.IsArray) {

			string os = CommonData.getPlatform ();

			for (int idx = 0, max = root.Count;idx < max;++idx) {
				try{
					JSONObject storeItem = root[idx];
					StoreItem item = new StoreItem();
					item.idx = (int)storeItem.GetField ("idx").f;
					item.name = storeItem.GetField("name").str;
					item.os = storeItem.GetField("os").str;

					// The platform check runs before item_id is parsed, so entries for other
					// platforms are skipped even if their item_id names no ITEM_ID_GROUP member.
					if (!item.os.Equals(os)){
						continue;
					}

					string idStr = storeItem.GetField("item_id").str;
					// Enum.Parse throws on a name that is not in ITEM_ID_GROUP, with
					// case-sensitive matching, and that drops this record through the catch.
					item.item_id = (ITEM_ID_GROUP)System.Enum.Parse(typeof(ITEM_ID_GROUP), idStr);
					item.KRW = storeItem.GetField("KRW").f;
					item.USD = storeItem.GetField("USD").f;
					item.JPY = storeItem.GetField("JPY").f;
					item.RUB = storeItem.GetField("RUB").f;
					item.BRL = storeItem.GetField("BRL").f;
					item.TWD = storeItem.GetField("TWD").f;
					items.Add (item);
				}catch(System.Exception ex){
					Debug.LogFormat ("[MFParser] Exception :{0}", ex.ToString());
				}
			}
		}

		return items;
	}

	/// <summary>
	/// Parses a string holding a JSON array of objects with name and level into PVPMonster entries.
	/// Anything other than an array gives an empty list. An entry whose name or level is missing or
	/// unknown is logged with the whole text and skipped.
	/// </summary>
	private List<PVPMonster> getPVPMonsterListFromJson(string txt){
		List<PVPMonster> items = new List<PVPMonster>();

		// The list arrives escaped inside another string, so each \" becomes " before parsing:
		// [{\"name\":...}] becomes [{"name":...}].
		txt = txt.Replace("\\\"", "\"");

		JSONObject jsonMonsterList = new JSONObject (txt, -2, false, false);

		if (jsonMonsterList.type != JSONObject.Type.ARRAY) {
			return items;
		}

		List<JSONObject> jsonList = jsonMonsterList.list;
		foreach (JSONObject jsonObj in jsonList){
			PVPMonster monster = new PVPMonster();
			try{
				monster.id = CommonData.getMonsterIDFromStr (jsonObj.GetField ("name").str);
				monster.level = (int)jsonObj.GetField ("level").f;
				items.Add (monster);
			}catch(System.Exception ex) {
				Debug.LogFormat ("[MFParser] Exception :{0}\n{1}", ex.ToString(), txt);
			}

		}
		return items;
	}

	public EnforceIno parseEnforceInfoResult (JSONObject obj, string id, ENFORCE_TYPE type)
	{
		JSONObject elem = checkJsonObject (obj);
		EnforceIno info = new EnforceIno ();
		try {
			// JsonUtility fills the fields whose names match keys in recv. Level is then read from
			// the key named by id, and the same id string is converted to the typed id for the
			// given kind. A missing recv or id key throws into the catch, which leaves info as it
			// was set up to that point.
			info = JsonUtility.FromJson<EnforceIno> (elem.ToString ()); 
			info.level = (int)elem.GetField (id).f;
			switch (type) {
			case ENFORCE_TYPE.MONSTER:
				info.monster_id = CommonData.getMonsterIDFromStr (id);
				break;
			case ENFORCE_TYPE.SKILL:
				info.skill_id = CommonData.getSkillIDFromStr (id);
				break;
			case ENFORCE_TYPE.STONE:
				info.stone_id = CommonData.getStoneIDFromStr (id);
				break;
			}

		} catch (System.Exception ex) {
			Debug.LogFormat ("[WWWParser] error : {0}\n{1}", ex.ToString (), obj.ToString ());
		}

		return info;
	}

	/// <summary>
	/// Returns null when recv is missing or not an array. One bad record stops the loop, but records
	/// already read are kept.
	/// </summary>
	public List<PVPRecord> parsePVPHistoryList (JSONObject obj)
	{
		JSONObject elem = checkJsonObject (obj);
		if (elem == null || !elem.IsArray) {
			return null;
		}

		List<PVPRecord> items = new List<PVPRecord> ();
		try {
			for (int idx = 0, max = elem.Count; idx < max; ++idx) {
				JSONObject item = elem [idx];
				PVPRecord rec = JsonUtility.FromJson<PVPRecord> (item.ToString());
				// pvp_monsters and monsters hold JSON arrays as strings, so they are parsed
				// separately and assigned after JsonUtility runs.
				rec.pvp_monsters = getPVPMonsterListFromJson(item.GetField("pvp_monsters").str);
				rec.monsters = getPVPMonsterListFromJson(item.GetField("monsters").str);
				items.Add (rec);
			}
		} catch (System.Exception ex) {
			Debug.LogFormat ("[WWWParser] error : {0}\n{1}", ex.ToString (), obj.ToString ());
		}

		return items;
	}

	/// <summary>
	/// Reads the rank array and left_sec from recv. Returns null when recv is missing or rank is
	/// not an array. As in parsePVPHistoryList, one bad entry ends the loop and the earlier entries
	/// are kept.
	/// </summary>
	public List<PVPRank> parsePVPRank (JSONObject obj, out int leftSec)
	{
		JSONObject elem = checkJsonObject (obj);
		leftSec = 0;
		if (elem == null) {
			return null;
		}

		JSONObject rankObj = elem.GetField ("rank");
		// leftSec is read before the array check, so it is set even when null is returned; it stays 0
		// when the reply has none.
		JSONObject leftSecObj = elem.GetField("left_sec");
		if (leftSecObj != null) {
			leftSec = (int)leftSecObj.f;
		}
		if (rankObj == null || !rankObj.IsArray) {
			return null;
		}
			
		List<PVPRank> items = new List<PVPRank> ();
		try {
			for (int idx = 0, max = rankObj.Count; idx < max; ++idx) {
				JSONObject item = rankObj [idx];
				string txt = item.ToString();
				// Turns string-wrapped arrays into real ones before JsonUtility reads the entry:
				// "monsters":"[\"x\"]" becomes "monsters":"["x"]" after this line and
				// "monsters":["x"] after the next two. The replacements act on the whole entry
				// text, so any other value containing "[ or ]" changes too.
				txt = txt.Replace("\\\"","\"");
				txt = txt.Replace("\"[","[");
				txt = txt.Replace("]\"","]");
				PVPRank rec = JsonUtility.FromJson<PVPRank> (txt);
				// monsters is still rebuilt from the original string field, which replaces
				// whatever JsonUtility put there.
				rec.monsters = getPVPMonsterListFromJson(item.GetField("monsters").str);
				items.Add (rec);
			}
		} catch (System.Exception ex) {
			Debug.LogFormat ("[WWWParser] error : {0}\n{1}", ex.ToString (), obj.ToString ());
		}

		return items;
	}

	/// <summary>
	/// Works like getPVPMonsterListFromJson, but for an array of plain name strings, each converted
	/// with CommonData.getMonsterIDFromStr. A name that fails to convert is logged and skipped.
	/// </summary>
	public List<MONSTER_ID> getMonsterListFromJson(string txt){
		List<MONSTER_ID> items = new List<MONSTER_ID>();

		txt = txt.Replace("\\\"", "\"");

		JSONObject jsonMonsterList = new JSONObject (txt, -2, false, false);

		if (jsonMonsterList.type != JSONObject.Type.ARRAY) {
			return items;
		}

		List<JSONObject> jsonList = jsonMonsterList.list;
		foreach (JSONObject jsonObj in jsonList){
			string monsterStr = jsonObj.str;
			try{
				MONSTER_ID monsterID = CommonData.getMonsterIDFromStr (monsterStr);
				items.Add (monsterID);
			}catch(System.Exception ex) {
				Debug.LogFormat ("[MFParser] Exception :{0}", ex.ToString());
			}

		}
		return items;
	}

	/// <summary>
	/// Returns recv.gold_delta truncated to int. It returns 0 when recv or the field is missing,
	/// because the resulting null access is caught.
	/// </summary>
	public int parseGoldDelta (JSONObject obj)
	{
		int gold = 0;
		try {
			JSONObject elem = checkJsonObject(obj);
			gold = (int)elem.GetField ("gold_delta").f;
		} catch (System.Exception ex) {
			Debug.LogFormat ("[WWWParser] error : {0}\n{1}", ex.ToString (), obj.ToString ());
		}
		return gold;
	}

	/// <summary>
	/// Every field is required. A missing one makes GetField return null, and the .f or .str access
	/// throws. The method then logs and returns null rather than a half-filled object.
	/// </summary>
	public UserInfo parseUserInfo (JSONObject obj)
	{
		UserInfo info = new UserInfo ();
		try {
			JSONObject elem = checkJsonObject(obj);

			info.m_no = (int)elem.GetField ("m_no").f;
			info.id = elem.GetField ("id").str;
			info.name = elem.GetField ("name").str;
			info.os = elem.GetField ("os").str;
			info.lang = elem.GetField ("lang").str;
			info.app_ver = elem.GetField ("app_ver").str;
			info.gold = (int)elem.GetField ("gold").f;
			info.level = (int)elem.GetField ("level").f;
			info.exp = (int)elem.GetField ("exp").f;
			info.open_stage = (int)elem.GetField ("open_stage").f;
			info.is_guest = (int)elem.GetField ("is_guest").f;
			info.rate_flag = (int)elem.GetField ("rate_flag").f;
			info.hp_stone = (int)elem.GetField ("hp_stone").f;
			info.mp_stone = (int)elem.GetField ("mp_stone").f;
			info.mprecover_stone = (int)elem.GetField ("mprecover_stone").f;
			info.att_stone = (int)elem.GetField ("att_stone").f;
			info.gold_stone = (int)elem.GetField ("gold_stone").f;
			info.dex_stone = (int)elem.GetField ("dex_stone").f;
			info.treeman1 = (int)elem.GetField ("treeman1").f;
			info.treeman2 = (int)elem.GetField ("treeman2").f;
			info.treeman3 = (int)elem.GetField ("treeman3").f;
			info.archer = (int)elem.GetField ("archer").f;
			info.sword = (int)elem.GetField ("sword").f;
			info.magic1 = (int)elem.GetField ("magic1").f;
			info.magic2 = (int)elem.GetField ("magic2").f;
			info.magic3 = (int)elem.GetField ("magic3").f;
			info.troll1 = (int)elem.GetField ("troll1").f;
			info.troll2 = (int)elem.GetField ("troll2").f;
			info.fireball = (int)elem.GetField ("fireball").f;
			info.fireball2 = (int)elem.GetField ("fireball2").f;
			info.giantfireball = (int)elem.GetField ("giantfireball").f;
			info.rageblast = (int)elem.GetField ("rageblast").f;
			info.score = (int)elem.GetField ("score").f;
			info.pvp_ladder = (int)elem.GetField ("pvp_ladder").f;

			// monsters and pvp_monsters are JSON arrays held as strings, decoded by
			// getMonsterListFromJson.
			string monsterJsonStr = elem.GetField ("monsters").str;
			info.monsters = getMonsterListFromJson(monsterJsonStr);
			string pvpMonsterJsonStr = elem.GetField ("pvp_monsters").str;
			info.pvp_monsters = getMonsterListFromJson(pvpMonsterJsonStr);

			return info;
		} catch (System.Exception ex) {
			info = null;
			Debug.LogFormat ("[WWWParser] error : {0}\n{1}", ex.ToString (), obj);
		}

		return info;
	}

	/// <summary>
	/// Reads Data/monster with no try, so a missing asset or a record that fails to convert throws
	/// to the caller. A root that is not an array gives an empty list.
	/// </summary>
	public List<MonsterInfo> parseMonsterData ()
	{
		string assetFile = "Data/monster";
		TextAsset itemsTxt = Resources.Load(assetFile) as TextAsset;

		List<MonsterInfo> items = new List<MonsterInfo>();

		JSONObject root = new JSONObject (itemsTxt.ToString (), -2, false, false);
		if (!root.IsArray) {
			return items;
		}

		List<JSONObject> jsonList = root.list;
		foreach (var jsonObj in jsonList) {
			MonsterInfo item = JsonUtility.FromJson<MonsterInfo>(jsonObj.ToString ());
			// The table stores id as a string, so it is converted and assigned over what
			// JsonUtility set.
			item.id = CommonData.getMonsterIDFromStr (jsonObj.GetField ("id").str);
			items.Add (item);
		}

		return items;
	}

	/// <summary>
	/// Loads the Data/skill_gold rows straight through JsonUtility. Like the loaders after it, it
	/// catches nothing and returns an empty list only when the root is not an array.
	/// </summary>
	public List<SkillGoldInfo> parseSkillGold ()
	{
		List<SkillGoldInfo> items = new List<SkillGoldInfo>();

		string assetFile = "Data/skill_gold";
		TextAsset itemsTxt = Resources.Load(assetFile) as TextAsset;

		JSONObject root = new JSONObject (itemsTxt.ToString (), -2, false, false);
		if (!root.IsArray) {
			return items;
		}

		List<JSONObject> jsonList = root.list;
		foreach (var jsonObj in jsonList) {
			SkillGoldInfo item = JsonUtility.FromJson<SkillGoldInfo>(jsonObj.ToString ());
			items.Add (item);
		}

		return items;
	}

	public List<SkillSpecInfo> parseSkillSpec ()
	{
		List<SkillSpecInfo> items = new List<SkillSpecInfo>();

		string assetFile = "Data/skill_spec";
		TextAsset itemsTxt = Resources.Load(assetFile) as TextAsset;

		JSONObject root = new JSONObject (itemsTxt.ToString (), -2, false, false);
		if (!root.IsArray) {
			return items;
		}

		List<JSONObject> jsonList = root.list;
		foreach (var jsonObj in jsonList) {
			SkillSpecInfo item = JsonUtility.FromJson<SkillSpecInfo>(jsonObj.ToString ());
			items.Add (item);
		}

		return items;
	}

	public List<DiceInfo> parseDiceInfo ()
	{
		List<DiceInfo> items = new List<DiceInfo>();

		string assetFile = "Data/dice";
		TextAsset itemsTxt = Resources.Load(assetFile) as TextAsset;

		JSONObject root = new JSONObject (itemsTxt.ToString (), -2, false, false);
		if (!root.IsArray) {
			return items;
		}

		List<JSONObject> jsonList = root.list;
		foreach (var jsonObj in jsonList) {
			DiceInfo item = JsonUtility.FromJson<DiceInfo>(jsonObj.ToString ());
			items.Add (item);
		}

		return items;
	}

	public List<StageInfo> parseStageInfo ()
	{
		List<StageInfo> items = new List<StageInfo>();

		string assetFile = "Data/stage";
		TextAsset itemsTxt = Resources.Load(assetFile) as TextAsset;

		JSONObject root = new JSONObject (itemsTxt.ToString (), -2, false, false);
		if (!root.IsArray) {
			return items;
		}

		List<JSONObject> jsonList = root.list;
		foreach (var jsonObj in jsonList) {
			StageInfo item = JsonUtility.FromJson<StageInfo>(jsonObj.ToString ());
			string locationStr = jsonObj.GetField ("location").str;
			// Enum.Parse throws on a location name that is not in LOCATION_ID. Nothing here
			// catches it, so one bad row aborts the whole load.
			item.location = (LOCATION_ID)System.Enum.Parse(typeof(LOCATION_ID), locationStr);
			items.Add (item);
		}

		return items;
	}

	public List<StoneGoldInfo> parseStoneGold ()
	{
		List<StoneGoldInfo> items = new List<StoneGoldInfo>();

		string assetFile = "Data/stone_gold";
		TextAsset itemsTxt = Resources.Load(assetFile) as TextAsset;

		JSONObject root = new JSONObject (itemsTxt.ToString (), -2, false, false);
		if (!root.IsArray) {
			return items;
		}

		List<JSONObject> jsonList = root.list;
		foreach (var jsonObj in jsonList) {
			StoneGoldInfo item = JsonUtility.FromJson<StoneGoldInfo>(jsonObj.ToString ());
			items.Add (item);
		}

		return items;
	}

	public List<StoneSpecInfo> parseStoneSpec ()
	{
		List<StoneSpecInfo> items = new List<StoneSpecInfo>();

		string assetFile = "Data/stone_spec";
		TextAsset itemsTxt = Resources.Load(assetFile) as TextAsset;

		JSONObject root = new JSONObject (itemsTxt.ToString (), -2, false, false);
		if (!root.IsArray) {
			return items;
		}

		List<JSONObject> jsonList = root.list;
		foreach (var jsonObj in jsonList) {
			StoneSpecInfo item = JsonUtility.FromJson<StoneSpecInfo>(jsonObj.ToString ());
			items.Add (item);
		}

		return items;
	}

	/// <summary>
	/// Loads the Data/user_spec rows, one UserSpecInfo per array element, in file order.
	/// </summary>
	public List<UserSpecInfo> parseUserSpec ()
	{
		List<UserSpecInfo> items = new List<UserSpecInfo>();

		string assetFile = "Data/user_spec";
		TextAsset itemsTxt = Resources.Load(assetFile) as TextAsset;

		JSONObject root = new JSONObject (itemsTxt.ToString (), -2, false, false);
		if (!root.IsArray) {
			return items;
		}

		List<JSONObject> jsonList = root.list;
		foreach (var jsonObj in jsonList) {
			UserSpecInfo item = JsonUtility.FromJson<UserSpecInfo>(jsonObj.ToString ());
			items.Add (item);
		}

		return items;
	}
}
