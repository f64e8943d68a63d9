/// <summary>
/// Holds one inventory type's level and hard limit, both -1, the unlimited constants, when built
/// without arguments; InventoryData reads them through the getters.
/// </summary>
public class InventoryTypeData
{
	private int _inventoryLevel = INVENTORY_LEVEL_UNLIMITED;
	private int _inventoryHardLimit = INVENTORY_CAPACITY_UNLIMITED;
	
	public const int INVENTORY_LEVEL_UNLIMITED = -1;
	public const int INVENTORY_CAPACITY_UNLIMITED = -1;
	
	public InventoryTypeData ()
	{
	}
	
	public InventoryTypeData(int level, int hardLimit)
	{
		_inventoryLevel = level;
		_inventoryHardLimit = hardLimit;
	}

	public int GetInventoryLevel()
	{
		return _inventoryLevel;
	}
	
	public int GetInventoryHardLimit()
	{
		return _inventoryHardLimit;
	}
}
