/*
 * Fills one ranking row with position, name, ladder value and up to three monster slots of level
 * and icon.
 */
using UnityEngine;

public class PVPRankRow : MonoBehaviour {
	
	[SerializeField]
	private UILabel rankLabel;
	[SerializeField]
	private UILabel nameLabel;
	[SerializeField]
	private UILabel ladderLabel;
	[SerializeField]
	private UILabel[] slotLabel = new UILabel[3];
	[SerializeField]
	private UISprite[] slotSprite = new UISprite[3];
	public void init(int rank, PVPRank pvpRank){
		rankLabel.text = rank.ToString ("n0");
		nameLabel.text = pvpRank.name;
		ladderLabel.text = pvpRank.ladder.ToString ("n0");
		// More than three monsters would run past the three slot arrays.
		for(int i = 0, max = pvpRank.monsters.Count; i < max; i++){
			PVPMonster monster = pvpRank.monsters[i];
			slotLabel[i].text = monster.level.ToString("n0");
			slotSprite[i].spriteName = monster.id.ToString();
		}
	}

}
