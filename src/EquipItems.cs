using UnityEngine;

/// <summary>
/// Attaching this script will equip a list of items on start.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	/// <summary>
	/// Array of item IDs to equip on start.
	/// </summary>

	public int[] itemIDs;

	/// <summary>
	/// Equip these items on start.
	/// </summary>

	void Start ()
	{
		// With a null or empty list nothing is equipped, but the script still removes itself
		// below.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment equipment = GetComponent<InvEquipment>();

			if (equipment == null)
			{
				equipment = gameObject.AddComponent<InvEquipment>();
			}

			int maxQuality = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem bi = InvDatabase.FindByID(id);

				if (bi != null)
				{
					InvGameItem item = new InvGameItem(id, bi);
					// The int upper bound of Random.Range is exclusive, so quality is 0 to 11.
					item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
					item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
					equipment.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		// This removes only this script, after a single run; the InvEquipment it found or added
		// stays.
		Destroy(this);
	}
}
