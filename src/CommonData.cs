/*
 * Static helpers shared across scenes. Enum ids are parsed from their names, and the same names
 * serve as field names to read and write levels on the account's user info by reflection. Stone
 * and skill ids map to display names, formatted detail strings, MP costs and purchase items
 * through switch tables, with a fallback for ids that have no case. Settings and counters persist
 * in PlayerPrefs under fixed keys. The daily dice count is written only by addRollDiceCount and
 * read through getRollDiceCount, which treats a count stored on an earlier UTC day as zero.
 */
using UnityEngine;
using System;

public class CommonData {
	public const string APP_VER ="v1";
	/// <summary>
	/// str must be an exact member name or a numeric value, otherwise Enum.Parse throws instead of
	/// returning a default; the skill and stone parsers below follow the same rule.
	/// </summary>
	public static MONSTER_ID getMonsterIDFromStr(string str){
		MONSTER_ID monsterId= MONSTER_ID.Count;
		monsterId=(MONSTER_ID)System.Enum.Parse(typeof(MONSTER_ID),str);
		
		return monsterId;
	}
	public static SKILL_ID getSkillIDFromStr(string str){
		SKILL_ID id= SKILL_ID.Count;
		id=(SKILL_ID)System.Enum.Parse(typeof(SKILL_ID),str);
		
		return id;
	}
	public static STONE_ID getStoneIDFromStr(string str){
		STONE_ID id= STONE_ID.Count;
		id=(STONE_ID)System.Enum.Parse(typeof(STONE_ID),str);
		return id;
	}

	
	/// <summary>
	/// id names a public field on the account's user info that must hold an int; an unknown name
	/// makes GetField return null and the call fails.
	/// </summary>
	public static void setUserInfoField(string id, int level){
		AccountManager.Instance.userInfo.GetType().GetField(id).SetValue(AccountManager.Instance.userInfo,level);
	}
	/// <summary>
	/// Ids without a case fall back to their enum member name.
	/// </summary>
	public static string getStoneName(STONE_ID id){
		string temp=id.ToString();
		switch(id){
		case STONE_ID.hp_stone:temp="Red Stone"; break; 
		case STONE_ID.mp_stone:temp="Sky Stone"; break; 
		case STONE_ID.mprecover_stone:temp="Blue Stone"; break; 
		case STONE_ID.att_stone:temp="Black Stone"; break; 
		case STONE_ID.gold_stone:temp="Gold Stone"; break; 
		case STONE_ID.dex_stone:temp="Yellow Stone"; break; 
		}
		return temp;
	}
	/// <summary>
	/// Skills without a case return ITEM_ID_GROUP.Count.
	/// </summary>
	public static ITEM_ID_GROUP convertSkillToIAPItem(SKILL_ID skill_id){
		ITEM_ID_GROUP item_id=ITEM_ID_GROUP.Count;
		switch(skill_id){
		case SKILL_ID.fireball:item_id=ITEM_ID_GROUP.fireball_1;break;
		case SKILL_ID.fireball2:item_id=ITEM_ID_GROUP.fireball_2;break;
		case SKILL_ID.giantfireball:item_id=ITEM_ID_GROUP.fireball_3;break;
		case SKILL_ID.rageblast:item_id=ITEM_ID_GROUP.fireball_4;break;
		}
		return item_id;
	}
	/// <summary>
	/// The level is read from the UserInfo field named after the monster id, such as treeman1; the
	/// field must exist and hold an int, or the lookup or the cast fails.
	/// </summary>
	public static int getMonsterLevel(UserInfo userInfo , MONSTER_ID monsterId){
		int curMonsterLevel=0;
         
			curMonsterLevel=(int)typeof(UserInfo).GetField(monsterId.ToString()).GetValue(userInfo);
		
			return curMonsterLevel;
	}

	/// <summary>
	/// Each template has one {0} slot filled with val, e.g. hp_stone with 50 gives "HP Max +50"; an
	/// id without a case keeps its enum name, which has no slot, so val is dropped.
	/// </summary>
	public static string getStoneDetail(STONE_ID id, float val){
		string temp=id.ToString();
		switch(id){
		case STONE_ID.hp_stone:
			temp="HP Max +{0}";
			break; 
		case STONE_ID.mp_stone:
			temp="MP Max +{0}"; break; 
		case STONE_ID.mprecover_stone:
			temp="Recover \n{0} Mana / sec"; break; 
		case STONE_ID.att_stone:
			temp="Attack +{0}";
			break; 
		case STONE_ID.gold_stone:
			temp="Get {0} % extra gold"; break; 
		case STONE_ID.dex_stone:
			temp="Dex +{0}"; 
			break; 
		}

		temp=string.Format(temp , val);
		return temp;
	}

