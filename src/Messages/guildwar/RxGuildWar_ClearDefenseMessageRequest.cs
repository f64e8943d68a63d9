/*
 * Request whose body is one 16-byte key, so the message has a fixed size. Writing and reading move
 * that single key through the key helpers, and equality and hashing depend only on it.
 */
using System;
using System.IO;
using Engine.Network;


namespace Messages.guildwar
{
	public class RxGuildWar_ClearDefenseMessageRequest : RxNetMessageBase, IEquatable<RxGuildWar_ClearDefenseMessageRequest>
	{
/// <summary>
/// This is a body field and is separate from the constant messageId just below; C# keeps the two
/// apart only by letter case.
/// </summary>
public RxGukey messageID;
		public const ushort messageId = 252;
		/// <summary>
		/// Matches the 16 bytes a key takes on the wire, as RxGuildWar_Bounty also declares.
		/// </summary>
		public const int binarySize = 16;
		public const bool fixedSize = true;
		public override bool IsFixedSize
		{
			get { return RxGuildWar_ClearDefenseMessageRequest.fixedSize; }
		}

		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return RxGuildWar_ClearDefenseMessageRequest.binarySize;
		}

		public override ushort Id
		{
			get { return RxGuildWar_ClearDefenseMessageRequest.messageId; }
		}

		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
		{
			RxNetMessageBase.Write_RxGukey(__data, this.messageID);
		}

		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
		{
			// Reads exactly the 16 bytes that ToBinary wrote.
			this.messageID = RxNetMessageBase.Read_RxGukey(__data);
		}

		public override string ToString()
		{
			return "{ messageID = " + RxNetMessageBase.NullableToString(this.messageID) + "; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxGuildWar_ClearDefenseMessageRequest)
			{
				return this.Equals((RxGuildWar_ClearDefenseMessageRequest)obj);
			}
			return false;
		}

		public bool Equals(RxGuildWar_ClearDefenseMessageRequest other)
		{
			// Compares the key through object.Equals, so it uses the key type's own equality.
			if (!object.Equals(this.messageID, other.messageID))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.messageID);
			return hash;
		}
	}
}
