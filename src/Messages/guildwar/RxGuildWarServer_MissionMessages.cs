using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Engine.Network;
using Messages.mission;

/// Server messages



namespace Messages.guildwar
{
	/// This class represents the request to indicate the completion of a battle node in guild war.
	public class RxGuildWarServer_BattleResultsRequest : RxNetMessageBase, IEquatable<RxGuildWarServer_BattleResultsRequest>
	{
		/// The id of the player.
		public RxGukey playerID;
		/// ID of the player's guild.
		public RxGukey guildID;
		/// The identifier of the replay result.
		public RxGukey replayID;
		public string nodeID;
		public int nodeVersionNumber;
		/// The ID of all heroes on the team that participated in this mission.
		public List<RxGukey> heroIDs = new List<RxGukey>();
		/// ID of the airship at the battle node.
		public RxGukey airshipID;
		/// Refers to how far the player got in the battle.
		public float progress;
		/// Enumerated mission end reason.
		public RxMission_MissionResult result;
		/// The server side time at which this battle started.
		public DateTime battleStartTime;
		
		/// noXMLDoc
		public const ushort messageId = 0xDB85;

		/// noXMLDoc
		public const bool fixedSize = false;

		/// noXMLDoc
		public override bool IsFixedSize
		{ 
			get 
			{ 
				return fixedSize; 
			}
		}

		/// noXMLDoc
		public override int GetBinarySize( DateTime __referenceDate )
		{ 
		    // The constant 73 covers the fixed fields: four RxGukey values at 16 bytes each (the
		    // same 16 per key that BeginMissionRequest's 32 counts for two), plus 1 byte for
		    // result, 4 for progress and 4 for nodeVersionNumber, so 64 + 9 = 73. Strings, the
		    // hero list and the date add their own variable sizes.
		    return 73 + GetSize_String( this.nodeID ) + GetSize_RxGukey_array( this.heroIDs ) + GetSize_RxDate( this.battleStartTime, __referenceDate ); 
		}
		
		/// noXMLDoc
		public override ushort Id
		{ 
			get
			{
				// This must match messageId, since receivers use Id to choose which class decodes
				// the payload.
				return 0xDB85;
			}
		}
		
		/// write class contents to a data stream
		public override void ToBinary (BinaryWriter __data, DateTime __referenceDate) 
		{
			// Wire order is not declaration order: guild, heroes, result, airship, progress,
			// replay, version, node, player, start time. FromBinary must read in exactly this
			// order, or every later field is misread.
			Write_RxGukey(__data, this.guildID);
			Write_RxGukey_array(__data, this.heroIDs);
			// The result enum goes on the wire as one byte, so its values must stay within 0-255.
			Write_uint8(__data, (byte)this.result);
			Write_RxGukey(__data, this.airshipID);
			Write_float(__data, this.progress);
			Write_RxGukey(__data, this.replayID);
			Write_int32(__data, this.nodeVersionNumber);
			Write_String(__data, this.nodeID);
			Write_RxGukey(__data, this.playerID);
			// The start time is encoded relative to __referenceDate, so the reader must be given
			// the same reference date to get the original time back.
			Write_RxDate(__data, this.battleStartTime, __referenceDate);
			
		}
		
		/// read class contents from a data stream
		public override void FromBinary (BinaryReader __data, DateTime __referenceDate) 
		{
			this.guildID = Read_RxGukey(__data);
			this.heroIDs = Read_RxGukey_array(__data);
			// The byte is cast to the enum without a range check, so an unknown value arrives as
			// an unnamed enum value.
			this.result = (RxMission_MissionResult)Read_uint8(__data);
			this.airshipID = Read_RxGukey(__data);
			this.progress = Read_float(__data);
			this.replayID = Read_RxGukey(__data);
			this.nodeVersionNumber = Read_int32(__data);
			this.nodeID = Read_String(__data);
			this.playerID = Read_RxGukey(__data);
			// The field reads here mirror ToBinary one for one. Adding a field means inserting it
			// at the same position in both methods and in GetBinarySize.
			this.battleStartTime = Read_RxDate(__data, __referenceDate);
			
		}

		/// Human readable string version of the class
		public override string ToString()
		{
			return "{ playerID = " + NullableToString(this.playerID) + "; guildID = " + NullableToString(this.guildID) + "; replayID = " + NullableToString(this.replayID) + "; nodeID = " + NullableToString(this.nodeID) + "; nodeVersionNumber = " + NullableToString(this.nodeVersionNumber) + "; heroIDs = " + NullableToString(this.heroIDs) + "; airshipID = " + NullableToString(this.airshipID) + "; progress = " + NullableToString(this.progress) + "; result = " + NullableToString(this.result) + "; battleStartTime = " + NullableToString(this.battleStartTime) + "; }";
		}

