/*
 * Serializes a request whose only content is a string naming the award to grant. The bytes are
 * just that string, written with the base class's string helper and with no header before it.
 * Sizing, writing and reading each touch this single field.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.debug
{
	/// <summary>
	/// Request to award bundle of items.
	/// </summary>
	public class RxDebug_CheatAwardItemsRequest : RxNetMessageBase, IEquatable<RxDebug_CheatAwardItemsRequest>
	{
		/// <summary>
		/// Null is allowed at the object level; how it is encoded depends on the base string
		/// helpers.
		/// </summary>
		public string awardID;
		
		public const ushort messageId = 62761;
		
		public RxDebug_CheatAwardItemsRequest()
		{
		}
		
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		/// <summary>
		/// Not fixed because the encoded string length changes with its content.
		/// </summary>
		public const bool fixedSize = false;
		
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return GetSize_String(awardID)
			;
		}
		
		public override ushort Id
		{
			get { return messageId; }
		}
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			Write_String(__data, awardID);
		}
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			awardID = Read_String(__data);
		}
		
		public override string ToString()
		{
			return "{ "
				+ "awardID = " + RxNetMessageBase.NullableToString(awardID)
				+ "; }";
		}
		
		public override bool Equals(object obj)
		{
			return obj is RxDebug_CheatAwardItemsRequest
				&& Equals((RxDebug_CheatAwardItemsRequest) obj);
		}
		
		public bool Equals(RxDebug_CheatAwardItemsRequest other)
		{
			// object.Equals compares the strings by value and treats two nulls as equal.
			if(!object.Equals(awardID, other.awardID)) { return false; }
			
			return true;
		}
		
		public override int GetHashCode()
		{
			// Starts from 17 because there is no base response hash to build on.
			int result = 17;
			result = result*23 + RxNetMessageBase.NullableGetHashCode(awardID);
			return result;
		}
	}
}
