/*
 * Request with an empty body: binarySize is 0, ToBinary writes nothing and FromBinary reads
 * nothing, so only its Id identifies it. Having no state, any two instances compare equal and each
 * hashes to 17.
 */
using System;
using System.IO;
using Engine.Network;


namespace Messages.guildwar
{
	public class RxGuildWar_ClaimFreeArtifactCoreRequest : RxNetMessageBase, IEquatable<RxGuildWar_ClaimFreeArtifactCoreRequest>
	{
public const ushort messageId = 28872;
		/// <summary>
		/// Zero bytes of body, which is why both serialization methods are empty.
		/// </summary>
		public const int binarySize = 0;
		public const bool fixedSize = true;
		public override bool IsFixedSize
		{
			get { return RxGuildWar_ClaimFreeArtifactCoreRequest.fixedSize; }
		}

		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return RxGuildWar_ClaimFreeArtifactCoreRequest.binarySize;
		}

		public override ushort Id
		{
			get { return RxGuildWar_ClaimFreeArtifactCoreRequest.messageId; }
		}

		/// <summary>
		/// Writes no bytes, matching binarySize 0.
		/// </summary>
		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
		{
		}

		/// <summary>
		/// Consumes no bytes, so the stream position is left where it was.
		/// </summary>
		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
		{
		}

		public override string ToString()
		{
			return "{ }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxGuildWar_ClaimFreeArtifactCoreRequest)
			{
				return this.Equals((RxGuildWar_ClaimFreeArtifactCoreRequest)obj);
			}
			return false;
		}

		public bool Equals(RxGuildWar_ClaimFreeArtifactCoreRequest other)
		{
			// With no fields to compare, any two instances are equal.
			return true;
		}

		public override int GetHashCode()
		{
			// A constant hash stays consistent with Equals treating every instance as equal.
			int hash = 17;
			return hash;
		}
	}
}
