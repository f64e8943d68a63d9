/*
 * Wire messages for starting missions of several kinds (arena, hero event node, node, Path of the
 * Ancients, quest) and for reporting arena results. Each start request lists the chosen characters
 * plus the identifiers of the target and, in most cases, the airship. Each start response adds
 * mission info and a one-byte fail reason code after the common server-response fields. In every
 * class, GetBinarySize, ToBinary and FromBinary must agree field for field and in order, and
 * Equals and GetHashCode cover the same fields. Wire order is set per class and often differs
 * between otherwise similar messages.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Messages.mission;

namespace Messages.mission
{
	// <summary>
	// Submitted when the player has completed an arena mission. Dragon Gems are rewarded based on a successful attack at defense of the oppenent player.
	// </summary>
	public class RxMission_ArenaBattleResultsRequest : RxMission_MissionResultsRequest, IEquatable<RxMission_ArenaBattleResultsRequest>
	{
		// <summary>
		// Telemetry data used to track which enemies the player defeated which wasn't required for preventing cheating.
		// </summary>
		public List<String> arenaOppTelemetryStrings = new List<String>();
		
		/// <summary>
		/// Declared with new, which hides any messageId of the same name on the base request class;
		/// the Id override below reads this class's constant.
		/// </summary>
		public new const UInt16 messageId = 20822;
		public new const Boolean fixedSize = false;
		
		
		public RxMission_ArenaBattleResultsRequest()
		{
		}
		
		public override Boolean IsFixedSize { get { return fixedSize; } }
		
		public override Int32 GetBinarySize(DateTime __referenceDate)
		{
			// Computed as the encoded telemetry array plus a fixed 33. base.GetBinarySize is not
			// called here, so a change to what the base class writes leaves this total unchanged.
			return RxMission_ArenaBattleResultsRequest.GetSize_String_array(arenaOppTelemetryStrings) + 33;
		}
		
		public override UInt16 Id { get { return messageId; } }
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// The base result fields are written first and the telemetry strings after them;
			// FromBinary mirrors this order.
			base.ToBinary(__data, __referenceDate);
			Write_String_array(__data, arenaOppTelemetryStrings);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			// Replaces the list with the one just read, so any earlier reference keeps the old
			// contents.
			arenaOppTelemetryStrings = Read_String_array(__data);
		}

		public override String ToString()
		{
			return "{ " + base.ToString() + "arenaOppTelemetryStrings = " + NullableToString(arenaOppTelemetryStrings) + "; " + "}";
		}
		
		public override Boolean Equals(System.Object obj)
		{
			if (obj is RxMission_ArenaBattleResultsRequest)
				return this.Equals((RxMission_ArenaBattleResultsRequest)obj);
			return false;
		}
		
		public Boolean Equals(RxMission_ArenaBattleResultsRequest other)
		{
			if (!base.Equals(other)) return false;
			// Lists go through the RxNetMessageBase helper because Object.Equals on two List<T>
			// instances only checks reference identity.
			if (!Engine.Network.RxNetMessageBase.Equals(this.arenaOppTelemetryStrings, other.arenaOppTelemetryStrings)) return false;
			return true;
		}
		
		public override Int32 GetHashCode()
		{
			unchecked
			{
				// Seeded with the base hash instead of 17, so base fields contribute, matching the
				// base comparison in Equals.
				Int32 result = base.GetHashCode();
				result = result * 23 + NullableGetHashCode(arenaOppTelemetryStrings);
				return result;
			}
		}
	}
	
	// <summary>
	// Submitted when the player initiates an arena mission.
	// </summary>
	public class RxMission_BeginArenaBattleRequest : Engine.Network.RxNetMessageBase, IEquatable<RxMission_BeginArenaBattleRequest>
	{
		public List<RxGukey> characterIDs = new List<RxGukey>();
		public RxGukey airshipID;
		
		public const UInt16 messageId = 45520;
		public const Boolean fixedSize = false;
		
		
		public RxMission_BeginArenaBattleRequest()
		{
		}
		
		public override Boolean IsFixedSize { get { return fixedSize; } }
		
		public override Int32 GetBinarySize(DateTime __referenceDate)
		{
			// The 16 is for the single airshipID; characterIDs is the only variable-length part.
			return RxMission_BeginArenaBattleRequest.GetSize_RxGukey_array(characterIDs) + 16;
		}
		
		/// <summary>
		/// Returns the literal rather than messageId, so the two must be kept equal if either
		/// changes.
		/// </summary>
		public override UInt16 Id { get { return 45520; } }
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// Character list first, then airshipID; FromBinary reads in this order.
			Write_RxGukey_array(__data, characterIDs);
			Write_RxGukey(__data, airshipID);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			characterIDs = Read_RxGukey_array(__data);
			airshipID = Read_RxGukey(__data);
		}

		public override String ToString()
		{
			return "{ " + "characterIDs = " + NullableToString(characterIDs) + "; " + "airshipID = " + NullableToString(airshipID) + "; " + "}";
		}
		
		public override Boolean Equals(System.Object obj)
		{
			if (obj is RxMission_BeginArenaBattleRequest)
				return this.Equals((RxMission_BeginArenaBattleRequest)obj);
			return false;
		}
		
		public Boolean Equals(RxMission_BeginArenaBattleRequest other)
		{
			if (!Engine.Network.RxNetMessageBase.Equals(this.characterIDs, other.characterIDs)) return false;
			if (!System.Object.Equals(this.airshipID, other.airshipID)) return false;
			return true;
		}
		
		public override Int32 GetHashCode()
		{
			unchecked
			{
				// With hashes h1 for characterIDs and h2 for airshipID the result is (17*23 +
				// h1)*23 + h2 = 8993 + 23*h1 + h2, wrapping on overflow.
				Int32 result = 17;
				result = result * 23 + NullableGetHashCode(characterIDs);
				result = result * 23 + NullableGetHashCode(airshipID);
				return result;
			}
		}
	}
	
	// <summary>
	// The result of attempting to start an arena mission.
	// </summary>
	public class RxMission_BeginArenaBattleResponse : Messages.message.RxServerResponse, IEquatable<RxMission_BeginArenaBattleResponse>
	{
		/// <summary>
		/// Pre-created because ToBinary, FromBinary and GetBinarySize call into it directly; it
		/// must not be null.
		/// </summary>
		public RxMission_MissionInfo missionInfo = new RxMission_MissionInfo();
		/// <summary>
		/// Holds the enum's zero value until set or read from the wire.
		/// </summary>
		public RxMission_FailReasonCode failReasonCode;
		
		public const UInt16 messageId = 65384;
		public const Boolean fixedSize = false;
		
		
		public RxMission_BeginArenaBattleResponse()
		{
		}
		
		public override Boolean IsFixedSize { get { return fixedSize; } }
		
		public override Int32 GetBinarySize(DateTime __referenceDate)
		{
			// The +1 is the single byte failReasonCode occupies on the wire.
			return base.GetBinarySize(__referenceDate) + missionInfo.GetBinarySize(__referenceDate) + 1;
		}
		
		public override UInt16 Id { get { return messageId; } }
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
			// This response writes the fail code before missionInfo, the reverse of the other
			// three start responses here. The byte cast keeps only the low 8 bits, so a code above
			// 255 would not survive the round trip.
			Write_uint8(__data, ((byte)(failReasonCode)));
			missionInfo.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			// Must stay in the same order as ToBinary: fail code byte first, then mission info.
			failReasonCode = ((RxMission_FailReasonCode)(Read_uint8(__data)));
			missionInfo.FromBinary(__data, __referenceDate);
		}

		public override String ToString()
		{
			return "{ " + base.ToString() + "missionInfo = " + NullableToString(missionInfo) + "; " + "failReasonCode = " + NullableToString(failReasonCode) + "; " + "}";
		}
		
		public override Boolean Equals(System.Object obj)
		{
			if (obj is RxMission_BeginArenaBattleResponse)
				return this.Equals((RxMission_BeginArenaBattleResponse)obj);
			return false;
		}
		
		public Boolean Equals(RxMission_BeginArenaBattleResponse other)
		{
			if (!base.Equals(other)) return false;
			if (!System.Object.Equals(this.missionInfo, other.missionInfo)) return false;
			if (!System.Object.Equals(this.failReasonCode, other.failReasonCode)) return false;
			return true;
		}
		
		public override Int32 GetHashCode()
		{
			unchecked
			{
				// Starts from the base hash so the common response fields take part, then folds in
				// mission info and fail code.
				Int32 result = base.GetHashCode();
				result = result * 23 + NullableGetHashCode(missionInfo);
				result = result * 23 + NullableGetHashCode(failReasonCode);
				return result;
			}
		}
	}
	
	// <summary>
	// Submitted when the player initiates a hero event node mission.
	// </summary>
	public class RxMission_BeginHeroEventNodeMissionRequest : Engine.Network.RxNetMessageBase, IEquatable<RxMission_BeginHeroEventNodeMissionRequest>
	{
		public List<RxGukey> characterIDs = new List<RxGukey>();
		public RxGukey regionID;
		public RxGukey nodeID;
		public RxGukey airshipID;
		
		public const UInt16 messageId = 21949;
		public const Boolean fixedSize = false;
		
		
		public RxMission_BeginHeroEventNodeMissionRequest()
		{
		}
		
		public override Boolean IsFixedSize { get { return fixedSize; } }
		
		public override Int32 GetBinarySize(DateTime __referenceDate)
		{
			// The 48 covers the three standalone RxGukey fields at 16 each.
			return RxMission_BeginHeroEventNodeMissionRequest.GetSize_RxGukey_array(characterIDs) + 48;
		}
		
		public override UInt16 Id { get { return messageId; } }
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// Order is characterIDs, nodeID, airshipID, regionID. BeginNodeMissionRequest carries
			// the same fields in a different order, so each must keep its own encoding.
			Write_RxGukey_array(__data, characterIDs);
			Write_RxGukey(__data, nodeID);
			Write_RxGukey(__data, airshipID);
			Write_RxGukey(__data, regionID);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			// Reads must follow the write order exactly; a swap here would silently exchange IDs,
			// since all three are the same type.
			characterIDs = Read_RxGukey_array(__data);
			nodeID = Read_RxGukey(__data);
			airshipID = Read_RxGukey(__data);
			regionID = Read_RxGukey(__data);
		}

		public override String ToString()
		{
			return "{ " + "regionID = " + NullableToString(regionID) + "; " + "nodeID = " + NullableToString(nodeID) + "; " + "characterIDs = " + NullableToString(characterIDs) + "; " + "airshipID = " + NullableToString(airshipID) + "; " + "}";
		}
		
		public override Boolean Equals(System.Object obj)
		{
			if (obj is RxMission_BeginHeroEventNodeMissionRequest)
				return this.Equals((RxMission_BeginHeroEventNodeMissionRequest)obj);
			return false;
		}
		
		public Boolean Equals(RxMission_BeginHeroEventNodeMissionRequest other)
		{
			if (!System.Object.Equals(this.regionID, other.regionID)) return false;
			if (!System.Object.Equals(this.nodeID, other.nodeID)) return false;
			if (!Engine.Network.RxNetMessageBase.Equals(this.characterIDs, other.characterIDs)) return false;
			if (!System.Object.Equals(this.airshipID, other.airshipID)) return false;
			return true;
		}
		
		public override Int32 GetHashCode()
		{
			unchecked
			{
				Int32 result = 17;
				result = result * 23 + NullableGetHashCode(regionID);
				result = result * 23 + NullableGetHashCode(nodeID);
				result = result * 23 + NullableGetHashCode(characterIDs);
				result = result * 23 + NullableGetHashCode(airshipID);
				return result;
			}
		}
	}
	
	// <summary>
	// The result of attempting to start a hero event node mission.
	// </summary>
	public class RxMission_BeginHeroEventNodeMissionResponse : Messages.message.RxServerResponse, IEquatable<RxMission_BeginHeroEventNodeMissionResponse>
	{
		public RxMission_MissionInfo missionInfo = new RxMission_MissionInfo();
		public RxMission_FailReasonCode failReasonCode;
		
		public const UInt16 messageId = 62634;
		public const Boolean fixedSize = false;
		
		
		public RxMission_BeginHeroEventNodeMissionResponse()
		{
		}
		
		public override Boolean IsFixedSize { get { return fixedSize; } }
		
		public override Int32 GetBinarySize(DateTime __referenceDate)
		{
			// Same layout sum as the arena response: base fields, mission info, one byte for the
			// fail code.
			return base.GetBinarySize(__referenceDate) + missionInfo.GetBinarySize(__referenceDate) + 1;
		}
		
		public override UInt16 Id { get { return messageId; } }
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// Unlike the arena response, mission info precedes the fail code here.
			base.ToBinary(__data, __referenceDate);
			missionInfo.ToBinary(__data, __referenceDate);
			Write_uint8(__data, ((byte)(failReasonCode)));
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			missionInfo.FromBinary(__data, __referenceDate);
			failReasonCode = ((RxMission_FailReasonCode)(Read_uint8(__data)));
		}

		public override String ToString()
		{
			return "{ " + base.ToString() + "missionInfo = " + NullableToString(missionInfo) + "; " + "failReasonCode = " + NullableToString(failReasonCode) + "; " + "}";
		}
		
		public override Boolean Equals(System.Object obj)
		{
			if (obj is RxMission_BeginHeroEventNodeMissionResponse)
				return this.Equals((RxMission_BeginHeroEventNodeMissionResponse)obj);
			return false;
		}
		
		public Boolean Equals(RxMission_BeginHeroEventNodeMissionResponse other)
		{
			if (!base.Equals(other)) return false;
			if (!System.Object.Equals(this.missionInfo, other.missionInfo)) return false;
			if (!System.Object.Equals(this.failReasonCode, other.failReasonCode)) return false;
			return true;
		}
		
		public override Int32 GetHashCode()
		{
			unchecked
			{
				Int32 result = base.GetHashCode();
				result = result * 23 + NullableGetHashCode(missionInfo);
				result = result * 23 + NullableGetHashCode(failReasonCode);
				return result;
			}
		}
	}
	
	// <summary>
	// Submitted when the player initiates a node mission
	// </summary>
	public class RxMission_BeginNodeMissionRequest : Engine.Network.RxNetMessageBase, IEquatable<RxMission_BeginNodeMissionRequest>
	{
		public RxGukey regionID;
		public List<RxGukey> characterIDs = new List<RxGukey>();
		public RxGukey airshipID;
		public RxGukey nodeID;
		
		public const UInt16 messageId = 21129;
		public const Boolean fixedSize = false;
		
		
		public RxMission_BeginNodeMissionRequest()
		{
		}
		
		public override Boolean IsFixedSize { get { return fixedSize; } }
		
		public override Int32 GetBinarySize(DateTime __referenceDate)
		{
			// Again 48 for three standalone RxGukey fields; only characterIDs varies in length.
			return RxMission_BeginNodeMissionRequest.GetSize_RxGukey_array(characterIDs) + 48;
		}
		
		public override UInt16 Id { get { return messageId; } }
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// regionID leads, then the character list, airshipID and nodeID; this differs from the
			// hero event request's order.
			Write_RxGukey(__data, regionID);
			Write_RxGukey_array(__data, characterIDs);
			Write_RxGukey(__data, airshipID);
			Write_RxGukey(__data, nodeID);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			regionID = Read_RxGukey(__data);
			characterIDs = Read_RxGukey_array(__data);
			airshipID = Read_RxGukey(__data);
			nodeID = Read_RxGukey(__data);
		}

		public override String ToString()
		{
			return "{ " + "regionID = " + NullableToString(regionID) + "; " + "nodeID = " + NullableToString(nodeID) + "; " + "characterIDs = " + NullableToString(characterIDs) + "; " + "airshipID = " + NullableToString(airshipID) + "; " + "}";
		}
		
		public override Boolean Equals(System.Object obj)
		{
			if (obj is RxMission_BeginNodeMissionRequest)
				return this.Equals((RxMission_BeginNodeMissionRequest)obj);
			return false;
		}
		
		public Boolean Equals(RxMission_BeginNodeMissionRequest other)
		{
			if (!System.Object.Equals(this.regionID, other.regionID)) return false;
			if (!System.Object.Equals(this.nodeID, other.nodeID)) return false;
			if (!Engine.Network.RxNetMessageBase.Equals(this.characterIDs, other.characterIDs)) return false;
			if (!System.Object.Equals(this.airshipID, other.airshipID)) return false;
			return true;
		}
		
		public override Int32 GetHashCode()
		{
			unchecked
			{
				Int32 result = 17;
				result = result * 23 + NullableGetHashCode(regionID);
				result = result * 23 + NullableGetHashCode(nodeID);
				result = result * 23 + NullableGetHashCode(characterIDs);
				result = result * 23 + NullableGetHashCode(airshipID);
				return result;
			}
		}
	}
	
	// <summary>
	// The result of attempting to start a node mission.
	// </summary>
	public class RxMission_BeginNodeMissionResponse : Messages.message.RxServerResponse, IEquatable<RxMission_BeginNodeMissionResponse>
	{
		public RxMission_MissionInfo missionInfo = new RxMission_MissionInfo();
		public RxMission_FailReasonCode failReasonCode;
		
		public const UInt16 messageId = 56572;
		public const Boolean fixedSize = false;
		
		
		public RxMission_BeginNodeMissionResponse()
		{
		}
		
		public override Boolean IsFixedSize { get { return fixedSize; } }
		
		public override Int32 GetBinarySize(DateTime __referenceDate)
		{
			// Base size plus mission info plus one byte for the fail code.
			return base.GetBinarySize(__referenceDate) + missionInfo.GetBinarySize(__referenceDate) + 1;
		}
		
		public override UInt16 Id { get { return messageId; } }
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
			missionInfo.ToBinary(__data, __referenceDate);
			// Mission info first, then the fail code byte; FromBinary reads in this order.
			Write_uint8(__data, ((byte)(failReasonCode)));
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			missionInfo.FromBinary(__data, __referenceDate);
			failReasonCode = ((RxMission_FailReasonCode)(Read_uint8(__data)));
		}

		public override String ToString()
		{
			return "{ " + base.ToString() + "missionInfo = " + NullableToString(missionInfo) + "; " + "failReasonCode = " + NullableToString(failReasonCode) + "; " + "}";
		}
		
		public override Boolean Equals(System.Object obj)
		{
			if (obj is RxMission_BeginNodeMissionResponse)
				return this.Equals((RxMission_BeginNodeMissionResponse)obj);
			return false;
		}
		
		public Boolean Equals(RxMission_BeginNodeMissionResponse other)
		{
			if (!base.Equals(other)) return false;
			if (!System.Object.Equals(this.missionInfo, other.missionInfo)) return false;
			if (!System.Object.Equals(this.failReasonCode, other.failReasonCode)) return false;
			return true;
		}
		
		public override Int32 GetHashCode()
		{
			unchecked
			{
				Int32 result = base.GetHashCode();
				result = result * 23 + NullableGetHashCode(missionInfo);
				result = result * 23 + NullableGetHashCode(failReasonCode);
				return result;
			}
		}
	}
	
	// <summary>
	// Submitted when the player initiates a Path of the Ancients mission.
	// </summary>
	public class RxMission_BeginPathOfTheAncientsBattleRequest : Engine.Network.RxNetMessageBase, IEquatable<RxMission_BeginPathOfTheAncientsBattleRequest>
	{
		/// <summary>
		/// Unlike the other node requests, the node is identified by a string, so its size is
		/// variable and measured by GetSize_String.
		/// </summary>
		public String nodeID;
		public List<RxGukey> characterIDs = new List<RxGukey>();
		public RxGukey airshipID;
		
		public const UInt16 messageId = 47515;
		public const Boolean fixedSize = false;
		
		
		public RxMission_BeginPathOfTheAncientsBattleRequest()
		{
		}
		
		public override Boolean IsFixedSize { get { return fixedSize; } }
		
		public override Int32 GetBinarySize(DateTime __referenceDate)
		{
			// Both the string and the array vary in length; the 16 is for airshipID.
			return RxMission_BeginPathOfTheAncientsBattleRequest.GetSize_String(nodeID) + RxMission_BeginPathOfTheAncientsBattleRequest.GetSize_RxGukey_array(characterIDs) + 16;
		}
		
		public override UInt16 Id { get { return messageId; } }
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// airshipID is written first here, then the character list and the node string last.
			Write_RxGukey(__data, airshipID);
			Write_RxGukey_array(__data, characterIDs);
			Write_String(__data, nodeID);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			// Mirrors the write order; reading the string earlier would consume the wrong bytes.
			airshipID = Read_RxGukey(__data);
			characterIDs = Read_RxGukey_array(__data);
			nodeID = Read_String(__data);
		}

		public override String ToString()
		{
			return "{ " + "nodeID = " + NullableToString(nodeID) + "; " + "characterIDs = " + NullableToString(characterIDs) + "; " + "airshipID = " + NullableToString(airshipID) + "; " + "}";
		}
		
		public override Boolean Equals(System.Object obj)
		{
			if (obj is RxMission_BeginPathOfTheAncientsBattleRequest)
				return this.Equals((RxMission_BeginPathOfTheAncientsBattleRequest)obj);
			return false;
		}
		
		public Boolean Equals(RxMission_BeginPathOfTheAncientsBattleRequest other)
		{
			if (!System.Object.Equals(this.nodeID, other.nodeID)) return false;
			if (!Engine.Network.RxNetMessageBase.Equals(this.characterIDs, other.characterIDs)) return false;
			if (!System.Object.Equals(this.airshipID, other.airshipID)) return false;
			return true;
		}
		
		public override Int32 GetHashCode()
		{
			unchecked
			{
				Int32 result = 17;
				result = result * 23 + NullableGetHashCode(nodeID);
				result = result * 23 + NullableGetHashCode(characterIDs);
				result = result * 23 + NullableGetHashCode(airshipID);
				return result;
			}
		}
	}
	
	// <summary>
	// The result of attempting to start a Path of the Ancients mission.
	// </summary>
	public class RxMission_BeginPathOfTheAncientsBattleResponse : Messages.message.RxServerResponse, IEquatable<RxMission_BeginPathOfTheAncientsBattleResponse>
	{
		public RxMission_MissionInfo missionInfo = new RxMission_MissionInfo();
		public RxMission_FailReasonCode failReasonCode;
		
		public const UInt16 messageId = 53961;
		public const Boolean fixedSize = false;
		
		
		public RxMission_BeginPathOfTheAncientsBattleResponse()
		{
		}
		
		public override Boolean IsFixedSize { get { return fixedSize; } }
		
		public override Int32 GetBinarySize(DateTime __referenceDate)
		{
			// Base size, mission info, and one byte for the fail code.
			return base.GetBinarySize(__referenceDate) + missionInfo.GetBinarySize(__referenceDate) + 1;
		}
		
		public override UInt16 Id { get { return messageId; } }
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
			missionInfo.ToBinary(__data, __referenceDate);
			// Mission info is written before the fail code, as in the node and hero event
			// responses.
			Write_uint8(__data, ((byte)(failReasonCode)));
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			missionInfo.FromBinary(__data, __referenceDate);
			failReasonCode = ((RxMission_FailReasonCode)(Read_uint8(__data)));
		}

		public override String ToString()
		{
			return "{ " + base.ToString() + "missionInfo = " + NullableToString(missionInfo) + "; " + "failReasonCode = " + NullableToString(failReasonCode) + "; " + "}";
		}
		
		public override Boolean Equals(System.Object obj)
		{
			if (obj is RxMission_BeginPathOfTheAncientsBattleResponse)
				return this.Equals((RxMission_BeginPathOfTheAncientsBattleResponse)obj);
			return false;
		}
		
		public Boolean Equals(RxMission_BeginPathOfTheAncientsBattleResponse other)
		{
			if (!base.Equals(other)) return false;
			if (!System.Object.Equals(this.missionInfo, other.missionInfo)) return false;
			if (!System.Object.Equals(this.failReasonCode, other.failReasonCode)) return false;
			return true;
		}
		
		public override Int32 GetHashCode()
		{
			unchecked
			{
				Int32 result = base.GetHashCode();
				result = result * 23 + NullableGetHashCode(missionInfo);
				result = result * 23 + NullableGetHashCode(failReasonCode);
				return result;
			}
		}
	}
	
	// <summary>
	// Submitted when the player initiates a quest mission
	// </summary>
	public class RxMission_BeginQuestMissionRequest : Engine.Network.RxNetMessageBase, IEquatable<RxMission_BeginQuestMissionRequest>
	{
		/// <summary>
		/// Null until set; there is no initializer, unlike the character list.
		/// </summary>
		public String questKey;
		public List<RxGukey> characterIDs = new List<RxGukey>();
		
		public const UInt16 messageId = 5098;
		public const Boolean fixedSize = false;
		
		
		public RxMission_BeginQuestMissionRequest()
		{
		}
		
		public override Boolean IsFixedSize { get { return fixedSize; } }
		
		public override Int32 GetBinarySize(DateTime __referenceDate)
		{
			// No constant term: both fields vary in length and there is no standalone RxGukey.
			return RxMission_BeginQuestMissionRequest.GetSize_String(questKey) + RxMission_BeginQuestMissionRequest.GetSize_RxGukey_array(characterIDs);
		}
		
		public override UInt16 Id { get { return messageId; } }
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// The character list goes before questKey even though questKey is declared first;
			// FromBinary keeps this order.
			Write_RxGukey_array(__data, characterIDs);
			Write_String(__data, questKey);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			characterIDs = Read_RxGukey_array(__data);
			questKey = Read_String(__data);
		}

		public override String ToString()
		{
			return "{ " + "questKey = " + NullableToString(questKey) + "; " + "characterIDs = " + NullableToString(characterIDs) + "; " + "}";
		}
		
		public override Boolean Equals(System.Object obj)
		{
			if (obj is RxMission_BeginQuestMissionRequest)
				return this.Equals((RxMission_BeginQuestMissionRequest)obj);
			return false;
		}
		
		public Boolean Equals(RxMission_BeginQuestMissionRequest other)
		{
			// questKey is compared by string value. characterIDs is compared item by item.
			if (!System.Object.Equals(this.questKey, other.questKey)) return false;
			if (!Engine.Network.RxNetMessageBase.Equals(this.characterIDs, other.characterIDs)) return false;
			return true;
		}
		
		public override Int32 GetHashCode()
		{
			unchecked
			{
				Int32 result = 17;
				// The questKey hash goes in first, matching the order Equals checks fields.
				result = result * 23 + NullableGetHashCode(questKey);
				result = result * 23 + NullableGetHashCode(characterIDs);
				return result;
			}
		}
	}
}
