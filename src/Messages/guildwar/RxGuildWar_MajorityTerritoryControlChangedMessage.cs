/*
 * Announces that majority control of a territory has changed hands: a string territory id plus
 * keys for the new and old controlling guilds and for the conquering player. ToBinary and
 * FromBinary use the order old guild, territory id, new guild, conquering player, which is not the
 * declaration order; the two must stay identical or every later field is read from the wrong
 * offset. GetBinarySize is the string's size plus 48 bytes for the three 16-byte keys.
 */
using System;
using System.IO;

using Engine.Network;

namespace Messages.guildwar
{
    public class RxGuildWar_MajorityTerritoryControlChangedMessage : RxNetMessageBase, IEquatable<RxGuildWar_MajorityTerritoryControlChangedMessage>
    {
        public String territoryID;
        public RxGukey newControllingGuildGukey;
        public RxGukey oldControllingGuildGukey;
        public RxGukey conqueringPlayerGukey;
        

        public const ushort messageId = 64562;

        public const Boolean fixedSize = false;

        public override Boolean IsFixedSize { get { return fixedSize; } }

        /// <summary>
        /// Example: if GetSize_String reports 10 bytes for the territory id, the message takes 10 +
        /// 16 + 16 + 16 = 58 bytes.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) { return GetSize_String(territoryID)
        	+ 2 * sizeof(Int64)/*Gukey*/
        	+ 2 * sizeof(Int64)/*Gukey*/
        	+ 2 * sizeof(Int64)/*Gukey*/; }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The old controlling guild is written first, ahead of the territory id.
            Write_RxGukey(__data, oldControllingGuildGukey);
            Write_String(__data, territoryID);
            Write_RxGukey(__data, newControllingGuildGukey);
            Write_RxGukey(__data, conqueringPlayerGukey);
            
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            oldControllingGuildGukey = Read_RxGukey(__data);
            // The territory id sits between fixed 16-byte keys and its encoded length varies, so
            // the offsets of the two keys after it depend on it.
            territoryID = Read_String(__data);
            newControllingGuildGukey = Read_RxGukey(__data);
            conqueringPlayerGukey = Read_RxGukey(__data);
            
        }

        public override String ToString() {
            return "{ "
            	+ "territoryID" + " = " + NullableToString(territoryID) + "; "
        		+ "newControllingGuildGukey" + " = " + NullableToString(newControllingGuildGukey) + "; "
        		+ "oldControllingGuildGukey" + " = " + NullableToString(oldControllingGuildGukey) + "; "
				+ "conqueringPlayerGukey" + " = " + NullableToString(conqueringPlayerGukey)
            	+ "; }"
            ;
        }

        public override Boolean Equals(System.Object obj)
        {
            if (obj is RxGuildWar_MajorityTerritoryControlChangedMessage)
            {
                return Equals((RxGuildWar_MajorityTerritoryControlChangedMessage)obj);
            }
            return false;
        }

        public Boolean Equals(RxGuildWar_MajorityTerritoryControlChangedMessage other)
        {
            // Equality checks all four fields; object.Equals treats two null territory ids as
            // equal.
            if (!object.Equals(this.territoryID, other.territoryID)) return false;
            if (!object.Equals(this.newControllingGuildGukey, other.newControllingGuildGukey)) return false;
            if (!object.Equals(this.oldControllingGuildGukey, other.oldControllingGuildGukey)) return false;
            if (!object.Equals(this.conqueringPlayerGukey, other.conqueringPlayerGukey)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Seed 17, then each of the four fields folds in as result * 23 + its hash in
                // declaration order, wrapping on overflow.
                int result = 17;
                result = result * 23 + NullableGetHashCode(territoryID);
                result = result * 23 + NullableGetHashCode(newControllingGuildGukey);
                result = result * 23 + NullableGetHashCode(oldControllingGuildGukey);
                result = result * 23 + NullableGetHashCode(conqueringPlayerGukey);
                return result;
            }
        }

        
    }
}
