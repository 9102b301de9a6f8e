using UnityEngine;

/// <summary>
/// Attach this script to each of the buttons to test out UI interaction.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	/// <summary>
	/// Equipment that will receive the items.
	/// </summary>

	public InvEquipment equipment;

	/// <summary>
	/// Click event.
	/// </summary>

	void OnClick ()
	{
		// A click without equipment is ignored. At least one database must be loaded, because
		// list[0] is read without a check.
		if (equipment == null) return;

		// We will be taking the item from the first database
		var list = InvDatabase.list[0].items;
		
		// Make sure it has items to take
		if (list.Count == 0) return;

		// Maximum item quality minus one
		int maxQuality = 12;

		// Pick a random item
		int baseItemIndex = Random.Range(0, list.Count);
		InvBaseItem bi = list[baseItemIndex];

		// We now have a new item
		InvGameItem item = new InvGameItem(baseItemIndex, bi);
		// The upper bound is exclusive, so quality is 0 to 11, matching "max quality minus one".
		item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
		item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);

		// Equip it
		equipment.Equip(item);
	}
}
