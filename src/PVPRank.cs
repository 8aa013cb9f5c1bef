/// <summary>
/// Holds a ranked entry with a name, a ladder value and a monster list.
/// </summary>
public class PVPRank {

	public string name;
	public System.Collections.Generic.List<PVPMonster> monsters;
	public int ladder;

}
