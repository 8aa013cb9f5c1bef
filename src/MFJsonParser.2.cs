using System;
using System.Collections.Generic;
using UnityEngine;

public enum ENFORCE_TYPE {
	MONSTER,
	SKILL,
	STONE
}

public class MFJsonParser {

	public MFJsonParser() {
	}

	public EnforceIno parseEnforceInfoResult(JSONObject jsonObj, string id, ENFORCE_TYPE type) {
		float gold = jsonObj.GetField("gold").f;
		float need_gold = jsonObj.GetField("need_gold").f;
		int level = (int)jsonObj.GetField("recv").GetField("level").f;
		int percent = (int)jsonObj.GetField("recv").GetField("percent").f;
		bool is_levelup = jsonObj.GetField("recv").GetField("is_levelup").b;
		EnforceIno eInfo = new EnforceIno();
		eInfo.gold = gold;
		eInfo.need_gold = need_gold;
		eInfo.level = level;
		eInfo.percent = percent;
		eInfo.is_levelup = is_levelup;
		switch(type) {
		case ENFORCE_TYPE.MONSTER:
			eInfo.monster_id = CommonData.getMNameFromSName(id);
			break;
		case ENFORCE_TYPE.SKILL:
			eInfo.skill_id = (SKILL_ID)System.Enum.Parse(typeof(SKILL_ID), id);
			break;
		case ENFORCE_TYPE.STONE:
			eInfo.stone_id = (STONE_ID)System.Enum.Parse(typeof(STONE_ID), id);
			break;
		}
		return eInfo;
	}

	public UserInfo parseUserInfo(JSONObject j) {
		UserInfo userInfo = new UserInfo();
		userInfo.m_no				= (int)j.GetField("recv").GetField("m_no").n;
		userInfo.id					= 	  j.GetField("recv").GetField("id").str;
		userInfo.os					= 	  j.GetField("recv").GetField("os").str;
		userInfo.lang				= 	  j.GetField("recv").GetField("lang").str;
		userInfo.app_ver			= 	  j.GetField("recv").GetField("app_ver").str;
		userInfo.gold				= 		j.GetField("recv").GetField("gold").f;
		userInfo.exp				=	 	j.GetField("recv").GetField("exp").f;
		userInfo.name				=	 	j.GetField("recv").GetField("name").str;
		userInfo.level				= 	(int)j.GetField("recv").GetField("level").f;
		userInfo.open_stage			= 	(int)j.GetField("recv").GetField("open_stage").n;
		userInfo.is_guest			= 	(int)j.GetField("recv").GetField("is_guest").n;
		userInfo.rate_flag		    =   (int)j.GetField("recv").GetField("rate_flag").f;
		userInfo.score				=   (int)j.GetField("recv").GetField("score").f;
		userInfo.pvp_ladder			=   (int)j.GetField("recv").GetField("pvp_ladder").f;
		userInfo.monsters 			= parseMonsterIdList(j);
		userInfo.pvp_monsters 		= parseMonsterIdList(j, true);

		userInfo.hp_stone			= 	(int)j.GetField("recv").GetField("hp_stone" ).f;
		userInfo.mp_stone			= 	(int)j.GetField("recv").GetField("mp_stone" ).f;
		userInfo.mprecover_stone	= 	(int)j.GetField("recv").GetField("mprecover_stone" ).f;
		userInfo.att_stone			= 	(int)j.GetField("recv").GetField("att_stone" ).f;
		userInfo.gold_stone			= 	(int)j.GetField("recv").GetField("gold_stone" ).f;
		userInfo.dex_stone			= 	(int)j.GetField("recv").GetField("dex_stone" ).f;
		userInfo.treeman1			= 	(int)j.GetField("recv").GetField("treeman1" ).f;
		userInfo.treeman2			= 	(int)j.GetField("recv").GetField("treeman2" ).f;
		userInfo.treeman3			= 	(int)j.GetField("recv").GetField("treeman3" ).f;
		userInfo.archer				= 	(int)j.GetField("recv").GetField("archer" ).f;
		userInfo.sword				= 	(int)j.GetField("recv").GetField("sword" ).f;
		userInfo.magic1				= 	(int)j.GetField("recv").GetField("magic1" ).f;
		userInfo.magic2				= 	(int)j.GetField("recv").GetField("magic2" ).f;
		userInfo.magic3				= 	(int)j.GetField("recv").GetField("magic3" ).f;
		userInfo.troll1				= 	(int)j.GetField("recv").GetField("troll1" ).f;
		userInfo.troll2				= 	(int)j.GetField("recv").GetField("troll2" ).f;
		userInfo.fireball			= 	(int)j.GetField("recv").GetField("fireball" ).f;
		userInfo.fireball2			= 	(int)j.GetField("recv").GetField("fireball2" ).f;
		userInfo.giantfireball		= 	(int)j.GetField("recv").GetField("giantfireball" ).f;
		userInfo.rageblast			= 	(int)j.GetField("recv").GetField("rageblast" ).f;

		if(AccountManager.Instance != null) {
			AccountManager.Instance.userInfo = userInfo;
		}

		return userInfo;
	}

