// Generated code, do not modify!

using Messages.message;
using System.IO;
using System;

namespace Messages.debug
{
	/// <summary>
	/// Debug reply with message id 48812 that adds no fields to RxServerResponse. Sizing, writing,
	/// reading, printing, equality and hashing all pass straight to the base class, so its wire
	/// form is exactly the base response form.
	/// </summary>
	public class RxDebug_ClearStorePurchasesResponse : RxServerResponse, IEquatable<RxDebug_ClearStorePurchasesResponse>
	{
		public const ushort messageId = 48812;
		public const bool fixedSize = false;
		/// <summary>
		/// Reported as variable size because the length comes from base.GetBinarySize rather than
		/// from a constant.
		/// </summary>
		public override bool IsFixedSize { get { return false; } }

		public RxDebug_ClearStorePurchasesResponse()
		{
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			int size = base.GetBinarySize(__referenceDate);

			return size;
		}

		/// <summary>
		/// Returns the literal 48812, the same value as messageId, so the two must be kept equal.
		/// </summary>
		public override ushort Id { get { return 48812; } }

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
			// With no fields of its own, the text is the base string wrapped as "{ " + base + "}".
			string s = "{ " + base.ToString();
			
			s += "}";
			
			return s;
		}

		public override bool Equals(object obj)
		{
			return obj is RxDebug_ClearStorePurchasesResponse ? Equals((RxDebug_ClearStorePurchasesResponse) obj) : false;
		}

		public bool Equals(RxDebug_ClearStorePurchasesResponse other)
		{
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
