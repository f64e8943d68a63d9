/*
 * Reply with no fields of its own: its size, serialization, text form, equality and hash all pass
 * straight to RxServerResponse, so the body is exactly the base response header. Only Id sets it
 * apart from other field-less replies in this namespace, such as the booster and defense-message
 * responses.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;


namespace Messages.guildwar
{
	public class RxGuildWar_BuildFortResponse : RxServerResponse, IEquatable<RxGuildWar_BuildFortResponse>
	{
public const ushort messageId = 35749;
		public const bool fixedSize = false;
		public override bool IsFixedSize
		{
			get { return RxGuildWar_BuildFortResponse.fixedSize; }
		}

		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return
				base.GetBinarySize(__referenceDate);
		}

		public override ushort Id
		{
			get { return RxGuildWar_BuildFortResponse.messageId; }
		}

		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
		{
			// Nothing is written after the base header.
			base.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
		}

		public override string ToString()
		{
			// Wraps the base text in braces and adds nothing between them.
			return "{ " + base.ToString() + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxGuildWar_BuildFortResponse)
			{
				return this.Equals((RxGuildWar_BuildFortResponse)obj);
			}
			return false;
		}

		public bool Equals(RxGuildWar_BuildFortResponse other)
		{
			// Equals(object) has already done the type check, so equality here rests on the base
			// fields alone.
			if (!base.Equals(other))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hash = base.GetHashCode();
			return hash;
		}
	}
}
