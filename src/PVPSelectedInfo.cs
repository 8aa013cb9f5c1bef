/// <summary>
/// The opponent picked for the next match: a revenge flag and the opponent's member number.
/// </summary>
public struct PVPSelectedInfo {
	public int revenge_flag;
	public int pvp_m_no;
}
