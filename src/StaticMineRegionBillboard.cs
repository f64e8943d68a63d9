/*
 * Mine variant of the static rift billboard. SetRegion keeps the region as a mine region together
 * with its first node. Each billboard sync then shows a collect button or tooltip, the next-yield
 * time, or neither, depending on the node's yields and ownership and on the region's expiration.
 */
using Messages.mine;
using TMPro;
using UnityEngine;

public class StaticMineRegionBillboard : StaticRiftRegionBillboard
{
	public GameObject mineStatusContainer;
	public TextMeshProUGUI mineStatusText;
	public GameObject collectToolTip;

	private MineRegion _mineRegion;
	private MineNode _mineNode;

	/// <summary>
	/// Unlike the base version, this neither resets the frame counter nor runs Update. If the
	/// region is not a mine region or has no nodes, the previous mine node is kept.
	/// </summary>
	public override void SetRegion(BaseRiftRegion region)
	{
		this._region = region;
		if (region != null)
		{
			this._mineRegion = region as MineRegion;
			if (this._mineRegion != null && this._mineRegion.GetNodeCount() > 0)
			{
				this._mineNode = this._mineRegion.GetNodes()[0] as MineNode;
			}
			else
			{
				RxLog.Error("Mine Region has no nodes");
			}
		}
	}

	protected override void SyncBillboard()
	{
		base.SyncBillboard();
		if (this._mineNode != null)
		{
			// With yields waiting, collecting is allowed only once the expiration task has no
			// seconds left; before that the tooltip shows in place of the button.
			if (this._mineNode.NumberOfYields() > 0)
			{
				this.mineStatusContainer.NullSafeSetActive(false);
				bool canCollect = this._mineRegion.expirationTask.SecondsRemainingOnTask() <= 0.0;
				this.collectButton.NullSafeSetActive(canCollect);
				this.collectToolTip.NullSafeSetActive(!canCollect);
			}
			else if (this._mineNode.mineState == RxWorldMap_ServerMineNodeState.MineNodeStateOwnedByPlayer && this._mineRegion.expirationTask.CompleteDate() > ClientTime.CurrentTime())
			{
				this.collectToolTip.NullSafeSetActive(false);
				this.mineStatusContainer.NullSafeSetActive(true);
				this.mineStatusText.text = GameDataManager.getLocalizedString("mine_next_yield", this._mineNode.NextYieldTimeString());
				this.collectButton.NullSafeSetActive(false);
			}
			else
			{
				this.collectToolTip.NullSafeSetActive(false);
				this.mineStatusContainer.NullSafeSetActive(false);
				this.collectButton.NullSafeSetActive(false);
			}
		}
	}
}
