using UnityEngine;

/// <summary>
/// Item storage slot represents a single slot within the item storage.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	/// <summary>
	/// Item storage that should be shown and modified.
	/// </summary>

	public UIItemStorage storage;
	
	/// <summary>
	/// Slot that this slot should be modifying.
	/// </summary>

	public int slot;

	/// <summary>
	/// Retrieves the item from the storage.
	/// </summary>

	protected override InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }

	/// <summary>
	/// Replace the currently selected item with the ovrride item.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Without storage the same item is handed back, so nothing is stored.
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