	public static string getSkillName(SKILL_ID id){
		string temp=id.ToString();
		switch(id){
		case SKILL_ID.fireball:temp="Fire ball";break;
		case SKILL_ID.fireball2:temp="Double fire ball";break;
		case SKILL_ID.giantfireball:temp="Giant fire ball";break;
		case SKILL_ID.rageblast:temp="Rage Blast";break;
		
			
		}

		return temp;
	}

	/// <summary>
	/// All four listed skills share the same percentage template, e.g. 20 gives "+ ATT 20 %".
	/// </summary>
	public static string getSkillDetail(SKILL_ID id, float val){
		string temp=id.ToString();
		switch(id){
		case SKILL_ID.fireball:
			temp="+ ATT {0} %"; break; 
		case SKILL_ID.fireball2:
			temp="+ ATT {0} %"; break; 
		case SKILL_ID.giantfireball:
			temp="+ ATT {0} %"; break; 
		case SKILL_ID.rageblast:
			temp="+ ATT {0} %"; break; 
		}
		
		temp=string.Format(temp , val);
		return temp;
	}
	/// <summary>
	/// MP needed to cast: 5, 10, 15 and 20 for the four listed skills, and 0 for any other.
	/// </summary>
	public static int getSkillSummonMP(SKILL_ID id){
		int temp = 0;
		switch(id){
		case SKILL_ID.fireball:
			temp=5;
			break;
		case SKILL_ID.fireball2:
			temp=10;
			break;
		case SKILL_ID.giantfireball:
			temp=15;
			break;
		case SKILL_ID.rageblast:
			temp=20;
			break;
		}
		return temp;
	}


	/// <summary>
	/// Slots by player level: below 15 gives 3, 15 to 19 gives 4, 20 to 24 gives 5, and 25 or more
	/// gives 6.
	/// </summary>
	public static int possibleMonsterSlotCnt(int curLevel){
		if(curLevel<15)return 3;
		if(curLevel<20)return 4;
		if(curLevel<25)return 5;
		return 6;
	}
	/// <summary>
	/// Adds the given percent of val and truncates toward zero, e.g. 150 and 10 give 165, while 7
	/// and 10 give 7 because 7.7 is cut to 7; a negative percentage lowers the value.
	/// </summary>
	public static int getCalculatedValueWithPercentage(int val , int percentage){

		float temp=val+(float)val*percentage/100;


		return (int)temp;
	}

	/// <summary>
	/// The stage being played, kept in PlayerPrefs so it survives scene loads; 1 when never set.
	/// </summary>
	public static int curStage{
		get { return PlayerPrefs.GetInt ("curStage", 1); }
		set { PlayerPrefs.SetInt ("curStage", value); }
	}

	/// <summary>
	/// A stored 0 or a missing key means on and any other stored value means off; getSFXflag
	/// follows the same rule.
	/// </summary>
	public static bool getBGMflag(){
		int flag=PlayerPrefs.GetInt ("bgmFlag", 0);
		return flag==0?true:false;
	}

	public static bool getSFXflag(){
		int flag=PlayerPrefs.GetInt ("sfxFlag", 0);
		return flag==0?true:false;
	}

	/// <summary>
	/// Loads the floating message prefab on every call, attaches a copy under parentGm and sets the
	/// first label found in it to msg.
	/// </summary>
	public static void showFadeMsg(GameObject parentGm , string msg){
		GameObject uiMsg = NGUITools.AddChild(parentGm, Resources.Load("UIPrefab/floatTextMsg") as GameObject );
		uiMsg.SetActive(true);
		//Text Setting
		UILabel lb = uiMsg.GetComponentInChildren<UILabel>();
		lb.text=msg;
	}

