/*
 * Holds one war map node as seventeen public fields. It computes the node's encoded size, writes
 * the fields to a BinaryWriter in a fixed wire order and reads them back in that same order. It
 * also gives the node value equality and a matching hash over every field. No messageId constant
 * or Id override is declared here. The two date fields are encoded against a caller-supplied
 * reference date, so a node can only be decoded with the reference that was used to encode it.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Engine.Network;

namespace Messages.guildwar
{
    /// <summary>
    /// One war map node: ownership, timing, per-tick yields, cost, health and the unclaimed banners
    /// per player.
    /// </summary>
    public class RxGuildWar_Node : RxNetMessageBase, IEquatable<RxGuildWar_Node>
    {
        /// <summary>
        /// The three strings are sized with GetSize_String and written with Write_String, so their
        /// byte cost depends on their content.
        /// </summary>
        public String territoryID;
        public String nodeID;
        public int versionNumber;
        public String missionXML;
        public int nodeLevel;
        /// <summary>
        /// Both timestamps are sized with GetSize_RxDate and the same __referenceDate used for
        /// writing, so the size of a node can change with the reference passed in.
        /// </summary>
        public DateTime takenTimestamp;
        public DateTime lastAttackBeginTime;
        /// <summary>
        /// Each Gukey is counted as two Int64 values (16 bytes) in GetBinarySize, and there are
        /// four of them.
        /// </summary>
        public RxGukey homeGuildID;
        public RxGukey controllingGuildID;
        public RxGukey controllingPlayerID;
        /// <summary>
        /// Starts as an empty list so a freshly built node can be sized and written. FromBinary
        /// swaps it for the decoded list.
        /// </summary>
        public List<RxGukey> controllingTeamIDs = new List<RxGukey>();
        public RxGukey controllingAirshipID;
        public int bannersPerTick;
        public int freeartifactPerTick;
        public int energyCost;
        /// <summary>
        /// Elements are sized and written through the object-array helpers, which also receive
        /// __referenceDate.
        /// </summary>
        public List<RxGuildWar_Node_UnclaimedBanners> unclaimedBanners = new List<RxGuildWar_Node_UnclaimedBanners>();
        /// <summary>
        /// Sized as a 4-byte float and written with Write_float.
        /// </summary>
        public float health;
        

        /// <summary>
        /// False because the strings, the dates and both arrays have no fixed length.
        /// </summary>
        public const Boolean fixedSize = false;

        public override Boolean IsFixedSize { get { return fixedSize; } }

        /// <summary>
        /// Fixed part: four Gukeys at 16 bytes (64), five ints (20) and a float (4), 88 bytes in
        /// all. Strings, dates and both arrays add variable sizes.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) { return GetSize_String(territoryID)
        	+ GetSize_String(nodeID)
        	+ GetSize_String(missionXML)
        	+ GetSize_RxDate(takenTimestamp, __referenceDate)
        	+ GetSize_RxDate(lastAttackBeginTime, __referenceDate)
        	+ GetSize_RxGukey_array(controllingTeamIDs)
        	+ GetSize_object_array<RxGuildWar_Node_UnclaimedBanners>(unclaimedBanners, __referenceDate)
        	+ 2 * sizeof(Int64)/*Gukey*/
        	+ 2 * sizeof(Int64)/*Gukey*/
        	+ 2 * sizeof(Int64)/*Gukey*/
        	+ 2 * sizeof(Int64)/*Gukey*/
        	+ sizeof(int)
        	+ sizeof(float)
        	+ sizeof(int)
        	+ sizeof(int)
        	+ sizeof(int)
        	+ sizeof(int); }

        

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The wire order here is unrelated to declaration order. Both ToBinary and FromBinary
            // depend on this exact sequence, so any change must be made in both together.
            Write_object_array<RxGuildWar_Node_UnclaimedBanners>(__data, unclaimedBanners, __referenceDate);
            // Read back second, right after the banner array, by FromBinary.
            Write_int32(__data, freeartifactPerTick);
            Write_String(__data, nodeID);
            Write_int32(__data, bannersPerTick);
            Write_RxGukey_array(__data, controllingTeamIDs);
            Write_int32(__data, nodeLevel);
            Write_float(__data, health);
            // Dates are encoded relative to __referenceDate, and the reader must pass the same
            // reference to get the same DateTime back.
            Write_RxDate(__data, lastAttackBeginTime, __referenceDate);
            // Gukeys are interleaved with ints and strings rather than grouped, so each field must
            // be moved in both methods at once.
            Write_RxGukey(__data, controllingPlayerID);
            Write_int32(__data, versionNumber);
            Write_int32(__data, energyCost);
            Write_RxGukey(__data, homeGuildID);
            Write_RxGukey(__data, controllingGuildID);
            Write_String(__data, missionXML);
            Write_RxGukey(__data, controllingAirshipID);
            Write_String(__data, territoryID);
            // Last field on the wire; a reader that stops early would miss it.
            Write_RxDate(__data, takenTimestamp, __referenceDate);

            
        }

        /// <summary>
        /// Reads exactly as many items as ToBinary writes. This leaves the reader positioned just
        /// past this node, which lets a node be embedded in a larger stream.
        /// </summary>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // The decoded lists replace the default instances, so earlier references to the lists
            // are left unchanged.
            unclaimedBanners = Read_object_array<RxGuildWar_Node_UnclaimedBanners>(__data, __referenceDate);
            // Each read matches the write in the same position. For example, the fourth item on
            // the wire is bannersPerTick, and it is also read fourth here.
            freeartifactPerTick = Read_int32(__data);
            nodeID = Read_String(__data);
            bannersPerTick = Read_int32(__data);
            controllingTeamIDs = Read_RxGukey_array(__data);
            nodeLevel = Read_int32(__data);
            health = Read_float(__data);
            lastAttackBeginTime = Read_RxDate(__data, __referenceDate);
            controllingPlayerID = Read_RxGukey(__data);
            versionNumber = Read_int32(__data);
            energyCost = Read_int32(__data);
            homeGuildID = Read_RxGukey(__data);
            controllingGuildID = Read_RxGukey(__data);
            missionXML = Read_String(__data);
            controllingAirshipID = Read_RxGukey(__data);
            territoryID = Read_String(__data);
            // Reads the same field that ToBinary writes last, so the stream position after this
            // line matches the end of the encoded node.
            takenTimestamp = Read_RxDate(__data, __referenceDate);

            
        }

        /// <summary>
        /// Lists fields in declaration order except that health comes before unclaimedBanners. The
        /// closing "; }" follows the last entry instead of a per-field separator.
        /// </summary>
        public override String ToString() {
            return "{ "
            	+ "territoryID" + " = " + NullableToString(territoryID) + "; "
        		+ "nodeID" + " = " + NullableToString(nodeID) + "; "
        		+ "versionNumber" + " = " + NullableToString(versionNumber) + "; "
        		+ "missionXML" + " = " + NullableToString(missionXML) + "; "
        		+ "nodeLevel" + " = " + NullableToString(nodeLevel) + "; "
        		+ "takenTimestamp" + " = " + NullableToString(takenTimestamp) + "; "
        		+ "lastAttackBeginTime" + " = " + NullableToString(lastAttackBeginTime) + "; "
        		+ "homeGuildID" + " = " + NullableToString(homeGuildID) + "; "
        		+ "controllingGuildID" + " = " + NullableToString(controllingGuildID) + "; "
        		+ "controllingPlayerID" + " = " + NullableToString(controllingPlayerID) + "; "
        		+ "controllingTeamIDs" + " = " + NullableToString(controllingTeamIDs) + "; "
        		+ "controllingAirshipID" + " = " + NullableToString(controllingAirshipID) + "; "
        		+ "bannersPerTick" + " = " + NullableToString(bannersPerTick) + "; "
        		+ "freeartifactPerTick" + " = " + NullableToString(freeartifactPerTick) + "; "
        		+ "energyCost" + " = " + NullableToString(energyCost) + "; "
        		+ "health" + " = " + NullableToString(health) + "; "
				+ "unclaimedBanners" + " = " + NullableToString(unclaimedBanners)
            	+ "; }"
            ;
        }

        /// <summary>
        /// Returns false for null and for any object that fails the type test; subclass instances
        /// pass and use the typed overload.
        /// </summary>
        public override Boolean Equals(System.Object obj)
        {
            if (obj is RxGuildWar_Node)
            {
                return Equals((RxGuildWar_Node)obj);
            }
            return false;
        }

        /// <summary>
        /// Compares fields in declaration order and stops at the first mismatch. Strings compare by
        /// content, and value fields compare through their boxed Equals.
        /// </summary>
        public Boolean Equals(RxGuildWar_Node other)
        {
            if (!object.Equals(this.territoryID, other.territoryID)) return false;
            if (!object.Equals(this.nodeID, other.nodeID)) return false;
            if (!object.Equals(this.versionNumber, other.versionNumber)) return false;
            if (!object.Equals(this.missionXML, other.missionXML)) return false;
            if (!object.Equals(this.nodeLevel, other.nodeLevel)) return false;
            // DateTime equality compares ticks, so two dates with the same ticks but different
            // Kind count as equal.
            if (!object.Equals(this.takenTimestamp, other.takenTimestamp)) return false;
            if (!object.Equals(this.lastAttackBeginTime, other.lastAttackBeginTime)) return false;
            if (!object.Equals(this.homeGuildID, other.homeGuildID)) return false;
            if (!object.Equals(this.controllingGuildID, other.controllingGuildID)) return false;
            if (!object.Equals(this.controllingPlayerID, other.controllingPlayerID)) return false;
            // Both lists compare item by item.
            if (!RxNetMessageBase.Equals(this.controllingTeamIDs, other.controllingTeamIDs)) return false;
            if (!object.Equals(this.controllingAirshipID, other.controllingAirshipID)) return false;
            if (!object.Equals(this.bannersPerTick, other.bannersPerTick)) return false;
            if (!object.Equals(this.freeartifactPerTick, other.freeartifactPerTick)) return false;
            if (!object.Equals(this.energyCost, other.energyCost)) return false;
            // object.Equals on boxed floats treats NaN as equal to NaN, unlike the == operator.
            if (!object.Equals(this.health, other.health)) return false;
            if (!RxNetMessageBase.Equals(this.unclaimedBanners, other.unclaimedBanners)) return false;
            return true;
        }

        /// <summary>
        /// Hashes the same seventeen fields that Equals compares, so that two equal nodes get the
        /// same hash.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // Seventeen fields folded with factor 23 wrap freely under unchecked; the result
                // is only for hashing.
                int result = 17;
                // Traced for the first step: with territoryID hashing to h, result becomes 17 * 23
                // + h = 391 + h, and each later field multiplies the running value by 23 before
                // adding its own hash.
                result = result * 23 + NullableGetHashCode(territoryID);
                result = result * 23 + NullableGetHashCode(nodeID);
                result = result * 23 + NullableGetHashCode(versionNumber);
                result = result * 23 + NullableGetHashCode(missionXML);
                result = result * 23 + NullableGetHashCode(nodeLevel);
                result = result * 23 + NullableGetHashCode(takenTimestamp);
                result = result * 23 + NullableGetHashCode(lastAttackBeginTime);
                result = result * 23 + NullableGetHashCode(homeGuildID);
                result = result * 23 + NullableGetHashCode(controllingGuildID);
                result = result * 23 + NullableGetHashCode(controllingPlayerID);
                result = result * 23 + NullableGetHashCode(controllingTeamIDs);
                result = result * 23 + NullableGetHashCode(controllingAirshipID);
                result = result * 23 + NullableGetHashCode(bannersPerTick);
                result = result * 23 + NullableGetHashCode(freeartifactPerTick);
                result = result * 23 + NullableGetHashCode(energyCost);
                // The float is hashed through the same helper as the other fields, in the same
                // position it has in Equals.
                result = result * 23 + NullableGetHashCode(health);
                result = result * 23 + NullableGetHashCode(unclaimedBanners);
                return result;
            }
        }

        
    }
}
