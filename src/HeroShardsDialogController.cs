/*
 * Lists the local player's hero shard balances in a scroll view, with summonable heroes first.
 * BeginScreen rebuilds two lists from every shard_ currency with a balance above zero. It splits
 * them by whether the balance meets the matching summon offer's price, then sorts the
 * non-summonable list by each currency's sort value, highest first. The data-source methods index
 * the two lists as one sequence and give each cell the callback set through SetSelectedCallback.
 * HasShards is a quick check for any positive shard balance.
 */
using UnityEngine;
using Assets.Scripts.Core_Library.Screen_Management;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.UI_Elements;

public class HeroShardsDialogController : BasicDialogController, IScrollViewContentControllerDataSource
{
    public ScrollViewContentController scrollViewContentController;

    /// <summary>
    /// Summonable heroes keep the order of AccountCurrencyData.CurrencyKeys; only the
    /// non-summonable list is sorted.
    /// </summary>
    private List<string> _summonableShardHeroes = new List<string>();
    private List<string> _nonSummonableShardHeroes = new List<string>();

    /// <summary>
    /// Passed to every cell in ConfigureCellForIndex, so it must be set before cells are configured
    /// for their clicks to be reported.
    /// </summary>
    private HeroShardsContentCell.OnSelectedCallback _onSelectedCallback;

    public override void BeginScreen()
    {
        base.BeginScreen();

        // Cleared so that a repeated BeginScreen does not list heroes twice.
        this._summonableShardHeroes.Clear();
        this._nonSummonableShardHeroes.Clear();

        foreach (string currencyKey in AccountCurrencyData.CurrencyKeys)
        {
            if (currencyKey.StartsWith("shard_"))
            {
                //Check if player shards > 0
                long curQuantity = ClientAccountData.LocalPlayer.currency.getCurrency(currencyKey);
                if (curQuantity > 0)
                {
                    // Strips the prefix: "shard_abc" gives hero ID "abc" and offer ID
                    // "summon_shard_abc".
                    string heroID = currencyKey.Substring("shard_".Length);
                    string summonOfferID = "summon_shard_" + heroID;
                    Messages.store.RxStore_OfferItem storeOffer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(summonOfferID);

                    //Find the summonable amount for the offer
                    if (storeOffer.NonNull())
                    {
                        // Same int.MaxValue default as in the cell. An offer whose price does not
                        // include this shard makes the hero non-summonable.
                        int summonRequirement = int.MaxValue;
                        //Find the summonRequirement from the offer
                        foreach (Messages.currency.RxCurrency_Pair cp in storeOffer.price.currencyPairs)
                        {
                            if (cp.currencyKey == currencyKey)
                            {
                                summonRequirement = (int)cp.currencyAmount;
                                break;
                            }
                        }

                        bool canPurchase = curQuantity >= summonRequirement;
                        if (canPurchase)
                        {
                            this._summonableShardHeroes.Add(heroID);
                        }
                        else
                        {
                            this._nonSummonableShardHeroes.Add(heroID);
                        }
                    }
                    else
                    {
                        // A hero whose offer is missing is left out of both lists and reported
                        // with its currency and offer IDs.
                        Dictionary<string, string> errorStrings = new Dictionary<string, string>();
                        errorStrings.Add("currencyID", currencyKey);
                        errorStrings.Add("summonOfferID", summonOfferID);

                        RxLog.Error("can not find offer for shard summon",
                            RxLog.ReportingMethod.LocalAndRemote, true, errorStrings);
                    }
                }
            }
        }

        //Sort the non-summonable
        this._nonSummonableShardHeroes.Sort(delegate (string p1, string p2)
        {
            int p1Sort = GameDataManager.currencyData["shard_" + p1].GetIntWithDefault("sort", 0);
            int p2Sort = GameDataManager.currencyData["shard_" + p2].GetIntWithDefault("sort", 0);
            // Comparing p2 to p1 sorts in descending order. For example, sort values 5, 1 and 3
            // come out as 5, 3, 1. A missing sort value counts as 0.
            return p2Sort.CompareTo(p1Sort);
        } );
    }

    public override void EndScreen()
    {
        base.EndScreen();
    }

    public void CellSelected( ScrollViewContentCell cell, int index )
    {
        
    }

    public void ConfigureCellForIndex( ScrollViewContentCell cell, int index )
    {
        string heroID;
        // Example: with 2 summonable and 3 other heroes, index 1 is summonable[1] and index 3 is
        // non-summonable[3 - 2 = 1].
        if (index < this._summonableShardHeroes.Count)
        {
            heroID = this._summonableShardHeroes[index];
        }
        else
        {
            heroID = this._nonSummonableShardHeroes[index - this._summonableShardHeroes.Count];
        }

        // Assumes the scroll view supplies HeroShardsContentCell instances.
        var shardCell = cell as HeroShardsContentCell;

        shardCell.SetData(heroID, _onSelectedCallback);
    }

    public int NumberOfCellsInTable()
    {
        // The two list sizes add up to the rows, so together they cover every index that
        // ConfigureCellForIndex can receive.
        return this._summonableShardHeroes.Count + this._nonSummonableShardHeroes.Count;
    }

    public void SetSelectedCallback( HeroShardsContentCell.OnSelectedCallback callback )
    {
        _onSelectedCallback = callback;
    }

    //Helpers
    public static bool HasShards()
    {
        // Returns at the first positive shard balance. It does not look up offers, so it can
        // return true even when BeginScreen would list nothing because every offer is missing.
        foreach (string currencyKey in AccountCurrencyData.CurrencyKeys)
        {
            if (currencyKey.StartsWith("shard_"))
            {
                //Check if player shards > 0
                long curQuantity = ClientAccountData.LocalPlayer.currency.getCurrency(currencyKey);
                if (curQuantity > 0)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
