// Stand-in for the NGUI example inventory types that EquipItems, EquipRandomItem and
// UIEquipmentSlot use: item definitions, a database of them, equipment and an item slot.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class InvBaseItem
{
    public enum Slot { None, Weapon, Shield, Body, Boots, Trinket }
    public int id;
    public string name;
    public Slot slot;
    public int minItemLevel = 1, maxItemLevel = 50;
}

public class InvGameItem
{
    public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }
    public int itemID;
    public InvBaseItem baseItem;
    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;
    public InvGameItem(int id, InvBaseItem baseItem) { itemID = id; this.baseItem = baseItem; }
    public string name { get { return quality + " " + baseItem.name + " (level " + itemLevel + ")"; } }
}

public class InvDatabase : MonoBehaviour
{
    public List<InvBaseItem> items = new List<InvBaseItem>();
    public static InvDatabase[] list { get { return UnityEngine.Object.FindObjectsOfType(typeof(InvDatabase)).Cast<InvDatabase>().ToArray(); } }
    public static InvBaseItem FindByID(int id)
    {
        return list.SelectMany(db => db.items).FirstOrDefault(i => i.id == id);
    }
}

public class InvEquipment : MonoBehaviour
{
    InvGameItem[] items = new InvGameItem[Enum.GetValues(typeof(InvBaseItem.Slot)).Length];

    public InvGameItem GetItem(InvBaseItem.Slot slot) { return items[(int)slot]; }
    /// <summary>Puts the item in its slot and hands back what was there.</summary>
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        if (item != null && item.baseItem.slot != slot) return item;
        InvGameItem previous = items[(int)slot];
        items[(int)slot] = item;
        return previous;
    }
    public InvGameItem Equip(InvGameItem item) { return Replace(item.baseItem.slot, item); }
}

public abstract class UIItemSlot : MonoBehaviour
{
    /// <summary>The item picked up by a click, waiting to be put into a slot.</summary>
    public static InvGameItem held;
    public UILabel label;

    protected abstract InvGameItem observedItem { get; }
    protected abstract InvGameItem Replace(InvGameItem item);

    void Update()
    {
        InvGameItem item = observedItem;
        if (label != null) label.text = item == null ? "" : item.name;
    }
    void OnClick() { held = Replace(held); }
}
