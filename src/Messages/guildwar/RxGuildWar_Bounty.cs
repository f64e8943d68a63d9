/*
 * Holds one guild key and serializes it as a fixed 16-byte block, using the same key read and
 * write helpers as the messages around it. It derives from RxNetMessageBase without overriding Id,
 * and its equality and hash depend on guildID alone.
 */
using System;
using System.IO;
using Engine.Network;


namespace Messages.guildwar
{
	public class RxGuildWar_Bounty : RxNetMessageBase, IEquatable<RxGuildWar_Bounty>
	{
public RxGukey guildID;
		/// <summary>
		/// GetBinarySize returns this whatever the key holds, so the key writer must emit exactly
		/// 16 bytes.
		/// </summary>
		public const int binarySize = 16;
		public const bool fixedSize = true;
		public override bool IsFixedSize
		{
			get { return RxGuildWar_Bounty.fixedSize; }
		}

		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return RxGuildWar_Bounty.binarySize;
		}

		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
		{
			RxNetMessageBase.Write_RxGukey(__data, this.guildID);
		}

		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
		{
			this.guildID = RxNetMessageBase.Read_RxGukey(__data);
		}

		public override string ToString()
		{
			return "{ guildID = " + RxNetMessageBase.NullableToString(this.guildID) + "; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxGuildWar_Bounty)
			{
				return this.Equals((RxGuildWar_Bounty)obj);
			}
			return false;
		}

		public bool Equals(RxGuildWar_Bounty other)
		{
			if (!object.Equals(this.guildID, other.guildID))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			// There is no base hash to chain from, so the hash starts at 17 and folds in the one
			// field with 23.
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.guildID);
			return hash;
		}
	}
}
