/*
 * Carries a fort-building request onward together with the sender's player key and guild key. The
 * nested request is serialized first and the two keys follow it. GetBinarySize, ToBinary and
 * FromBinary must agree on that order and size. Equals and GetHashCode compare the same three
 * fields, so equal messages hash alike.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.guildwar
{
	public class RxGuildWarServer_BuildFortRequest : RxNetMessageBase, IEquatable<RxGuildWarServer_BuildFortRequest>
	{
		public RxGukey playerID;
		public RxGukey guildID;

		/// <summary>
		/// Initialized here because GetBinarySize, ToBinary and FromBinary call into it directly.
		/// </summary>
		public RxGuildWar_BuildFortRequest originalRequest = new RxGuildWar_BuildFortRequest();

		public const ushort messageId = 14804;
		public override bool IsFixedSize { get { return false; } }
		public const bool fixedSize = false;

		public override int GetBinarySize(DateTime __referenceDate)
		{
			// The variable part of the size comes only from the nested request; the fixed 32 is
			// what is counted for the two keys written after it.
			return originalRequest.GetBinarySize(__referenceDate) + 32;
		}

		public override ushort Id { get { return 14804; } }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			originalRequest.ToBinary(__data, __referenceDate);
			Write_RxGukey(__data, playerID);
			Write_RxGukey(__data, guildID);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			// Reads must mirror ToBinary exactly: nested request, then playerID, then guildID.
			// Reordering either side misaligns every field that follows.
			originalRequest.FromBinary(__data, __referenceDate);
			playerID = Read_RxGukey(__data);
			guildID = Read_RxGukey(__data);
		}

		public override string ToString()
		{
			return "{ originalRequest = " + NullableToString(originalRequest)
					+ "; playerID = " + NullableToString(playerID)
					+ "; guildID = " + NullableToString(guildID)
					+ "; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxGuildWarServer_BuildFortRequest)
			{
				return this.Equals((RxGuildWarServer_BuildFortRequest)obj);
			}

			return false;
		}

		/// <summary>
		/// Semantic equals - for memory equality use object.ReferenceEquals
		/// </summary>
		public bool Equals(RxGuildWarServer_BuildFortRequest other)
		{
			if (!object.Equals(this.originalRequest, other.originalRequest))
			{
				return false;
			}

			if (!object.Equals(this.playerID, other.playerID))
			{
				return false;
			}

			if (!object.Equals(this.guildID, other.guildID))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// HashCode from all field members, used mainly for nested objects. The hashcode represents object state.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				// Example: with field hashes a, b and c the result is ((17*23+a)*23+b)*23+c, and
				// overflow wraps because of unchecked.
				int result = 17;
				result = result * 23 + NullableGetHashCode(originalRequest);
				result = result * 23 + NullableGetHashCode(playerID);
				result = result * 23 + NullableGetHashCode(guildID);
				return result;
			}
		}
	}

}
