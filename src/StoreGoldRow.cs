/*
 * Fills one gold store row with the item name, minus any "GOLD", and the price text. It renames
 * the GameObject to the item id, which the store panel later parses back from the name.
 */
using System;
using UnityEngine;

public class StoreGoldRow : MonoBehaviour
{
    [SerializeField]
    private UILabel nameLabel;

    [SerializeField]
    private UILabel priceWithCurrencyLabel;

    public void Init(ITEM_ID_GROUP item_id, string itemName,string priceWithCurrency)
    {
        // Only uppercase "GOLD" is removed before trimming; for example, "1000 GOLD" becomes
        // "1000".
        itemName = itemName.Replace("GOLD", string.Empty).Trim();
        nameLabel.text = itemName;
        priceWithCurrencyLabel.text = priceWithCurrency;

        this.transform.name = item_id.ToString();
    }
}
