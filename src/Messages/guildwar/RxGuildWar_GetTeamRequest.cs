/*
 * Asks for guild war team data for a list of character keys. The list is the whole payload:
 * GetBinarySize, ToBinary and FromBinary each pass it to the base class's RxGukey array helpers,
 * and no base response data comes before it.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Engine.Network;

namespace Messages.guildwar
{
    public class RxGuildWar_GetTeamRequest : RxNetMessageBase, IEquatable<RxGuildWar_GetTeamRequest>
    {
        /// <summary>
        /// Starts as an empty list rather than null, so a new request can be sized and written
        /// without setup.
        /// </summary>
        public List<RxGukey> characterIDs = new List<RxGukey>();
        

        public const ushort messageId = 41179;

        public const Boolean fixedSize = false;

        public override Boolean IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize(DateTime __referenceDate) { return GetSize_RxGukey_array(characterIDs)
        	; }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_RxGukey_array(__data, characterIDs);
            
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // The list read from the stream replaces the field's previous list instead of being
            // merged into it.
            characterIDs = Read_RxGukey_array(__data);
            
        }

        public override String ToString() {
            return "{ "
            	+ "characterIDs" + " = " + NullableToString(characterIDs) + "; "
            	+ "}"
            ;
        }

        public override Boolean Equals(System.Object obj)
        {
            if (obj is RxGuildWar_GetTeamRequest)
            {
                return Equals((RxGuildWar_GetTeamRequest)obj);
            }
            return false;
        }

        public Boolean Equals(RxGuildWar_GetTeamRequest other)
        {
            // The list is compared item by item.
            if (!RxNetMessageBase.Equals(this.characterIDs, other.characterIDs)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int result = 17;
                result = result * 23 + NullableGetHashCode(characterIDs);
                return result;
            }
        }

        
    }
}
