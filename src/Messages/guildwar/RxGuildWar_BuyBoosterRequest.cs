/*
 * Client request that names a booster by a string, its only body field. The body length follows
 * that string, so GetBinarySize defers to GetSize_String, which must agree with the bytes that
 * Write_String produces. Equality and hashing look only at boostID.
 */
using System;
using System.IO;
using Engine.Network;


namespace Messages.guildwar
{
	public class RxGuildWar_BuyBoosterRequest : RxNetMessageBase, IEquatable<RxGuildWar_BuyBoosterRequest>
	{
public string boostID;
		public const ushort messageId = 15685;
		/// <summary>
		/// False because the encoded length varies with boostID.
		/// </summary>
		public const bool fixedSize = false;
		public override bool IsFixedSize
		{
			get { return RxGuildWar_BuyBoosterRequest.fixedSize; }
		}

		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return
				RxNetMessageBase.GetSize_String(this.boostID);
		}

		public override ushort Id
		{
			get { return RxGuildWar_BuyBoosterRequest.messageId; }
		}

		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
		{
			RxNetMessageBase.Write_String(__data, this.boostID);
		}

		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
		{
			// Reads one string and nothing more, mirroring ToBinary.
			this.boostID = RxNetMessageBase.Read_String(__data);
		}

		public override string ToString()
		{
			return "{ boostID = " + RxNetMessageBase.NullableToString(this.boostID) + "; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxGuildWar_BuyBoosterRequest)
			{
				return this.Equals((RxGuildWar_BuyBoosterRequest)obj);
			}
			return false;
		}

		public bool Equals(RxGuildWar_BuyBoosterRequest other)
		{
			// object.Equals compares strings by value and treats two null IDs as equal.
			if (!object.Equals(this.boostID, other.boostID))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.boostID);
			return hash;
		}
	}
}
