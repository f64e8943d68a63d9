/*
 * Serializes, prints and compares the session messages for ping, pong, packet-loss reporting, lag
 * blocking and a server pause signal, each a subclass of RxNetMessageBase.
 * RxSession_ClientPacketLossData is a nested payload. The lag-blocked, packet-loss ping and ping
 * messages each own one instance and call its ToBinary and FromBinary at a fixed point in their
 * own byte stream. Every FromBinary must read fields in exactly the order its ToBinary writes
 * them, which is not always declaration order. Fixed-size messages must keep binarySize equal to
 * the bytes actually written.
 */
using Engine.Network;

namespace Messages.session
{
    /// <summary>
    /// Payload of two counters written as two int32 values. It declares no messageId and overrides
    /// no Id; the messages that hold it call its ToBinary and FromBinary directly.
    /// </summary>
    public class RxSession_ClientPacketLossData : RxNetMessageBase, System.IEquatable<RxSession_ClientPacketLossData>
    {
        public int pingMessagesSent;
        
        public int pongMessagesReceived;
        /// <summary>
        /// Two int32 fields of 4 bytes each give 8. GetBinarySize returns this, and the messages
        /// embedding this type count these 8 bytes in their own sizes.
        /// </summary>
        public const int binarySize = 8;
        public const bool fixedSize = true;
        
        public override bool IsFixedSize
        {
            get { return true; }
        }
        
