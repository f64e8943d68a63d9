/*
 * Represents the store request for available offers as a network message with no payload.
 * GetBinarySize reports 0 and ToBinary and FromBinary touch no bytes, so the message is recognised
 * only by its Id, 19586.
 */
using Engine.Network;

namespace Messages.store
{
    public class RxStore_AvailableOffersRequest : RxNetMessageBase, System.IEquatable<RxStore_AvailableOffersRequest>
    {
        public const ushort messageId = 19586;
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
            if (obj is RxStore_AvailableOffersRequest)
            {
                return this.Equals((RxStore_AvailableOffersRequest)obj);
            }
            return false;
        }
        
        /// <summary>
        /// Holding no fields, any two instances compare equal, which agrees with the constant hash
        /// 17 returned by GetHashCode.
        /// </summary>
        public bool Equals(RxStore_AvailableOffersRequest other)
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
