/*
 * An empty guild war state request: the message id alone carries its meaning, so it writes and
 * reads zero bytes and reports a fixed size of 0.
 */
using System;
using System.IO;

using Engine.Network;

namespace Messages.guildwar
{
    public class RxGuildWar_GetStateRequest : RxNetMessageBase, IEquatable<RxGuildWar_GetStateRequest>
    {
        

        public const ushort messageId = 11308;

        public const int binarySize = 0;

        public const Boolean fixedSize = true;

        public override Boolean IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize(DateTime __referenceDate) { return binarySize; }

        public override ushort Id { get { return messageId; } }

        /// <summary>
        /// Nothing is written, which matches binarySize being 0.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            
        }

        public override String ToString() {
            return "{ "
            	
            	+ "}"
            ;
        }

        public override Boolean Equals(System.Object obj)
        {
            if (obj is RxGuildWar_GetStateRequest)
            {
                return Equals((RxGuildWar_GetStateRequest)obj);
            }
            return false;
        }

        /// <summary>
        /// With no fields, any two instances are equal, and GetHashCode returns the constant 17 to
        /// match.
        /// </summary>
        public Boolean Equals(RxGuildWar_GetStateRequest other)
        {
            
            return true;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int result = 17;
                
                return result;
            }
        }

        
    }
}
