// Generated code, do not modify!

using Messages.message;
using System.IO;
using System;

namespace Messages.debug
{
	/// <summary>
	/// Debug reply with id 19520 and no fields beyond RxServerResponse. Size, bytes, text, equality
	/// and hash are all those of the base response.
	/// </summary>
	public class RxDebug_GrantJewelResponse : RxServerResponse, IEquatable<RxDebug_GrantJewelResponse>
	{
		public const ushort messageId = 19520;
		public const bool fixedSize = false;
		public override bool IsFixedSize { get { return false; } }

		public RxDebug_GrantJewelResponse()
		{
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			int size = base.GetBinarySize(__referenceDate);

			return size;
		}

		/// <summary>
		/// Literal 19520, kept in step with messageId.
		/// </summary>
		public override ushort Id { get { return 19520; } }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
		}

		public override string ToString()
		{
			string s = "{ " + base.ToString();
			
			s += "}";
			
			return s;
		}

		public override bool Equals(object obj)
		{
			return obj is RxDebug_GrantJewelResponse ? Equals((RxDebug_GrantJewelResponse) obj) : false;
		}

		public bool Equals(RxDebug_GrantJewelResponse other)
		{
			// Equality depends only on the base response fields.
			if (!base.Equals(other))
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			int hash = base.GetHashCode();
            
			return hash;
		}
	}
}