		/// noXMLDoc
		public override bool Equals( object obj )
		{
			if( obj is RxGuildWarServer_BattleResultsRequest )
				return Equals( (RxGuildWarServer_BattleResultsRequest)obj );
			else
				return false;
		}

		/// noXMLDoc
		public bool Equals( RxGuildWarServer_BattleResultsRequest other )
		{ 
		    // Fields are compared in declaration order, not wire order. The order only affects how
		    // early a mismatch returns.
		    if (!object.Equals(this.playerID, other.playerID)) return false;
		    if (!object.Equals(this.guildID, other.guildID)) return false;
		    if (!object.Equals(this.replayID, other.replayID)) return false;
		    if (!object.Equals(this.nodeID, other.nodeID)) return false;
		    if (!object.Equals(this.nodeVersionNumber, other.nodeVersionNumber)) return false;
		    if (!RxNetMessageBase.Equals(this.heroIDs, other.heroIDs)) return false;
		    if (!object.Equals(this.airshipID, other.airshipID)) return false;
		    if (!object.Equals(this.progress, other.progress)) return false;
		    if (!object.Equals(this.result, other.result)) return false;
		    if (!object.Equals(this.battleStartTime, other.battleStartTime)) return false;
            return true; 
		}

		/// noXMLDoc
		public override int GetHashCode()
		{
			// Each field is folded in as hash*23 + fieldHash from a seed of 17. Any field added to
			// Equals must be added here too, so that equal messages keep equal hashes.
			int hashCode = 17;
			hashCode = hashCode * 23 + NullableGetHashCode(this.playerID);
			hashCode = hashCode * 23 + NullableGetHashCode(this.guildID);
			hashCode = hashCode * 23 + NullableGetHashCode(this.replayID);
			hashCode = hashCode * 23 + NullableGetHashCode(this.nodeID);
			hashCode = hashCode * 23 + NullableGetHashCode(this.nodeVersionNumber);
			hashCode = hashCode * 23 + NullableGetHashCode(this.heroIDs);
			hashCode = hashCode * 23 + NullableGetHashCode(this.airshipID);
			hashCode = hashCode * 23 + NullableGetHashCode(this.progress);
			hashCode = hashCode * 23 + NullableGetHashCode(this.result);
			hashCode = hashCode * 23 + NullableGetHashCode(this.battleStartTime);
			return hashCode;
		}
	} // end RxGuildWarServer_BattleResultsRequest


	/// This class represents the response to indicate the completion of a battle node in guild war.
	public class RxGuildWarServer_BattleResultsResponse : Messages.message.RxServerResponse, IEquatable<RxGuildWarServer_BattleResultsResponse>
	{
		/// Set if the client should refund their energy.
		public bool refundEnergy;
		public RxGuildWar_BattleResultsRequest originalRequest = new RxGuildWar_BattleResultsRequest();
		public string nodeTypeID;
		public string nodeID;
		/// Indicates to client that the user was in a PvP fight with enemy hero characters.
		public bool pvpFight;
		/// The id of the player who is the opponent of this battle.
		public string opponentID;
		/// The id of the guild of the player who is the opponent of this battle.
		public string opponentGuildID;
		/// The id of the guild war of this battle.
		public string guildwarID;
		/// The HeroCharacter_IDs corresponding to the HeroCharacterState_IDs sent in the player's original request.
		public List<RxGukey> opponentHeroIDs = new List<RxGukey>();
		/// The ids of the player's heroes in this battle.
		public List<RxGukey> playerHeroIDs = new List<RxGukey>();
		/// The server side time at which this battle started.
		public DateTime battleStartTime;
		
		/// noXMLDoc
		public const ushort messageId = 0x1A62;

		/// noXMLDoc
		public const bool fixedSize = false;

		/// noXMLDoc
		public override bool IsFixedSize
		{ 
			get 
			{ 
				return fixedSize; 
			}
		}

		/// noXMLDoc
		public override int GetBinarySize( DateTime __referenceDate )
		{ 
		    // The base response size comes first because ToBinary writes the base fields first.
		    // The constant 35 is the fixed part of this message, including the two one-byte
		    // booleans.
		    return base.GetBinarySize( __referenceDate ) + GetSize_String( this.nodeTypeID ) + GetSize_String( this.nodeID ) + GetSize_String( this.opponentID ) + GetSize_String( this.opponentGuildID ) + GetSize_String( this.guildwarID ) + GetSize_RxGukey_array( this.opponentHeroIDs ) + GetSize_RxGukey_array( this.playerHeroIDs ) + GetSize_RxDate( this.battleStartTime, __referenceDate ) + 35; 
		}
		
