/*
 * Fills one PVP history row from a record: the time since the match, score, result, both sides'
 * names, ladder values and monster slots, and a revenge button shown by the record's flag. Its
 * revenge handler marks the chosen opponent in the account's PVP selection and opens the sub-panel
 * through the owning PVPPanel.
 */
using UnityEngine;
using System;

public class PVPHistoryRow : MonoBehaviour {
	[SerializeField]
	private UILabel date_lbl;
	[SerializeField]
	private UILabel status_lbl;
	[SerializeField]
	private UILabel score_lbl;
	[SerializeField]
	private UILabel my_name_lbl;
	[SerializeField]
	private UILabel my_ladder_lbl;
	[SerializeField]
	private UISprite[] my_slots = new UISprite[3];
	[SerializeField]
	private UILabel[] my_slots_level = new UILabel[3];
	
	[SerializeField]
	private UILabel enermy_name_lbl;
	[SerializeField]
	private UILabel enermy_ladder_lbl;
	[SerializeField]
	private UISprite[] enermy_slots = new UISprite[3];
	[SerializeField]
	private UILabel[] enermy_slots_level = new UILabel[3];
	[SerializeField]
	private GameObject revenge_obj;
	private PVPRecord record;
	private PVPPanel pvpPanel;
	public void init(PVPRecord _record, PVPPanel _pvpPanel){
		this.record = _record;
		this.pvpPanel = _pvpPanel;
		// The stored time is parsed with the current culture and compared with local time; a span
		// under a minute, including a negative one, gets the fixed seconds text.
		DateTime reg_date = Convert.ToDateTime(record.reg_datetime);
		DateTime cur_date = DateTime.Now;
		TimeSpan t_span = cur_date - reg_date;
		string str = null;
		if(t_span.TotalSeconds < 60){
			str = "a few seconds go";
		}else{
			// Whole days hide hours and minutes; otherwise hours and minutes are joined, so 1 h 5
			// min gives "1 h 5 min  ago" and 3 days 4 h gives "3 days  ago".
			if(t_span.Days > 0){
				str = string.Format("{0}{1} days ", str, t_span.Days);
			}else{
				if(t_span.Hours > 0){
					str = string.Format("{0}{1} h ", str, t_span.Hours);
				}
				if(t_span.Minutes > 0){
					str = string.Format("{0}{1} min ", str, t_span.Minutes);
				}
			}
			
			if(!string.IsNullOrEmpty (str)){
				str = string.Format("{0} ago", str);
			}
			
			
		}
		date_lbl.text = str;
		score_lbl.text = string.Format("{0}  -  {1}", record.win, record.lose);
		if(record.win_flag == 1){
			status_lbl.text = "VICTORY";
		}else{
			status_lbl.text = "DEFEAT";
			status_lbl.GetComponent<UIWidget>().color = Color.red;
		}
		if(record.revenge_flag == 1){
			revenge_obj.SetActive(true);
		}else{
			revenge_obj.SetActive(false);
		}
		UserInfo userInfo = AccountManager.Instance.userInfo;
		my_name_lbl.text = userInfo.name;
		my_ladder_lbl.text = record.ladder.ToString("n0");
		// Each side's monster list may hold at most three entries, the size of the slot arrays.
		for(int i = 0, max = record.monsters.Count; i < max; i++){
			PVPMonster monster = record.monsters[i];
			my_slots[i].spriteName = monster.id.ToString();
			my_slots_level[i].text = string.Format("lv.{0}", monster.level);
		}
		enermy_name_lbl.text = record.pvp_name;
		enermy_ladder_lbl.text = record.pvp_ladder.ToString("n0");
		for(int i = 0, max = record.pvp_monsters.Count; i < max; i++){
			PVPMonster monster = record.pvp_monsters[i];
			enermy_slots[i].spriteName = monster.id.ToString();
			enermy_slots_level[i].text = string.Format("lv.{0}", monster.level);
		}
	}

	public void touchRevenge(){
		PVPSelectedInfo selInfo = AccountManager.Instance.pvpSelectedInfo;
		// The revenge flag and opponent number are written back into the account's selection
		// before the sub-panel opens.
		selInfo.revenge_flag = 1;
		selInfo.pvp_m_no = record.pvp_m_no;
		AccountManager.Instance.pvpSelectedInfo = selInfo;
		pvpPanel.openPVPSubPanel();
	}
}
