/*
 * Extends RxServerResponse with one RxWorldMap_NodeIDInfo, nodeIDInfo, under id 21992. Every
 * method handles the base part first and the node info second: the base data is written and read
 * before the node bytes, and the size is the base size plus 32. The text form, equality and hash
 * all start from the base result. Because the base size is not constant, IsFixedSize is false.
 */
namespace Messages.dailydungeon
{
	using System;
	using Engine.Network;
	//////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Messages.dailydungeon.RxWorldMap_SpendDungeonEventKeyResponse
	/// </summary>
	public class RxWorldMap_SpendDungeonEventKeyResponse : Messages.message.RxServerResponse, System.IEquatable<RxWorldMap_SpendDungeonEventKeyResponse>
	{
		public const bool fixedSize = false;

		public const ushort messageId = 21992;

		public Messages.node.RxWorldMap_NodeIDInfo nodeIDInfo = new Messages.node.RxWorldMap_NodeIDInfo();

		public RxWorldMap_SpendDungeonEventKeyResponse()
		{
		}

		public override bool IsFixedSize
		{
			get
			{
				return false;
			}
		}

		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			int ___size = 0;
			___size += base.GetBinarySize(__referenceDate);
			// These are the same 32 bytes that the fixed-size requests declare for
			// RxWorldMap_NodeIDInfo, and the count must match what nodeIDInfo.ToBinary writes.
			___size += 32;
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
			base.ToBinary(__data, __referenceDate);
			nodeIDInfo.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			nodeIDInfo.FromBinary(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ " + base.ToString() + "nodeIDInfo = " + NullableToString(nodeIDInfo) + "; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxWorldMap_SpendDungeonEventKeyResponse)
				return Equals((RxWorldMap_SpendDungeonEventKeyResponse)obj);
			else
				return false;
		}

		public bool Equals(RxWorldMap_SpendDungeonEventKeyResponse other)
		{
			if (!base.Equals(other))
				return false;
			if (!object.Equals(this.nodeIDInfo, other.nodeIDInfo))
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			// Starts from the base hash rather than 17, then folds in the node info with the
			// multiplier 23.
			int ___hash = base.GetHashCode();
			___hash = ___hash * 23 + NullableGetHashCode(nodeIDInfo);
			return ___hash;
		}
	}
}
