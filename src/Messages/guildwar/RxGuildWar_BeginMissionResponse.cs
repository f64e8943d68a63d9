/*
 * Carries the server's reply to a guild-war mission start: the shared RxServerResponse header,
 * then a nested mission info block, a fail reason code, two flags and a ticket key. GetBinarySize,
 * ToBinary and FromBinary must agree on one wire order, which is not the declaration order: base
 * fields, missionInfo, failReasonCode, fortPresent, bountyUsed, ticketID. Equals, GetHashCode and
 * ToString start from the base class and then cover all five fields, so two replies match only
 * when the header and every field match.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;
using Messages.mission;


namespace Messages.guildwar
{
	public class RxGuildWar_BeginMissionResponse : RxServerResponse, IEquatable<RxGuildWar_BeginMissionResponse>
	{
/// <summary>
/// Created up front so FromBinary can fill it in place; GetBinarySize, ToBinary and FromBinary all
/// call into it, so it must not be left null.
/// </summary>
public RxMission_MissionInfo missionInfo = new RxMission_MissionInfo();
		public RxGukey ticketID;
		public RxMission_FailReasonCode failReasonCode;
		public bool bountyUsed;
		public bool fortPresent;
		public const ushort messageId = 52946;
		/// <summary>
		/// False because missionInfo's size is computed per instance rather than known in advance.
		/// </summary>
		public const bool fixedSize = false;
		public override bool IsFixedSize
		{
			get { return RxGuildWar_BeginMissionResponse.fixedSize; }
		}

		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			// The 19 is the fixed tail after missionInfo: 1 byte for the uint8 reason code, 1 byte
			// for each of the two flags and 16 for the ticket key, the same 16 that
			// RxGuildWar_Bounty declares for a lone key.
			return
				base.GetBinarySize(__referenceDate) +
				this.missionInfo.GetBinarySize(__referenceDate) + 19;
		}

		public override ushort Id
		{
			get { return RxGuildWar_BeginMissionResponse.messageId; }
		}

		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
			this.missionInfo.ToBinary(__data, __referenceDate);
			// The enum is narrowed to a single byte here and cast back from that byte in
			// FromBinary.
			RxNetMessageBase.Write_uint8(__data, (byte)this.failReasonCode);
			// fortPresent is written before bountyUsed, the reverse of their declaration order;
			// FromBinary reads them in this same order, so changing only one side would swap the
			// two flags.
			RxNetMessageBase.Write_boolean(__data, this.fortPresent);
			RxNetMessageBase.Write_boolean(__data, this.bountyUsed);
			RxNetMessageBase.Write_RxGukey(__data, this.ticketID);
		}

		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			// The stream carries no field tags, so each read must follow ToBinary's order exactly.
			this.missionInfo.FromBinary(__data, __referenceDate);
			this.failReasonCode = (RxMission_FailReasonCode)RxNetMessageBase.Read_uint8(__data);
			this.fortPresent = RxNetMessageBase.Read_boolean(__data);
			this.bountyUsed = RxNetMessageBase.Read_boolean(__data);
			this.ticketID = RxNetMessageBase.Read_RxGukey(__data);
		}

		public override string ToString()
		{
			return "{ " + base.ToString() + "ticketID = " + RxNetMessageBase.NullableToString(this.ticketID) + "; missionInfo = " + RxNetMessageBase.NullableToString(this.missionInfo) + "; failReasonCode = " + RxNetMessageBase.NullableToString(this.failReasonCode) + "; bountyUsed = " + RxNetMessageBase.NullableToString(this.bountyUsed) + "; fortPresent = " + RxNetMessageBase.NullableToString(this.fortPresent) + "; }";
		}

		public override bool Equals(object obj)
		{
			// A null or an object of another type fails the is test and yields false.
			if (obj is RxGuildWar_BeginMissionResponse)
			{
				return this.Equals((RxGuildWar_BeginMissionResponse)obj);
			}
			return false;
		}

		public bool Equals(RxGuildWar_BeginMissionResponse other)
		{
			// The header comparison runs first, so a mismatch there returns before any field is
			// compared.
			if (!base.Equals(other))
			{
				return false;
			}
			if (!object.Equals(this.ticketID, other.ticketID))
			{
				return false;
			}
			if (!object.Equals(this.missionInfo, other.missionInfo))
			{
				return false;
			}
			if (!object.Equals(this.failReasonCode, other.failReasonCode))
			{
				return false;
			}
			if (!object.Equals(this.bountyUsed, other.bountyUsed))
			{
				return false;
			}
			if (!object.Equals(this.fortPresent, other.fortPresent))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			// Seeds with the base hash and folds in each field with multiplier 23, using the same
			// fields Equals compares so equal messages hash alike; the int arithmetic wraps on
			// overflow in C#'s default unchecked context.
			int hash = base.GetHashCode();
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.ticketID);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.missionInfo);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.failReasonCode);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.bountyUsed);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.fortPresent);
			return hash;
		}
	}
}
