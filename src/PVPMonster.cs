/// <summary>
/// Holds one PVP monster entry: its id and level.
/// </summary>
public class PVPMonster {

	public MONSTER_ID id;
	public int level;

}