		/// noXMLDoc
		public override ushort Id
		{ 
			get
			{
				return messageId;
			}
		}
		
		/// write class contents to a data stream
		public override void ToBinary (BinaryWriter __data, DateTime __referenceDate) 
		{
			// The base response fields are written before this message's own fields. FromBinary
			// reads them back in the same order.
			base.ToBinary( __data, __referenceDate );
			// Wire order after the base: opponent guild, opponent heroes, guild war, opponent, two
			// flags, the embedded original request, start time, player heroes, node, node type. It
			// differs from declaration order and must match FromBinary.
			Write_String(__data, this.opponentGuildID);
			Write_RxGukey_array(__data, this.opponentHeroIDs);
			Write_String(__data, this.guildwarID);
			Write_String(__data, this.opponentID);
			Write_boolean(__data, this.refundEnergy);
			Write_boolean(__data, this.pvpFight);
			// The embedded request writes itself inline with no length prefix, so the reader
			// relies on it consuming exactly the bytes it wrote.
			this.originalRequest.ToBinary(__data, __referenceDate);
			Write_RxDate(__data, this.battleStartTime, __referenceDate);
			Write_RxGukey_array(__data, this.playerHeroIDs);
			Write_String(__data, this.nodeID);
			Write_String(__data, this.nodeTypeID);
		}
		
		/// read class contents from a data stream
		public override void FromBinary (BinaryReader __data, DateTime __referenceDate) 
		{
			// The base must be read first so the stream is positioned at opponentGuildID.
			base.FromBinary( __data, __referenceDate );
			this.opponentGuildID = Read_String(__data);
			this.opponentHeroIDs = Read_RxGukey_array(__data);
			this.guildwarID = Read_String(__data);
			this.opponentID = Read_String(__data);
			this.refundEnergy = Read_boolean(__data);
			this.pvpFight = Read_boolean(__data);
			// The message reads into the existing originalRequest instance rather than a new one,
			// so that object must be non-null before decoding.
			this.originalRequest.FromBinary(__data, __referenceDate);
			this.battleStartTime = Read_RxDate(__data, __referenceDate);
			this.playerHeroIDs = Read_RxGukey_array(__data);
			this.nodeID = Read_String(__data);
			this.nodeTypeID = Read_String(__data);
		}

		/// Human readable string version of the class
		public override string ToString()
		{
			return "{ " + base.ToString() + "refundEnergy = " + NullableToString(this.refundEnergy) + "; originalRequest = " + NullableToString(this.originalRequest) + "; nodeTypeID = " + NullableToString(this.nodeTypeID) + "; nodeID = " + NullableToString(this.nodeID) + "; pvpFight = " + NullableToString(this.pvpFight) + "; opponentID = " + NullableToString(this.opponentID) + "; opponentGuildID = " + NullableToString(this.opponentGuildID) + "; guildwarID = " + NullableToString(this.guildwarID) + "; opponentHeroIDs = " + NullableToString(this.opponentHeroIDs) + "; playerHeroIDs = " + NullableToString(this.playerHeroIDs) + "; battleStartTime = " + NullableToString(this.battleStartTime) + "; }";
		}

		/// noXMLDoc
		public override bool Equals( object obj )
		{
			if( obj is RxGuildWarServer_BattleResultsResponse )
				return Equals( (RxGuildWarServer_BattleResultsResponse)obj );
			else
				return false;
		}

		/// noXMLDoc
		public bool Equals( RxGuildWarServer_BattleResultsResponse other )
		{ 
		    // The base response fields must match before any field of this message is compared.
		    if (!base.Equals( other )) return false;
		    if (!object.Equals(this.refundEnergy, other.refundEnergy)) return false;
		    if (!object.Equals(this.originalRequest, other.originalRequest)) return false;
		    if (!object.Equals(this.nodeTypeID, other.nodeTypeID)) return false;
		    if (!object.Equals(this.nodeID, other.nodeID)) return false;
		    if (!object.Equals(this.pvpFight, other.pvpFight)) return false;
		    if (!object.Equals(this.opponentID, other.opponentID)) return false;
		    if (!object.Equals(this.opponentGuildID, other.opponentGuildID)) return false;
		    if (!object.Equals(this.guildwarID, other.guildwarID)) return false;
		    if (!RxNetMessageBase.Equals(this.opponentHeroIDs, other.opponentHeroIDs)) return false;
		    if (!RxNetMessageBase.Equals(this.playerHeroIDs, other.playerHeroIDs)) return false;
		    if (!object.Equals(this.battleStartTime, other.battleStartTime)) return false;
            return true; 
		}

