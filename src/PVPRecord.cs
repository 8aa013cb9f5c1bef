/// <summary>
/// Holds one PVP match record: win and loss counts, flags, a time string, and a ladder and monster
/// list for each side.
/// </summary>
public class PVPRecord {

	public int win;
	public int lose;

	public int win_flag;
	public int revenge_flag;

	public string reg_datetime;

	public int ladder;
	public System.Collections.Generic.List<PVPMonster> monsters;

	public int pvp_m_no;
	public int pvp_ladder;
	public string pvp_name;
	public System.Collections.Generic.List<PVPMonster> pvp_monsters;
}
