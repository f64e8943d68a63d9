/*
 * Serializes a request with no payload: the message id alone asks the receiver to clear the store
 * purchases. Nothing is written or read, and the size is a constant zero. All instances compare
 * equal and share the hash 17.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.debug
{
	/// <summary>
	/// Clear all store purchases
	/// </summary>
	public class RxDebug_ClearStorePurchasesRequest : RxNetMessageBase, IEquatable<RxDebug_ClearStorePurchasesRequest>
	{
		
		public const ushort messageId = 60599;
		
		public RxDebug_ClearStorePurchasesRequest()
		{
		}
		
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		public const bool fixedSize = true;
		
		/// <summary>
		/// Zero bytes, since the request has no fields and only its id matters.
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
			return obj is RxDebug_ClearStorePurchasesRequest
				&& Equals((RxDebug_ClearStorePurchasesRequest) obj);
		}
		
		public bool Equals(RxDebug_ClearStorePurchasesRequest other)
		{
			
			// Having no fields, any two instances of this type are equal.
			return true;
		}
		
		public override int GetHashCode()
		{
			// A fixed hash agrees with Equals, which treats every instance as equal.
			int result = 17;
			return result;
		}
	}
}
