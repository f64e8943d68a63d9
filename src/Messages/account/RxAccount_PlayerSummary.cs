/*
 * Holds one player's profile summary and converts it to and from binary. ToBinary and FromBinary
 * walk the same field sequence: from representativeHeroID, through the nested lastArenaTeam array,
 * to lastSessionStartDate. GetBinarySize adds one term per written field to give the byte count.
 * The nested array and the date both take __referenceDate, so the same reference has to be passed
 * on every call. Equals and GetHashCode cover all ten fields, so two summaries match only when
 * every value matches, including each arena hero.
 */
using System;
using System.Collections.Generic;
using System.IO;


using Messages;
using Messages.account;

namespace Messages.account {
    /// <summary>
    /// Profile summary of one player, sent inside RxAccount_GetPlayerSummaryResponse.
    /// </summary>
    public class RxAccount_PlayerSummary : Engine.Network.RxNetMessageBase, System.IEquatable<RxAccount_PlayerSummary> {
        /// <summary>
        /// Declaration order differs from wire order here, and only the order in ToBinary and
        /// FromBinary affects the bytes.
        /// </summary>
        public string playerID;
        public string accountName;
        public string accountEmblemID;
        public string lastGuildID;
        /// <summary>
        /// accountXP, trophyCount and vipXP are each written with Write_int32, which matches the
        /// three 4-byte terms in GetBinarySize.
        /// </summary>
        public int accountXP;
        public int trophyCount;
        public int vipXP;
        /// <summary>
        /// As a value type this field holds DateTime's default when it is never set, and ToBinary
        /// writes it in every case.
        /// </summary>
        public DateTime lastSessionStartDate;
        public string representativeHeroID;
        public const bool fixedSize = false;
        /// <summary>
        /// Starts as an empty list so a new summary has something to serialize, and FromBinary
        /// replaces it with the list read from the stream.
        /// </summary>
        public List<RxAccount_ArenaHeroSummary> lastArenaTeam = new List<RxAccount_ArenaHeroSummary>();

        public override bool IsFixedSize { get { return fixedSize; } }

        /// <summary>
        /// Terms appear in a different order from the wire layout; representativeHeroID is counted
        /// last here although it is written first. Keep one term per written field.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) {
            var size = 0;
            // The three int fields add 12 bytes in total. The strings, the arena array and the
            // date add whatever their helpers report for the current values.
            size += 4; // accountXP
            size += 4; // trophyCount
            size += Engine.Network.RxNetMessageBase.GetSize_String( playerID );
            size += Engine.Network.RxNetMessageBase.GetSize_String( accountName );
            size += Engine.Network.RxNetMessageBase.GetSize_String( lastGuildID );
            // __referenceDate is passed on to the array helper, matching the Write_object_array
            // call in ToBinary.
            size += Engine.Network.RxNetMessageBase.GetSize_object_array<RxAccount_ArenaHeroSummary>( lastArenaTeam, __referenceDate );
            size += Engine.Network.RxNetMessageBase.GetSize_String( accountEmblemID );
            size += 4; // vipXP
            // The date size is computed against __referenceDate, so the same date can measure
            // differently under another reference.
            size += Engine.Network.RxNetMessageBase.GetSize_RxDate( lastSessionStartDate, __referenceDate ); // lastSessionStartDate
            size += Engine.Network.RxNetMessageBase.GetSize_String( representativeHeroID );
            return size;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
            // Wire order starts with representativeHeroID and ends with lastSessionStartDate;
            // FromBinary reads the identical sequence, and inserting a field means changing both
            // methods and GetBinarySize together.
            Engine.Network.RxNetMessageBase.Write_String(__data, representativeHeroID);
            Engine.Network.RxNetMessageBase.Write_int32(__data, accountXP);
            Engine.Network.RxNetMessageBase.Write_int32(__data, trophyCount);
            Engine.Network.RxNetMessageBase.Write_String(__data, playerID);
            Engine.Network.RxNetMessageBase.Write_String(__data, accountName);
            Engine.Network.RxNetMessageBase.Write_String(__data, lastGuildID);
            // The arena array sits in the middle of the record, so its encoded length decides
            // where accountEmblemID and the later fields begin in the stream.
            Engine.Network.RxNetMessageBase.Write_object_array(__data, lastArenaTeam, __referenceDate);
            Engine.Network.RxNetMessageBase.Write_String(__data, accountEmblemID);
            Engine.Network.RxNetMessageBase.Write_int32(__data, vipXP);
            // The date is encoded relative to __referenceDate; the reader must pass the same
            // reference to recover the same value.
            Engine.Network.RxNetMessageBase.Write_RxDate(__data, lastSessionStartDate, __referenceDate); // lastSessionStartDate
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
            // Fields are assigned in stream order. If a read throws partway through, the earlier
            // fields are already updated and the later ones keep their previous values.
            representativeHeroID = Engine.Network.RxNetMessageBase.Read_String(__data);
            accountXP = Engine.Network.RxNetMessageBase.Read_int32(__data);
            trophyCount = Engine.Network.RxNetMessageBase.Read_int32(__data);
            playerID = Engine.Network.RxNetMessageBase.Read_String(__data);
            accountName = Engine.Network.RxNetMessageBase.Read_String(__data);
            lastGuildID = Engine.Network.RxNetMessageBase.Read_String(__data);
            // lastArenaTeam is reassigned, not merged, so any items it held before the read are
            // dropped from this object.
            lastArenaTeam = Engine.Network.RxNetMessageBase.Read_object_array<RxAccount_ArenaHeroSummary>(__data, __referenceDate);
            accountEmblemID = Engine.Network.RxNetMessageBase.Read_String(__data);
            vipXP = Engine.Network.RxNetMessageBase.Read_int32(__data);
            // Decoding with a different reference date than the sender's gives a shifted date.
            lastSessionStartDate = Engine.Network.RxNetMessageBase.Read_RxDate(__data, __referenceDate); // lastSessionStartDate
        }

