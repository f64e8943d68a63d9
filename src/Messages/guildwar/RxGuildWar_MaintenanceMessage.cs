/*
 * A guild war maintenance notice with no payload: the message id alone carries its meaning, so it
 * writes and reads zero bytes and has a fixed size of 0.
 */
using System;
using System.IO;

using Engine.Network;

namespace Messages.guildwar
{
    public class RxGuildWar_MaintenanceMessage : RxNetMessageBase, IEquatable<RxGuildWar_MaintenanceMessage>
    {
        

        public const ushort messageId = 44031;

        public const int binarySize = 0;

        public const Boolean fixedSize = true;

        public override Boolean IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize(DateTime __referenceDate) { return binarySize; }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            
        }

        /// <summary>
        /// Reads nothing, so the stream position is left where it was.
        /// </summary>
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
            if (obj is RxGuildWar_MaintenanceMessage)
            {
                return Equals((RxGuildWar_MaintenanceMessage)obj);
            }
            return false;
        }

        /// <summary>
        /// Having no fields, every instance equals every other, and GetHashCode returns the same 17
        /// for all of them.
        /// </summary>
        public Boolean Equals(RxGuildWar_MaintenanceMessage other)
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
