/*
 * Describes one guild for the guild war: its key, a list of perks and an int score. The fields are
 * written and read in the order score, perks, guildID, which differs from their declaration and
 * from ToString, and FromBinary must mirror ToBinary exactly. Equals compares the perk lists item
 * by item, and GetHashCode folds in the same three fields.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Engine.Network;
using Messages.account;

namespace Messages.guildwar
{
    public class RxGuildWar_GuildInfo : RxNetMessageBase, IEquatable<RxGuildWar_GuildInfo>
    {
        public RxGukey guildID;
        public List<RxAccount_Perk> perks = new List<RxAccount_Perk>();
        public int score;
        

        public const Boolean fixedSize = false;

        public override Boolean IsFixedSize { get { return fixedSize; } }

        /// <summary>
        /// Worked size: the perk array's size plus 16 bytes for the key (two Int64) plus 4 for
        /// score, so a perk array costing P bytes gives P + 20 in total.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) { return GetSize_object_array<RxAccount_Perk>(perks, __referenceDate)
        	+ 2 * sizeof(Int64)/*Gukey*/
        	+ sizeof(int); }

        

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_int32(__data, score);
            Write_object_array<RxAccount_Perk>(__data, perks, __referenceDate);
            // guildID goes last, after the variable-length perk array, so a reader cannot reach
            // the key without first reading through all the perks.
            Write_RxGukey(__data, guildID);

            
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            score = Read_int32(__data);
            perks = Read_object_array<RxAccount_Perk>(__data, __referenceDate);
            guildID = Read_RxGukey(__data);

            
        }

        public override String ToString() {
            return "{ "
            	+ "guildID" + " = " + NullableToString(guildID) + "; "
        		+ "perks" + " = " + NullableToString(perks) + "; "
				+ "score" + " = " + NullableToString(score)
            	+ "; }"
            ;
        }

        public override Boolean Equals(System.Object obj)
        {
            if (obj is RxGuildWar_GuildInfo)
            {
                return Equals((RxGuildWar_GuildInfo)obj);
            }
            return false;
        }

        public Boolean Equals(RxGuildWar_GuildInfo other)
        {
            if (!object.Equals(this.guildID, other.guildID)) return false;
            // The perk lists compare item by item.
            if (!RxNetMessageBase.Equals(this.perks, other.perks)) return false;
            if (!object.Equals(this.score, other.score)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Starts at the seed 17 rather than the base hash, matching Equals, which compares
                // no base fields.
                int result = 17;
                result = result * 23 + NullableGetHashCode(guildID);
                result = result * 23 + NullableGetHashCode(perks);
                result = result * 23 + NullableGetHashCode(score);
                return result;
            }
        }

        
    }
}
