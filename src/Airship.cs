using Engine.Network;
using Messages.item;

/// <summary>
/// An airship the player owns. It carries nothing beyond the shared inventory fields; what it is
/// busy with is looked up by its uniqueID.
/// </summary>
public class Airship : InventoryItem
{
    public Airship(RxItem_AirshipItem item)
        : base(item)
    {
    }

    public static void PopulateAirshipItemFieldsFromJSON(RxItem_AirshipItem item, JsonObject json)
    {
        InventoryItem.PopulateInventoryItemFieldsFromJSON(item, json);
    }

    public static Airship fromInventoryItem(RxItem_AirshipItem item)
    {
        return new Airship(item);
    }
}