        #region Serialization
        public override int GetBinarySize( System.DateTime __referenceDate )
        {
            return binarySize;
        }
        
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            Write_int32(__data, this.pingMessagesSent);
            Write_int32(__data, this.pongMessagesReceived);
        }
        
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            // Reads back in the same order ToBinary wrote, sent count first. Both values are
            // int32, so swapping the two reads would silently exchange the values rather than
            // fail.
            this.pingMessagesSent = Read_int32(__data);
            this.pongMessagesReceived = Read_int32(__data);
        }
        #endregion
        
        #region Textual Serialization
        public override string ToString()
        {
            return "{ pingMessagesSent = " + NullableToString(this.pingMessagesSent) + "; pongMessagesReceived = " + NullableToString(this.pongMessagesReceived) + "; }";
        }
        #endregion
        
        #region Equality and Hash Code
        public override bool Equals(System.Object obj) {
            if (obj is RxSession_ClientPacketLossData)
            {
                return this.Equals((RxSession_ClientPacketLossData)obj);
            }
            return false;
        }
        
        /// <summary>
        /// Compares each field by value through object.Equals on the boxed ints. other is
        /// dereferenced without a check, so callers must pass a non-null instance. Equals(object)
        /// already returns false for null because its is test fails.
        /// </summary>
        public bool Equals(RxSession_ClientPacketLossData other)
        {
            if (!(object.Equals(this.pingMessagesSent, other.pingMessagesSent)))
            {
                return false;
            }
            if (!(object.Equals(this.pongMessagesReceived, other.pongMessagesReceived)))
            {
                return false;
            }
            return true;
        }
        
        public override int GetHashCode() {
            // Combines field hashes as ((17 * 23) + h1) * 23 + h2, which is 8993 + 23*h1 + h2,
            // where h1 and h2 are the NullableGetHashCode results for the sent and received
            // counts. Equal instances hash alike, and in the default unchecked context large sums
            // wrap instead of throwing.
            int __h = 17;
            __h = (__h * 23) + NullableGetHashCode(this.pingMessagesSent);
            __h = (__h * 23) + NullableGetHashCode(this.pongMessagesReceived);
            return __h;
        }
        #endregion
    }
    
    /// <summary>
    /// Variable-size message carrying a text reason, ping figures, a lost-ping count and a nested
    /// packet-loss payload.
    /// </summary>
    public class RxSession_ClientLagBlocked : RxNetMessageBase, System.IEquatable<RxSession_ClientLagBlocked>
    {
        public string reasonString;
        
        public int lastMeasuredPing;
        
        public int avgMeasuredPing;
        
        public int pingLostCount;
        
        /// <summary>
        /// Created eagerly because FromBinary fills this existing instance in place instead of
        /// allocating one. If it is set to null, both serialization methods throw
        /// NullReferenceException.
        /// </summary>
        public RxSession_ClientPacketLossData packetLossData = new RxSession_ClientPacketLossData();
        public const ushort messageId = 23058;
        public const bool fixedSize = false;
        
        public override bool IsFixedSize
        {
            get { return false; }
        }
        
        #region Serialization
        /// <summary>
        /// Size is the encoded reason string plus 20 fixed bytes: avgMeasuredPing 4, packetLossData
        /// 8, lastMeasuredPing 4 and pingLostCount 4. For example, if GetSize_String returns 10 for
        /// the reason, the message is 30 bytes. Adding a field to the wire format means raising 20.
        /// </summary>
        public override int GetBinarySize( System.DateTime __referenceDate )
        {
            return GetSize_String(this.reasonString) + 20;
        }
        
        public override ushort Id
        {
            get { return messageId; }
        }
        
        /// <summary>
        /// Wire order is reason, average ping, packet-loss data, last ping, lost count, which
        /// differs from declaration order. FromBinary mirrors this exact sequence, so any
        /// reordering must change both methods together.
        /// </summary>
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            Write_String(__data, this.reasonString);
            Write_int32(__data, this.avgMeasuredPing);
            this.packetLossData.ToBinary(__data, __referenceDate);
            Write_int32(__data, this.lastMeasuredPing);
            Write_int32(__data, this.pingLostCount);
        }
        
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            this.reasonString = Read_String(__data);
            this.avgMeasuredPing = Read_int32(__data);
            // Reads into the existing packetLossData object, consuming its 8 bytes before
            // lastMeasuredPing is read.
            this.packetLossData.FromBinary(__data, __referenceDate);
            this.lastMeasuredPing = Read_int32(__data);
            this.pingLostCount = Read_int32(__data);
        }
        #endregion
        
        #region Textual Serialization
        public override string ToString()
        {
            return "{ reasonString = " + NullableToString(this.reasonString) + "; lastMeasuredPing = " + NullableToString(this.lastMeasuredPing) + "; avgMeasuredPing = " + NullableToString(this.avgMeasuredPing) + "; pingLostCount = " + NullableToString(this.pingLostCount) + "; packetLossData = " + NullableToString(this.packetLossData) + "; }";
        }
        #endregion
        
        #region Equality and Hash Code
        public override bool Equals(System.Object obj) {
            if (obj is RxSession_ClientLagBlocked)
            {
                return this.Equals((RxSession_ClientLagBlocked)obj);
            }
            return false;
        }
        
        /// <summary>
        /// Compares field by field. reasonString goes through object.Equals, so two null reasons
        /// match. packetLossData defers to the RxSession_ClientPacketLossData.Equals override.
        /// </summary>
        public bool Equals(RxSession_ClientLagBlocked other)
        {
            if (!(object.Equals(this.reasonString, other.reasonString)))
            {
                return false;
            }
            if (!(object.Equals(this.lastMeasuredPing, other.lastMeasuredPing)))
            {
                return false;
            }
            if (!(object.Equals(this.avgMeasuredPing, other.avgMeasuredPing)))
            {
                return false;
            }
            if (!(object.Equals(this.pingLostCount, other.pingLostCount)))
            {
                return false;
            }
            if (!(object.Equals(this.packetLossData, other.packetLossData)))
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Uses the same 17 and 23 scheme over all five fields. Every field that Equals compares
        /// also feeds the hash, so equal messages hash alike.
        /// </summary>
        public override int GetHashCode() {
            int __h = 17;
            __h = (__h * 23) + NullableGetHashCode(this.reasonString);
            __h = (__h * 23) + NullableGetHashCode(this.lastMeasuredPing);
            __h = (__h * 23) + NullableGetHashCode(this.avgMeasuredPing);
            __h = (__h * 23) + NullableGetHashCode(this.pingLostCount);
            __h = (__h * 23) + NullableGetHashCode(this.packetLossData);
            return __h;
        }
        #endregion
    }
    
    /// <summary>
    /// Special Ping packet, containing only packet loss data.
    /// </summary>
    public class RxSession_PacketLossPingMessage : RxNetMessageBase, System.IEquatable<RxSession_PacketLossPingMessage>
    {
        /// <summary>
        /// Whole body of this message. binarySize 8 is exactly the nested payload's two int32
        /// values, and nothing else is written.
        /// </summary>
        public RxSession_ClientPacketLossData packetLossData = new RxSession_ClientPacketLossData();
        public const ushort messageId = 27266;
        public const int binarySize = 8;
        public const bool fixedSize = true;
        
        public override bool IsFixedSize
        {
            get { return true; }
        }
        
        #region Serialization
        public override int GetBinarySize( System.DateTime __referenceDate )
        {
            return binarySize;
        }
        
        public override ushort Id
        {
            get { return messageId; }
        }
        
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            this.packetLossData.ToBinary(__data, __referenceDate);
        }
        
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            this.packetLossData.FromBinary(__data, __referenceDate);
        }
        #endregion
        
        #region Textual Serialization
        public override string ToString()
        {
            return "{ packetLossData = " + NullableToString(this.packetLossData) + "; }";
        }
        #endregion
        
        #region Equality and Hash Code
        public override bool Equals(System.Object obj) {
            if (obj is RxSession_PacketLossPingMessage)
            {
                return this.Equals((RxSession_PacketLossPingMessage)obj);
            }
            return false;
        }
        
        public bool Equals(RxSession_PacketLossPingMessage other)
        {
            if (!(object.Equals(this.packetLossData, other.packetLossData)))
            {
                return false;
            }
            return true;
        }
        
        public override int GetHashCode() {
            int __h = 17;
            __h = (__h * 23) + NullableGetHashCode(this.packetLossData);
            return __h;
        }
        #endregion
    }
    
    /// <summary>
    /// Carries no fields. binarySize is 0 and ToBinary and FromBinary do nothing, so only its Id
    /// distinguishes it on the wire.
    /// </summary>
    public class RxSession_PacketLossPongMessage : RxNetMessageBase, System.IEquatable<RxSession_PacketLossPongMessage>
    {
        public const ushort messageId = 51041;
        public const int binarySize = 0;
        public const bool fixedSize = true;
        
        public override bool IsFixedSize
        {
            get { return true; }
        }
        
        #region Serialization
        public override int GetBinarySize( System.DateTime __referenceDate )
        {
            return binarySize;
        }
        
        public override ushort Id
        {
            get { return messageId; }
        }
        
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
        }
        
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
        }
        #endregion
        
        #region Textual Serialization
        public override string ToString()
        {
            return "{ }";
        }
        #endregion
        
        #region Equality and Hash Code
        public override bool Equals(System.Object obj) {
            if (obj is RxSession_PacketLossPongMessage)
            {
                return this.Equals((RxSession_PacketLossPongMessage)obj);
            }
            return false;
        }
        
        /// <summary>
        /// With no state to compare, every instance equals every other, which matches GetHashCode's
        /// constant 17.
        /// </summary>
        public bool Equals(RxSession_PacketLossPongMessage other)
        {
            return true;
        }
        
        public override int GetHashCode() {
            int __h = 17;
            return __h;
        }
        #endregion
    }
    
    public class RxSession_PingMessage : RxNetMessageBase, System.IEquatable<RxSession_PingMessage>
    {
        public long time;
        
        /// <summary>
        /// Held as ushort, so it spans 0 to 65535 and is written as 2 bytes, unlike the int ping
        /// fields of RxSession_ClientLagBlocked.
        /// </summary>
        public ushort lastMeasuredPing;
        
        public int pingID;
        
        public RxSession_ClientPacketLossData packetLossData = new RxSession_ClientPacketLossData();
        public const ushort messageId = 26424;
        /// <summary>
        /// Made up of 2 bytes lastMeasuredPing, 8 bytes packetLossData, 4 bytes pingID and 8 bytes
        /// time, 22 in total. Because IsFixedSize reports true, changing a field type or adding a
        /// field requires updating this constant.
        /// </summary>
        public const int binarySize = 22;
        public const bool fixedSize = true;
        
        public override bool IsFixedSize
        {
            get { return true; }
        }
        
        #region Serialization
        public override int GetBinarySize( System.DateTime __referenceDate )
        {
            return binarySize;
        }
        
        public override ushort Id
        {
            get { return messageId; }
        }
        
        /// <summary>
        /// Writes lastMeasuredPing, packetLossData, pingID, then time, which is not declaration
        /// order. FromBinary reads the same sequence, so the two must change together.
        /// </summary>
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            Write_uint16(__data, this.lastMeasuredPing);
            this.packetLossData.ToBinary(__data, __referenceDate);
            Write_int32(__data, this.pingID);
            Write_int64(__data, this.time);
        }
        
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            this.lastMeasuredPing = Read_uint16(__data);
            this.packetLossData.FromBinary(__data, __referenceDate);
            this.pingID = Read_int32(__data);
            this.time = Read_int64(__data);
        }
        #endregion
        
        #region Textual Serialization
        public override string ToString()
        {
            return "{ time = " + NullableToString(this.time) + "; lastMeasuredPing = " + NullableToString(this.lastMeasuredPing) + "; pingID = " + NullableToString(this.pingID) + "; packetLossData = " + NullableToString(this.packetLossData) + "; }";
        }
        #endregion
        
        #region Equality and Hash Code
        public override bool Equals(System.Object obj) {
            if (obj is RxSession_PingMessage)
            {
                return this.Equals((RxSession_PingMessage)obj);
            }
            return false;
        }
        
        public bool Equals(RxSession_PingMessage other)
        {
            if (!(object.Equals(this.time, other.time)))
            {
                return false;
            }
            if (!(object.Equals(this.lastMeasuredPing, other.lastMeasuredPing)))
            {
                return false;
            }
            if (!(object.Equals(this.pingID, other.pingID)))
            {
                return false;
            }
            if (!(object.Equals(this.packetLossData, other.packetLossData)))
            {
                return false;
            }
            return true;
        }
        
        public override int GetHashCode() {
            int __h = 17;
            __h = (__h * 23) + NullableGetHashCode(this.time);
            __h = (__h * 23) + NullableGetHashCode(this.lastMeasuredPing);
            __h = (__h * 23) + NullableGetHashCode(this.pingID);
            __h = (__h * 23) + NullableGetHashCode(this.packetLossData);
            return __h;
        }
        #endregion
    }
    
    public class RxSession_PongMessage : RxNetMessageBase, System.IEquatable<RxSession_PongMessage>
    {
        public long serverTime;
        public int pingID;
        public const ushort messageId = 40989;
        /// <summary>
        /// An 8-byte serverTime followed by a 4-byte pingID gives 12, in the order ToBinary writes
        /// them.
        /// </summary>
        public const int binarySize = 12;
        public const bool fixedSize = true;
        
        public override bool IsFixedSize
        {
            get { return true; }
        }
        
        #region Serialization
        public override int GetBinarySize( System.DateTime __referenceDate )
        {
            return binarySize;
        }
        
        public override ushort Id
        {
            get { return messageId; }
        }
        
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            Write_int64(__data, this.serverTime);
            Write_int32(__data, this.pingID);
        }
        
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            this.serverTime = Read_int64(__data);
            this.pingID = Read_int32(__data);
        }
        #endregion
        
        #region Textual Serialization
        public override string ToString()
        {
            return "{ serverTime = " + NullableToString(this.serverTime) + "; pingID = " + NullableToString(this.pingID) + "; }";
        }
        #endregion
        
        #region Equality and Hash Code
        public override bool Equals(System.Object obj) {
            if (obj is RxSession_PongMessage)
            {
                return this.Equals((RxSession_PongMessage)obj);
            }
            return false;
        }
        
        public bool Equals(RxSession_PongMessage other)
        {
            if (!(object.Equals(this.serverTime, other.serverTime)))
            {
                return false;
            }
            if (!(object.Equals(this.pingID, other.pingID)))
            {
                return false;
            }
            return true;
        }
        
        public override int GetHashCode() {
            int __h = 17;
            __h = (__h * 23) + NullableGetHashCode(this.serverTime);
            __h = (__h * 23) + NullableGetHashCode(this.pingID);
            return __h;
        }
        #endregion
    }
    
    /// <summary>
    /// Signal message with no body, like RxSession_PacketLossPongMessage: zero bytes, no-op
    /// serialization, and all instances equal with hash 17.
    /// </summary>
    public class RxSession_LowPerformanceServerPause : RxNetMessageBase, System.IEquatable<RxSession_LowPerformanceServerPause>
    {
        public const ushort messageId = 51106;
        public const int binarySize = 0;
        public const bool fixedSize = true;
        
        public override bool IsFixedSize
        {
            get { return true; }
        }
        
        #region Serialization
        public override int GetBinarySize( System.DateTime __referenceDate )
        {
            return binarySize;
        }
        
        public override ushort Id
        {
            get { return messageId; }
        }
        
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
        }
        
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
        }
        #endregion
        
        #region Textual Serialization
        public override string ToString()
        {
            return "{ }";
        }
        #endregion
        
        #region Equality and Hash Code
        public override bool Equals(System.Object obj) {
            if (obj is RxSession_LowPerformanceServerPause)
            {
                return this.Equals((RxSession_LowPerformanceServerPause)obj);
            }
            return false;
        }
        
        public bool Equals(RxSession_LowPerformanceServerPause other)
        {
            return true;
        }
        
        public override int GetHashCode() {
            int __h = 17;
            return __h;
        }
        #endregion
    }
}
