// Generated code, do not modify!

using Engine.Network;
using System.IO;
using System;

namespace Messages.debug
{
	/// <summary>
	/// Empty debug request with id 64057. No bytes are written or read, and any two instances
	/// compare equal with hash 17.
	/// </summary>
	public class RxDebug_ResetQuestsRequest : RxNetMessageBase, IEquatable<RxDebug_ResetQuestsRequest>
	{
		public const ushort messageId = 64057;
		public const int binarySize = 0;
		public const bool fixedSize = true;
		public override bool IsFixedSize { get { return true; } }

		public RxDebug_ResetQuestsRequest()
		{
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		/// <summary>
		/// Hard-coded 64057 mirrors messageId.
		/// </summary>
		public override ushort Id { get { return 64057; } }

		/// <summary>
		/// An empty body matches binarySize 0.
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
			return obj is RxDebug_ResetQuestsRequest ? Equals((RxDebug_ResetQuestsRequest) obj) : false;
		}

		/// <summary>
		/// Returns true for any argument because there is nothing to compare.
		/// </summary>
		public bool Equals(RxDebug_ResetQuestsRequest other)
		{

			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
            
			return hash;
		}
	}
}
