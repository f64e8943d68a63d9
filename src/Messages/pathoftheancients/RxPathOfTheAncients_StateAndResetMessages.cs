/*
 * Defines the messages for a path-of-the-ancients feature: a player-state record, two payload-less
 * requests, a response wrapping the state, a reset response and a reward wrapper. Responses derive
 * from message.RxServerResponse and serialize the base fields before their own, while the others
 * derive from RxNetMessageBase directly. Nested values are handled by calling their own
 * GetBinarySize, ToBinary and FromBinary, so a change to the player record or the reward
 * definition changes the size and layout of every message that embeds it. FromBinary reads fields
 * by position in the order ToBinary wrote them, so both sides must stay in step.
 */
using System;
using System.Collections.Generic;

namespace Messages.pathoftheancients
{
	/// <summary>
	/// State record with no Id of its own, embedded in RxPathOfTheAncients_RefreshStateResponse;
	/// its wire order differs from its declaration order.
	/// </summary>
	public class RxPathOfTheAncients_PlayerData : Engine.Network.RxNetMessageBase, System.IEquatable<RxPathOfTheAncients_PlayerData>
	{
		public string currentPathID;

		public string currentPhaseID;

		/// <summary>
		/// Sent as a single byte, so only enum values from 0 to 255 survive a round trip.
		/// </summary>
		public RxPathOfTheAncients_PhaseType currentPhaseType;

		public const bool fixedSize = false;

		/// <summary>
		/// Starts as an empty list; FromBinary replaces it with the list it reads, so references to
		/// the old list do not see the new data.
		/// </summary>
		public List<RxPathOfTheAncients_NodeData> nodeData = new List<RxPathOfTheAncients_NodeData>();

		/// <summary>
		/// Defaults to 1 on a new instance; FromBinary always overwrites it with the value read.
		/// </summary>
		public int currentRank = 1;

		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize(DateTime __referenceDate)
		{
			// The constant 5 covers the fixed fields: 1 byte for the phase type and 4 for the
			// int32 rank. The two strings and the node list add their own variable sizes.
			return (
			  GetSize_String(this.currentPathID)
			+ GetSize_String(this.currentPhaseID)
			+ GetSize_object_array(this.nodeData, __referenceDate)
			+ 5);
		}

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
			// Write order is phase type, node list, path id, phase id, rank. FromBinary reads in
			// exactly this order, and swapping two lines in one method without the other misreads
			// every later field.
			Write_uint8(__data, (byte)this.currentPhaseType);
			Write_object_array(__data, this.nodeData, __referenceDate);
			Write_String(__data, this.currentPathID);
			Write_String(__data, this.currentPhaseID);
			Write_int32(__data, this.currentRank);
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
			this.currentPhaseType = (RxPathOfTheAncients_PhaseType)Read_uint8(__data);
			this.nodeData = Read_object_array<RxPathOfTheAncients_NodeData>(__data, __referenceDate);
			this.currentPathID = Read_String(__data);
			this.currentPhaseID = Read_String(__data);
			this.currentRank = Read_int32(__data);
		}

