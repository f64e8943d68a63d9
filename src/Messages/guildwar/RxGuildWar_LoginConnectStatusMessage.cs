/*
 * A guild war login connection status message with no fields of its own: everything it sends,
 * reads, prints, compares and hashes is the RxServerResponse base data. It still reports a
 * variable size, since its size is whatever the base part needs.
 */
using System;
using System.IO;

using Engine.Network;
using Messages.message;

namespace Messages.guildwar
{
    public class RxGuildWar_LoginConnectStatusMessage : RxServerResponse, IEquatable<RxGuildWar_LoginConnectStatusMessage>
    {
        

        public const ushort messageId = 2509;

        public const Boolean fixedSize = false;

        public override Boolean IsFixedSize { get { return fixedSize; } }

        /// <summary>
        /// The size is only the base response size; adding a field here means adding it to
        /// ToBinary, FromBinary, Equals and GetHashCode as well.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) { return base.GetBinarySize(__referenceDate)
        	; }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
            
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            
        }

        public override String ToString() {
            return "{ "
            	+ base.ToString()
            	+ "}"
            ;
        }

        public override Boolean Equals(System.Object obj)
        {
            if (obj is RxGuildWar_LoginConnectStatusMessage)
            {
                return Equals((RxGuildWar_LoginConnectStatusMessage)obj);
            }
            return false;
        }

        public Boolean Equals(RxGuildWar_LoginConnectStatusMessage other)
        {
            if (!base.Equals(other)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int result = base.GetHashCode();
                return result;
            }
        }

        
    }
}
