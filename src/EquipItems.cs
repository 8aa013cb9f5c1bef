using UnityEngine;

/// <summary>
/// This example script populates the target Equipment component with random items.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		// With no IDs nothing is equipped, but the component is still destroyed below.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
	
			if (eq == null)
			{
				eq = gameObject.AddComponent<InvEquipment>();
			}

			// Populate the item list
			const int qualityCount = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];

				// Create an item based on the specified ID
				InvBaseItem baseItem = InvDatabase.FindByID(id);
				
				// Unknown IDs are skipped with a warning, and the remaining IDs are still
				// equipped.
				if (baseItem != null)
				{
					InvGameItem item = new InvGameItem(id, baseItem);
					// Random.Range with ints excludes the maximum, so quality is 0 to 11.
					item.quality = (InvGameItem.Quality)Random.Range(0, qualityCount);
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					eq.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}

		// This script is only used for populating the equipment, so it's now safe to remove it completely
		Destroy(this);
	}
}
