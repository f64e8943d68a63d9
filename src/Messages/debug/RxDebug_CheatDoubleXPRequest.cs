/*
 * Serializes a request holding one 32-bit integer, the number of minutes the double-XP effect
 * should last. The payload is exactly four bytes with no header. That is why the class reports a
 * fixed size and returns a constant instead of measuring its content.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.debug
{
	/// <summary>
	/// Activates double xp for amount of time selected.
	/// </summary>
	public class RxDebug_CheatDoubleXPRequest : RxNetMessageBase, IEquatable<RxDebug_CheatDoubleXPRequest>
	{
		/// <summary>
		/// Sent as given; nothing here checks the range, so zero or negative minutes reach the
		/// receiver unchanged.
		/// </summary>
		public int durationInMinutes;
		
		public const ushort messageId = 20701;
		
		public RxDebug_CheatDoubleXPRequest()
		{
		}
		
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		public const bool fixedSize = true;
		
		/// <summary>
		/// Four bytes, matching the single Write_int32 in ToBinary; adding a field means changing
		/// this constant along with fixedSize.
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
			Write_int32(__data, durationInMinutes);
		}
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			// Reads the same single int32 that ToBinary writes, in the same width.
			durationInMinutes = Read_int32(__data);
		}
		
		public override string ToString()
		{
			return "{ "
				+ "durationInMinutes = " + RxNetMessageBase.NullableToString(durationInMinutes)
				+ "; }";
		}
		
		public override bool Equals(object obj)
		{
			return obj is RxDebug_CheatDoubleXPRequest
				&& Equals((RxDebug_CheatDoubleXPRequest) obj);
		}
		
		public bool Equals(RxDebug_CheatDoubleXPRequest other)
		{
			// Both ints are boxed into object.Equals, which compares them by value.
			if(!object.Equals(durationInMinutes, other.durationInMinutes)) { return false; }
			
			return true;
		}
		
		public override int GetHashCode()
		{
			int result = 17;
			result = result*23 + RxNetMessageBase.NullableGetHashCode(durationInMinutes);
			return result;
		}
	}
}
