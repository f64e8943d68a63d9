/*
 * Keeps process-wide static caches of player summaries, guild summaries and rebuilt characters,
 * and fills the summary caches on demand through server requests. Lookups first check the
 * dictionaries; misses become a CommsManager request whose response handler stores each non-null
 * summary and then calls the caller's delegate with results in the order the keys were asked for.
 * Single-guild lookups share one in-flight request per ID by parking callbacks in
 * _pendingSingleGuildCallbacks until the response resolves or fails them. Guild summaries are
 * keyed by guildID.ToString(), so callers must pass IDs in that same string form to get hits.
 */
using System.Collections.Generic;
using Messages.account;
using Messages.equipment;
using Messages.guild;
using Messages.hero;
using Messages.item;
using UnityEngine;

public class GlobalDataCache
{
    /// <summary>
    /// Keyed by playerID; entries are replaced, never removed, so a summary stays until overwritten
    /// by a newer fetch.
    /// </summary>
    private static Dictionary<string, RxAccount_PlayerSummary> playerSummaries = new Dictionary<string, RxAccount_PlayerSummary>();
    /// <summary>
    /// Keyed by guildID.ToString(); every writer in this class uses that form, and readers look up
    /// the caller's string unchanged.
    /// </summary>
    private static Dictionary<string, RxGuild_Summary> guildSummaries = new Dictionary<string, RxGuild_Summary>();
    /// <summary>
    /// Holds characters that are not among the local player's heroes; getCharacterForKey checks the
    /// local player before this.
    /// </summary>
    private static Dictionary<RxGukey, Character> _characterDataCache = new Dictionary<RxGukey, Character>();
    /// <summary>
    /// Guild ID string to callbacks waiting on one in-flight summary request. While an ID has an
    /// entry, further single-guild lookups for it join the list instead of sending another request;
    /// the entry is removed once the request finishes.
    /// </summary>
    private static Dictionary<string, List<GuildSummaryCallback>> _pendingSingleGuildCallbacks = new Dictionary<string, List<GuildSummaryCallback>>();

    private class GuildSummaryCallbackData
    {
        public GuildSummaryCallback callback;
        public bool invoked;
        public List<string> guildIDs = new List<string>();

        public GuildSummaryCallbackData(GuildSummaryCallback callback, List<string> guildIDs)
        {
            this.callback = callback;
            this.guildIDs = guildIDs;
        }
    }

    public delegate void GuildSummaryCallback(bool success, List<RxGuild_Summary> results);

    public delegate void PlayerSummaryCallback(bool success, List<RxAccount_PlayerSummary> results);

