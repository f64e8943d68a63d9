/*
 * Defines the quest messages sent over the network. Each class holds a few public fields and
 * implements the RxNetMessageBase contract: size, write, read, print, compare and hash those
 * fields. For each class, ToBinary and FromBinary must visit the fields in the same order, and
 * GetBinarySize must add up the same parts, or the reader falls out of step with the writer.
 * Responses derive from RxServerResponse and handle the base part before their own fields in every
 * operation. Nested messages, such as the status message and quest instances, are serialized
 * inline by calling their own methods.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;
using Messages.message;
using Messages.mission;
using Messages.raid;

namespace Messages.quest
{
    /// <summary>
    /// Pairs an original loot table key with a replacement key. Both are plain strings, written in
    /// declaration order. No Id override is declared here.
    /// </summary>
    public class RxQuest_LootTableSubstitution : RxNetMessageBase, IEquatable<RxQuest_LootTableSubstitution>
    {
        public string originalLootTableKey = null;
        public string replacementLootTableKey = null;

        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }
        /// <summary>
        /// The size is the sum of the two strings' sizes, so it grows with the key lengths. That is
        /// why IsFixedSize reports false for this class.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return GetSize_String(originalLootTableKey) + GetSize_String(replacementLootTableKey);
        }
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_String( __data, originalLootTableKey);
            Write_String( __data, replacementLootTableKey);
        }
        /// <summary>
        /// Reads the keys back in the order ToBinary wrote them, original then replacement.
        /// Swapping either side alone would exchange the two keys on arrival.
        /// </summary>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            originalLootTableKey = Read_String(__data);
            replacementLootTableKey = Read_String(__data);
        }
        public override string ToString()
        {
            return "{ originalLootTableKey = " + NullableToString( originalLootTableKey) + "; replacementLootTableKey = " + NullableToString( replacementLootTableKey) + "; }";
        }
        public override bool Equals(object obj)
        {
            if (obj is RxQuest_LootTableSubstitution)
                return Equals((RxQuest_LootTableSubstitution)obj);
            return false;
        }
        /// <summary>
        /// Compares both keys with Object.Equals. Two null keys count as equal, and a null key
        /// against a non-null one does not.
        /// </summary>
        public bool Equals(RxQuest_LootTableSubstitution other)
        {
            if ( !Object.Equals(originalLootTableKey, other.originalLootTableKey))
                return false;
            if ( !Object.Equals(replacementLootTableKey, other.replacementLootTableKey))
                return false;
            return true;
        }
        /// <summary>
        /// Folds the keys in a fixed order: 17 * 23 = 391, plus the original key's hash, then times
        /// 23, plus the replacement key's hash. Swapping the two keys therefore usually changes the
        /// hash. unchecked lets the multiplications wrap on overflow instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + NullableGetHashCode( originalLootTableKey);
                hash = hash * 23 + NullableGetHashCode( replacementLootTableKey);
                return hash;
            }
        }
    }
    /// <summary>
    /// Describes one quest as seen by the client: its key, a status string and two flags. The
    /// status message carries a list of these as activeInstances.
    /// </summary>
    public class RxQuest_QuestInstance : RxNetMessageBase, IEquatable<RxQuest_QuestInstance>
    {
        public string questKey = null;
        public string questStatus = null;
        public bool newlyActive = false;
        public bool hasSeenStory = false;

        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The two string sizes plus 2 for the two booleans. Each boolean counts 1, the same as
            // the single boolean behind QuestInstancesRequest's binarySize of 1.
            return GetSize_String(questKey) + GetSize_String(questStatus) + 2;
        }
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The wire order is not the declaration order: questStatus comes before questKey, and
            // hasSeenStory comes before newlyActive. FromBinary mirrors this exactly, so any
            // change must be made on both sides together.
            Write_String( __data, questStatus);
            Write_String( __data, questKey);
            Write_boolean( __data, hasSeenStory);
            Write_boolean( __data, newlyActive);
        }
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Mirrors ToBinary field for field. Reading questKey first would put the status text
            // into questKey and the key into questStatus.
            questStatus = Read_String(__data);
            questKey = Read_String(__data);
            hasSeenStory = Read_boolean(__data);
            newlyActive = Read_boolean(__data);
        }
        public override string ToString()
        {
            return "{ questKey = " + NullableToString( questKey) + "; questStatus = " + NullableToString( questStatus) + "; newlyActive = " + NullableToString( newlyActive) + "; hasSeenStory = " + NullableToString( hasSeenStory) + "; }";
        }
        public override bool Equals(object obj)
        {
            if (obj is RxQuest_QuestInstance)
                return Equals((RxQuest_QuestInstance)obj);
            return false;
        }
        /// <summary>
        /// Compares every field with Object.Equals. For the two bools this compares the boxed
        /// values, so equal flags match.
        /// </summary>
        public bool Equals(RxQuest_QuestInstance other)
        {
            if ( !Object.Equals(questKey, other.questKey))
                return false;
            if ( !Object.Equals(questStatus, other.questStatus))
                return false;
            if ( !Object.Equals(newlyActive, other.newlyActive))
                return false;
            if ( !Object.Equals(hasSeenStory, other.hasSeenStory))
                return false;
            return true;
        }
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + NullableGetHashCode( questKey);
                hash = hash * 23 + NullableGetHashCode( questStatus);
                hash = hash * 23 + NullableGetHashCode( newlyActive);
                hash = hash * 23 + NullableGetHashCode( hasSeenStory);
                return hash;
            }
        }
    }
    /// <summary>
    /// Asks for the player's quest instances. The request is a single boolean with a constant size
    /// of 1. includeClientSideQuests starts as true, so a newly built request keeps it set unless a
    /// caller clears it.
    /// </summary>
    public class RxQuest_QuestInstancesRequest : RxNetMessageBase, IEquatable<RxQuest_QuestInstancesRequest>
    {
        public bool includeClientSideQuests = true;

        public const ushort messageId = 8547;
        public const bool fixedSize = true;
        public const int binarySize = 1;
        public override bool IsFixedSize { get { return fixedSize; } }
        /// <summary>
        /// Returns the constant without looking at the field, which is valid because a boolean
        /// always takes the same space.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return binarySize;
        }
        public override ushort Id { get { return messageId; } }
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_boolean( __data, includeClientSideQuests);
        }
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Overwrites the default true with whatever value was sent.
            includeClientSideQuests = Read_boolean(__data);
        }
        public override string ToString()
        {
            return "{ includeClientSideQuests = " + NullableToString( includeClientSideQuests) + "; }";
        }
        public override bool Equals(object obj)
        {
            if (obj is RxQuest_QuestInstancesRequest)
                return Equals((RxQuest_QuestInstancesRequest)obj);
            return false;
        }
        public bool Equals(RxQuest_QuestInstancesRequest other)
        {
            if ( !Object.Equals(includeClientSideQuests, other.includeClientSideQuests))
                return false;
            return true;
        }
        /// <summary>
        /// With one field the hash is 391 plus the boolean's hash, since 17 * 23 = 391.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + NullableGetHashCode( includeClientSideQuests);
                return hash;
            }
        }
    }
    /// <summary>
    /// Answers the instances request with the RxServerResponse part, followed by a full status
    /// message.
    /// </summary>
    public class RxQuest_QuestInstancesResponse : RxServerResponse, IEquatable<RxQuest_QuestInstancesResponse>
    {
        /// <summary>
        /// Created up front because GetBinarySize, ToBinary and FromBinary all call methods on it
        /// directly. FromBinary fills this same object in place. If the field were set to null,
        /// those calls would throw a NullReferenceException.
        /// </summary>
        public RxQuest_QuestInstanceStatusMessage status = new RxQuest_QuestInstanceStatusMessage();

        public const ushort messageId = 58974;
        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The base part's size plus the nested status size, matching the two writes in
            // ToBinary.
            return base.GetBinarySize(__referenceDate) + status.GetBinarySize( __referenceDate);
        }
        public override ushort Id { get { return messageId; } }
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Writes the base part first, then status. FromBinary reads them in the same order.
            base.ToBinary(__data, __referenceDate);
            status.ToBinary( __data, __referenceDate);
        }
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            status.FromBinary( __data, __referenceDate);
        }
        public override string ToString()
        {
            // Places the base text between "{ " and "status". No separator is added here, so the
            // base text's own ending decides the spacing.
            return "{ " + base.ToString() + "status = " + NullableToString( status) + "; }";
        }
        public override bool Equals(object obj)
        {
            if (obj is RxQuest_QuestInstancesResponse)
                return Equals((RxQuest_QuestInstancesResponse)obj);
            return false;
        }
        /// <summary>
        /// Checks the base part first, so responses whose base parts differ are unequal whatever
        /// their status.
        /// </summary>
        public bool Equals(RxQuest_QuestInstancesResponse other)
        {
            if (!base.Equals(other))
                return false;
            if ( !Object.Equals(status, other.status))
                return false;
            return true;
        }
        public override int GetHashCode()
        {
            unchecked
            {
                // Seeds from the base hash instead of 17, so base fields affect the result as they
                // do in Equals.
                int hash = base.GetHashCode();
                hash = hash * 23 + NullableGetHashCode( status);
                return hash;
            }
        }
    }
    /// <summary>
    /// Snapshot of quest progress: tutorial state, daily counts, completed and rewarded quest key
    /// lists, and the active quest instances with their flags.
    /// </summary>
    public class RxQuest_QuestInstanceStatusMessage : RxNetMessageBase, IEquatable<RxQuest_QuestInstanceStatusMessage>
    {
        public RxQuest_IntroTutorialStatus introTutorialStatus = new RxQuest_IntroTutorialStatus();
        public RxQuest_DailyQuestCounts dailyQuestCounts = new RxQuest_DailyQuestCounts();
        /// <summary>
        /// Besides their initial values, the three lists get new instances from Read_* in
        /// FromBinary. Code still holding an old list will not see the newly read contents.
        /// </summary>
        public List<string> completedInstances = new List<string>();
        public List<string> rewardedInstances = new List<string>();
        public List<RxQuest_QuestInstance> activeInstances = new List<RxQuest_QuestInstance>();

        public const ushort messageId = 62054;
        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }
        /// <summary>
        /// The terms are not in write order, which does not matter for a sum. dailyQuestCounts has
        /// no size call in this sum, so its written length must stay in line with the constant term
        /// if either one changes.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return introTutorialStatus.GetBinarySize( __referenceDate) +
                GetSize_String_array(completedInstances) +
                GetSize_String_array(rewardedInstances) +
                GetSize_object_array(activeInstances, __referenceDate) +
                9;
        }
        public override ushort Id { get { return messageId; } }
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The write order is tutorial status, completed keys, daily counts, active instances,
            // then rewarded keys. This is neither declaration order nor sizing order, and
            // FromBinary must follow it exactly.
            introTutorialStatus.ToBinary( __data, __referenceDate);
            Write_String_array(__data, completedInstances);
            dailyQuestCounts.ToBinary( __data, __referenceDate);
            Write_object_array(__data, activeInstances, __referenceDate);
            Write_String_array(__data, rewardedInstances);
        }
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // The two nested messages are filled in place. The three lists are replaced by newly
            // read ones.
            introTutorialStatus.FromBinary( __data, __referenceDate);
            completedInstances = Read_String_array(__data);
            dailyQuestCounts.FromBinary( __data, __referenceDate);
            activeInstances = Read_object_array<RxQuest_QuestInstance>(__data, __referenceDate);
            rewardedInstances = Read_String_array(__data);
        }
        public override string ToString()
        {
            return "{ introTutorialStatus = " + NullableToString( introTutorialStatus) + "; dailyQuestCounts = " + NullableToString( dailyQuestCounts) + "; completedInstances = " + NullableToString( completedInstances) + "; rewardedInstances = " + NullableToString( rewardedInstances) + "; activeInstances = " + NullableToString( activeInstances) + "; }";
        }
        public override bool Equals(object obj)
        {
            if (obj is RxQuest_QuestInstanceStatusMessage)
                return Equals((RxQuest_QuestInstanceStatusMessage)obj);
            return false;
        }
        /// <summary>
        /// Lists are compared item by item.
        /// </summary>
        public bool Equals(RxQuest_QuestInstanceStatusMessage other)
        {
            // Object.Equals handles nulls and then defers to the nested messages' own Equals
            // overrides.
            if ( !Object.Equals(introTutorialStatus, other.introTutorialStatus))
                return false;
            if ( !Object.Equals(dailyQuestCounts, other.dailyQuestCounts))
                return false;
            if ( !RxNetMessageBase.Equals(completedInstances, other.completedInstances))
                return false;
            if ( !RxNetMessageBase.Equals(rewardedInstances, other.rewardedInstances))
                return false;
            if ( !RxNetMessageBase.Equals(activeInstances, other.activeInstances))
                return false;
            return true;
        }
        public override int GetHashCode()
        {
            unchecked
            {
                // Folds the five fields in declaration order rather than wire order. What matters
                // is that it uses the same fields Equals compares.
                int hash = 17;
                hash = hash * 23 + NullableGetHashCode( introTutorialStatus);
                hash = hash * 23 + NullableGetHashCode( dailyQuestCounts);
                // List hashes come from their items, which matches how Equals compares them.
                hash = hash * 23 + NullableGetHashCode( completedInstances);
                hash = hash * 23 + NullableGetHashCode( rewardedInstances);
                hash = hash * 23 + NullableGetHashCode( activeInstances);
                return hash;
            }
        }
    }
    /// <summary>
    /// Carries only a list of quest keys. An empty list is still written, through
    /// Write_String_array.
    /// </summary>
    public class RxQuest_QuestResetMessage : RxNetMessageBase, IEquatable<RxQuest_QuestResetMessage>
    {
        public List<string> questKeys = new List<string>();

        public const ushort messageId = 20995;
        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }
        /// <summary>
        /// The size depends entirely on the keys array, hence not fixed.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return GetSize_String_array(questKeys);
        }
        public override ushort Id { get { return messageId; } }
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_String_array(__data, questKeys);
        }
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Replaces questKeys with a newly read list instead of filling the existing one.
            questKeys = Read_String_array(__data);
        }
        public override string ToString()
        {
            return "{ questKeys = " + NullableToString( questKeys) + "; }";
        }
        public override bool Equals(object obj)
        {
            if (obj is RxQuest_QuestResetMessage)
                return Equals((RxQuest_QuestResetMessage)obj);
            return false;
        }
        public bool Equals(RxQuest_QuestResetMessage other)
        {
            // Uses the same list comparison as the status message's lists rather than
            // Object.Equals, which would compare list references.
            if ( !RxNetMessageBase.Equals(questKeys, other.questKeys))
                return false;
            return true;
        }
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                // 391 plus the list's hash, built through NullableGetHashCode like the other list
                // fields.
                hash = hash * 23 + NullableGetHashCode( questKeys);
                return hash;
            }
        }
    }
    /// <summary>
    /// Names one quest whose story the player has now seen. The message body is the key string
    /// alone.
    /// </summary>
    public class RxQuest_SetHasSeenStoryRequest : RxNetMessageBase, IEquatable<RxQuest_SetHasSeenStoryRequest>
    {
        public string questKey = null;

        public const ushort messageId = 49020;
        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return GetSize_String(questKey);
        }
        public override ushort Id { get { return messageId; } }
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_String( __data, questKey);
        }
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // The key is the whole body, so whatever Read_String returns becomes questKey.
            questKey = Read_String(__data);
        }
        public override string ToString()
        {
            return "{ questKey = " + NullableToString( questKey) + "; }";
        }
        public override bool Equals(object obj)
        {
            if (obj is RxQuest_SetHasSeenStoryRequest)
                return Equals((RxQuest_SetHasSeenStoryRequest)obj);
            return false;
        }
        public bool Equals(RxQuest_SetHasSeenStoryRequest other)
        {
            if ( !Object.Equals(questKey, other.questKey))
                return false;
            return true;
        }
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + NullableGetHashCode( questKey);
                return hash;
            }
        }
    }
    /// <summary>
    /// Confirms the seen-story request, with the RxServerResponse part followed by the quest key.
    /// </summary>
    public class RxQuest_SetHasSeenStoryResponse : RxServerResponse, IEquatable<RxQuest_SetHasSeenStoryResponse>
    {
        public string questKey = null;

        public const ushort messageId = 63591;
        public const bool fixedSize = false;
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Base size plus the key's string size, in the same order ToBinary writes them.
            return base.GetBinarySize(__referenceDate) + GetSize_String(questKey);
        }
        public override ushort Id { get { return messageId; } }
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
            Write_String( __data, questKey);
        }
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            // Reads the key only after the base part, mirroring ToBinary.
            questKey = Read_String(__data);
        }
        public override string ToString()
        {
            return "{ " + base.ToString() + "questKey = " + NullableToString( questKey) + "; }";
        }
        public override bool Equals(object obj)
        {
            if (obj is RxQuest_SetHasSeenStoryResponse)
                return Equals((RxQuest_SetHasSeenStoryResponse)obj);
            return false;
        }
        public bool Equals(RxQuest_SetHasSeenStoryResponse other)
        {
            // A differing base part makes the responses unequal before questKey is compared.
            if (!base.Equals(other))
                return false;
            if ( !Object.Equals(questKey, other.questKey))
                return false;
            return true;
        }
        public override int GetHashCode()
        {
            unchecked
            {
                // Starts from the base hash so the base fields are included, then folds in
                // questKey with the same * 23 step.
                int hash = base.GetHashCode();
                hash = hash * 23 + NullableGetHashCode( questKey);
                return hash;
            }
        }
    }
}
