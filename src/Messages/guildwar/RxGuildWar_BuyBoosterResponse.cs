/*
 * Reply that adds no fields to RxServerResponse: size, reading, writing, text and equality all
 * defer to the base class. Its body is just the shared response header, and only Id tells it apart
 * from the other field-less replies here.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;


namespace Messages.guildwar
{
	public class RxGuildWar_BuyBoosterResponse : RxServerResponse, IEquatable<RxGuildWar_BuyBoosterResponse>
	{
public const ushort messageId = 35083;
		public const bool fixedSize = false;
		public override bool IsFixedSize
		{
			get { return RxGuildWar_BuyBoosterResponse.fixedSize; }
		}

		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return
				base.GetBinarySize(__referenceDate);
		}

		public override ushort Id
		{
			get { return RxGuildWar_BuyBoosterResponse.messageId; }
		}

		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
		{
			// Nothing follows the base header.
			base.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ " + base.ToString() + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxGuildWar_BuyBoosterResponse)
			{
				return this.Equals((RxGuildWar_BuyBoosterResponse)obj);
			}
			return false;
		}

		public bool Equals(RxGuildWar_BuyBoosterResponse other)
		{
			// Only the base fields can differ, so they decide equality.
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
