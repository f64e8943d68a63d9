/*
 * Describes one mission ticket: the ticket key, the participating characters, battleships and
 * allies, the airship, a timestamp, the node and region, a node key and an int data value. The
 * body varies in size because of three key arrays, a string and a date. The date is sized, written
 * and read relative to the reference date passed in. ToBinary and FromBinary share a wire order
 * unrelated to the declaration order, while Equals, GetHashCode and ToString follow the
 * declaration order.
 */
namespace Messages.mission
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Engine.Network;

    public class RxMission_Ticket : RxNetMessageBase, IEquatable<RxMission_Ticket>
    {
        public const bool fixedSize = false;

        public RxGukey ticket;
        /// <summary>
        /// The three lists start empty so a new ticket can be sized and written at once. FromBinary
        /// replaces them with freshly read lists.
        /// </summary>
        public List<RxGukey> characterIDs = new List<RxGukey>();
        public List<RxGukey> battleshipIDs = new List<RxGukey>();
        public List<RxGukey> allyIDs = new List<RxGukey>();
        public RxGukey airshipID;
        /// <summary>
        /// Encoded through Write_RxDate against the caller's reference date rather than written as
        /// a raw DateTime.
        /// </summary>
        public DateTime dateTime;
        public RxGukey nodeID;
        public RxGukey regionID;
        public String nodeKey;
        public int data;

        public RxMission_Ticket() { }

        #region implement RxNetMessageBase

        public override bool IsFixedSize { get { return false; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The arrays, date and string are sized by their helpers. The constant 68 covers the
            // four single 16-byte keys (ticket, airshipID, nodeID, regionID) plus the 4-byte data
            // int: 4 * 16 + 4 = 68. A new fixed-size field must be added to this figure.
            return
                GetSize_RxGukey_array(this.characterIDs) +
                GetSize_RxGukey_array(this.battleshipIDs) +
                GetSize_RxGukey_array(this.allyIDs) +
                GetSize_RxDate(this.dateTime, __referenceDate) +
                GetSize_String(this.nodeKey) +
                68; // 16 * 4 + 4
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Wire order is allyIDs, nodeKey, nodeID, dateTime, ticket, characterIDs, airshipID,
            // battleshipIDs, data, regionID. Variable-length items sit between fixed ones, so
            // nothing after allyIDs has a fixed offset and the stream must be read strictly in
            // sequence.
            Write_RxGukey_array(__data, this.allyIDs);
            Write_String(__data, this.nodeKey);
            Write_RxGukey(__data, this.nodeID);
            Write_RxDate(__data, this.dateTime, __referenceDate);
            Write_RxGukey(__data, this.ticket);
            Write_RxGukey_array(__data, this.characterIDs);
            Write_RxGukey(__data, this.airshipID);
            Write_RxGukey_array(__data, this.battleshipIDs);
            Write_int32(__data, this.data);
            Write_RxGukey(__data, this.regionID);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Must follow ToBinary's order exactly. Reading the arrays in declaration order
            // instead would take the allyIDs bytes as characterIDs.
            this.allyIDs = Read_RxGukey_array(__data);
            this.nodeKey = Read_String(__data);
            this.nodeID = Read_RxGukey(__data);
            this.dateTime = Read_RxDate(__data, __referenceDate);
            this.ticket = Read_RxGukey(__data);
            this.characterIDs = Read_RxGukey_array(__data);
            this.airshipID = Read_RxGukey(__data);
            this.battleshipIDs = Read_RxGukey_array(__data);
            this.data = Read_int32(__data);
            this.regionID = Read_RxGukey(__data);
        }

        #endregion

        #region implement RxMessage

        public override string ToString()
        {
            return
                "{ " +
                    "ticket = " + NullableToString(this.ticket) + "; " +
                    "characterIDs = " + NullableToString(this.characterIDs) + "; " +
                    "battleshipIDs = " + NullableToString(this.battleshipIDs) + "; " +
                    "allyIDs = " + NullableToString(this.allyIDs) + "; " +
                    "airshipID = " + NullableToString(this.airshipID) + "; " +
                    "dateTime = " + NullableToString(this.dateTime) + "; " +
                    "nodeID = " + NullableToString(this.nodeID) + "; " +
                    "regionID = " + NullableToString(this.regionID) + "; " +
                    "nodeKey = " + NullableToString(this.nodeKey) + "; " +
                    "data = " + NullableToString(this.data) + "; " +
                "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxMission_Ticket)
                return this.Equals((RxMission_Ticket)obj);

            return false;
        }

        public bool Equals(RxMission_Ticket other)
        {
            // Single fields compare with object.Equals, dateTime compares as a DateTime value, and
            // the three key lists go through RxNetMessageBase.Equals.
            if (!object.Equals(this.ticket, other.ticket)) return false;
            if (!RxNetMessageBase.Equals(this.characterIDs, other.characterIDs)) return false;
            if (!RxNetMessageBase.Equals(this.battleshipIDs, other.battleshipIDs)) return false;
            if (!RxNetMessageBase.Equals(this.allyIDs, other.allyIDs)) return false;
            if (!object.Equals(this.airshipID, other.airshipID)) return false;
            if (!object.Equals(this.dateTime, other.dateTime)) return false;
            if (!object.Equals(this.nodeID, other.nodeID)) return false;
            if (!object.Equals(this.regionID, other.regionID)) return false;
            if (!object.Equals(this.nodeKey, other.nodeKey)) return false;
            if (!object.Equals(this.data, other.data)) return false;

            return true;
        }

        public override int GetHashCode()
        {
            // Folds all ten fields from 17 with the * 23 step, in declaration order rather than
            // wire order.
            int hash = 17;

            hash = hash * 23 + NullableGetHashCode(this.ticket);
            hash = hash * 23 + NullableGetHashCode(this.characterIDs);
            hash = hash * 23 + NullableGetHashCode(this.battleshipIDs);
            hash = hash * 23 + NullableGetHashCode(this.allyIDs);
            hash = hash * 23 + NullableGetHashCode(this.airshipID);
            hash = hash * 23 + NullableGetHashCode(this.dateTime);
            hash = hash * 23 + NullableGetHashCode(this.nodeID);
            hash = hash * 23 + NullableGetHashCode(this.regionID);
            hash = hash * 23 + NullableGetHashCode(this.nodeKey);
            hash = hash * 23 + NullableGetHashCode(this.data);

            return hash;
        }

        #endregion
    }
}