		public override string ToString()
		{
			return "{ " + "currentPathID = " + NullableToString(this.currentPathID) + "; " + "currentPhaseID = " + NullableToString(this.currentPhaseID) + "; " + "currentPhaseType = " + NullableToString(this.currentPhaseType) + "; " + "nodeData = " + NullableToString(this.nodeData) + "; " + "currentRank = " + NullableToString(this.currentRank) + "; " + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxPathOfTheAncients_PlayerData)
			{
				return Equals((RxPathOfTheAncients_PlayerData)obj);
			}
			return false;
		}

		public bool Equals(RxPathOfTheAncients_PlayerData other)
		{
			if (!object.Equals(this.currentPathID, other.currentPathID))
			{
				return false;
			}
			if (!object.Equals(this.currentPhaseID, other.currentPhaseID))
			{
				return false;
			}
			if (!object.Equals(this.currentPhaseType, other.currentPhaseType))
			{
				return false;
			}
			// The node list is compared through the two-argument static Equals reached via
			// RxNetMessageBase, not by object.Equals as the other fields are.
			if (!Engine.Network.RxNetMessageBase.Equals(this.nodeData, other.nodeData))
			{
				return false;
			}
			if (!object.Equals(this.currentRank, other.currentRank))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			// Each field is folded in as hash * 23 + field hash, starting from 17, in declaration
			// order.
			int hash = 17;
			hash = hash * 23 + NullableGetHashCode(this.currentPathID);
			hash = hash * 23 + NullableGetHashCode(this.currentPhaseID);
			hash = hash * 23 + NullableGetHashCode(this.currentPhaseType);
			hash = hash * 23 + NullableGetHashCode(this.nodeData);
			hash = hash * 23 + NullableGetHashCode(this.currentRank);
			return hash;
		}
	}

	/// <summary>
	/// Wraps one player-state record behind the server-response base fields.
	/// </summary>
	public class RxPathOfTheAncients_RefreshStateResponse : message.RxServerResponse, System.IEquatable<RxPathOfTheAncients_RefreshStateResponse>
	{
		public const ushort messageId = 32957;

		public const bool fixedSize = false;

		public RxPathOfTheAncients_PlayerData playerData = new RxPathOfTheAncients_PlayerData();

		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize(DateTime __referenceDate)
		{
			// Total size is the base response's fields plus the embedded record, matching the two
			// writes below.
			return base.GetBinarySize(__referenceDate) + this.playerData.GetBinarySize(__referenceDate);
		}

		public override ushort Id { get { return messageId; } }

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
			// Base fields go first; FromBinary reads them first too, so the record's bytes start
			// right after them.
			base.ToBinary(__data, __referenceDate);
			this.playerData.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			// Fills the existing playerData instance in place rather than creating a new one, so
			// the field must be non-null before reading.
			this.playerData.FromBinary(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ " + base.ToString() + "playerData = " + NullableToString(this.playerData) + "; " + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxPathOfTheAncients_RefreshStateResponse)
			{
				return Equals((RxPathOfTheAncients_RefreshStateResponse)obj);
			}
			return false;
		}

		public bool Equals(RxPathOfTheAncients_RefreshStateResponse other)
		{
			// Base fields are compared first; any difference there fails the comparison before
			// playerData is checked.
			if (!base.Equals(other))
			{
				return false;
			}
			if (!object.Equals(this.playerData, other.playerData))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			// Starts from the base hash instead of 17, so two responses with equal playerData but
			// different base fields usually hash apart.
			int hash = base.GetHashCode();
			hash = hash * 23 + NullableGetHashCode(this.playerData);
			return hash;
		}
	}

	/// <summary>
	/// Carries no payload; only its Id distinguishes it on the wire, and any two instances compare
	/// equal.
	/// </summary>
	public class RxPathOfTheAncients_ResetRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxPathOfTheAncients_ResetRequest>
	{
		public const ushort messageId = 34462;

		public const int binarySize = 0;

		public const bool fixedSize = true;

		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		public override ushort Id { get { return messageId; } }

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
		}

		public override string ToString()
		{
			return "{ " + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxPathOfTheAncients_ResetRequest)
			{
				return Equals((RxPathOfTheAncients_ResetRequest)obj);
			}
			return false;
		}

		public bool Equals(RxPathOfTheAncients_ResetRequest other)
		{
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			return hash;
		}
	}

	/// <summary>
	/// Adds nothing to the base response: size, serialization, ToString, Equals and the hash all
	/// defer to message.RxServerResponse, yet it is marked not fixed-size.
	/// </summary>
	public class RxPathOfTheAncients_ResetResponse : message.RxServerResponse, System.IEquatable<RxPathOfTheAncients_ResetResponse>
	{
		public const ushort messageId = 34580;

		public const bool fixedSize = false;

		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return base.GetBinarySize(__referenceDate);
		}

		public override ushort Id { get { return messageId; } }

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ " + base.ToString() + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxPathOfTheAncients_ResetResponse)
			{
				return Equals((RxPathOfTheAncients_ResetResponse)obj);
			}
			return false;
		}

		public bool Equals(RxPathOfTheAncients_ResetResponse other)
		{
			if (!base.Equals(other))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hash = base.GetHashCode();
			return hash;
		}
	}

	/// <summary>
	/// Delegates size, writing and reading entirely to the embedded reward definition, so its wire
	/// form is exactly that definition's bytes.
	/// </summary>
	public class RxPathOfTheAncients_RewardMessage : Engine.Network.RxNetMessageBase, System.IEquatable<RxPathOfTheAncients_RewardMessage>
	{
		public const ushort messageId = 49081;

		public const bool fixedSize = false;

		public Messages.reward.RxReward_RewardDefinition rewards = new Messages.reward.RxReward_RewardDefinition();

		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return this.rewards.GetBinarySize(__referenceDate);
		}

		public override ushort Id { get { return messageId; } }

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
			this.rewards.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
			// Reads into the existing rewards instance rather than replacing it.
			this.rewards.FromBinary(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ " + "rewards = " + NullableToString(this.rewards) + "; " + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxPathOfTheAncients_RewardMessage)
			{
				return Equals((RxPathOfTheAncients_RewardMessage)obj);
			}
			return false;
		}

		public bool Equals(RxPathOfTheAncients_RewardMessage other)
		{
			if (!object.Equals(this.rewards, other.rewards))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + NullableGetHashCode(this.rewards);
			return hash;
		}
	}

	/// <summary>
	/// Payload-less request identified only by its Id; GetBinarySize is 0 and both serialization
	/// methods do nothing.
	/// </summary>
	public class RxPathOfTheAncients_StateRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxPathOfTheAncients_StateRequest>
	{
		public const ushort messageId = 56832;

		public const int binarySize = 0;

		public const bool fixedSize = true;

		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		public override ushort Id { get { return messageId; } }

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
		}

		public override string ToString()
		{
			return "{ " + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxPathOfTheAncients_StateRequest)
			{
				return Equals((RxPathOfTheAncients_StateRequest)obj);
			}
			return false;
		}

		public bool Equals(RxPathOfTheAncients_StateRequest other)
		{
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			return hash;
		}
	}
}
