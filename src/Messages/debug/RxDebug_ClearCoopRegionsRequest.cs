/*
 * Serializes a request with no payload: the message id alone tells the receiver to clear co-op
 * regions. ToBinary and FromBinary write and read nothing, and the size is a constant zero. Every
 * instance equals every other and hashes to 17.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.debug
{
	/// <summary>
	/// Clear Coop-regions
	/// </summary>
	public class RxDebug_ClearCoopRegionsRequest : RxNetMessageBase, IEquatable<RxDebug_ClearCoopRegionsRequest>
	{
		
		public const ushort messageId = 12713;
		
		public RxDebug_ClearCoopRegionsRequest()
		{
		}
		
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		public const bool fixedSize = true;
		
		/// <summary>
		/// Zero bytes, since there are no fields; only the message id carries meaning.
		/// </summary>
		public const int binarySize = 0;
		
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
		}
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
		}
		
		public override string ToString()
		{
			return "{ "
			
				+ "}";
		}
		
		public override bool Equals(object obj)
		{
			return obj is RxDebug_ClearCoopRegionsRequest
				&& Equals((RxDebug_ClearCoopRegionsRequest) obj);
		}
		
		public bool Equals(RxDebug_ClearCoopRegionsRequest other)
		{
			
			// With no fields, any two instances of this type compare equal.
			return true;
		}
		
		public override int GetHashCode()
		{
			// A constant hash is consistent with Equals treating every instance as equal.
			int result = 17;
			return result;
		}
	}
}
