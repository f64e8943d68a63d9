using System;
using System.IO;
using Engine.Network;

namespace Messages.debug
{
	/// <summary>
	/// Message to increase vip level, either 1 or some number, but mainly for debugging the VIP trading post products.
	/// </summary>
	public class RxDebug_CheatVIPLevelRequest : RxNetMessageBase, IEquatable<RxDebug_CheatVIPLevelRequest>
	{
		/// <summary>
		/// Number of levels to increase.  Does not increase to next level, but actual level.
		/// </summary>
		public int levels;
		
		public const ushort messageId = 44296;
		
		public RxDebug_CheatVIPLevelRequest()
		{
		}
		
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		public const bool fixedSize = true;
		
		/// <summary>
		/// This is four bytes for the one int32. binarySize and GetBinarySize must agree with the
		/// width of Write_int32.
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
			// levels is sent as given. Nothing keeps it positive, so zero or negative values reach
			// the server unchanged.
			Write_int32(__data, levels);
		}
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			levels = Read_int32(__data);
		}
		
		public override string ToString()
		{
			return "{ "
				+ "levels = " + RxNetMessageBase.NullableToString(levels)
				+ "; }";
		}
		
		public override bool Equals(object obj)
		{
			return obj is RxDebug_CheatVIPLevelRequest
				&& Equals((RxDebug_CheatVIPLevelRequest) obj);
		}
		
		public bool Equals(RxDebug_CheatVIPLevelRequest other)
		{
			if(!object.Equals(levels, other.levels)) { return false; }
			
			return true;
		}
		
		public override int GetHashCode()
		{
			int result = 17;
			// The hash is seeded with 17 and mixed with levels only, the one field Equals
			// compares.
			result = result*23 + RxNetMessageBase.NullableGetHashCode(levels);
			return result;
		}
	}
}
