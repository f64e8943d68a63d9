/*
 * Reply to a free artifact core claim that adds no fields of its own. Size, serialization, text
 * form, equality and hashing all delegate to RxServerResponse, and only its Id 6580 sets it apart
 * from other responses.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.guildwar
{

	public class RxGuildWarServer_ClaimFreeArtifactCoreResponse : Messages.message.RxServerResponse, IEquatable<RxGuildWarServer_ClaimFreeArtifactCoreResponse>
	{
		public const ushort messageId = 6580;
		public override bool IsFixedSize { get { return false; } }
		public const bool fixedSize = false;

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return base.GetBinarySize(__referenceDate);
		}

		public override ushort Id { get { return 6580; } }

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
			return "{ " + base.ToString() + "}";
		}

		public override bool Equals(object obj)
		{
			// Requires this type or a subclass, so a plain base response with the same contents
			// does not compare equal through this override.
			if (obj is RxGuildWarServer_ClaimFreeArtifactCoreResponse)
			{
				return this.Equals((RxGuildWarServer_ClaimFreeArtifactCoreResponse)obj);
			}

			return false;
		}

		/// <summary>
		/// Semantic equals - for memory equality use object.ReferenceEquals
		/// </summary>
		public bool Equals(RxGuildWarServer_ClaimFreeArtifactCoreResponse other)
		{
			if (!base.Equals(other))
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
				// The hash is the base hash unchanged, consistent with Equals having nothing
				// beyond the base fields to compare.
				int result = base.GetHashCode();
				return result;
			}
		}
	}

}
