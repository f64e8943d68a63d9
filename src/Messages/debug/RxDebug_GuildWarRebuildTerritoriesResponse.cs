// Generated code, do not modify!

using Messages.message;
using System.IO;
using System;

namespace Messages.debug
{
	/// <summary>
	/// Debug reply with id 39203 that holds nothing beyond RxServerResponse. Sizing, serialization
	/// in both directions, ToString, Equals and GetHashCode each call the base version and add
	/// nothing.
	/// </summary>
	public class RxDebug_GuildWarRebuildTerritoriesResponse : RxServerResponse, IEquatable<RxDebug_GuildWarRebuildTerritoriesResponse>
	{
		public const ushort messageId = 39203;
		public const bool fixedSize = false;
		/// <summary>
		/// Not fixed size because the base response decides the length.
		/// </summary>
		public override bool IsFixedSize { get { return false; } }

		public RxDebug_GuildWarRebuildTerritoriesResponse()
		{
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			int size = base.GetBinarySize(__referenceDate);

			return size;
		}

		/// <summary>
		/// Literal 39203, equal to messageId.
		/// </summary>
		public override ushort Id { get { return 39203; } }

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
			// Text is "{ " plus the base string plus "}".
			string s = "{ " + base.ToString();
			
			s += "}";
			
			return s;
		}

		public override bool Equals(object obj)
		{
			return obj is RxDebug_GuildWarRebuildTerritoriesResponse ? Equals((RxDebug_GuildWarRebuildTerritoriesResponse) obj) : false;
		}

		public bool Equals(RxDebug_GuildWarRebuildTerritoriesResponse other)
		{
			if (!base.Equals(other))
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			// Same hash as the base response since no fields are added.
			int hash = base.GetHashCode();
            
			return hash;
		}
	}
}