	/// <summary>
	/// The Windows editor reports as "aos" together with Android; platforms without a case return
	/// their enum name.
	/// </summary>
	public static string getPlatform(){
		string temp=Application.platform.ToString();
		switch(Application.platform){
		case RuntimePlatform.WindowsEditor:
		case RuntimePlatform.Android:
			temp="aos";
			break;
		case RuntimePlatform.IPhonePlayer:
		case RuntimePlatform.OSXPlayer:
			temp="ios";
			break;
		}
		return temp;
	}


	#region roll dice
	static int todayRollDiceCount{
		get { return PlayerPrefs.GetInt ("todayRollDiceCount", 0); }
		set { PlayerPrefs.SetInt ("todayRollDiceCount", value); }
	}
	/// <summary>
	/// The date is the UTC day as yyyyMMdd, so the stored count belongs to one UTC day and
	/// effectively resets at UTC midnight.
	/// </summary>
	static string lastRollDiceDate{
		get { return PlayerPrefs.GetString ("lastRollDiceDate", null); }
		set { PlayerPrefs.SetString ("lastRollDiceDate", value); }
	}
	/// <summary>
	/// On the first roll ever, or the first roll on a new UTC day, the count restarts at 1 and
	/// today's date is stored; otherwise it increments, e.g. 3 stored for today becomes 4.
	/// </summary>
	public static void addRollDiceCount(){
		string lastDate=lastRollDiceDate;
		string curDate=DateTime.UtcNow.ToString("yyyyMMdd");

		if(String.IsNullOrEmpty(lastDate)){
			todayRollDiceCount=1;
			lastRollDiceDate=curDate;
		}else {
			if(!curDate.Equals(lastDate)){
				todayRollDiceCount=1;
                lastRollDiceDate =curDate;
			}else{
				todayRollDiceCount++;
			}
		}
	}
    /// <summary>
    /// Reads without writing: a missing date or a date from another UTC day yields 0, while the
    /// stored count is left as it is until the next addRollDiceCount.
    /// </summary>
    public static int getRollDiceCount() {
        int todayRollDiceCount = PlayerPrefs.GetInt("todayRollDiceCount", 0);
        string lastDate = PlayerPrefs.GetString("lastRollDiceDate", null);
        if (String.IsNullOrEmpty(lastDate)) {
            Debug.LogFormat("string.IsNullOrEmpty(lastRollDiceDate)");
            todayRollDiceCount = 0;
        } else {
            string curDate = DateTime.UtcNow.ToString("yyyyMMdd");
            if (!curDate.Equals(lastDate)){
                Debug.LogFormat("!{0}.Equals({1})",curDate,lastDate);
                todayRollDiceCount = 0;
            }
        }

        return todayRollDiceCount;
    }
    /// <summary>
    /// True while today's count is below MAX_ROLL_DICE_DAILY, e.g. 9 allows one more roll and 10
    /// does not.
    /// </summary>
    public static bool isOKRollDice() {
        bool rtn = false;
        int count = getRollDiceCount();
        if (count < MAX_ROLL_DICE_DAILY) 
            rtn = true;

        return rtn;
    }
	/// <summary>
	/// Public and not const, so the daily cap can be changed at run time.
	/// </summary>
	public static int MAX_ROLL_DICE_DAILY=10;
	#endregion

	#region user id
	/// <summary>
	/// Empty string when no login id was ever stored.
	/// </summary>
	public static string lastLoginUserID{
		get{return PlayerPrefs.GetString("lastLoginUserID" ,string.Empty);}
		set{PlayerPrefs.SetString("lastLoginUserID" , value);}
	}

	
	/// <summary>
	/// Both m_no and m_id are stored and read as raw strings and are empty when never set.
	/// </summary>
	public static string getMNo(){
		return PlayerPrefs.GetString("m_no","");
	}
	public static void setMNo(string str){
		PlayerPrefs.SetString("m_no",str);
	}
	
	public static string getMID(){
		return PlayerPrefs.GetString("m_id" , "");
	}
	public static void setMID(string str){
		PlayerPrefs.SetString("m_id" , str);
	}
	#endregion


	#region PVP
	/// <summary>
	/// Persisted PvP play count; 0 when never set.
	/// </summary>
	public static int pvpPlayCnt{
		get{return PlayerPrefs.GetInt("pvpPlayCnt", 0) ;}
		set{PlayerPrefs.SetInt("pvpPlayCnt" , value);}
	}

	#endregion
}
