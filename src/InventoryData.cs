/*
 * Turns a server inventory record into a per-type level and hard limit, then answers capacity
 * questions from the CSV capacity tables. The level-based limit sums added capacity from table
 * rows up to the current level and adds perk capacity; the next upgrade's capacity and store
 * offers come from the table as well. HasSufficientInventoryCapacity checks the current item count
 * plus new items against both limits. Types absent from the record count as unlimited.
 */
using System;
using System.Collections.Generic;
using Messages.item;
using Messages.inventory;
using Messages.store;

public class InventoryData
{
	/// <summary>
	/// Keyed by item type; a type with no record is treated as unlimited in both level and hard
	/// limit.
	/// </summary>
	private OrderedDictionary<RxItem_InventoryType, InventoryTypeData> _inventoryTypeData = new OrderedDictionary<RxItem_InventoryType, InventoryTypeData>();
	
	private const string INVENTORY_LEVEL_HEADER = "inventoryLevel";
	private const string ADDED_CAPACITY_HEADER = "addedCapacity";
	private const string UPGRADE_COST_OFFERS_HEADER = "upgradeCostOffers";
	
	/// <summary>
	/// A later level record for a duplicate item type replaces the earlier one.
	/// </summary>
	public InventoryData(RxInventory_InventoryData data)
	{
		_inventoryTypeData.Clear();
        foreach (RxInventory_InventoryLevelRecord level in data.levels)
        {
            // Enum.Parse throws when itemType is not an exact member name of RxItem_InventoryType.
            RxItem_InventoryType inventoryType = (RxItem_InventoryType)Enum.Parse(typeof(RxItem_InventoryType), level.itemType);
            _inventoryTypeData.Add(inventoryType,
                            new InventoryTypeData(level.inventoryLevel, level.inventoryHardLimit));
        }
	}
	
	private CSVRowList GetInventoryTable(RxItem_InventoryType type)
	{
		CSVRowList invTable;
		
		// Returns null, after logging locally and remotely, for any type other than the four with
		// capacity tables; callers check NonNull before use.
		switch (type)
		{
		case RxItem_InventoryType.Hero:
			invTable = GameDataManager.heroInventoryData;
			break;
		case RxItem_InventoryType.HeroInactive:
			invTable = GameDataManager.heroInactiveInventoryData;
			break;
		case RxItem_InventoryType.Equipment:
			invTable = GameDataManager.equipmentInventoryData;
			break;
		case RxItem_InventoryType.Jewel:
			invTable = GameDataManager.jewelInventoryData;
			break;
		default:
			RxLog.Error("invalid inventory type " + type, RxLog.ReportingMethod.LocalAndRemote);
			invTable = null;
			break;
		}
		
		return invTable;
	}
	
	private int GetInventoryAddedVIPCapacity(RxItem_InventoryType type)
	{
		int addedCapacity;
		
		// Extra slots granted by account perks; only the two hero types have one, and equipment
		// and jewels always get 0.
		switch (type)
		{
		case RxItem_InventoryType.Hero:
			addedCapacity = (int)ClientAccountData.LocalPlayer.perkManager.getPerkData(Messages.account.RxAccount_PerkType.MaxHerosIncrease);
			break;
		case RxItem_InventoryType.HeroInactive:
			addedCapacity = (int)ClientAccountData.LocalPlayer.perkManager.getPerkData(Messages.account.RxAccount_PerkType.MaxHeroReservesIncrease);
			break;
		case RxItem_InventoryType.Equipment:
			addedCapacity = 0;
			break;
		case RxItem_InventoryType.Jewel:
			addedCapacity = 0;
			break;
		default:
			RxLog.Error("invalid inventory type " + type, RxLog.ReportingMethod.LocalAndRemote);
			addedCapacity = 0;
			break;
		}
		
		return addedCapacity;
	}
	
	public int GetInventoryLevel(RxItem_InventoryType type)
	{
		if (!_inventoryTypeData.ContainsKey(type))
		{
			return InventoryTypeData.INVENTORY_LEVEL_UNLIMITED;
		}
		
		return _inventoryTypeData[type].GetInventoryLevel();
	}
	
	public int GetInventoryLimit(RxItem_InventoryType type)
	{
		// Sums addedCapacity over table rows in order until the first row whose inventoryLevel
		// exceeds the current level, so rows must be sorted by level. For example, rows at levels
		// 0, 1 and 2 adding 20, 5 and 5, with current level 1, give 25 plus any perk capacity.
		int invLevel = GetInventoryLevel(type);
		if (invLevel == InventoryTypeData.INVENTORY_LEVEL_UNLIMITED)
		{
			return InventoryTypeData.INVENTORY_CAPACITY_UNLIMITED;
		}
		
		int invLimit = 0;
		CSVRowList invTable = GetInventoryTable(type);
		if (invTable.NonNull())
		{
			foreach (CSVDataRow row in invTable)
			{
				int rowLevel = row.GetIntWithDefault(INVENTORY_LEVEL_HEADER);
				if (rowLevel > invLevel)
				{
					break;
				}
				
				invLimit += row.GetIntWithDefault(ADDED_CAPACITY_HEADER);				
			}
		}
		
		// Perk capacity is added even when no table was found.
		return invLimit + GetInventoryAddedVIPCapacity(type);
	}
	
