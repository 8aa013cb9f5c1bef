using UnityEngine;

/// <summary>
/// This script material is used on the fourth example. Upon clicking a random piece of equipment gets generated.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	/// <summary>
	/// Items come only from the first database. The random list index is also used as the new
	/// item's ID.
	/// </summary>
	void OnClick ()
	{
		if (equipment == null) return;
		
		// Get a list of all items
		System.Collections.Generic.List<InvBaseItem> items = InvDatabase.list[0].items;
		
		// Random.Range(0, 0) returns 0, so an empty list would make items[0] throw.
		if (items.Count == 0) return;
		
		// Count all possible quality values
		const int qualityCount = 12;
		
		// Random index into the items list
		int index = Random.Range(0, items.Count);
		
		// Get the base item at the random index
		InvBaseItem item = items[index];
		
		// Create a new equippable item
		InvGameItem newItem = new InvGameItem(index, item);
		
		// Pick a random quality and item level
		newItem.quality = (InvGameItem.Quality)Random.Range(0, qualityCount);
		newItem.itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);
		
		// Equip the randomly generated item
		equipment.Equip(newItem);
	}
}
