// Generated code, do not modify!

using Engine.Network;
using System.IO;
using System;

namespace Messages.debug
{
	/// <summary>
	/// Field-less debug request with id 37882. Its payload is empty: size 0, nothing written and
	/// nothing read. All instances are equal and share one hash.
	/// </summary>
	public class RxDebug_LockAllStoryRegionsRequest : RxNetMessageBase, IEquatable<RxDebug_LockAllStoryRegionsRequest>
	{
		public const ushort messageId = 37882;
		public const int binarySize = 0;
		public const bool fixedSize = true;
		public override bool IsFixedSize { get { return true; } }

		public RxDebug_LockAllStoryRegionsRequest()
		{
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		/// <summary>
		/// Hard-coded 37882 duplicates messageId and must match it.
		/// </summary>
		public override ushort Id { get { return 37882; } }

		/// <summary>
		/// No bytes are written, consistent with binarySize 0.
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
			return obj is RxDebug_LockAllStoryRegionsRequest ? Equals((RxDebug_LockAllStoryRegionsRequest) obj) : false;
		}

		/// <summary>
		/// Returns true whatever is passed, since there are no fields.
		/// </summary>
		public bool Equals(RxDebug_LockAllStoryRegionsRequest other)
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
