/*
 * Sends one RxWorldMap_NodeIDInfo under id 24152 as a fixed 32-byte message, with the nested
 * object doing the actual writing and reading. The size comes from the binarySize constant rather
 * than from nodeIDInfo, so the two must stay in agreement. Equality, hash and text form are taken
 * from the nested object.
 */
namespace Messages.dailydungeon
{
	using System;
	using Engine.Network;
	//////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Messages.dailydungeon.RxWorldMap_SpendTempleKeyRequest
	/// </summary>
	public class RxWorldMap_SpendTempleKeyRequest : RxNetMessageBase, System.IEquatable<RxWorldMap_SpendTempleKeyRequest>
	{
		public const ushort messageId = 24152;

		public const int binarySize = 32;

		public const bool fixedSize = true;

		public Messages.node.RxWorldMap_NodeIDInfo nodeIDInfo = new Messages.node.RxWorldMap_NodeIDInfo();

		public RxWorldMap_SpendTempleKeyRequest()
		{
		}

		public override bool IsFixedSize
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Ignores the reference date and returns the constant 32, whatever the contents.
		/// </summary>
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			int ___size = binarySize;
			return ___size;
		}

		public override ushort Id
		{
			get
			{
				return messageId;
			}
		}

		public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
		{
			nodeIDInfo.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			nodeIDInfo.FromBinary(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ " +
					"nodeIDInfo = " + NullableToString(nodeIDInfo) + "; " +
					"}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxWorldMap_SpendTempleKeyRequest)
				return Equals((RxWorldMap_SpendTempleKeyRequest)obj);
			else
				return false;
		}

		public bool Equals(RxWorldMap_SpendTempleKeyRequest other)
		{
			if (!object.Equals(this.nodeIDInfo, other.nodeIDInfo))
				return false;

			return true;
		}

		/// <summary>
		/// Gives 391 plus the node info's hash, from the seed 17 times 23; both this hash and the
		/// object.Equals call in Equals defer to the nested type.
		/// </summary>
		public override int GetHashCode()
		{
			int ___hash = 17;
			___hash = ___hash * 23 + NullableGetHashCode(nodeIDInfo);
			return ___hash;
		}
	}
}
