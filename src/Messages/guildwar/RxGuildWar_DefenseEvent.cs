/*
 * A network message recording one defense in a guild war: which node, when, the attacker's
 * account, replay and hero keys, and whether the defense held. GetBinarySize, ToBinary and
 * FromBinary work together: callers can size a buffer first, then write or read the fields in one
 * fixed wire order that differs from declaration order. The same reference date is passed to all
 * three so the timestamp encodes and decodes consistently. Equality and hashing cover all seven
 * fields.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using Engine.Network;

namespace Messages.guildwar
{
	public class RxGuildWar_DefenseEvent : RxNetMessageBase, IEquatable<RxGuildWar_DefenseEvent>
	{
		public RxGukey messageID;
		public string nodeID;
		public DateTime timestamp;
		public RxGukey attackerReplayID;
		public RxGukey attackerAccountID;
		public List<RxGukey> attackerHeroIDs = new List<RxGukey>();
		public bool defenseSuccess;

		public RxGuildWar_DefenseEvent()
		{
		}

		/// <summary>
		/// Not fixed size, because nodeID, timestamp and attackerHeroIDs have encoded lengths that
		/// vary per instance.
		/// </summary>
		public override bool IsFixedSize { get { return fixedSize; } }
		public const bool fixedSize = false;

		#region Binary
		public override int GetBinarySize(DateTime __referenceDate)
		{
			// The constant 49 covers the fixed-width fields: three RxGukey values at 16 bytes each
			// (the size the opponent request declares for its single key) plus one byte for the
			// boolean. 3 × 16 + 1 = 49.
			return GetSize_String(nodeID) + GetSize_RxDate(timestamp, __referenceDate) + GetSize_RxGukey_array(attackerHeroIDs) + 49;
		}

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// This write order is the wire format. FromBinary must read the same fields in exactly
			// this order, so reordering either method alone corrupts every later field.
			Write_RxGukey(__data, attackerAccountID);
			Write_boolean(__data, defenseSuccess);
			Write_RxDate(__data, timestamp, __referenceDate);
			Write_RxGukey_array(__data, attackerHeroIDs);
			Write_String(__data, nodeID);
			Write_RxGukey(__data, messageID);
			Write_RxGukey(__data, attackerReplayID);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			attackerAccountID = Read_RxGukey(__data);
			defenseSuccess = Read_boolean(__data);
			// The reference date must match the one used when writing, or the decoded timestamp
			// will differ.
			timestamp = Read_RxDate(__data, __referenceDate);
			attackerHeroIDs = Read_RxGukey_array(__data);
			nodeID = Read_String(__data);
			messageID = Read_RxGukey(__data);
			attackerReplayID = Read_RxGukey(__data);
		}
		#endregion	
	
		#region Equals
		public override string ToString()
		{ return "{ messageID = " + NullableToString(messageID) + "; nodeID = " + NullableToString(nodeID) + "; timestamp = " + NullableToString(timestamp) + "; attackerReplayID = " + NullableToString(attackerReplayID) + "; attackerAccountID = " + NullableToString(attackerAccountID) + "; attackerHeroIDs = " + NullableToString(attackerHeroIDs) + "; defenseSuccess = " + NullableToString(defenseSuccess) + "; }"; }

		public override bool Equals(object obj)
		{
			if (obj is RxGuildWar_DefenseEvent) {
				return Equals((RxGuildWar_DefenseEvent)obj);
			}
			return false;
		}

		public bool Equals(RxGuildWar_DefenseEvent other)
		{
			if (!Object.Equals(messageID, other.messageID)) {
				return false;
			}
			if (!Object.Equals(nodeID, other.nodeID)) {
				return false;
			}
			if (!Object.Equals(timestamp, other.timestamp)) {
				return false;
			}
			if (!Object.Equals(attackerReplayID, other.attackerReplayID)) {
				return false;
			}
			if (!Object.Equals(attackerAccountID, other.attackerAccountID)) {
				return false;
			}
			// The list goes through the base-class helper rather than Object.Equals, which would
			// compare only the two List references.
			if (!RxNetMessageBase.Equals(attackerHeroIDs, other.attackerHeroIDs)) {
				return false;
			}
			if (!Object.Equals(defenseSuccess, other.defenseSuccess)) {
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			// Standard 17/23 multiply-add combine over the same fields Equals checks, so equal
			// instances hash alike. It wraps on overflow in the default unchecked context.
			hash = hash * 23 + NullableGetHashCode(messageID);
			hash = hash * 23 + NullableGetHashCode(nodeID);
			hash = hash * 23 + NullableGetHashCode(timestamp);
			hash = hash * 23 + NullableGetHashCode(attackerReplayID);
			hash = hash * 23 + NullableGetHashCode(attackerAccountID);
			hash = hash * 23 + NullableGetHashCode(attackerHeroIDs);
			hash = hash * 23 + NullableGetHashCode(defenseSuccess);
			return hash;
		}
		#endregion
	}
}