	public int GetInventoryAddedCapacity(RxItem_InventoryType type)
	{
		// Returns the capacity the next upgrade would add. Here the row position stands for the
		// level, so level 2 reads row 3. At the last row, or for an unlimited type, the result is
		// 0.
		int capacity = 0;
		CSVRowList invTable = GetInventoryTable(type);
		if (invTable.NonNull())
		{
			int invLevel = GetInventoryLevel(type);
			if (invLevel != InventoryTypeData.INVENTORY_LEVEL_UNLIMITED)
			{
				if (invLevel + 1 < invTable.Count)
				{
					CSVDataRow nextLevelRow = invTable[invLevel + 1];
					capacity = nextLevelRow.GetIntWithDefault(ADDED_CAPACITY_HEADER);
				}
			}
		}
		return capacity;
	}
	
	public bool CanAddInventoryCapacity(RxItem_InventoryType type)
	{
		bool canAddCapacity = false;
		// Only the four table-backed types can be upgraded, and only while a next row adds a
		// positive amount.
		if (type == RxItem_InventoryType.Hero || type == RxItem_InventoryType.HeroInactive ||
			type == RxItem_InventoryType.Jewel || type == RxItem_InventoryType.Equipment)
		{
			canAddCapacity = GetInventoryAddedCapacity(type) > 0;
		}
		return canAddCapacity;
	}
	
	public List<RxStore_OfferItem> GetInventoryUpgradeOffers(RxItem_InventoryType type)
	{
		List<RxStore_OfferItem> offers = new List<RxStore_OfferItem>();
		CSVRowList invTable = GetInventoryTable(type);
		if (invTable.NonNull())
		{
			int invLevel = GetInventoryLevel(type);
			if (invLevel != InventoryTypeData.INVENTORY_LEVEL_UNLIMITED)
			{
				// The current level's row lists the offers for buying the next upgrade as
				// comma-separated offer IDs; each is resolved through the local player's store
				// manager in listed order.
				CSVDataRow invRow = invTable[invLevel];
				string offerListStr = invRow.GetStringWithDefault(UPGRADE_COST_OFFERS_HEADER);
				string[] offerKeys = offerListStr.Split(',');
				foreach (string offerKey in offerKeys)
				{
					RxStore_OfferItem offer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(offerKey);
					offers.Add(offer);
				}
			}
		}
		return offers;
	}
	
	public int GetInventoryHardLimit(RxItem_InventoryType type)
	{
		if (!_inventoryTypeData.ContainsKey(type))
		{
			return InventoryTypeData.INVENTORY_CAPACITY_UNLIMITED;
		}
		
		return _inventoryTypeData[type].GetInventoryHardLimit();	
	}

	/// <summary>
	/// Determines whether to add <see cref="numNewItems"/> to global ClientAccountData for input <see cref="inventoryType"/> 
	/// is permitted and doesn't exceed the capacity. The global ClientAccountData <see cref="GameLogic.LocalAccountMgr.GetItemsForInventoryType"/> gets 
	/// the number of items for inputted <see cref="inventoryType"/>
	/// </summary>
	/// <returns><c>true</c> if has sufficient inventory capacity the specified inventoryType numNewItems; otherwise, <c>false</c>.</returns>
	/// <param name="inventoryType">Inventory Type to check numNewItems for.</param>
	/// <param name="numNewItems">Number of new items.</param>
    public bool HasSufficientInventoryCapacity(RxItem_InventoryType inventoryType, int numNewItems)
	{
      int numcurItems = GetCurrentNumItems(inventoryType);

        int invHardLimitForType = GetInventoryHardLimit(inventoryType);
        // Both limits must hold, and each is skipped when it is -1. For example, 48 current items
        // plus 3 new is 51, which passes a hard limit of 100 but fails a level limit of 50, so the
        // result is false.
        if (invHardLimitForType == InventoryTypeData.INVENTORY_CAPACITY_UNLIMITED || numcurItems + numNewItems <= invHardLimitForType)
        {
            int invLimitForType = GetInventoryLimit(inventoryType);
            if (invLimitForType == InventoryTypeData.INVENTORY_CAPACITY_UNLIMITED || numcurItems + numNewItems <= invLimitForType)
            {
                // New items fit under inventory hard limit and account level dependent inventory limit
                return true;
            }
        }

        return false;
	}
	
	#region Public Get Current Capacity Functions

	public static int GetCurrentNumItems(RxItem_InventoryType inventoryType)
	{
		// Equipment and jewels count only unequipped items, so equipped ones take no inventory
		// space; any other type returns -1.
		switch (inventoryType)
		{
		case RxItem_InventoryType.Hero:
			return ClientAccountData.LocalPlayer.getHeroesCount();
		case RxItem_InventoryType.HeroInactive:
			return ClientAccountData.LocalPlayer.getAllInactiveHeroes().Count;
		case RxItem_InventoryType.Equipment:
			return ClientAccountData.LocalPlayer.getUnequippedEquipment().Count;
		case RxItem_InventoryType.Jewel:
			return ClientAccountData.LocalPlayer.getUnequippedJewels().Count;
		default:
			return -1;
		}
	}

	#endregion

}
