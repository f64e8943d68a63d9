/*
 * Declares a guild war reply message whose size, bytes, equality and hash all delegate to the
 * RxServerResponse part. Only Id, which returns 39034, sets it apart from other field-less
 * replies.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;


namespace Messages.guildwar
{
	/// <summary>
	/// The reply carries nothing beyond RxServerResponse. A new field here means extending
	/// GetBinarySize, ToBinary, FromBinary, Equals, GetHashCode and ToString together.
	/// </summary>
	public class RxGuildWar_ClaimPointsResponse : RxServerResponse, IEquatable<RxGuildWar_ClaimPointsResponse>
	{
public const ushort messageId = 39034;
		public const bool fixedSize = false;
		/// <summary>
		/// Reports false, so callers ask GetBinarySize for the length; that length is
		/// base.GetBinarySize with nothing added.
		/// </summary>
		public override bool IsFixedSize
		{
			get { return RxGuildWar_ClaimPointsResponse.fixedSize; }
		}

		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return
				base.GetBinarySize(__referenceDate);
		}

		public override ushort Id
		{
			get { return RxGuildWar_ClaimPointsResponse.messageId; }
		}

		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
		}

		/// <summary>
		/// Reads only what base.ToBinary wrote, so any bytes after this message are left unread.
		/// </summary>
		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
		}

		public override string ToString()
		{
			// The base text sits directly between the braces.
			return "{ " + base.ToString() + "}";
		}

		public override bool Equals(object obj)
		{
			// Null or another message type returns false here.
			if (obj is RxGuildWar_ClaimPointsResponse)
			{
				return this.Equals((RxGuildWar_ClaimPointsResponse)obj);
			}
			return false;
		}

		public bool Equals(RxGuildWar_ClaimPointsResponse other)
		{
			if (!base.Equals(other))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			// Returns the base hash unchanged, which stays consistent with Equals since no field
			// is added.
			int hash = base.GetHashCode();
			return hash;
		}
	}
}