		/// noXMLDoc
		public override int GetHashCode()
		{
			// Seeding with the base hash keeps the base response fields part of the hash, matching
			// the base check in Equals.
			int hashCode = base.GetHashCode();
			hashCode = hashCode * 23 + NullableGetHashCode(this.refundEnergy);
			hashCode = hashCode * 23 + NullableGetHashCode(this.originalRequest);
			hashCode = hashCode * 23 + NullableGetHashCode(this.nodeTypeID);
			hashCode = hashCode * 23 + NullableGetHashCode(this.nodeID);
			hashCode = hashCode * 23 + NullableGetHashCode(this.pvpFight);
			hashCode = hashCode * 23 + NullableGetHashCode(this.opponentID);
			hashCode = hashCode * 23 + NullableGetHashCode(this.opponentGuildID);
			hashCode = hashCode * 23 + NullableGetHashCode(this.guildwarID);
			hashCode = hashCode * 23 + NullableGetHashCode(this.opponentHeroIDs);
			hashCode = hashCode * 23 + NullableGetHashCode(this.playerHeroIDs);
			hashCode = hashCode * 23 + NullableGetHashCode(this.battleStartTime);
			return hashCode;
		}
	} // end RxGuildWarServer_BattleResultsResponse


	/// This class represents a request to tell the server that the user is about to start a mission.
	public class RxGuildWarServer_BeginMissionRequest : RxNetMessageBase, IEquatable<RxGuildWarServer_BeginMissionRequest>
	{
		public RxGuildWar_BeginMissionRequest originalRequest = new RxGuildWar_BeginMissionRequest();
		/// The id of the player.
		public RxGukey playerID;
		/// ID of the player's guild.
		public RxGukey guildID;
		
		/// noXMLDoc
		public const ushort messageId = 0x581B;

		/// noXMLDoc
		public const bool fixedSize = false;

		/// noXMLDoc
		public override bool IsFixedSize
		{ 
			get 
			{ 
				return fixedSize; 
			}
		}

		/// noXMLDoc
		public override int GetBinarySize( DateTime __referenceDate )
		{ 
		    // The embedded request's size is added to 32 bytes for the two 16-byte keys, guildID
		    // and playerID.
		    return this.originalRequest.GetBinarySize( __referenceDate ) + 32; 
		}
		
		/// noXMLDoc
		public override ushort Id
		{ 
			get
			{
				return messageId;
			}
		}
		
		/// write class contents to a data stream
		public override void ToBinary (BinaryWriter __data, DateTime __referenceDate) 
		{
			// The two keys go ahead of the embedded request. FromBinary reads them in the same
			// guild-then-player order before decoding the request.
			Write_RxGukey(__data, this.guildID);
			Write_RxGukey(__data, this.playerID);
			this.originalRequest.ToBinary(__data, __referenceDate);
			
		}
		
		/// read class contents from a data stream
		public override void FromBinary (BinaryReader __data, DateTime __referenceDate) 
		{
			this.guildID = Read_RxGukey(__data);
			this.playerID = Read_RxGukey(__data);
			// This decodes into the instance created by the field initializer, so originalRequest
			// must not be null when FromBinary runs.
			this.originalRequest.FromBinary(__data, __referenceDate);
			
		}

		/// Human readable string version of the class
		public override string ToString()
		{
			return "{ originalRequest = " + NullableToString(this.originalRequest) + "; playerID = " + NullableToString(this.playerID) + "; guildID = " + NullableToString(this.guildID) + "; }";
		}

		/// noXMLDoc
		public override bool Equals( object obj )
		{
			if( obj is RxGuildWarServer_BeginMissionRequest )
				return Equals( (RxGuildWarServer_BeginMissionRequest)obj );
			else
				return false;
		}

		/// noXMLDoc
		public bool Equals( RxGuildWarServer_BeginMissionRequest other )
		{ 
		    if (!object.Equals(this.originalRequest, other.originalRequest)) return false;
		    if (!object.Equals(this.playerID, other.playerID)) return false;
		    if (!object.Equals(this.guildID, other.guildID)) return false;
            return true; 
		}

