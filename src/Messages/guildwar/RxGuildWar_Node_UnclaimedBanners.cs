/*
 * Records how many banners a player has not yet claimed at a guild war node: a player key and an
 * int count. It has a fixed size of 20 bytes, 16 for the key (two Int64) plus 4 for the count,
 * written and read key first.
 */
using System;
using System.IO;

using Engine.Network;

namespace Messages.guildwar
{
    public class RxGuildWar_Node_UnclaimedBanners : RxNetMessageBase, IEquatable<RxGuildWar_Node_UnclaimedBanners>
    {
        public RxGukey playerID;
        public int banners;

        /// <summary>
        /// 2 * 8 + 4 = 20; this constant must be updated if a field is added, since GetBinarySize
        /// returns it unchanged.
        /// </summary>
        public const int binarySize = 2 * sizeof(Int64)/*Gukey*/
        	+ sizeof(int);

        public const Boolean fixedSize = true;

        public override Boolean IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize(DateTime __referenceDate) { return binarySize; }

        

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_RxGukey(__data, playerID);
            Write_int32(__data, banners);

            
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            playerID = Read_RxGukey(__data);
            banners = Read_int32(__data);

            
        }

        public override String ToString() {
            return "{ "
            	+ "playerID" + " = " + NullableToString(playerID) + "; "
				+ "banners" + " = " + NullableToString(banners)
            	+ "; }"
            ;
        }

        public override Boolean Equals(System.Object obj)
        {
            if (obj is RxGuildWar_Node_UnclaimedBanners)
            {
                return Equals((RxGuildWar_Node_UnclaimedBanners)obj);
            }
            return false;
        }

        /// <summary>
        /// Player key and banner count both take part, so the same player with a different count is
        /// a different value.
        /// </summary>
        public Boolean Equals(RxGuildWar_Node_UnclaimedBanners other)
        {
            if (!object.Equals(this.playerID, other.playerID)) return false;
            if (!object.Equals(this.banners, other.banners)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int result = 17;
                result = result * 23 + NullableGetHashCode(playerID);
                result = result * 23 + NullableGetHashCode(banners);
                return result;
            }
        }

        
    }
}
