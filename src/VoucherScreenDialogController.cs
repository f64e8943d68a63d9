/*
 * Hosts the voucher dialog. On begin it gives the two panels complementary social and non-social
 * filters, starts every tab panel and selects the default tab; on end it ends every tab panel.
 * Selecting a tab calls that panel's OnSelected, a redeem failure message from any panel cancels
 * the dialog, and the refresh button reloads voucher data before recreating both panels' cells.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Shared;
using Messages.voucher;
using UnityEngine;
using UnityEngine.UI;

public class VoucherScreenDialogController : ScreenDialogController
{
	/// <summary>
	/// Base for tab content; every hook is empty, so panels override only the ones they need.
	/// </summary>
	public class VouchersBasePanel : MonoBehaviour
	{
		public virtual void ParentScreenDidBegin()
		{
		}

		public virtual void ParentScreenWillEnd()
		{
		}

		public virtual void ParentScreenDidRefresh()
		{
		}

		public virtual void OnSelected()
		{
		}
	}

	public Button refreshButton;

	public TabButtonGroup tabButtonGroup;

	public VoucherPanel mainPanel;

	public VoucherPanel socialPanel;

	public override void BeginScreen()
	{
		EventManager.addListener<VoucherRedeemFailureMessage>(OnVoucherRedeemFailureMessage);
		if (!refreshButton.IsNull())
		{
			refreshButton.onClick.AddListener(delegate
			{
				OnRefreshButtonClicked();
			});
		}
		// Filters are set before the panels begin below, since beginning builds each panel's list
		// through its filter.
		if (mainPanel.NonNull())
		{
			mainPanel.SetVoucherFilter((RxItem_VoucherItem voucher) => !VoucherManager.IsSocialVoucher(voucher));
		}
		if (socialPanel.NonNull())
		{
			socialPanel.SetVoucherFilter((RxItem_VoucherItem voucher) => VoucherManager.IsSocialVoucher(voucher));
		}
		if (tabButtonGroup.NonNull())
		{
			tabButtonGroup.onSelected.AddListener(OnTabButtonSelected);
			foreach (TabButton tabButton in tabButtonGroup.tabButtonList)
			{
				// GetComponent finds the panel on hidden tabs too, so they start as well; each tab
				// object must carry a VouchersBasePanel or this throws.
				VouchersBasePanel panel = tabButton.tabContentObject.GetComponent<VouchersBasePanel>();
				panel.ParentScreenDidBegin();
			}
			// Runs only after every panel has begun, so the first OnSelected sees built lists.
			tabButtonGroup.SetDefaultTabSelected();
		}
	}

	public override void EndScreen()
	{
		if (tabButtonGroup.NonNull())
		{
			tabButtonGroup.onSelected.RemoveListener(OnTabButtonSelected);
			foreach (TabButton tabButton in tabButtonGroup.tabButtonList)
			{
				VouchersBasePanel panel = tabButton.tabContentObject.GetComponent<VouchersBasePanel>();
				panel.ParentScreenWillEnd();
			}
		}
		EventManager.removeListener<VoucherRedeemFailureMessage>(OnVoucherRedeemFailureMessage);
	}

	private void OnTabButtonSelected(ITabButton iTabButton)
	{
		TabButton tabButton = (TabButton)iTabButton;
		RxLog.Log("VoucherScreenDialogController.OnTabButtonSelected " + tabButton.tabContentObject.name);
		VouchersBasePanel panel = tabButton.tabContentObject.GetComponent<VouchersBasePanel>();
		panel.OnSelected();
	}

	private void OnVoucherRedeemFailureMessage(VoucherRedeemFailureMessage message)
	{
		DialogDidCancel();
	}

	private void OnRefreshButtonClicked()
	{
		if (refreshButton.NonNull())
		{
			// Disabled while loading and re-enabled whatever the outcome; cells are recreated only
			// on success.
			refreshButton.interactable = false;
		}
		ClientAccountData.LocalPlayer.LoadVoucherInformation(delegate(bool success)
		{
			if (refreshButton.NonNull())
			{
				refreshButton.interactable = true;
			}
			if (success)
			{
				if (mainPanel.NonNull())
				{
					mainPanel.scrollView.RecreateAllCells();
				}
				if (socialPanel.NonNull())
				{
					socialPanel.scrollView.RecreateAllCells();
				}
			}
		});
	}
}
