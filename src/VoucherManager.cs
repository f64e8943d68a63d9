/*
 * Keeps the local player's vouchers keyed by unique ID, plus a cached list sorted by expiry.
 * Server update messages and AddVoucher insert or replace a voucher, and RemoveVoucherByID drops
 * one; each stored change rebuilds the list and fires a data-change event. The sort direction
 * lives in a JSON options object persisted to PlayerPrefs. InitializeSortDirection, also called
 * from SubscribeToServerMessages, must load those options before any sort or direction read.
 */
using System;
using System.Collections.Generic;
using Engine.Network;
using Matrix;
using Messages.account;
using Messages.item;
using Messages.voucher;
using UnityEngine;


public class VoucherManager
{
    /// <summary>
    /// The values are the multipliers applied to each comparison result, so Descending flips every
    /// non-null ordering.
    /// </summary>
    public enum VouchersSortDirection
    {
        Ascending = 1,
        Descending = -1
    };

    private Dictionary<RxGukey, RxItem_VoucherItem> _vouchers = new Dictionary<RxGukey, RxItem_VoucherItem>();
    /// <summary>
    /// Null until it is first requested or a voucher changes; ClearVouchers resets it to null, so
    /// the next GetOrderedVouchers rebuilds it.
    /// </summary>
    private List<RxItem_VoucherItem> _orderedVouchers;

    // options
    private JsonObject _options;
    private const string SORT_DIRECTION_KEY = "sort_dir";


    public List<RxItem_VoucherItem> GetOrderedVouchers()
    {
        if (_orderedVouchers.IsNull())
        {
            BuildOrderedVouchers();
        }

        return _orderedVouchers;
    }

    private void BuildOrderedVouchers()
    {
        _orderedVouchers = new List<RxItem_VoucherItem>();

        foreach (var kvp in _vouchers)
        {
            _orderedVouchers.Add(kvp.Value);
        }

        _orderedVouchers.Sort
        (
            delegate (RxItem_VoucherItem a, RxItem_VoucherItem b)
            {
                // Nulls return before the direction is applied, so they sort first either way.
                // Otherwise the earlier expiry wins, ties break on the unique ID's string form,
                // and the result is multiplied by the direction: if a expires before b, Compare
                // gives -1, which stays -1 ascending and becomes 1 descending.
                if (a == b) return 0;
                if (a == null) return -1;
                if (b == null) return 1;

                int ret = DateTime.Compare(a.expirationTime, b.expirationTime);

                if (ret == 0)
                {
                    ret = a.uniqueID.ToString().CompareTo(b.uniqueID.ToString());
                }

                return (ret * (int)SortDirection);
            }
        );

    }

    public void SubscribeToServerMessages()
    {
        CommsManager.Instance.AddServerMessageListener<RxVoucher_UpdateMessage>(OnVoucherUpdatedMessage);

        InitializeSortDirection();
    }

    public void UnsubscribeToServerMessages()
    {
        CommsManager.Instance.RemoveServerMessageListener<RxVoucher_UpdateMessage>(OnVoucherUpdatedMessage);
    }

    public int GetNumVouchers()
    {
        return _vouchers.Count;
    }

    public void ClearVouchers()
    {
        _vouchers.Clear();
        _orderedVouchers = null;
    }

    public void AddVoucher(RxItem_VoucherItem voucherItem)
    {
        // A voucher already past the current client time is logged and not stored, and no change
        // event fires; update messages pass through here too.
        if ( DateTime.Compare(voucherItem.expirationTime, ClientTime.CurrentTime()) < 0)
        {
            RxLog.Log("expired voucher " + voucherItem.expirationTime);
            return;
        }

        // Indexing by unique ID means a voucher with a known ID replaces the stored one instead of
        // adding a duplicate.
        _vouchers[voucherItem.uniqueID] = voucherItem;
        BuildOrderedVouchers();

        EventManager.fire(new VoucherDataChangeMessage());
    }

    public void RemoveVoucherByID(RxGukey id)
    {
        // Removing an unknown ID is reported both locally and remotely, and the method returns
        // without a rebuild or an event.
        if (!_vouchers.ContainsKey(id))
        {
            Dictionary<string, string> logData = new Dictionary<string, string>();
            logData.Add("voucherID", id.ToString());

            RxLog.Warning("attempt to remove nonexistent voucher id", RxLog.ReportingMethod.LocalAndRemote,
                true, logData);
            return;
        }

        _vouchers.Remove(id);
        BuildOrderedVouchers();

        EventManager.fire(new VoucherDataChangeMessage());
    }

    public void HandleVoucherUpdatedMessage(RxVoucher_UpdateMessage msg)
    {
        AddVoucher(msg.voucher);
    }



    private void OnVoucherUpdatedMessage(RxVoucher_UpdateMessage msg)
    {
        HandleVoucherUpdatedMessage(msg);
    }

    // sorting options

    public void InitializeSortDirection()
    {
        string opts_string = PlayerPrefs.GetString("Inbox_options");

        JsonObject opts;

        // With nothing saved, the options start at ascending; this default is not written to
        // PlayerPrefs until the setter saves.
        if (opts_string.IsNullOrEmpty())
        {
            opts = new JsonObject();
            opts.PutInt(SORT_DIRECTION_KEY, (int)VouchersSortDirection.Ascending);
        }
        else
        {
            opts = new JsonObject(opts_string);
        }

        _options = opts;
    }

    private void _saveOptions()
    {
        PlayerPrefs.SetString("Inbox_options", _options.ToString());
        PlayerPrefs.Save();
    }

    public VouchersSortDirection SortDirection
    {
        get
        {
            return (VouchersSortDirection)_options.GetInt(SORT_DIRECTION_KEY);
        }

        set
        {
            // Any value other than the two defined ones is coerced to Ascending before it is
            // saved.
            if (!(value == VouchersSortDirection.Ascending) &&
                !(value == VouchersSortDirection.Descending))
            {
                value = VouchersSortDirection.Ascending;
            }

            int iValue = (int)value;

            _options.PutInt(SORT_DIRECTION_KEY, iValue);
            _saveOptions();

            // The cached list is reversed in place rather than sorted again to match the new
            // direction.
            _orderedVouchers.Reverse();
        }
    }

    public void ReverseSortDirection()
    {
        if (SortDirection == VouchersSortDirection.Ascending)
        {
            SortDirection = VouchersSortDirection.Descending;
        }
        else
        {
            SortDirection = VouchersSortDirection.Ascending;
        }
    }

    public static bool IsSocialVoucher(RxItem_VoucherItem voucher)
    {
        // Only the FriendGift type counts as social.
        return voucher.voucherType == RxVoucher_VoucherType.FriendGift;
    }

    public void DEBUG_Print()
    {
        RxLog.Log(_vouchers.Count + " vouchers:");

        foreach (var kvp in _vouchers)
        {
            RxLog.Log("key " + kvp.Key.ToString());

            RxLog.Log("voucher " + kvp.Value.ToString());
        }

        RxLog.Log("end of vouchers");
    }
}
