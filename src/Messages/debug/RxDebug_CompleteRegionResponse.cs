// Generated code, do not modify!

using Messages.message;
using System.IO;
using System;

namespace Messages.debug
{
	/// <summary>
	/// Debug reply with id 895 that has no fields of its own. Every serialization, text, equality
	/// and hash operation is delegated to RxServerResponse, so its bytes and behaviour match a bare
	/// base response.
	/// </summary>
	public class RxDebug_CompleteRegionResponse : RxServerResponse, IEquatable<RxDebug_CompleteRegionResponse>
	{
		public const ushort messageId = 895;
		public const bool fixedSize = false;
		/// <summary>
		/// False because the size is whatever the base response reports, not a constant.
		/// </summary>
		public override bool IsFixedSize { get { return false; } }

		public RxDebug_CompleteRegionResponse()
		{
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			int size = base.GetBinarySize(__referenceDate);

			return size;
		}

		/// <summary>
		/// Literal 895, kept equal to messageId.
		/// </summary>
		public override ushort Id { get { return 895; } }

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
			return obj is RxDebug_CompleteRegionResponse ? Equals((RxDebug_CompleteRegionResponse) obj) : false;
		}

		public bool Equals(RxDebug_CompleteRegionResponse other)
		{
			// With nothing of its own to compare, equality rests entirely on the base response
			// fields.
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
