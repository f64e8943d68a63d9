/*
 * Client request that names a territory by a string, its only body field. The size depends on that
 * string, so GetBinarySize asks GetSize_String instead of returning a constant, and that count
 * must match what Write_String emits. Equality and hashing depend on territoryID alone.
 */
using System;
using System.IO;
using Engine.Network;


namespace Messages.guildwar
{
	public class RxGuildWar_BuildFortRequest : RxNetMessageBase, IEquatable<RxGuildWar_BuildFortRequest>
	{
public string territoryID;
		public const ushort messageId = 48399;
		/// <summary>
		/// False because the encoded length follows the length of territoryID.
		/// </summary>
		public const bool fixedSize = false;
		public override bool IsFixedSize
		{
			get { return RxGuildWar_BuildFortRequest.fixedSize; }
		}

		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return
				RxNetMessageBase.GetSize_String(this.territoryID);
		}

		public override ushort Id
		{
			get { return RxGuildWar_BuildFortRequest.messageId; }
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
			if (obj is RxGuildWar_BuildFortRequest)
			{
				return this.Equals((RxGuildWar_BuildFortRequest)obj);
			}
			return false;
		}

		public bool Equals(RxGuildWar_BuildFortRequest other)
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
