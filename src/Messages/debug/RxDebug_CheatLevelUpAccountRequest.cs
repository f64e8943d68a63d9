/*
 * Serializes a request asking for the account to go up by a number of levels, held in one 32-bit
 * integer. The payload is those four bytes with no header, so the class reports a fixed size and a
 * constant length. FromBinary always replaces the field's default with the value received.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.debug
{
	/// <summary>
	/// Client request to invoke database method LevelUpAccountByLevels
	/// </summary>
	public class RxDebug_CheatLevelUpAccountRequest : RxNetMessageBase, IEquatable<RxDebug_CheatLevelUpAccountRequest>
	{
		/// <summary>
		/// Defaults to 1, so a request sent without setting the field still asks for a single
		/// level; no range check is done here on zero or negative values.
		/// </summary>
		public int numLevels = 1;
		
		public const ushort messageId = 33245;
		
		public RxDebug_CheatLevelUpAccountRequest()
		{
		}
		
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		public const bool fixedSize = true;
		
		/// <summary>
		/// Four bytes, the width of the single int32 written by ToBinary.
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
			Write_int32(__data, numLevels);
		}
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			// Overwrites the default of 1 with the received value, so a deserialized request never
			// keeps the default unless 1 was sent.
			numLevels = Read_int32(__data);
		}
		
		public override string ToString()
		{
			return "{ "
				+ "numLevels = " + RxNetMessageBase.NullableToString(numLevels)
				+ "; }";
		}
		
		public override bool Equals(object obj)
		{
			return obj is RxDebug_CheatLevelUpAccountRequest
				&& Equals((RxDebug_CheatLevelUpAccountRequest) obj);
		}
		
		public bool Equals(RxDebug_CheatLevelUpAccountRequest other)
		{
			if(!object.Equals(numLevels, other.numLevels)) { return false; }
			
			return true;
		}
		
		public override int GetHashCode()
		{
			int result = 17;
			result = result*23 + RxNetMessageBase.NullableGetHashCode(numLevels);
			return result;
		}
	}
}
