// Stand-in for the inventory example types shipped with the NGUI library: items, databases, equipment,
// storage and item slots, with the members the game's example scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InvBaseItem
{
    public enum Slot
    {
        None,
        Weapon,
        Shield,
        Body,
        Shoulders,
        Bracers,
        Boots,
        Trinket,
        _LastDoNotUse
    }

    public int id16;
    public string name;
    public Slot slot = Slot.None;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
    /// <summary>Model attached at the equipment's attachment point for this slot.</summary>
    public GameObject attachment;
}

[Serializable]
public class InvGameItem
{
    public enum Quality
    {
        Broken,
        Cursed,
        Damaged,
        Worn,
        Sturdy,
        Polished,
        Improved,
        Crafted,
        Superior,
        Enchanted,
        Epic,
        Legendary,
        _LastDoNotUse
    }

    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;
    public int baseItemID;
    public InvBaseItem baseItem;

    public InvGameItem(int id, InvBaseItem bi)
    {
        baseItemID = id;
        baseItem = bi;
    }
}

/// <summary>The items of one database; an item id is the database id in the high 16 bits and the item's
/// id16 in the low ones.</summary>
public class InvDatabase : MonoBehaviour
{
    static readonly List<InvDatabase> loaded = new List<InvDatabase>();
    public int databaseID;
    public List<InvBaseItem> items = new List<InvBaseItem>();

    public static InvDatabase[] list
    {
        get
        {
            loaded.RemoveAll(db => db == null);
            return loaded.ToArray();
        }
    }

    void OnEnable()
    {
        loaded.Add(this);
    }

    void OnDisable()
    {
        loaded.Remove(this);
    }

    public static InvBaseItem FindByID(int id32)
    {
        foreach (InvDatabase db in list)
        {
            if (db.databaseID == (id32 >> 16))
            {
                InvBaseItem item = db.items.Find(i => i.id16 == (id32 & 0xFFFF));
                if (item != null)
                {
                    return item;
                }
            }
        }
        return null;
    }
}

/// <summary>What a character wears, one item per slot, each shown at the attachment point of its slot.</summary>
public class InvEquipment : MonoBehaviour
{
    readonly InvGameItem[] items = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse];

    public InvGameItem Equip(InvGameItem item)
    {
        return item == null || item.baseItem == null ? item : Replace(item.baseItem.slot, item);
    }

    /// <summary>Puts the item in the slot, attaches its model, and gives back what was there.</summary>
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        if (slot == InvBaseItem.Slot.None || (item != null && item.baseItem.slot != slot))
        {
            return item;
        }
        InvGameItem previous = items[(int)slot];
        items[(int)slot] = item;
        // InvAttachmentPoint is the game's own script, in the game's assembly, so it is reached by name.
        foreach (MonoBehaviour point in GetComponentsInChildren<MonoBehaviour>())
        {
            System.Type type = point.GetType();
            if (type.Name == "InvAttachmentPoint" && (InvBaseItem.Slot)type.GetField("slot").GetValue(point) == slot)
            {
                type.GetMethod("Attach").Invoke(point, new object[] { item != null ? item.baseItem.attachment : null });
            }
        }
        return previous;
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        return slot == InvBaseItem.Slot.None ? null : items[(int)slot];
    }
}

public class UIItemStorage : MonoBehaviour
{
    public int maxItemCount = 8;
    readonly List<InvGameItem> items = new List<InvGameItem>();

    public InvGameItem GetItem(int slot)
    {
        return slot >= 0 && slot < items.Count ? items[slot] : null;
    }

    public InvGameItem Replace(int slot, InvGameItem item)
    {
        if (slot < 0 || slot >= maxItemCount)
        {
            return item;
        }
        while (items.Count <= slot)
        {
            items.Add(null);
        }
        InvGameItem previous = items[slot];
        items[slot] = item;
        return previous;
    }
}

/// <summary>A slot showing one item; a click swaps its item with the one held.</summary>
public abstract class UIItemSlot : MonoBehaviour
{
    static InvGameItem held;

    protected abstract InvGameItem observedItem { get; }

    protected abstract InvGameItem Replace(InvGameItem item);

    void OnClick()
    {
        if (held != null || observedItem != null)
        {
            held = Replace(held);
        }
    }
}
