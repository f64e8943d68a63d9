using Messages.item;

/// <summary>
/// A currency amount shown as a reward item. It is never an inventory entry of its own, so it gets
/// a fresh random uniqueID like every new item.
/// </summary>
public class CurrencyItem : InventoryItem
{
    public string scrollCurrencyKey = string.Empty;

    public CurrencyItem(string currencyKey, int quantity)
        : base(RxItem_InventoryType.FAKEITEM_CURRENCY_ITEM)
    {
        this.scrollCurrencyKey = currencyKey;
        this.quantity = quantity;
    }

    /// <summary>
    /// The currency's singular or plural title for this quantity; null for a key that is not a
    /// currency.
    /// </summary>
    public string localizedName
    {
        get
        {
            return ItemManager.GetItemLocalizedName(scrollCurrencyKey, 0, quantity);
        }
    }
}