        /// <summary>
        /// Fields print in declaration order, not wire order, with lastArenaTeam last.
        /// </summary>
        public override string ToString() {
            return  "{ playerID = " + Engine.Network.RxNetMessageBase.NullableToString( playerID ) + ";" +
                    " accountName = " + Engine.Network.RxNetMessageBase.NullableToString( accountName ) + ";" +
                    " accountEmblemID = " + Engine.Network.RxNetMessageBase.NullableToString( accountEmblemID ) + ";" +
                    " lastGuildID = " + Engine.Network.RxNetMessageBase.NullableToString( lastGuildID ) + ";" +
                    " accountXP = " + Engine.Network.RxNetMessageBase.NullableToString( accountXP ) + ";" +
                    " trophyCount = " + Engine.Network.RxNetMessageBase.NullableToString( trophyCount ) + ";" +
                    " vipXP = " + Engine.Network.RxNetMessageBase.NullableToString( vipXP ) + ";" +
                    " lastSessionStartDate = " + Engine.Network.RxNetMessageBase.NullableToString( lastSessionStartDate ) + ";" +
                    " representativeHeroID = " + Engine.Network.RxNetMessageBase.NullableToString( representativeHeroID ) + ";" +
                    " lastArenaTeam = " + Engine.Network.RxNetMessageBase.NullableToString( lastArenaTeam ) + ";" +
                    " }";
        }

        public override bool Equals(System.Object obj) {
            if (obj is RxAccount_PlayerSummary) {
                return Equals((RxAccount_PlayerSummary) obj);
            }
            return false;
        }

        /// <summary>
        /// Fields are checked in declaration order, and the first mismatch returns false. For
        /// lastSessionStartDate, object.Equals uses DateTime equality, which compares ticks, so two
        /// dates with the same ticks but a different Kind count as equal.
        /// </summary>
        public bool Equals(RxAccount_PlayerSummary other) {
            if (!object.Equals( playerID, other.playerID )) return false;
            if (!object.Equals( accountName, other.accountName )) return false;
            if (!object.Equals( accountEmblemID, other.accountEmblemID )) return false;
            if (!object.Equals( lastGuildID, other.lastGuildID )) return false;
            if (!object.Equals( accountXP, other.accountXP )) return false;
            if (!object.Equals( trophyCount, other.trophyCount )) return false;
            if (!object.Equals( vipXP, other.vipXP )) return false;
            if (!object.Equals( lastSessionStartDate, other.lastSessionStartDate )) return false;
            if (!object.Equals( representativeHeroID, other.representativeHeroID )) return false;
            // lastArenaTeam is compared item by item.
            if (!Engine.Network.RxNetMessageBase.Equals( lastArenaTeam, other.lastArenaTeam )) return false;
            return true;
        }

        public override int GetHashCode() {
            unchecked {
                // Hashes the same ten fields that Equals compares. The first step gives 17 * 23 +
                // hash(playerID) = 391 + hash(playerID), and unchecked lets later multiplications
                // wrap on overflow instead of throwing.
                int h = 17;
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( playerID );
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( accountName );
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( accountEmblemID );
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( lastGuildID );
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( accountXP );
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( trophyCount );
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( vipXP );
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( lastSessionStartDate );
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( representativeHeroID );
                h = h * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode( lastArenaTeam );
                return h;
            }
        }
    }
}
