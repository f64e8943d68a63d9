/*
 * Wraps one reward entry's raw property dictionary. At construction it builds an item definition
 * from optional hero, jewel, equipment and currency fields, and it keeps the dictionary for the
 * drop-chance and key lookups that LootTable makes.
 */
using UnityEngine;
using Engine.Network;
using System.Collections.Generic;
using Messages.item;

public class LootTableItem
{
	public RxItem_ItemDefinition itemDefinition { get; private set; }
    private IDictionary<string, object> properties;

	public LootTableItem(IDictionary<string, object> properties)
    {
        this.properties = properties;

        itemDefinition = new RxItem_ItemDefinition ();
		itemDefinition.heroKey = properties.ContainsKey("hero_key") ? (properties["hero_key"].ToString()) : string.Empty;
		// Quantity defaults to 1 without a currency amount; missing string fields become empty
		// strings.
		itemDefinition.quantity = properties.ContainsKey("currency_amount") ? (int.Parse(properties["currency_amount"].ToString())) : 1;
		itemDefinition.jewelKey = properties.ContainsKey("jewel_key") ? (properties["jewel_key"].ToString()) : string.Empty;
		itemDefinition.equipmentKey = properties.ContainsKey("equipment_key") ? (properties["equipment_key"].ToString()) : string.Empty;
		itemDefinition.currencyKey = properties.ContainsKey("currency_key") ? (properties["currency_key"].ToString()) : string.Empty;
    }

    public override string ToString()
    {
        string ret = "LootTableItem ";
        foreach (string key in properties.Keys)
        {
            ret += " " + key + "(" + properties[key] + ")";
        }

        return ret;
    }

    public object getKeyValue(string key)
    {
        // A null result counts as no match in the roll methods.
        if (key.NonNull() && properties.ContainsKey(key))
        {
            return properties[key];
        }

        return null;
    }

    public float dropChance()
    {
        // Parsed on every call, not cached; a missing drop_chance key makes the indexer throw.
        return float.Parse(properties["drop_chance"].ToString());
    }
}
