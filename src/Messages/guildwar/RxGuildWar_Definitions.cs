/*
 * A message type with no payload that mainly serves as a holder for the guild-war leaderboard name
 * constants. It serializes to zero bytes, reads nothing, and every instance compares equal with
 * one constant hash.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Engine.Network;

namespace Messages.guildwar
{
	public class RxGuildWar_Definitions : RxNetMessageBase, IEquatable<RxGuildWar_Definitions>
	{

		/// <summary>
		/// Fixed string keys naming the guild-war leaderboards. Changing a value changes which
		/// leaderboard any code using these constants addresses.
		/// </summary>
		public const string GUILDWAR_LEADERBOARD_DEFENSES =					"guildwar-defenses-successful";
		public const string GUILDWAR_LEADERBOARD_ATTACKS =					"guildwar-attacks-successful";		
		public const string GUILDWAR_LEADERBOARD_BANNERS_EARNED =			"guildwar-banners-earned";
		public const string GUILDWAR_LEADERBOARD_FORTS_BUILT =				"guildwar-forts-built";
		public const string GUILDWAR_LEADERBOARD_ENERGY_SPENT =				"guildwar-energy-spent";		
		public const string GUILDWAR_LEADERBOARD_BOUNTY_SET =				"guildwar-bounty-set";
		
		public RxGuildWar_Definitions()
		{
		}

		public override bool IsFixedSize { get { return fixedSize; } }
		/// <summary>
		/// Zero bytes because the class has no instance fields to encode, which is consistent with
		/// GetBinarySize returning 0.
		/// </summary>
		public const int binarySize = 0;
		public const bool fixedSize = true;

		#region Binary
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return 0;
		}

		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
		}

		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
		}
		#endregion	
	
		#region Equals
		public override string ToString()
		{ return "{ }"; }

		public override bool Equals(object obj)
		{
			if (obj is RxGuildWar_Definitions) {
				return Equals((RxGuildWar_Definitions)obj);
			}
			return false;
		}

		public bool Equals(RxGuildWar_Definitions other)
		{
			// With no fields to compare, any two instances are equal. This matches the constant
			// hash below.
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			return hash;
		}
		#endregion
	}
}
