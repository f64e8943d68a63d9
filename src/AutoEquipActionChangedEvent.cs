using Messages.item;

/// <summary>
/// Sent by an auto-equip confirm cell whenever the player picks what to do with its item
/// </summary>
public class AutoEquipActionChangedEvent : EventManagerEvent {
	public enum Action {
		Unknown,
		Equip,
		Swap,
		Delete,
		Cancel
	}

	private RxGukey _itemID;
	private RxItem_InventoryType _itemType;
	private Action _action;

	public AutoEquipActionChangedEvent(RxGukey itemID, RxItem_InventoryType itemType, Action action) {
		this._itemID = itemID;
		this._itemType = itemType;
		this._action = action;
	}

	public RxGukey GetItemID() {
		return _itemID;
	}

	public RxItem_InventoryType GetItemType() {
		return _itemType;
	}

	public Action GetAction() {
		return _action;
	}
}
