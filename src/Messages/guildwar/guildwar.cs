using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;
using Messages.mission;

namespace Messages.guildwar
{
    #region Server Message Type Definitions

    /// <summary>
    /// Requests to end an active mission, claiming success and providing the result that will be used as the final.  The server will generate the reward information and enumerate any rewards given, to be passed back in a Guild War mission results message.
    /// </summary>
    // Inherits from Messages.mission.RxMission_MissionResultsRequest
    public class RxGuildWar_BattleResultsRequest : RxMission_MissionResultsRequest, IEquatable<RxGuildWar_BattleResultsRequest>
    {
        /// <summary>
        /// ID of this message
        /// <para>This value can be used to determine the message type in situations where the type isn't known when parsing serialised messages.</para>
        /// </summary>
        public new const ushort messageId = 0xEE46;
        
        /// <summary>
        /// Binary size of this message.
        /// <para>This value is meaningful only for fixed-size types.</para>
        /// </summary>
        public new const int binarySize = 33; // 0B + 33B
        
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() will return a constant value for all instances of this type.</para>
        /// </summary>
        public new const bool fixedSize = true;

        /// <summary>
        /// Initialises a new instance with default parameters.
        /// </summary>
        public RxGuildWar_BattleResultsRequest()
        {
        }
        
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() on any instance of this type or its derived types will return a constant value.</para>
        /// </summary>
        public override bool IsFixedSize
        {
            get
            {
                // true holds only while the inherited mission-results payload is itself of
                // constant size, since every byte written comes from the base.
                return fixedSize;
            }
        }

        /// <summary>
        /// Get the byte length required to store instances of this type.
        /// </summary>
        /// <param name="__referenceDate">Reference date for the binary size calculation. Use DateTime.UtcNow when unsure.</param>
        /// <returns>Required size in bytes.</returns>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The constant is returned without consulting the base. This type adds no fields, so
            // 33 must equal exactly what RxMission_MissionResultsRequest.ToBinary writes. If the
            // base gains or loses fields, this constant and fixedSize have to be updated by hand.
            return binarySize;
        }

        /// <summary>
        /// ID of this message.
        /// <para>This value can be used to determine the type of a serialised message when the type wasn't known.</para>
        /// </summary>
        public override ushort Id
        {
            get
            {
                // messageId hides the base constant with `new`. Dispatch through Id yields this
                // value, while a direct read of RxMission_MissionResultsRequest.messageId yields
                // the base's.
                return messageId;
            }
        }
        
