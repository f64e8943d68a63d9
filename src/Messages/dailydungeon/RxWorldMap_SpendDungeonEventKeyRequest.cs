/*
 * Sends one RxWorldMap_NodeIDInfo, nodeIDInfo, under id 33348 as a fixed-size message of 32 bytes.
 * Writing and reading are handed to the nested object, while GetBinarySize returns the constant
 * without asking it. That constant therefore has to match the number of bytes nodeIDInfo writes.
 * Equality and hashing come from the nested object.
 */
namespace Messages.dailydungeon
{
	using System;
	using Engine.Network;
	//////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Messages.dailydungeon.RxWorldMap_SpendDungeonEventKeyRequest
	/// </summary>
	public class RxWorldMap_SpendDungeonEventKeyRequest : RxNetMessageBase, System.IEquatable<RxWorldMap_SpendDungeonEventKeyRequest>
	{
		public const ushort messageId = 33348;

		/// <summary>
		/// This byte count is reported for every instance, so any change to what
		/// RxWorldMap_NodeIDInfo writes needs this value updated.
		/// </summary>
		public const int binarySize = 32;

		public const bool fixedSize = true;

		public Messages.node.RxWorldMap_NodeIDInfo nodeIDInfo = new Messages.node.RxWorldMap_NodeIDInfo();

		public RxWorldMap_SpendDungeonEventKeyRequest()
		{
		}

		public override bool IsFixedSize
		{
			get
			{
				return true;
			}
		}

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

		/// <summary>
		/// Reads into the instance created at construction rather than allocating a new one.
		/// </summary>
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
			if (obj is RxWorldMap_SpendDungeonEventKeyRequest)
				return Equals((RxWorldMap_SpendDungeonEventKeyRequest)obj);
			else
				return false;
		}

		public bool Equals(RxWorldMap_SpendDungeonEventKeyRequest other)
		{
			if (!object.Equals(this.nodeIDInfo, other.nodeIDInfo))
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			int ___hash = 17;
			___hash = ___hash * 23 + NullableGetHashCode(nodeIDInfo);
			return ___hash;
		}
	}
}
