/*
 * Client request that names a territory by a string, its only body field, laid out the same way as
 * the fort-building request but under a different Id. The body length follows that string, so
 * GetBinarySize uses GetSize_String, which must agree with Write_String. Equality and hashing
 * depend only on territoryID.
 */
using System;
using System.IO;
using Engine.Network;


namespace Messages.guildwar
{
	public class RxGuildWar_ClaimPointsRequest : RxNetMessageBase, IEquatable<RxGuildWar_ClaimPointsRequest>
	{
public string territoryID;
		public const ushort messageId = 49941;
		/// <summary>
		/// False because the encoded length varies with territoryID.
		/// </summary>
		public const bool fixedSize = false;
		public override bool IsFixedSize
		{
			get { return RxGuildWar_ClaimPointsRequest.fixedSize; }
		}

		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return
				RxNetMessageBase.GetSize_String(this.territoryID);
		}

		public override ushort Id
		{
			get { return RxGuildWar_ClaimPointsRequest.messageId; }
		}

		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
		{
			RxNetMessageBase.Write_String(__data, this.territoryID);
		}

		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
		{
			// Reads one string and nothing more, mirroring ToBinary.
			this.territoryID = RxNetMessageBase.Read_String(__data);
		}

		public override string ToString()
		{
			return "{ territoryID = " + RxNetMessageBase.NullableToString(this.territoryID) + "; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxGuildWar_ClaimPointsRequest)
			{
				return this.Equals((RxGuildWar_ClaimPointsRequest)obj);
			}
			return false;
		}

		public bool Equals(RxGuildWar_ClaimPointsRequest other)
		{
			// object.Equals compares strings by value and treats two null IDs as equal.
			if (!object.Equals(this.territoryID, other.territoryID))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.territoryID);
			return hash;
		}
	}
}