	private List<MONSTER_ID> parseMonsterIdList(JSONObject j, bool pvp=false) {
		List<MONSTER_ID> monsterNames = new List<MONSTER_ID>();
		if(!pvp) {
			JSONObject bj = j.GetField("recv").GetField("monsters");
			for(int i=0;i<bj.Count;i++) {
			 	string key = (string)bj.keys[i];
				MONSTER_ID monster_name = (MONSTER_ID)System.Enum.Parse(typeof(MONSTER_ID), key);
				monsterNames.Add(monster_name);
			}
		} else {
			JSONObject bj = j.GetField("recv").GetField("pvp_monsters");
			if(bj != null) {
				for(int i=0;i<bj.Count;i++) {
				 	string key = (string)bj.keys[i];
					MONSTER_ID monster_name = (MONSTER_ID)System.Enum.Parse(typeof(MONSTER_ID), key);
					monsterNames.Add(monster_name);
				}
			}
		}
		return monsterNames;
	}

	public List<PVPRank> parsePVPRank(JSONObject jsonObj, out int rank) {
		List<PVPRank> pvpRankList = new List<PVPRank>();
		JSONObject recvJsonObj = checkJsonObject(jsonObj).GetField("recv");
		for (int i = 0, p = recvJsonObj.list.Count; i < p; i++) {
			JSONObject obj = recvJsonObj[i];
			PVPRank pr = new PVPRank();
			pr.m_no = (int)obj.GetField("m_no").n;
			pr.name = obj.GetField("name").str;
			pr.score = (int)obj.GetField("score").n;
			pvpRankList.Add(pr);
		}

		rank = (int)checkJsonObject(jsonObj).GetField("rank").n;
		return pvpRankList;
	}

	public List<PVPRecord> parsePVPHistoryList(JSONObject jsonObj) {
		List<PVPRecord> pvpRecordList = new List<PVPRecord>();
		JSONObject recvJsonObj = checkJsonObject(jsonObj).GetField("recv");
		for (int i = 0, p = recvJsonObj.list.Count; i < p; i++) {
			JSONObject obj = recvJsonObj[i];
			PVPRecord pr = new PVPRecord();
			pr.m_no = (int)obj.GetField("m_no").n;
			pr.m_no_pvp = (int)obj.GetField("m_no_pvp").n;
			pr.win_flag = (int)obj.GetField("win_flag").n;
			pr.revenge_flag = (int)obj.GetField("revenge_flag").n;
			pr.win = (int)obj.GetField("win").n;
			pr.lose = (int)obj.GetField("lose").n;
			pr.reg_date = obj.GetField("reg_date").str;
			pr.name = obj.GetField("name").str;
			pvpRecordList.Add(pr);
		}
		return pvpRecordList;
	}

	public JSONObject checkJsonObject(JSONObject jsonObject) {
		return jsonObject;
	}
}
