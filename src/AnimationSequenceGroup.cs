/*
 * Holds the per-character animation sequences started by one logic event and advances them by time
 * and by named events until they all finish. Sequences are found or created per character, and
 * their items fire when their time or event condition is met. completeSequences run only after
 * every regular sequence has finished, so they trail the main chain. Event counts build up per
 * name over the group's life and are passed down, so items can wait for the Nth occurrence. The
 * group can be saved to and restored from JSON.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Engine.Network;

/// <summary>
/// This is a group of animation sequences which are triggered by a logic event - ie. hero makes an attack. The entire sequence chain has to be completed in 
/// unison and can take up more than a frame's time to complete.
/// 
/// THIS IS NOT A VisualScript!!!!!
/// </summary>
public class AnimationSequenceGroup
{
    public VisualScriptController.ScriptCompleteDelegate scriptCompleteDelegate;

    /// <summary>
    /// tick and reactToEvent set this once both lists are empty; nothing here resets it.
    /// </summary>
    public bool complete = false;

    /// <summary>
    /// The constructor sets this from the visible mission's autoplay multiplier, never below 1.
    /// setPlaybackSpeed overwrites it from the autoplay settings table.
    /// </summary>
    public float desiredPlaybackSpeed = 1;

    /// <summary>
    /// A new random value is made for each group built with the public constructor. The JSON
    /// constructor leaves it at its default, and ToJson does not write it.
    /// </summary>
    public RxGukey ID;

    List<AnimationSequence> sequences = new List<AnimationSequence>();
    List<AnimationSequence> completeSequences = new List<AnimationSequence>();
    /// <summary>
    /// Running totals per event name since the group was created; these are not saved to JSON.
    /// </summary>
    Dictionary<string, int> eventCounts = new Dictionary<string, int>();

    public AnimationSequenceGroup()
    {
        if (ClientAccountData.LocalPlayer != null && ClientAccountData.LocalPlayer.MissionManager.currentVisibleInstance != null)
        {
            // Math.Max lifts slower multipliers such as 0.5 up to 1.
            desiredPlaybackSpeed = Math.Max(1, ClientAccountData.LocalPlayer.MissionManager.currentVisibleInstance.autoPlaySpeedMultiplier);
        }
        else
        {
            desiredPlaybackSpeed = 1;
        }

        ID = RxGukey.NewRandom();
    }

    #region JSON Serialization
    /// <summary>
    /// Restores only the two sequence lists. complete, playback speed, ID and event counts start at
    /// their field defaults.
    /// </summary>
    protected AnimationSequenceGroup(JsonObject obj)
    {
        JsonArray sequencesArr = obj.GetJsonArray("sequencesArray");
        for (int i = 0; i < sequencesArr.Count; i++)
        {
            sequences.Add(AnimationSequence.FactoryFromJson(sequencesArr.GetJsonObject(i)));
        }

        sequencesArr = obj.GetJsonArray("completeSequencesArray");
        for (int i = 0; i < sequencesArr.Count; i++)
        {
            completeSequences.Add(AnimationSequence.FactoryFromJson(sequencesArr.GetJsonObject(i)));
        }
    }

    public JsonObject ToJson()
    {
        JsonObject ret = VisualScriptController.createJsonObject(this.GetType().Name);

        JsonArray sequencesArr = new JsonArray();
        foreach (AnimationSequence seq in sequences)
        {
            sequencesArr.AddJsonObject(seq.ToJson());
        }
        ret.PutJsonArray("sequencesArray", sequencesArr);

        sequencesArr = new JsonArray();
        foreach (AnimationSequence seq in completeSequences)
        {
            sequencesArr.AddJsonObject(seq.ToJson());
        }
        ret.PutJsonArray("completeSequencesArray", sequencesArr);

        return ret;
    }

    public static AnimationSequenceGroup FactoryFromJson(JsonObject obj)
    {
        return new AnimationSequenceGroup(obj);
    }
    #endregion

    public void setPlaybackSpeed(BaseMissionData.AutoplaySpeedSettings setting)
    {
        desiredPlaybackSpeed = GameDataManager.autoplaySettings[setting].mult;
    }

    /// <summary>
    /// Finished sequences are removed in place, and the index moves on only when nothing was
    /// removed. completeSequences get no time until the regular list is empty. In the call that
    /// empties it, they receive the same amt at once.
    /// </summary>
    public void tick(float amt)
    {
        int i = 0;
        while (i < sequences.Count)
        {
            sequences[i].tick(amt);
            if (sequences[i].complete)
            {
                sequences.RemoveAt(i);
            }    // Otherwise, move on to the next index of the array.
            else
            {
                ++i;
            }
        }

        if (sequences.Count == 0)
        {
            int j = 0;
            while (j < completeSequences.Count)
            {
                completeSequences[j].tick(amt);
                if (completeSequences[j].complete)
                {
                    completeSequences.RemoveAt(j);
                }    // Otherwise, move on to the next index of the array.
                else
                {
                    ++j;
                }
            }
        }

        if (sequences.Count == 0 && completeSequences.Count == 0)
        {
            complete = true;
        }
    }

    public bool hasSequences()
    {
        return sequences.Count > 0;
    }

    /// <summary>
    /// The count goes up before dispatch, so the first occurrence of an event is delivered with
    /// count 1 and the second with 2.
    /// </summary>
    public void reactToEvent(string eventName, RxGukey charUniqueID)
    {
        if (!eventCounts.ContainsKey(eventName))
        {
            eventCounts.Add(eventName, 1);
        }
        else
        {
            eventCounts[eventName] += 1;
        }

        if (VisualScriptController.verboseVisualScriptDebug)
        {
            RxLog.Log("AnimationSequenceGroup reactToEvent, count for " + eventName + " is now " + eventCounts[eventName] + " charUniqueID was " + charUniqueID);
        }

        int i = 0;
        while (i < sequences.Count)
        {
            sequences[i].reactToEvent(eventName, eventCounts[eventName], charUniqueID);
            if (sequences[i].complete)
            {
                sequences.RemoveAt(i);
            }    // Otherwise, move on to the next index of the array.
            else
            {
                ++i;
            }
        }

        // This is the same gating as tick. Trailing sequences see events only once the regular
        // list is empty, but the counts still include events they never saw.
        if (sequences.Count == 0)
        {
            int j = 0;
            while (j < completeSequences.Count)
            {
                completeSequences[j].reactToEvent(eventName, eventCounts[eventName], charUniqueID);
                if (completeSequences[j].complete)
                {
                    completeSequences.RemoveAt(j);
                }    // Otherwise, move on to the next index of the array.
                else
                {
                    ++j;
                }
            }
        }

        if (sequences.Count == 0 && completeSequences.Count == 0)
        {
            complete = true;
        }
    }

    public void addCompleteSequence(AnimationSequence seq)
    {
        completeSequences.Add(seq);
    }

    /// <summary>
    /// A null character maps to a default RxGukey, so every null-character request shares one
    /// sequence. Only the regular list is searched; completeSequences are never returned here.
    /// </summary>
    public AnimationSequence getOrCreateSequenceForCharacter(Character c)
    {
        RxGukey uniqueID = new RxGukey();
        if (c != null)
        {
            uniqueID = c.uniqueID;
        }
        for (int i = 0; i < sequences.Count; ++i)
        {
            if (sequences[i].characterUniqueID == uniqueID)
            {
                return sequences[i];
            }
        }

        AnimationSequence newSeq = new AnimationSequence();
        newSeq.characterUniqueID = uniqueID;
        sequences.Add(newSeq);
        return newSeq;
    }

}

/// <summary>
/// An ordered list of items for one character. Items are removed as they activate, and the sequence
/// is complete once none remain. Each item is tested on its own, so several can activate in the
/// same tick or event.
/// </summary>
public class AnimationSequence
{
    public bool complete = false;

    public RxGukey characterUniqueID;

    /// <summary>
    /// Only tick adds to this, and it is not saved to JSON, so a restored sequence starts its clock
    /// from zero.
    /// </summary>
    public float elapsedTime = 0;

    List<AnimationSequenceItem> items = new List<AnimationSequenceItem>();

    public AnimationSequence()
    {
        
    }

    #region JSON Serialization
    protected AnimationSequence(JsonObject obj)
    {
        // A missing key falls back to the default ID's string form. This matches ToJson, which
        // leaves the key out when the ID is default.
        characterUniqueID = new RxGukey(obj.GetStringWithDefault("characterUniqueID", default(RxGukey).ToString()));
        
        JsonArray jsonArr = obj.GetJsonArray("sequenceItemArray");
        for (int i = 0; i < jsonArr.Count; ++i)
        {
            addSequenceItem(AnimationSequenceItem.FactoryFromJson(jsonArr.GetJsonObject(i)));
        }
    }

    public JsonObject ToJson()
    {
        JsonObject ret = VisualScriptController.createJsonObject(this.GetType().Name);
        JsonArray itemArr = new JsonArray();
        foreach (AnimationSequenceItem item in items)
        {
            itemArr.AddJsonObject(item.ToJson());
        }
        ret.PutJsonArray("sequenceItemArray", itemArr);
        ret.PutIfNotDefault("characterUniqueID", characterUniqueID, ret.PutString);
        return ret;
    }

    public static AnimationSequence FactoryFromJson(JsonObject obj)
    {
        return new AnimationSequence(obj);
    }
    #endregion

    public void addSequenceItem(AnimationSequenceItem item)
    {
        items.Add(item);
    }

    public void tick(float amt)
    {
        elapsedTime += amt;

        int i = 0;
        // Each item is checked against the running total. For example, markers at 0.5 and 1.0 with
        // ticks of 0.6 fire the first item on tick one (0.6) and the second on tick two (1.2).
        while (items.Count > 0 && i < items.Count)
        {
            if (items[i].activateFromTime(this, elapsedTime))
            {
                items.RemoveAt(i);
                continue;    // No need to increment index as the item has been removed
            }

            // Otherwise, move onto the next index of the array.
            ++i;
        }

        // A sequence with no items becomes complete on its first tick or event.
        if (items.Count == 0)
        {
            complete = true;
        }
    }

    public void reactToEvent(string eventName, int eventCount, RxGukey charUniqueID)
    {
        int i = 0;
        while (items.Count > 0 && i < items.Count)
        {
            if (items[i].activateFromEvent(this, eventName, eventCount, charUniqueID))
            {
                items.RemoveAt(i);
                continue;    // No need to increment index as the item has been removed
            }

            // Otherwise, move onto the next index of the array.
            ++i;
        }

        if (items.Count == 0)
        {
            complete = true;
        }
    }

}
