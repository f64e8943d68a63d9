// Generated code, do not modify!

using Messages.message;
using System.IO;
using System;

namespace Messages.debug
{
	/// <summary>
	/// Debug reply with id 57478 that adds nothing to RxServerResponse. Every member defers to the
	/// base class, so the bytes written and read are only the base response's.
	/// </summary>
	public class RxDebug_GrantEquipmentResponse : RxServerResponse, IEquatable<RxDebug_GrantEquipmentResponse>
	{
		public const ushort messageId = 57478;
		public const bool fixedSize = false;
		public override bool IsFixedSize { get { return false; } }

		public RxDebug_GrantEquipmentResponse()
		{
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			int size = base.GetBinarySize(__referenceDate);

			return size;
		}

		/// <summary>
		/// Literal 57478, matching messageId.
		/// </summary>
		public override ushort Id { get { return 57478; } }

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
			// Prints only the base content inside braces.
			string s = "{ " + base.ToString();
			
			s += "}";
			
			return s;
		}

		public override bool Equals(object obj)
		{
			return obj is RxDebug_GrantEquipmentResponse ? Equals((RxDebug_GrantEquipmentResponse) obj) : false;
		}

		public bool Equals(RxDebug_GrantEquipmentResponse other)
		{
			if (!base.Equals(other))
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			// The hash is exactly the base hash because there are no extra fields to mix in.
			int hash = base.GetHashCode();
            
			return hash;
		}
	}
}
