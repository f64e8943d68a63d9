/*
 * Forwards a free artifact core claim with the claiming player's key attached, writing the nested
 * request and then playerID. Unlike the other messages here it reports a fixed size. GetBinarySize
 * therefore ignores the field contents and returns the constant binarySize.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.guildwar
{
	public class RxGuildWarServer_ClaimFreeArtifactCoreRequest : RxNetMessageBase, IEquatable<RxGuildWarServer_ClaimFreeArtifactCoreRequest>
	{
		public RxGukey playerID;

		public RxGuildWar_ClaimFreeArtifactCoreRequest originalRequest = new RxGuildWar_ClaimFreeArtifactCoreRequest();

		public const ushort messageId = 50711;
		public override bool IsFixedSize { get { return true; } }
		public const bool fixedSize = true;
		/// <summary>
		/// Returned as is by GetBinarySize, so it has to match the total that ToBinary writes for
		/// the nested request plus playerID.
		/// </summary>
		public const int binarySize = 16;
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		public override ushort Id { get { return 50711; } }

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			originalRequest.ToBinary(__data, __referenceDate);
			Write_RxGukey(__data, playerID);
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			// Reads the nested request first, then playerID, matching ToBinary. ToString, Equals
			// and GetHashCode use the reverse order, which has no effect on the wire.
			originalRequest.FromBinary(__data, __referenceDate);
			playerID = Read_RxGukey(__data);
		}

		public override string ToString()
		{
			return "{ playerID = " + NullableToString(playerID)
					+ "; originalRequest = " + NullableToString(originalRequest)
					+ "; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxGuildWarServer_ClaimFreeArtifactCoreRequest)
			{
				return this.Equals((RxGuildWarServer_ClaimFreeArtifactCoreRequest)obj);
			}

			return false;
		}

		/// <summary>
		/// Semantic equals - for memory equality use object.ReferenceEquals
		/// </summary>
		public bool Equals(RxGuildWarServer_ClaimFreeArtifactCoreRequest other)
		{
			if (!object.Equals(this.playerID, other.playerID))
			{
				return false;
			}

			if (!object.Equals(this.originalRequest, other.originalRequest))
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
				// With hashes p for playerID and r for originalRequest, the result is
				// (17*23+p)*23+r, so swapping the field order here would change the hash values.
				int result = 17;
				result = result * 23 + NullableGetHashCode(playerID);
				result = result * 23 + NullableGetHashCode(originalRequest);
				return result;
			}
		}
	}

}
