// Generated code, do not modify!

using Messages.message;
using System.IO;
using System;

namespace Messages.debug
{
	/// <summary>
	/// Debug reply with id 19957 and no fields of its own. Binary size, writing, reading, text,
	/// equality and hash are each taken unchanged from RxServerResponse.
	/// </summary>
	public class RxDebug_ResetDailyLoginRewardsResponse : RxServerResponse, IEquatable<RxDebug_ResetDailyLoginRewardsResponse>
	{
		public const ushort messageId = 19957;
		public const bool fixedSize = false;
		/// <summary>
		/// Variable size because the base response supplies the length.
		/// </summary>
		public override bool IsFixedSize { get { return false; } }

		public RxDebug_ResetDailyLoginRewardsResponse()
		{
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			int size = base.GetBinarySize(__referenceDate);

			return size;
		}

		/// <summary>
		/// Literal 19957, kept equal to messageId.
		/// </summary>
		public override ushort Id { get { return 19957; } }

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
			// Produces "{ " + base text + "}", with no added fields.
			string s = "{ " + base.ToString();
			
			s += "}";
			
			return s;
		}

		public override bool Equals(object obj)
		{
			return obj is RxDebug_ResetDailyLoginRewardsResponse ? Equals((RxDebug_ResetDailyLoginRewardsResponse) obj) : false;
		}

		public bool Equals(RxDebug_ResetDailyLoginRewardsResponse other)
		{
			// Equality is decided entirely by the base response fields.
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
