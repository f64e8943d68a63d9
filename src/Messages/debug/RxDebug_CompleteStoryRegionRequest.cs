// Generated code, do not modify!

using Engine.Network;
using System.IO;
using System;

namespace Messages.debug
{
	/// <summary>
	/// Variable-size debug request with id 8999 that carries one storyKey string. Sizing, writing
	/// and reading all go through the string helpers, so GetBinarySize, ToBinary and FromBinary
	/// agree on a single string payload.
	/// </summary>
	public class RxDebug_CompleteStoryRegionRequest : RxNetMessageBase, IEquatable<RxDebug_CompleteStoryRegionRequest>
	{
		public string storyKey;
		public const ushort messageId = 8999;
		public const bool fixedSize = false;
		public override bool IsFixedSize { get { return false; } }

		public RxDebug_CompleteStoryRegionRequest()
		{
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			// The length depends on the string, which is why there is no binarySize constant and
			// IsFixedSize is false.
			return GetSize_String(storyKey);
		}

		public override ushort Id { get { return 8999; } }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// The string is the entire payload, with no base header written first.
			Write_String(__data, storyKey);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			storyKey = Read_String(__data);
		}

		public override string ToString()
		{
			string s = "{ ";
			
			s += "storyKey = " + NullableToString(storyKey);
			s += "; ";

			s += "}";
			
			return s;
		}

		public override bool Equals(object obj)
		{
			return obj is RxDebug_CompleteStoryRegionRequest ? Equals((RxDebug_CompleteStoryRegionRequest) obj) : false;
		}

		public bool Equals(RxDebug_CompleteStoryRegionRequest other)
		{
			// Strings compare by value here, and two null keys count as equal.
			if (!object.Equals(storyKey, other.storyKey))
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			// 17 * 23 + hash(storyKey), which is 391 plus the string's hash.
			hash = hash * 23 + NullableGetHashCode(storyKey);
            
			return hash;
		}
	}
}
