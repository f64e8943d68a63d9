/*
 * Picks a random reward from a weighted list read from a data dictionary. The constructor turns
 * each entry of the "rewards" array into a LootTableItem and sums their scaled drop chances into
 * totalWeight, which every roll reuses. One roll method drops or boosts items whose value under a
 * given property key falls in omitted or modified lists. The other keeps only items whose value
 * lies in a key set. Both put an optional failure weight first, and a roll that lands in it yields
 * null.
 */
using UnityEngine;
using Engine.Network;
using System.Collections.Generic;
using System;

public class LootTable
{
    /// <summary>
    /// Drop chances are floats, and this turns them into integer weights, so 0.25 becomes 250000
    /// and can be summed and compared with an integer roll.
    /// </summary>
    private const int DROP_CHANCE_WEIGHT_MULTIPLIER = 1000000;
    private const string LOOT_TABLE_HERO_STAR_FILTER = "*heroes";

    private IDictionary<string, object> data;
    private List<LootTableItem> rewards;
    /// <summary>
    /// Sum of all item weights at construction; the roll methods subtract excluded weight from it
    /// instead of summing again.
    /// </summary>
    private int totalWeight;

    public LootTable(string key, IDictionary<string, object> data)
    {
        this.data = data;
        totalWeight = 0;

        // Expects "rewards" to exist and hold a JsonArray of dictionaries; otherwise the cast or
        // the loop fails.
        JsonArray rewardArray = data["rewards"] as JsonArray;
        rewards = new List<LootTableItem>(rewardArray.Count);
        foreach (IDictionary<string, object> rewardData in rewardArray)
        {
            LootTableItem item = new LootTableItem(rewardData);
            rewards.Add(item);
            totalWeight += (int)Mathf.Round(item.dropChance() * DROP_CHANCE_WEIGHT_MULTIPLIER);
        }
    }

    private float failureChance()
    {
        // An absent key means no failure weight; the value is parsed from its string form.
        return data.ContainsKey("failureChance") ? float.Parse(data["failureChance"].ToString()) : 0f;
    }

    public LootTableItem rollLootTableOrNil()
    {
        return rollLootTableOrNilWithOmissions(new List<string>(), null);
    }

    public LootTableItem rollLootTableOrNilWithOmissions(List<string> omittedKeys, string key)
    {
        // With an empty modified list the boost branch never runs, so the 1f multiplier has no
        // effect.
        return rollLootTableOrNilWithOmissions(omittedKeys, new List<string>(), 1f, key);
    }

    public LootTableItem rollLootTableOrNilWithOmissions(List<string> omittedKeys, List<string> modifiedKeys, float modifiedValue, string key)
    {
        HashSet<LootTableItem> omittedItems = new HashSet<LootTableItem>();
        int omittedWeight = 0;
        int modifiedCount = 0;
        int addedWeight = 0;

        foreach (LootTableItem item in rewards)
        {
            // Items with no value under key are neither omitted nor modified.
            object value = item.getKeyValue(key);
            if (value != null && omittedKeys.Contains(value.ToString()))
            {
                omittedItems.Add(item);
                omittedWeight += (int)Mathf.Round(item.dropChance() * DROP_CHANCE_WEIGHT_MULTIPLIER);
            }
            else if (value != null && modifiedKeys.Contains(value.ToString()))
            {
                modifiedCount++;
            }
        }

        if (modifiedCount > 0)
        {
            // Example: modifiedValue 0.5 with 2 matching items gives 1.5 * 0.5 = 0.75, then 0.375
            // each; with totalWeight 1000000 each item gains 375000 and addedWeight is 750000.
            modifiedValue = (1f + modifiedValue) * modifiedValue;
            modifiedValue /= modifiedCount;
            addedWeight = (int)Mathf.Round(totalWeight * modifiedValue) * modifiedCount;
        }

        int failureWeight = (int)Mathf.Round(failureChance() * DROP_CHANCE_WEIGHT_MULTIPLIER);
        int weight = totalWeight - omittedWeight + addedWeight + failureWeight;
        if (weight > 0)
        {
            // Unity's integer Range excludes the upper bound, so roll runs from 0 to weight minus
            // 1.
            int roll = UnityEngine.Random.Range(0, weight);
            // The failure weight is taken from the bottom of the range, which it extends, so the
            // items keep their whole range after it.
            roll -= failureWeight;
            if (roll <= 0)
            {
                return null;
            }

            // Walks items in list order, subtracting each weight; the first item to bring roll to
            // zero or below is returned. Omitted items count as zero, so they never take the roll.
            for (int i = 0; i < rewards.Count && roll > 0; i++)
            {
                LootTableItem item = rewards[i];
                int itemWeight = (int)Mathf.Round(item.dropChance() * DROP_CHANCE_WEIGHT_MULTIPLIER);
                object value = item.getKeyValue(key);
                if (value != null && modifiedKeys.Contains(value.ToString()))
                {
                    // Adds the same per-item share used for addedWeight, so the weights walked
                    // here add up to the range rolled.
                    itemWeight += (int)Mathf.Round(totalWeight * modifiedValue);
                }
                if (omittedItems.Contains(item))
                {
                    itemWeight = 0;
                }

                roll -= itemWeight;
                if (roll <= 0)
                {
                    return item;
                }
            }
        }

        return null;
    }

    public LootTableItem rollLootTableOrNilWithinKeySet(List<string> keySet, string key)
    {
        HashSet<LootTableItem> excludedItems = new HashSet<LootTableItem>();
        int excludedWeight = 0;

        foreach (LootTableItem item in rewards)
        {
            object value = item.getKeyValue(key);
            // Unlike omission, items with no value under key stay eligible; only values outside
            // keySet are excluded.
            if (value != null && !keySet.Contains(value.ToString()))
            {
                excludedItems.Add(item);
                excludedWeight += (int)Mathf.Round(item.dropChance() * DROP_CHANCE_WEIGHT_MULTIPLIER);
            }
        }

        int failureWeight = (int)Mathf.Round(failureChance() * DROP_CHANCE_WEIGHT_MULTIPLIER);
        int weight = totalWeight - excludedWeight + failureWeight;
        if (weight > 0)
        {
            int roll = UnityEngine.Random.Range(0, weight);
            roll -= failureWeight;
            if (roll <= 0)
            {
                return null;
            }

            for (int i = 0; i < rewards.Count && roll > 0; i++)
            {
                LootTableItem item = rewards[i];
                int itemWeight = (int)Mathf.Round(item.dropChance() * DROP_CHANCE_WEIGHT_MULTIPLIER);
                if (excludedItems.Contains(item))
                {
                    itemWeight = 0;
                }

                roll -= itemWeight;
                if (roll <= 0)
                {
                    return item;
                }
            }
        }

        return null;
    }

    private List<string> heroesForNatStars(int stars)
    {
        List<string> heroes = new List<string>();
        // Collects hero keys whose natStars equals stars, parsing through strings; a hero lacking
        // either field makes the lookup throw.
        foreach (string heroKey in GameDataManager.heroData.Keys)
        {
            IDictionary<string, object> hero = GameDataManager.heroData[heroKey];
            if (int.Parse(hero["natStars"].ToString()) == stars)
            {
                heroes.Add(hero["heroKey"].ToString());
            }
        }

        return heroes;
    }
}
