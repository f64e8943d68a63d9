using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;

/**
 *  Script to display the cells in EquipmentShardsDialog
 */
 
public class EquipmentShardsDialogController : BasicDialogController, IScrollViewContentControllerDataSource
{
	/// <summary>
	/// Holds reference to our sortable scrollview 
	/// </summary>
	public ScrollViewContentController scrollViewContentController;
	/// <summary>
	/// Our callback that is called when an EquipmentShardContentCell is selected (touched)
	/// </summary>
	private EquipmentShardsContentCell.OnSelectedCallback _onSelectedCallback;
	
	private List<string> _summonableShardEquipment = new List<string>();
	private List<string> _nonSummonableShardEquipment = new List<string>();
	

	/**
	 *  Screen has begun and banner has finished animating on
	 */
	public override void BeginScreen()
	{
		base.BeginScreen();
		
		// Both lists are rebuilt from scratch each time the screen begins, so shard counts changed
		// since the last visit are picked up and no entry is listed twice.
		_summonableShardEquipment.Clear();
		_nonSummonableShardEquipment.Clear();
		
		foreach ( string currencyKey in AccountCurrencyData.CurrencyKeys  ) {
			if( currencyKey.StartsWith("equipment_shard_") )
			{
				long shardCount = ClientAccountData.LocalPlayer.currency.getCurrency( currencyKey );
				if(shardCount > 0)
				{
					// The base equipment ID is whatever follows the prefix, so "equipment_shard_X"
					// yields "X", which the cells and the sort lookup both expect.
					string baseEquipmentID = currencyKey.Substring( "equipment_shard_".Length );
					string summonOfferID = $"summon_{currencyKey}";
					
					//get the price
					Messages.store.RxStore_OfferItem storeOffer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID( summonOfferID );
					
					if( storeOffer.NonNull() ) {
						// If the offer has no price pair in this shard's own currency, the price
						// stays at int.MaxValue, so the shard always lands in the non-summonable
						// list.
						int priceAmount = int.MaxValue;
						foreach ( Messages.currency.RxCurrency_Pair priceItem in storeOffer.price.currencyPairs ) {
							if (priceItem.currencyKey == currencyKey) {
								priceAmount = (int)priceItem.currencyAmount;
								break;
							}
						}

						// A shard is summonable only when the owned count covers the price in that
						// same shard currency; other currencies in the price are not checked here.
						bool canAfford = shardCount >= priceAmount;
						if( canAfford ) {
							_summonableShardEquipment.Add( baseEquipmentID );
						}
						else {
							_nonSummonableShardEquipment.Add( baseEquipmentID );
						}
					}
					else {
						// A shard with no matching summon offer is logged and left out of both
						// lists, so it never appears on screen.
						Dictionary<string, string> extraData = new Dictionary<string, string>();
						extraData.Add( "currencyID", currencyKey );
						extraData.Add( "summonOfferID", summonOfferID );
						RxLog.Error( "can not find offer for shard summon", RxLog.ReportingMethod.LocalAndRemote, true, extraData );
					}
				}
			}
		}
		
		// Sorts by the currency's "sort" value in descending order (p2 is compared against p1),
		// with 0 when it is missing. Only the non-summonable list is sorted; summonable entries
		// keep the order of CurrencyKeys.
		_nonSummonableShardEquipment.Sort( (string p1, string p2) => GameDataManager.currencyData["equipment_shard_" + p2].GetIntWithDefault("sort", 0).CompareTo( GameDataManager.currencyData["equipment_shard_" + p1].GetIntWithDefault("sort", 0) ) );
	}

	/**
	 *  Called when when the screen has finished animating off.
	 */
	public override void EndScreen()
	{
		base.EndScreen();
	}

	/**
	 * A cell has been selected. Determine which cell was selected and what to do about it.
	 * @param cell Our cell object
	 * @param index the index of our cell object
	 */
	public void CellSelected(ScrollViewContentCell cell, int index)
	{
		//we handle this in the content cell itself
	}

	/**
	 * We need customize this cell with the correct attributes. This is done by calling SetData
	 * @param cell Our cell object
	 * @param index the index of our cell object
	 */
	public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
	{
		string equipType;
		
		// Cell order is every summonable shard first, then the non-summonable ones. For example,
		// with 3 summonable entries, index 4 maps to non-summonable index 1.
		if ( index < _summonableShardEquipment.Count ) {
			equipType = _summonableShardEquipment[index];
		}
		else {
			equipType = _nonSummonableShardEquipment[index - _summonableShardEquipment.Count];
		}
		
		(cell as EquipmentShardsContentCell).SetData( equipType, _onSelectedCallback );

	}

	/**
	 * Must implement this method so the sortable scrollview knows how many cells we need.
	 * @return the number of cells we want the sortable scrollview to create
	 */
	public int NumberOfCellsInTable()
	{
		return _summonableShardEquipment.Count + _nonSummonableShardEquipment.Count;
	}

	/**
	 * Allow us to set our callback in editor
	 * @param callback our callback
	 */
	public void SetSelectedCallback(EquipmentShardsContentCell.OnSelectedCallback callback)
	{
		_onSelectedCallback = callback;
	}

	/// <summary>
	/// Uses the same prefix and positive-count test as BeginScreen but ignores offers and prices,
	/// so it can return true even when BeginScreen builds no cells.
	/// </summary>
	public static bool HasShards()
	{
		foreach ( string currencyKey in AccountCurrencyData.CurrencyKeys  ) {
			if( currencyKey.StartsWith("equipment_shard_") )
			{
				long shardCount = ClientAccountData.LocalPlayer.currency.getCurrency( currencyKey );
				if(shardCount > 0)
				{
					return true;
				}
			}
		}
		
		return false;
	}
}
