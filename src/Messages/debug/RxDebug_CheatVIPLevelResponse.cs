/*
 * Returns the result of a VIP level change: the base response followed by one 32-bit integer with
 * the new VIP XP total. Sizing, writing and reading all place the base part first and the integer
 * last, so sender and receiver must agree on that order. Equality and hashing cover both parts.
 */
using System;
using System.IO;
using System.Linq;
using Engine.Network;
using Messages.message;

namespace Messages.debug
{
	/// <summary>
	/// Response result from VIP level update
	/// </summary>
	public class RxDebug_CheatVIPLevelResponse : RxServerResponse, IEquatable<RxDebug_CheatVIPLevelResponse>
	{
		/// <summary>
		/// The xp that equates to the new level
		/// </summary>
		public int newVIPXPTotal;
		
		public const ushort messageId = 3866;
		
		public RxDebug_CheatVIPLevelResponse()
		{
		}
		
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		/// <summary>
		/// Variable because the base part's size comes from the base class, even though the added
		/// integer is a fixed four bytes.
		/// </summary>
		public const bool fixedSize = false;
		
		public override int GetBinarySize(DateTime __referenceDate)
		{
			// Adds 4 bytes for newVIPXPTotal to the base size; if the base reports 6 bytes, this
			// returns 10.
			return base.GetBinarySize(__referenceDate)
				+ 4
			;
		}
		
		public override ushort Id
		{
			get { return messageId; }
		}
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
			// Written after the base part; FromBinary reads it in the same position, so moving it
			// in one method alone would misread the stream.
			Write_int32(__data, newVIPXPTotal);
		}
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			newVIPXPTotal = Read_int32(__data);
		}
		
		public override string ToString()
		{
			return "{ " + base.ToString()
				+ "newVIPXPTotal = " + RxNetMessageBase.NullableToString(newVIPXPTotal)
				+ "; }";
		}
		
		public override bool Equals(object obj)
		{
			return obj is RxDebug_CheatVIPLevelResponse
				&& Equals((RxDebug_CheatVIPLevelResponse) obj);
		}
		
		public bool Equals(RxDebug_CheatVIPLevelResponse other)
		{
			if(!base.Equals(other)) { return false; }
			// Compares the boxed ints by value after the base part has already matched.
			if(!object.Equals(newVIPXPTotal, other.newVIPXPTotal)) { return false; }
			
			return true;
		}
		
		public override int GetHashCode()
		{
			int result = base.GetHashCode();
			// Folds the XP total onto the base hash with multiplier 23, matching the two parts
			// checked in Equals.
			result = result*23 + RxNetMessageBase.NullableGetHashCode(newVIPXPTotal);
			return result;
		}
	}
}