		/// noXMLDoc
		public override int GetHashCode()
		{
			int hashCode = 17;
			hashCode = hashCode * 23 + NullableGetHashCode(this.originalRequest);
			hashCode = hashCode * 23 + NullableGetHashCode(this.playerID);
			hashCode = hashCode * 23 + NullableGetHashCode(this.guildID);
			return hashCode;
		}
	} // end RxGuildWarServer_BeginMissionRequest


	/// This message is sent to indicate success or failure of the player's guild war begin mission request.
	public class RxGuildWarServer_BeginMissionResponse : Messages.message.RxServerResponse, IEquatable<RxGuildWarServer_BeginMissionResponse>
	{
		/// Set if the bounty was successfully used.
		public bool bountyUsed;
		/// indiciate if the fort is present
		public bool fortPresent;
		public RxGuildWar_Node nodeInfo = new RxGuildWar_Node();
		public RxGuildWar_BeginMissionRequest originalRequest = new RxGuildWar_BeginMissionRequest();
		
		/// noXMLDoc
		public const ushort messageId = 0xB548;

		/// noXMLDoc
		public const bool fixedSize = false;

		/// noXMLDoc
		public override bool IsFixedSize
		{ 
			get 
			{ 
				return fixedSize; 
			}
		}

		/// noXMLDoc
		public override int GetBinarySize( DateTime __referenceDate )
		{ 
		    // The +2 is the two one-byte booleans, bountyUsed and fortPresent. Both nested objects
		    // report their own size.
		    return base.GetBinarySize( __referenceDate ) + this.nodeInfo.GetBinarySize( __referenceDate ) + this.originalRequest.GetBinarySize( __referenceDate ) + 2; 
		}
		
		/// noXMLDoc
		public override ushort Id
		{ 
			get
			{
				return messageId;
			}
		}
		
		/// write class contents to a data stream
		public override void ToBinary (BinaryWriter __data, DateTime __referenceDate) 
		{
			base.ToBinary( __data, __referenceDate );
			// bountyUsed is written before the node info, while fortPresent is written last, after
			// the embedded request. The read order in FromBinary must keep this split.
			Write_boolean(__data, this.bountyUsed);
			this.nodeInfo.ToBinary(__data, __referenceDate);
			this.originalRequest.ToBinary(__data, __referenceDate);
			Write_boolean(__data, this.fortPresent);
		}
		
		/// read class contents from a data stream
		public override void FromBinary (BinaryReader __data, DateTime __referenceDate) 
		{
			base.FromBinary( __data, __referenceDate );
			this.bountyUsed = Read_boolean(__data);
			// nodeInfo and originalRequest are decoded in place into their existing instances, in
			// the same order they were written.
			this.nodeInfo.FromBinary(__data, __referenceDate);
			this.originalRequest.FromBinary(__data, __referenceDate);
			this.fortPresent = Read_boolean(__data);
		}

		/// Human readable string version of the class
		public override string ToString()
		{
			return "{ " + base.ToString() + "nodeInfo = " + NullableToString(this.nodeInfo) + "; originalRequest = " + NullableToString(this.originalRequest) + "; bountyUsed = " + NullableToString(this.bountyUsed) + "; fortPresent = " + NullableToString(this.fortPresent) + "; }";
		}

		/// noXMLDoc
		public override bool Equals( object obj )
		{
			if( obj is RxGuildWarServer_BeginMissionResponse )
				return Equals( (RxGuildWarServer_BeginMissionResponse)obj );
			else
				return false;
		}

		/// noXMLDoc
		public bool Equals( RxGuildWarServer_BeginMissionResponse other )
		{ 
		    if (!base.Equals( other )) return false;
		    if (!object.Equals(this.nodeInfo, other.nodeInfo)) return false;
		    if (!object.Equals(this.originalRequest, other.originalRequest)) return false;
		    if (!object.Equals(this.bountyUsed, other.bountyUsed)) return false;
		    if (!object.Equals(this.fortPresent, other.fortPresent)) return false;
            return true; 
		}

		/// noXMLDoc
		public override int GetHashCode()
		{
			int hashCode = base.GetHashCode();
			hashCode = hashCode * 23 + NullableGetHashCode(this.nodeInfo);
			hashCode = hashCode * 23 + NullableGetHashCode(this.originalRequest);
			hashCode = hashCode * 23 + NullableGetHashCode(this.bountyUsed);
			hashCode = hashCode * 23 + NullableGetHashCode(this.fortPresent);
			return hashCode;
		}
	} // end RxGuildWarServer_BeginMissionResponse

} // end of namespace