        /// <summary>
        /// Write members to a binary data stream.
        /// </summary>
        /// <param name="__data">Target binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Only the inherited mission-results fields are written. On the wire this message
            // differs from its base only in its ID.
            base.ToBinary(__data, __referenceDate);
        }

        /// <summary>
        /// Populate the class members from a binary data stream.
        /// </summary>
        /// <param name="__data">Source binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // This reads back exactly the base fields that ToBinary wrote, nothing more.
            base.FromBinary(__data, __referenceDate);
        }

        /// <summary>
        /// Convert this instance to a human-readable string.
        /// </summary>
        /// <returns>Human-readable string conversion.</returns>
        public override string ToString()
        {
            return "{ " + base.ToString() + "}";
        }

        /// <summary>
        /// Compares an object instance with this instance.
        /// </summary>
        /// <param name="obj">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public override bool Equals(Object obj)
        {
            if (obj is RxGuildWar_BattleResultsRequest)
                return Equals((RxGuildWar_BattleResultsRequest)obj);
            else
                return false;
        }

        /// <summary>
        /// Compares an instance of this type with this instance.
        /// </summary>
        /// <param name="other">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public bool Equals(RxGuildWar_BattleResultsRequest other)
        {
            // The cast picks the base's typed overload, so equality is entirely the base's
            // mission-result fields.
            if (!base.Equals((RxMission_MissionResultsRequest)other)) return false;
            return true;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = base.GetHashCode();
                return hash;
            }
        }
    }
    
    /// <summary>
    /// Starts a Guild War mission using a specified node and crew of up to 5 characters.
    /// <para>The mission outcome is determined by the state of the node at the time the new mission was started. It is not derived or modified by anything that happens during the course of the battle, but is a function of the node setup and crew's capability. The mission progress is therefore not transmitted by subsequent sector transit messages (as it would be in a standard mission), but the flags indicating battles must contain zeros and the success flag is set as determined by the capabilities of the character crew and node. The required RxCombat_BattleUpdateRequest messages will be sent following the returned mission sector transit response.</para>
    /// </summary>
    // Inherits from Engine.Network.RxNetMessageBase
    public class RxGuildWar_BeginMissionRequest : RxNetMessageBase, IEquatable<RxGuildWar_BeginMissionRequest>
    {
        /// <summary>
        /// ID of this message
        /// <para>This value can be used to determine the message type in situations where the type isn't known when parsing serialised messages.</para>
        /// </summary>
        public new const ushort messageId = 0x3208;
        
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() will return a constant value for all instances of this type.</para>
        /// </summary>
        public new const bool fixedSize = false;

        /// <summary>
        /// ID of target mission node.
        /// </summary>
        public String nodeID;
        
        /// <summary>
        /// Version number of target mission node, used to synchronize map and mission data state.
        /// </summary>
        public Int32 nodeVersionNumber;
        
        /// <summary>
        /// List of character IDs to comprise the mission crew (1-5 items).
        /// </summary>
        public List<RxGukey> characterIDs = new List<RxGukey>();
        
        /// <summary>
        /// ID of set of airship devices to use for mission.
        /// </summary>
        public RxGukey airshipID;
        
        /// <summary>
        /// Initialises a new instance with default parameters.
        /// </summary>
        public RxGuildWar_BeginMissionRequest()
        {
        }
        
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() on any instance of this type or its derived types will return a constant value.</para>
        /// </summary>
        public override bool IsFixedSize
        {
            get
            {
                return fixedSize;
            }
        }

        /// <summary>
        /// Get the byte length required to store instances of this type.
        /// </summary>
        /// <param name="__referenceDate">Reference date for the binary size calculation. Use DateTime.UtcNow when unsure.</param>
        /// <returns>Required size in bytes.</returns>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The 20 fixed bytes are airshipID plus nodeVersionNumber: 4 for the Int32 leaves 16
            // for the RxGukey. nodeID and characterIDs vary, and the array's size grows with the
            // number of crew IDs.
            return RxNetMessageBase.GetSize_String(this.nodeID) + RxNetMessageBase.GetSize_RxGukey_array(this.characterIDs) + 20;
        }

        /// <summary>
        /// ID of this message.
        /// <para>This value can be used to determine the type of a serialised message when the type wasn't known.</para>
        /// </summary>
        public override ushort Id
        {
            get
            {
                return messageId;
            }
        }
        
        /// <summary>
        /// Write members to a binary data stream.
        /// </summary>
        /// <param name="__data">Target binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Wire order is airshipID, nodeID, characterIDs, nodeVersionNumber, not the
            // declaration order. FromBinary must keep this exact sequence.
            RxNetMessageBase.Write_RxGukey(__data, this.airshipID);
            RxNetMessageBase.Write_String(__data, this.nodeID);
            // The 1–5 crew count in the field description is not checked during serialisation. The
            // list is written at whatever length it currently has.
            RxNetMessageBase.Write_RxGukey_array(__data, this.characterIDs);
            RxNetMessageBase.Write_int32(__data, this.nodeVersionNumber);
        }

        /// <summary>
        /// Populate the class members from a binary data stream.
        /// </summary>
        /// <param name="__data">Source binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            this.airshipID = RxNetMessageBase.Read_RxGukey(__data);
            this.nodeID = RxNetMessageBase.Read_String(__data);
            // The list read from the stream replaces the one created by the field initialiser.
            this.characterIDs = RxNetMessageBase.Read_RxGukey_array(__data);
            this.nodeVersionNumber = RxNetMessageBase.Read_int32(__data);
        }

        /// <summary>
        /// Convert this instance to a human-readable string.
        /// </summary>
        /// <returns>Human-readable string conversion.</returns>
        public override string ToString()
        {
            return "{ nodeID = " + RxNetMessageBase.NullableToString(this.nodeID) + "; nodeVersionNumber = " + RxNetMessageBase.NullableToString(this.nodeVersionNumber) + "; characterIDs = " + RxNetMessageBase.NullableToString<RxGukey>(this.characterIDs) + "; airshipID = " + RxNetMessageBase.NullableToString(this.airshipID) + "; }";
        }

        /// <summary>
        /// Compares an object instance with this instance.
        /// </summary>
        /// <param name="obj">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public override bool Equals(Object obj)
        {
            if (obj is RxGuildWar_BeginMissionRequest)
                return Equals((RxGuildWar_BeginMissionRequest)obj);
            else
                return false;
        }

        /// <summary>
        /// Compares an instance of this type with this instance.
        /// </summary>
        /// <param name="other">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public bool Equals(RxGuildWar_BeginMissionRequest other)
        {
            if (!Object.Equals(this.nodeID, other.nodeID)) return false;
            if (!Object.Equals(this.nodeVersionNumber, other.nodeVersionNumber)) return false;
            if (!RxNetMessageBase.Equals(this.characterIDs, other.characterIDs)) return false;
            if (!Object.Equals(this.airshipID, other.airshipID)) return false;
            return true;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.nodeID);
                // The hash covers the same four fields as Equals, so requests that compare equal
                // hash alike.
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.nodeVersionNumber);
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.characterIDs);
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.airshipID);
                return hash;
            }
        }
    }
    #endregion
    
}
