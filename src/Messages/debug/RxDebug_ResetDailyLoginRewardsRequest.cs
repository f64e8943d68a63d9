// Generated code, do not modify!

using Engine.Network;
using System.IO;
using System;

namespace Messages.debug
{
	/// <summary>
	/// Debug request with id 48397 that carries no payload. Size is 0 and both serialization
	/// methods are empty, so every instance is equal to every other and hashes to 17.
	/// </summary>
	public class RxDebug_ResetDailyLoginRewardsRequest : RxNetMessageBase, IEquatable<RxDebug_ResetDailyLoginRewardsRequest>
	{
		public const ushort messageId = 48397;
		public const int binarySize = 0;
		public const bool fixedSize = true;
		public override bool IsFixedSize { get { return true; } }

		public RxDebug_ResetDailyLoginRewardsRequest()
		{
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		public override ushort Id { get { return messageId; } }

		/// <summary>
		/// Nothing is written, consistent with binarySize 0.
		/// </summary>
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
		}

		public override string ToString()
		{
			string s = "{ ";
			
			s += "}";
			
			return s;
		}

		public override bool Equals(object obj)
		{
			return obj is RxDebug_ResetDailyLoginRewardsRequest ? Equals((RxDebug_ResetDailyLoginRewardsRequest) obj) : false;
		}

		/// <summary>
		/// No fields, so the comparison always succeeds.
		/// </summary>
		public bool Equals(RxDebug_ResetDailyLoginRewardsRequest other)
		{

			return true;
		}

		public override int GetHashCode()
		{
			// Fixed seed 17, shared by all instances to match Equals.
			int hash = 17;
            
			return hash;
		}
	}
}
