using UnityEngine;

/// <summary>
/// Equipment slot represents a single piece of equipment.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	/// <summary>
	/// Equipment that should be shown and modified.
	/// </summary>

	public InvEquipment equipment;

	/// <summary>
	/// Equipment slot that this slot should be modifying.
	/// </summary>

	public InvBaseItem.Slot slot;

	/// <summary>
	/// Retrieves the item from the equipment.
	/// </summary>

	protected override InvGameItem observedItem
	{
		get
		{
			// Without equipment the slot reads as empty.
			return (equipment != null) ? equipment.GetItem(slot) : null;
		}
	}

	/// <summary>
	/// Replace the currently selected item with the ovrride item.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Without equipment the same item is handed back, so no exchange takes place.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
