using System;
using System.IO;
using System.Linq;
using Engine.Network;

namespace Messages.debug
{
	/// <summary>
	/// Client request to invoke database method AddHeroByKey if user doesn”t have hero,
    /// AddHeroStars if they need stars, AddHeroLevels if they need levels, AddHeroRanks if they need ranks and
    /// MaxOutHeroByKey
	/// </summary>
	public class RxDebug_CheatHeroRequest : RxNetMessageBase, IEquatable<RxDebug_CheatHeroRequest>
	{
		/// <summary>
		/// Hero key that will be added if not found for user or stars will be added if they already have it, or ranks will be added
        /// to it if they already have it and max ranks for the rank will be deducted.  If they are a ranking 0 hero and want stars added
        /// you need to create your hero first by sending one of the ranking 1 heroes first to the server invoking this method.
		/// </summary>
		public string heroKey;
		
		/// <summary>
		/// Set to 0 if you do not want stars, otherwise 1-5 stars allowed to be added
		/// </summary>
		public int stars;
		
		/// <summary>
		/// Set to -1 if you do not want to add levels to the hero, set to 0 if you are creating the hero, or use levels less than
        /// max allowed for target rank of hero.
		/// </summary>
		public int level;
		
		/// <summary>
		/// Set to -1  if you do not want to add ranks to the hero, set to 0 if you are creating the hero, or use 1 if you are
        /// putting the hero into rank 0.  Note when creating the hero set rank to 0 and the same key of the hero you want to make
        /// which is a rank 0 key.  Setting this to 1 for a hero that already exists will back it up to 0 (if it isn’t already there),
        /// and then subtract from the redistribution max rank allowance in the database (if possible, for now level ups are preserved)
		/// </summary>
		public int rank;
		
		/// <summary>
		/// Set true if you want to max out the hero or false if you do not.  Will override any manual settings given in other fields.
		/// </summary>
		public bool max;
		
		public const ushort messageId = 25505;
		
		public RxDebug_CheatHeroRequest()
		{
		}
		
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		public const bool fixedSize = false;
		
		public override int GetBinarySize(DateTime __referenceDate)
		{
			// The 13 fixed bytes are three int32 fields (rank, level and stars) at 4 each, plus
			// one byte for max: 4+4+4+1 = 13. heroKey adds whatever GetSize_String gives for it.
			return GetSize_String(heroKey)
				+ 13
			;
		}
		
		public override ushort Id
		{
			get { return messageId; }
		}
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// The wire order is rank, level, heroKey, max, stars, which is not the declaration
			// order. FromBinary must read fields in exactly this sequence, so any change here has
			// to be repeated there.
			Write_int32(__data, rank);
			Write_int32(__data, level);
			Write_String(__data, heroKey);
			Write_boolean(__data, max);
			Write_int32(__data, stars);
		}
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			// Reads happen in the same order ToBinary writes. Swapping two of the int32 reads
			// would still decode without error but put values into the wrong fields.
			rank = Read_int32(__data);
			level = Read_int32(__data);
			heroKey = Read_String(__data);
			max = Read_boolean(__data);
			stars = Read_int32(__data);
		}
		
		public override string ToString()
		{
			return "{ "
				+ "heroKey = " + RxNetMessageBase.NullableToString(heroKey)
				+ "; stars = " + RxNetMessageBase.NullableToString(stars)
				+ "; level = " + RxNetMessageBase.NullableToString(level)
				+ "; rank = " + RxNetMessageBase.NullableToString(rank)
				+ "; max = " + RxNetMessageBase.NullableToString(max)
				+ "; }";
		}
		
		public override bool Equals(object obj)
		{
			return obj is RxDebug_CheatHeroRequest
				&& Equals((RxDebug_CheatHeroRequest) obj);
		}
		
		public bool Equals(RxDebug_CheatHeroRequest other)
		{
			if(!object.Equals(heroKey, other.heroKey)) { return false; }
			if(!object.Equals(stars, other.stars)) { return false; }
			if(!object.Equals(level, other.level)) { return false; }
			if(!object.Equals(rank, other.rank)) { return false; }
			if(!object.Equals(max, other.max)) { return false; }
			
			return true;
		}
		
		public override int GetHashCode()
		{
			// Fields are combined in declaration order, not wire order. What matters is that the
			// hash covers the same five fields that Equals compares.
			int result = 17;
			result = result*23 + RxNetMessageBase.NullableGetHashCode(heroKey);
			result = result*23 + RxNetMessageBase.NullableGetHashCode(stars);
			result = result*23 + RxNetMessageBase.NullableGetHashCode(level);
			result = result*23 + RxNetMessageBase.NullableGetHashCode(rank);
			result = result*23 + RxNetMessageBase.NullableGetHashCode(max);
			return result;
		}
	}
}