    /// <summary>
    /// Cache-only lookup with no server call; returns null on a miss, which the batch callers pass
    /// straight into their result lists.
    /// </summary>
    public static RxAccount_PlayerSummary getPlayerData(string gukey)
    {
        RxAccount_PlayerSummary summary = null;
        if (playerSummaries.TryGetValue(gukey, out summary))
        {
            return summary;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// The local player's own hero wins over a cached copy with the same key, so cached data cannot
    /// shadow it.
    /// </summary>
    public static Character getCharacterForKey(RxGukey key)
    {
        Character character = ClientAccountData.LocalPlayer.getHeroByID(key);
        if (character != null)
        {
            return character;
        }

        if (_characterDataCache.ContainsKey(key))
        {
            return _characterDataCache[key];
        }
        return null;
    }

    /// <summary>
    /// Inserts or overwrites under the character's current uniqueID, so a later call with the same
    /// ID replaces the earlier one.
    /// </summary>
    public static void addCharacterData(Character c)
    {
        if (_characterDataCache.ContainsKey(c.uniqueID))
        {
            _characterDataCache[c.uniqueID] = c;
        }
        else
        {
            _characterDataCache.Add(c.uniqueID, c);
        }
    }

    /// <summary>
    /// Rebuilds a character from a server hero item. Returns null for an Unknown item type or when
    /// fromInventoryItem fails.
    /// </summary>
    public static Character characterFromPlatformItem(RxItem_PlatformHeroItem hero, bool changeGukey = true)
    {
        // Unknown is checked before any equipment is built, so nothing is allocated for an item
        // that yields no character.
        if (hero.type == RxItem_InventoryType.Unknown)
        {
            return null;
        }

        // Equipment and jewels are indexed by uniqueID, which lets the hero's slot records and
        // each equipment's jewel slots be matched to rebuilt objects below. Add throws if two
        // items share an ID.
        Dictionary<RxGukey, Equipment> equipmentDict = new Dictionary<RxGukey, Equipment>();
        Dictionary<RxGukey, Jewel> jewelDict = new Dictionary<RxGukey, Jewel>();
        for (int i = 0; i < hero.equippedEquipment.Count; i++)
        {
            RxItem_PlatformEquipmentItem equipment = hero.equippedEquipment[i];
            Equipment newEquip = new Equipment(equipment.equipment);
            equipmentDict.Add(equipment.equipment.uniqueID, newEquip);

            for (int jewelIndex = 0; jewelIndex < equipment.equippedJewels.Count; jewelIndex++)
            {
                RxItem_JewelItem equippedJewel = equipment.equippedJewels[jewelIndex];
                if (equippedJewel != null)
                {
                    jewelDict.Add(equippedJewel.uniqueID, new Jewel(equippedJewel));
                }
            }

            // Walks the rebuilt slots but reads the same position from the source slot list, so
            // both lists must line up. A slot stays empty when its jewelID is the default key or
            // names a jewel this hero did not carry; a jewel from another piece of equipment of
            // the same hero can match too, since jewelDict spans the whole loop.
            for (int slotIndex = 0; slotIndex < newEquip.jewelSlots.Count; slotIndex++)
            {
                RxEquipment_JewelSlot equipmentSlot = equipment.equipment.jewelSlots[slotIndex];
                if(equipmentSlot.jewelID != default(RxGukey) && jewelDict.ContainsKey(equipmentSlot.jewelID))
                {
                    newEquip.jewelSlots[slotIndex].jewel = jewelDict[equipmentSlot.jewelID];
                }
            }
        }
        // Built only after all equipment exists, because the equip step below looks each slot's
        // itemID up in equipmentDict and throws if it is missing.
        Character result = Character.fromInventoryItem(hero.hero, true);
        if (result == null)
        {
            return null;
        }

        foreach (RxEquipment_EquipmentSlot equipSlot in hero.hero.equippedSlots)
        {
            result.equipEquipment(equipmentDict[equipSlot.itemID], equipSlot.slotType);
        }
        // Runs after every piece is equipped, so abilities reflect the full loadout.
        result.reloadAbilities();

        if (changeGukey)
        {
            // Swaps the server's ID for a fresh random key, so the rebuilt copy does not share the
            // original hero's key in lookups such as getCharacterForKey.
            result.uniqueID = RxGukey.NewRandom();
        }

        return result;
    }

    public static RxGuild_Summary getGuildData(string gukey)
    {
        RxGuild_Summary summary = null;
        if (guildSummaries.TryGetValue(gukey, out summary))
        {
            return summary;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Copies only the five summary fields from a full guild record; it does not add the result to
    /// the cache.
    /// </summary>
    public static RxGuild_Summary getGuildSummaryFromRxGuild(RxGuild guild)
    {
        return new RxGuild_Summary()
        {
            name = guild.name,
            guildID = guild.guildID,
            xp = guild.xp,
            emblemID = guild.emblemID,
            memberCount = guild.memberCount
        };
    }

    /// <summary>
    /// Remove-then-Add has the same effect as assigning by key: the newer summary replaces any
    /// earlier one.
    /// </summary>
    public static void addPlayerSummary(RxAccount_PlayerSummary summary)
    {
        if (playerSummaries.ContainsKey(summary.playerID))
        {
            playerSummaries.Remove(summary.playerID);
        }
        playerSummaries.Add(summary.playerID, summary);
    }

    public static void addGuildSummary(RxGuild_Summary summary)
    {
        if (guildSummaries.ContainsKey(summary.guildID.ToString()))
        {
            guildSummaries.Remove(summary.guildID.ToString());
        }
        guildSummaries.Add(summary.guildID.ToString(), summary);
    }
    
    /// <summary> Gets the player summary. </summary>
    /// <param name="gukey">Player ID.</param>
    /// <param name="callback">Callback.</param>
    public static void getPlayerDataSingle(string gukey, PlayerSummaryCallback callback, bool requestsTapShield = true, bool forceRefresh = false)
    {
        getPlayerData(new List<string>() { gukey }, callback, requestsTapShield, forceRefresh);
    }

    /// <summary>
    /// Only IDs absent from the cache are sent, unless forceRefresh resends all of them. For
    /// example, keys [A, B] with A cached sends a request for [B] alone; the callback still
    /// receives two entries in order [A, B], and if the server omits B its entry is null. An empty
    /// key list calls back at once with an empty list.
    /// </summary>
    public static void getPlayerData(List<string> gukeys, PlayerSummaryCallback callback, bool requestsTapShield = true, bool forceRefresh = false)
    {
        List<string> needToRequest = new List<string>();
        needToRequest.AddRange(gukeys);

        if (!forceRefresh)
        {
            // The index advances only when nothing was removed, since RemoveAt shifts the next key
            // into position i.
            for (int i = 0; i < needToRequest.Count;)
            {
                if (playerSummaries.ContainsKey(needToRequest[i]))
                {
                    needToRequest.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        // With every key already cached the callback runs synchronously, before this method
        // returns.
        if (needToRequest.Count <= 0)
        {
            List<RxAccount_PlayerSummary> result = new List<RxAccount_PlayerSummary>();
            foreach (string key in gukeys)
            {
                result.Add(getPlayerData(key));
            }
            callback(true, result);
        }
        else
        {
            RxAccount_GetPlayerSummaryRequest request = new RxAccount_GetPlayerSummaryRequest()
            {
                playerIDs = needToRequest
            };

            CommsManager.Instance.RequestServerResponse<RxAccount_GetPlayerSummaryResponse>(
                request,
                new CommsManagerNetMessageResponse<RxAccount_GetPlayerSummaryResponse>((bool summarySuccess, RxAccount_GetPlayerSummaryResponse summaryResponse) =>
                {
                    // On failure nothing is cached and the callback gets null rather than a
                    // partial list.
                    if (!summarySuccess)
                    {
                        
                        RxLog.Log ("failed to get player summaries ", RxLog.ReportingMethod.LocalOnly);

                        callback(false, null);
                    }
                    else
                    {
                        List<RxAccount_PlayerSummary> result = new List<RxAccount_PlayerSummary>();
                        if (summaryResponse != null && summaryResponse.summaries != null)
                        {
                            foreach (RxAccount_PlayerSummary summary in summaryResponse.summaries)
                            {
                                if (summary != null)
                                {
                                    // Indexer assignment overwrites, which matters under
                                    // forceRefresh, where cached IDs are requested again.
                                    playerSummaries[summary.playerID] = summary;
                                }
                            }
                        }

                        // Results are read back from the cache, not the response, so they follow
                        // the order of gukeys and include entries that were cached before the
                        // request.
                        foreach (string key in gukeys)
                        {
                            result.Add(getPlayerData(key));
                        }

                        if (callback != null)
                        {
                            callback(true, result);
                        }
                    }
                }), requestsTapShield, 10f);
        }
    }

    /// <summary>
    /// A cache hit calls back synchronously, before this method returns. A miss calls back after
    /// the server responds. With returnDefaultOnError, a failed lookup calls back as a success
    /// holding one blank summary, so the caller fills its fields with empty values.
    /// </summary>
    public static void getGuildDataSingle(string guildGukey, GuildSummaryCallback callback, bool requestsTapShield = true, bool returnDefaultOnError = false)
    {
        // The wrapper is built before the cache check, so the pending list stores the wrapped form
        // and every failure path below turns into a success carrying one blank summary.
        if (returnDefaultOnError)
        {
            GuildSummaryCallback requestedCallback = callback;
            callback = (success, results) =>
            {
                if (!success)
                {
                    success = true;
                    results = new List<RxGuild_Summary>() { new RxGuild_Summary() };
                }
                requestedCallback(success, results);
            };
        }
        // The caller's string is used as given, so it must match guildID.ToString() to ever hit
        // the cache or be resolved by a response.
        if (guildSummaries.ContainsKey(guildGukey))
        {
            List<RxGuild_Summary> result = new List<RxGuild_Summary>();
            result.Add(guildSummaries[guildGukey]);
            callback.Invoke(true, result);
        }
        else
        {
            addCallbackToPending(guildGukey, callback, requestsTapShield);
        }
    }

    /// <summary>
    /// The first caller for an ID creates the list and sends the request; later callers only append
    /// and are answered by that same response.
    /// </summary>
    private static void addCallbackToPending(string gukey, GuildSummaryCallback callback, bool requestsTapShield)
    {
        bool needRequest = false;
        if (!_pendingSingleGuildCallbacks.ContainsKey(gukey))
        {
            needRequest = true;
            _pendingSingleGuildCallbacks.Add(gukey, new List<GuildSummaryCallback>());
        }
        _pendingSingleGuildCallbacks[gukey].Add(callback);

        if (needRequest)
        {
            RxGuild_GetGuildSummaryRequest request = new RxGuild_GetGuildSummaryRequest();
            request.guildGukeys.Add(gukey);
            CommsManager.Instance.RequestServerResponse<RxGuild_GetGuildSummaryResponse>(
                request,
                new CommsManagerNetMessageResponse<RxGuild_GetGuildSummaryResponse>((bool summarySuccess, RxGuild_GetGuildSummaryResponse summaryResponse) =>
                {
                    // Failure resolves every waiter with (false, null) and then drops the entry,
                    // so the next lookup for this ID starts a fresh request.
                    if (!summarySuccess)
                    {
                        RxLog.Log("failed to get guild summary for " + gukey, RxLog.ReportingMethod.LocalOnly);
                        resolveCallbacks(gukey, null);
                        _pendingSingleGuildCallbacks.Remove(gukey);
                    }
                    else
                    {
                        if (summaryResponse != null && summaryResponse.guilds != null)
                        {
                            foreach (RxGuild_Summary summary in summaryResponse.guilds)
                            {
                                if (summary != null)
                                {
                                    addSummaryToGuildData(summary);
                                    // Waiters are found by the returned guildID.ToString(), so
                                    // they are answered only when that equals the string
                                    // originally requested.
                                    resolveCallbacks(summary.guildID.ToString(), summary);
                                }
                            }
                        }

                        // Waiters still left were not answered by the response. The entry is
                        // removed before they are told, so a new call for this ID sends a request.
                        List<GuildSummaryCallback> remaining;
                        if (_pendingSingleGuildCallbacks.TryGetValue(gukey, out remaining))
                        {
                            _pendingSingleGuildCallbacks.Remove(gukey);
                            foreach (GuildSummaryCallback waiting in remaining)
                            {
                                waiting.Invoke(false, null);
                            }
                        }
                    }
                }), requestsTapShield, 10f);

        }
    } 

    /// <summary>
    /// Copies the list before clearing it, so a callback that starts a new lookup for the same ID
    /// and appends to the live list is neither run in this pass nor disturbs the loop. The entry
    /// itself stays; the caller removes it.
    /// </summary>
    private static void resolveCallbacks(string gukey, RxGuild_Summary summary)
    {
        if(!_pendingSingleGuildCallbacks.ContainsKey(gukey))
        {
            return;
        }

        List<GuildSummaryCallback> callbacks = new List<GuildSummaryCallback>(_pendingSingleGuildCallbacks[gukey]);
        _pendingSingleGuildCallbacks[gukey].Clear();
        List<RxGuild_Summary> results = new List<RxGuild_Summary>();
        // All successful waiters receive the same one-element list instance.
        results.Add(summary);
        foreach (GuildSummaryCallback callback in callbacks)
        {
            if(summary == null)
            {
                callback.Invoke(false, null);
            }
            else
            {
                callback.Invoke(true, results);
            }
        }
    }

    /// <summary>
    /// Same insert-or-overwrite rule as addGuildSummary, written as indexer assignment.
    /// </summary>
    private static void addSummaryToGuildData(RxGuild_Summary summary)
    {
        if (guildSummaries.ContainsKey(summary.guildID.ToString()))
        {
            guildSummaries[summary.guildID.ToString()] = summary;
        }
        else
        {
            guildSummaries.Add(summary.guildID.ToString(), summary);
        }
    }
     
    /// <summary> Gets the guild summaries. </summary>
    /// <param name="gukeys">List of guild IDs.</param>
    /// <param name="callback">Callback.</param>
    public static void getGuildData(List<string> gukeys, GuildSummaryCallback callback, bool requestsTapShield = true)
    {
        // Only uncached IDs go into the request; if all are cached, the callback runs
        // synchronously with no server call.
        RxGuild_GetGuildSummaryRequest request = new RxGuild_GetGuildSummaryRequest();
        for (int i = 0; i < gukeys.Count; i++)
        {
            if (!guildSummaries.ContainsKey(gukeys[i]))
            {
                request.guildGukeys.Add(gukeys[i]);
            }
        }

        if (request.guildGukeys.Count > 0)
        {
            CommsManager.Instance.RequestServerResponse<RxGuild_GetGuildSummaryResponse>(
                request,
                new CommsManagerNetMessageResponse<RxGuild_GetGuildSummaryResponse>((bool summarySuccess, RxGuild_GetGuildSummaryResponse summaryResponse) =>
                {
                    // Failure returns null even for IDs that were already cached.
                    if (!summarySuccess)
                    {
                        RxLog.Log("failed to get player summaries ", RxLog.ReportingMethod.LocalOnly);
                        callback.Invoke(false, null);
                    }
                    else
                    {
                        if (summaryResponse != null && summaryResponse.guilds != null)
                        {
                            foreach (RxGuild_Summary summary in summaryResponse.guilds)
                            {
                                if (summary != null)
                                {
                                    addSummaryToGuildData(summary);
                                }
                            }
                        }

                        // Built from the cache in gukeys order after storing the response, so an
                        // ID the server did not return appears as null and cached ones are
                        // included.
                        List<RxGuild_Summary> result = new List<RxGuild_Summary>();
                        foreach (string key in gukeys)
                        {
                            result.Add(getGuildData(key));
                        }
                        callback.Invoke(true, result);
                    }
                }), requestsTapShield, 10f);
        }
        else
        {
            // Every ID was cached when the request was built, so these lookups return the stored
            // summaries.
            List<RxGuild_Summary> result = new List<RxGuild_Summary>();
            foreach (string key in gukeys)
            {
                result.Add(getGuildData(key));
            }
            callback.Invoke(true, result);
        }
    }
}
