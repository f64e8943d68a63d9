// Generated code, do not modify!

using Engine.Network;
using System.IO;
using System;

namespace Messages.debug
{
	/// <summary>
	/// Debug request with id 29564 that carries no data. binarySize is 0, and ToBinary and
	/// FromBinary touch no bytes, so only the Id value distinguishes this message.
	/// </summary>
	public class RxDebug_GuildWarRebuildTerritoriesRequest : RxNetMessageBase, IEquatable<RxDebug_GuildWarRebuildTerritoriesRequest>
	{
		public const ushort messageId = 29564;
		public const int binarySize = 0;
		public const bool fixedSize = true;
		public override bool IsFixedSize { get { return true; } }

		public RxDebug_GuildWarRebuildTerritoriesRequest()
		{
		}

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		public override ushort Id { get { return messageId; } }

		/// <summary>
		/// Writes nothing, matching binarySize 0; FromBinary likewise consumes no bytes.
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
			return obj is RxDebug_GuildWarRebuildTerritoriesRequest ? Equals((RxDebug_GuildWarRebuildTerritoriesRequest) obj) : false;
		}

		/// <summary>
		/// With no fields to compare, this returns true for any argument.
		/// </summary>
		public bool Equals(RxDebug_GuildWarRebuildTerritoriesRequest other)
		{

			return true;
		}

		public override int GetHashCode()
		{
			// The hash is the constant 17, so all instances hash alike, which is consistent with
			// Equals.
			int hash = 17;
            
			return hash;
		}
	}
}
