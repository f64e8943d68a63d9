/*
 * Serializes a request that names an item group with one 32-bit integer, so the receiver can add
 * an item from that group. The payload is those four bytes and nothing else, with no header.
 * Because of this the class reports a fixed size and returns a constant.
 */
using System;
using System.IO;
using System.Linq;
using Engine.Network;

namespace Messages.debug
{
	/// <summary>
	/// Client request to invoke database method AddRandomItemFromGroupToAccount
	/// </summary>
	public class RxDebug_CheatEquipmentRequest : RxNetMessageBase, IEquatable<RxDebug_CheatEquipmentRequest>
	{
		/// <summary>
		/// ItemGroupID that item is drawn from and added to off
		/// </summary>
		public int groupID;
		
		public const ushort messageId = 54066;
		
		public RxDebug_CheatEquipmentRequest()
		{
		}
		
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		/// <summary>
		/// Fixed because the only field is an int32, whose encoded width never changes.
		/// </summary>
		public const bool fixedSize = true;
		
		/// <summary>
		/// Four bytes, the width of the one int32 written in ToBinary.
		/// </summary>
		public const int binarySize = 4;
		
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}
		
		public override ushort Id
		{
			get { return messageId; }
		}
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// The whole message body is this integer; any value, including zero or negative, is
			// written unchanged.
			Write_int32(__data, groupID);
		}
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			groupID = Read_int32(__data);
		}
		
		public override string ToString()
		{
			return "{ "
				+ "groupID = " + RxNetMessageBase.NullableToString(groupID)
				+ "; }";
		}
		
		public override bool Equals(object obj)
		{
			return obj is RxDebug_CheatEquipmentRequest
				&& Equals((RxDebug_CheatEquipmentRequest) obj);
		}
		
		public bool Equals(RxDebug_CheatEquipmentRequest other)
		{
			// Compares the boxed ints by value through object.Equals.
			if(!object.Equals(groupID, other.groupID)) { return false; }
			
			return true;
		}
		
		public override int GetHashCode()
		{
			// Starts at 17 and folds in the single field with multiplier 23, as the other request
			// types do.
			int result = 17;
			result = result*23 + RxNetMessageBase.NullableGetHashCode(groupID);
			return result;
		}
	}
}
