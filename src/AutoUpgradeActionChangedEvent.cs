using Messages.item;

/// <summary>
/// Sent by an auto-upgrade confirm cell whenever the player picks whether its item is upgraded
/// </summary>
public class AutoUpgradeActionChangedEvent : EventManagerEvent {
	public enum Action {
		Unknown,
		Upgrade,
		Cancel
	}

	private RxGukey _itemID;
	private RxItem_InventoryType _itemType;
	private Action _action;

	public AutoUpgradeActionChangedEvent(RxGukey itemID, RxItem_InventoryType itemType, Action action) {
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
