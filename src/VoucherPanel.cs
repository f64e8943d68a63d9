/*
 * Shows a filtered, size-capped list of the local player's vouchers in a scroll view and redeems
 * them one at a time or all at once. The parent screen calls ParentScreenDidBegin, which reads the
 * cap and sort direction, builds the list and subscribes to voucher changes; OnSelected later
 * recreates the cells and refreshes the labels. BuildVouchers copies the voucher manager's ordered
 * list through the filter, and the scroll view reads rows back through NumberOfCellsInTable and
 * ConfigureCellForIndex. Redeeming sends a request to the server, removes vouchers from the
 * manager and drops cells, then shows the rewards or an error dialog depending on the response.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Engine.Network;
using Messages.account;
using Messages.currency;
using Messages.equipment;
using Messages.item;
using Messages.reward;
using Messages.voucher;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VoucherPanel : VoucherScreenDialogController.VouchersBasePanel, IScrollViewContentControllerDataSource
{
	/// <summary>
	/// Returns true for vouchers this panel should list; it is set through SetVoucherFilter and
	/// must be in place before the parent screen begins, because that is when the first build runs.
	/// </summary>
	public delegate bool VoucherFilter(RxItem_VoucherItem voucher);

	[RequiredForScreen]
	public ScrollViewContentController scrollView;

	public Button redeemAllButton;

	public TextMeshProUGUI overflowMessageText;

	public TextMeshProUGUI sortDirectionText;

	public Image sortDirectionImage;

	private const int DEFAULT_VOUCHER_DISPLAY_LENGTH_MAX = 64;

	/// <summary>
	/// Filtered copy of the manager's ordered vouchers; each build makes a new list, so cells
	/// always index into the latest build.
	/// </summary>
	private List<RxItem_VoucherItem> _vouchers;

	private VoucherFilter _voucherFilter;

	/// <summary>
	/// True means soonest-expiring first; it picks the sort label text and whether the arrow is
	/// turned 180 degrees.
	/// </summary>
	private bool _expiresFirst = true;

	/// <summary>
	/// Upper bound on rows shown; it holds the default until ParentScreenDidBegin replaces it with
	/// the game definition value.
	/// </summary>
	private int _voucherDisplayLengthMax = 64;

	public override void ParentScreenDidBegin()
	{
		_voucherDisplayLengthMax = GameDataManager.gameDefs.GetInt("voucher_display_length_max", DEFAULT_VOUCHER_DISPLAY_LENGTH_MAX);
		// Only the Ascending direction counts as expires-first here.
		_expiresFirst = ClientAccountData.LocalPlayer.voucherManager.SortDirection == VoucherManager.VouchersSortDirection.Ascending;
		BuildVouchers();
		// The listener stays registered until ParentScreenWillEnd removes it; each change rebuilds
		// the list and refreshes the labels.
		EventManager.addListener<VoucherDataChangeMessage>(OnVoucherDataChangeMessage);
		if (redeemAllButton.NonNull())
		{
			redeemAllButton.onClick.AddListener(OnRedeemAllButtonClicked);
		}
	}

	public override void ParentScreenWillEnd()
	{
		EventManager.removeListener<VoucherDataChangeMessage>(OnVoucherDataChangeMessage);
	}

	public override void OnSelected()
	{
		RxLog.Log("VoucherPanel.OnSelected " + base.name);
		// Rebuilds every row from the current list, then updates the overflow, sort and redeem-all
		// controls.
		scrollView.RecreateAllCells();
		RefreshDisplay();
	}

	public int NumberOfCellsInTable()
	{
		// Caps rows at the display maximum: with the default of 64 and 100 vouchers, 64 rows are
		// shown, and a missing list gives 0.
		return _vouchers.NonNull() ? Math.Min(_voucherDisplayLengthMax, _vouchers.Count) : 0;
	}

	public virtual void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
	{
		VoucherCell voucherCell = cell as VoucherCell;
		// The cell must be a VoucherCell; index stays below NumberOfCellsInTable, so it always
		// falls inside the list.
		voucherCell.SetVoucher(_vouchers[index], OnVoucherCellRedeemed);
	}

	public void CellSelected(ScrollViewContentCell cell, int index)
	{
	}

	public void SetVoucherFilter(VoucherFilter voucherFilter)
	{
		_voucherFilter = voucherFilter;
	}

	private void BuildVouchers()
	{
		// Only vouchers the filter accepts are kept, in the manager's order; with no filter set
		// the list ends up empty and redeem-all is disabled.
		_vouchers = new List<RxItem_VoucherItem>();
		List<RxItem_VoucherItem> orderedVouchers = ClientAccountData.LocalPlayer.voucherManager.GetOrderedVouchers();
		for (int i = 0; i < orderedVouchers.Count; i++)
		{
			if (_voucherFilter.NonNull() && _voucherFilter(orderedVouchers[i]))
			{
				_vouchers.Add(orderedVouchers[i]);
			}
		}
		if (redeemAllButton.NonNull())
		{
			redeemAllButton.interactable = _vouchers.Count > 0;
		}
	}

	public void ReverseVoucherOrder()
	{
		// Flips the direction on the voucher manager first, then reads it back, so the label, the
		// arrow and the rebuilt list all follow the manager's state.
		ClientAccountData.LocalPlayer.voucherManager.ReverseSortDirection();
		// Any direction other than Descending counts as expires-first.
		_expiresFirst = ClientAccountData.LocalPlayer.voucherManager.SortDirection != VoucherManager.VouchersSortDirection.Descending;
		sortDirectionText.text = (_expiresFirst ? GameDataManager.getLocalizedString("inbox_sorting_direction_expiresFirst") : GameDataManager.getLocalizedString("inbox_sorting_direction_expiresLast"));
		// Built from Euler angles around the z axis; the sort arrow flips between the two values.
		sortDirectionImage.transform.localRotation = Quaternion.Euler(0f, 0f, _expiresFirst ? 0f : 180f);
		BuildVouchers();
		scrollView.RecreateAllCells();
	}

	private void RefreshDisplay()
	{
		int voucherCount = ((!_vouchers.NonNull()) ? 0 : _vouchers.Count);
		// The overflow line appears only when there are more vouchers than the cap, e.g. 70
		// vouchers with a cap of 64; its text gets both numbers either way.
		overflowMessageText.NullSafeSetActive(_voucherDisplayLengthMax < voucherCount);
		if (overflowMessageText.NonNull())
		{
			overflowMessageText.text = GameDataManager.getLocalizedString("giftbox_overflow_header", _voucherDisplayLengthMax, voucherCount);
		}
		if (sortDirectionText.NonNull())
		{
			sortDirectionText.text = (_expiresFirst ? GameDataManager.getLocalizedString("inbox_sorting_direction_expiresFirst") : GameDataManager.getLocalizedString("inbox_sorting_direction_expiresLast"));
		}
		if (sortDirectionImage.NonNull())
		{
			sortDirectionImage.transform.localRotation = Quaternion.Euler(0f, 0f, _expiresFirst ? 0f : 180f);
		}
		if (redeemAllButton.NonNull())
		{
			redeemAllButton.interactable = _vouchers.NonNull() && _vouchers.Count > 0;
		}
	}

	private void OnVoucherDataChangeMessage(VoucherDataChangeMessage message)
	{
		BuildVouchers();
		RefreshDisplay();
	}

	private void OnRedeemAllButtonClicked()
	{
		// Sends every listed voucher, including ones past the display cap; on success the button
		// is disabled again, since the response handler re-enables it first.
		SendRedeemRequest(_vouchers, delegate(bool success)
		{
			if (success)
			{
				redeemAllButton.NullSafeSetInteractable(interactiable: false);
			}
		});
	}

	/// <summary>
	/// Puts every voucher's ID into one request and removes those vouchers from the manager, along
	/// with their cells, before the server answers.
	/// </summary>
	private void SendRedeemRequest(List<RxItem_VoucherItem> vouchers, Action<bool> callback = null)
	{
		RxVoucher_RedeemRequest rxVoucher_RedeemRequest = new RxVoucher_RedeemRequest();
		for (int i = 0; i < vouchers.Count; i++)
		{
			// A single null entry abandons the whole request before anything is sent or removed.
			if (vouchers[i].IsNull())
			{
				RxLog.Warning("missing voucher");
				return;
			}
			rxVoucher_RedeemRequest.uniqueIDs.Add(vouchers[i].uniqueID);
		}
		if (rxVoucher_RedeemRequest.uniqueIDs.Count == 0)
		{
			return;
		}
		if (redeemAllButton.NonNull())
		{
			redeemAllButton.interactable = false;
		}
		// The count is read before the removals and passed to RemoveCells, one row per submitted
		// voucher.
		int count = vouchers.GetCount();
		for (int j = 0; j < vouchers.Count; j++)
		{
			ClientAccountData.LocalPlayer.voucherManager.RemoveVoucherByID(vouchers[j].uniqueID);
		}
		scrollView.RemoveCells(count);
		CommsManager.Instance.RequestServerResponse(rxVoucher_RedeemRequest, delegate(bool responseReceived, RxVoucher_RedeemResponse response)
		{
			if (responseReceived)
			{
				// Any received response re-enables redeem-all; a failure also fires
				// VoucherRedeemFailureMessage, which the parent dialog handles by cancelling.
				if (redeemAllButton.NonNull())
				{
					redeemAllButton.interactable = true;
				}
				if (response.success)
				{
					RxLog.Log("VoucherScreenDialogController redeem vouchers response success");
				}
				else
				{
					RxLog.Log("VoucherScreenDialogController redeem voucher response failure");
					EventManager.fire(new VoucherRedeemFailureMessage());
					BasicDialogPresenter.PresentDefaultBasicDialog("giftbox_claim_error_title", "giftbox_claim_error_message");
				}
				callback.SafeInvoke(response.success);
			}
			else
			{
				// With no response, only a connection error is shown and the callback is not
				// invoked; vouchers already removed from the manager stay removed.
				RxLog.Log("VoucherScreenDialogController redeem voucher response not received");
				BasicDialogPresenter.PresentBasicConnectionErrorDialog(GameDataManager.getLocalizedString("giftbox_claim_error_message"));
			}
		});
	}

	private void OnVoucherCellRedeemed(VoucherCell cell)
	{
		if (cell.Voucher.IsNull())
		{
			RxLog.Warning("VoucherCell missing voucher");
			return;
		}
		RxItem_VoucherItem voucher = cell.Voucher;
		// Special perk vouchers go through a confirmation dialog first; every other type redeems
		// at once.
		if (voucher.voucherType == RxVoucher_VoucherType.SpecialPerk)
		{
			JsonObject jsonObject = new JsonObject(voucher.serializedItemJSON);
			// perkType is matched case-insensitively and Enum.Parse throws if it names no perk
			// type; the name key joins type and duration, so a 60-minute perk reads
			// item_name_<type>_60.
			RxAccount_PerkType rxAccount_PerkType = (RxAccount_PerkType)Enum.Parse(typeof(RxAccount_PerkType), jsonObject.GetString("perkType"), ignoreCase: true);
			string key = "item_name_" + rxAccount_PerkType + "_" + jsonObject.GetInt("durationInMinutes");
			string perkName = GameDataManager.getLocalizedString(key);
			string confirmMessage = GameDataManager.getLocalizedString("voucher_redeem_confirm_message", perkName);
			BasicDialogPresenter.PresentDefaultBasicDialog("voucher_redeem_confirm_title", confirmMessage, delegate(BasicDialogController basicDialog)
			{
				basicDialog.onDialogConfirmed.AddListener(delegate
				{
					// Once confirmed, both buttons are hidden and divider clicks no longer cancel,
					// so the dialog cannot be confirmed again or dismissed while the request runs.
					basicDialog.CancelButton.NullSafeSetActive(active: false);
					basicDialog.ConfirmButton.NullSafeSetActive(active: false);
					basicDialog.CancelOnDialogDividerClick = false;
					RedeemVoucher(cell);
				});
			}, showsCancelButton: true, "voucher_redeem_confirm_button_confirm", "voucher_redeem_confirm_button_cancel");
		}
		else
		{
			RedeemVoucher(cell);
		}
	}

	private void RedeemVoucher(VoucherCell voucherCell)
	{
		RxVoucher_RedeemRequest rxVoucher_RedeemRequest = new RxVoucher_RedeemRequest();
		rxVoucher_RedeemRequest.uniqueIDs.Add(voucherCell.Voucher.uniqueID);
		// The item JSON and inventory type are captured before the request and used inside the
		// response callback.
		string serializedItemJSON = voucherCell.Voucher.serializedItemJSON;
		JsonObject json = new JsonObject(serializedItemJSON);
		RxItem_InventoryType inventoryType = voucherCell.InventoryType;
		CommsManager.Instance.RequestServerResponse(rxVoucher_RedeemRequest, delegate(bool responseReceived, RxVoucher_RedeemResponse response)
		{
			if (responseReceived)
			{
				if (response.success && response.uniqueIDs.Count > 0)
				{
					// If the server reports the voucher as not yet redeemable, the dialog names
					// the festival when festival data knows the key and shows the raw key
					// otherwise, and the voucher stays listed.
					if (response.currentlyUnredeemableVouchers.Count > 0)
					{
						string text = response.currentlyUnredeemableVouchers[0];
						if (GameDataManager.festivalsData.ContainsKey(text))
						{
							string festivalTitle = GameDataManager.getLocalizedString(GameDataManager.festivalsData[text].GetStringWithDefault("titleSingular", text));
							BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("voucher_not_currently_redeemable_title"), GameDataManager.getLocalizedString("voucher_not_currently_redeemable_msg", festivalTitle));
						}
						else
						{
							BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("voucher_not_currently_redeemable_title"), GameDataManager.getLocalizedString("voucher_not_currently_redeemable_msg", text));
						}
						return;
					}
					// postDelay stays 1 except for a currency reward with a non-empty key, which
					// sets it to -1; the value goes to the reward dialog unchanged.
					int postDelay = 1;
					RxReward_RewardDefinition rxReward_RewardDefinition = new RxReward_RewardDefinition();
					if (inventoryType == RxItem_InventoryType.FAKEITEM_CURRENCY_ITEM)
					{
						// A missing quantity defaults to 1; a currency item with no key yields a
						// reward definition with nothing in it.
						string rewardCurrencyKey = json.GetStringWithDefault("currencyKey", string.Empty);
						if (rewardCurrencyKey.NonEmpty())
						{
							rxReward_RewardDefinition.currencyAwarded.Add(new RxCurrency_Pair
							{
								currencyKey = rewardCurrencyKey,
								currencyAmount = json.GetIntWithDefault("quantity", 1)
							});
							postDelay = -1;
						}
					}
					else if (inventoryType == RxItem_InventoryType.Equipment)
					{
						InventoryItem inventoryItem = InventoryItem.factory(serializedItemJSON);
						// The rebuilt item takes its ID from the first entry in the response.
						inventoryItem.uniqueID = response.uniqueIDs[0];
						rxReward_RewardDefinition.equipmentRewards.Add(inventoryItem.item as RxItem_EquipmentItem);
					}
					else if (inventoryType == RxItem_InventoryType.Jewel)
					{
						InventoryItem inventoryItem = InventoryItem.factory(serializedItemJSON);
						inventoryItem.uniqueID = response.uniqueIDs[0];
						rxReward_RewardDefinition.jewelRewards.Add(inventoryItem.item as RxItem_JewelItem);
					}
					ScreenDirector.Director.PushDialogWithKey("ItemRewardDialog", delegate(ScreenDialogController sdc)
					{
						sdc.onDialogConfirmed.AddListener(delegate
						{
							ScreenDirector.Director.PopDialog();
						});
						(sdc as ItemRewardDialog).show(rxReward_RewardDefinition, postDelay: postDelay);
					});
					// Removal uses the ID that was sent; the list is rebuilt unless the launch
					// settings turn that off, and one row is dropped either way.
					ClientAccountData.LocalPlayer.voucherManager.RemoveVoucherByID(rxVoucher_RedeemRequest.uniqueIDs[0]);
					if (!LoginManager.Instance.lastGameLaunch.DisableRebuildVouchersOnClaim)
					{
						BuildVouchers();
					}
					scrollView.RemoveCells(1);
				}
				else
				{
					// A received failure fires the failure message, which cancels the parent
					// dialog, and also shows a claim error.
					EventManager.fire(new VoucherRedeemFailureMessage());
					BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("giftbox_claim_error_title"), GameDataManager.getLocalizedString("giftbox_claim_error_message"));
				}
			}
			else
			{
				BasicDialogPresenter.PresentBasicConnectionErrorDialog(GameDataManager.getLocalizedString("giftbox_claim_error_message"));
			}
		});
	}
}
