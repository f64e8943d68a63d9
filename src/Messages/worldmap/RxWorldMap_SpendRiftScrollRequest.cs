/*
 * Carries one string, riftScrollCurrencyKey, as its entire payload. GetBinarySize, ToBinary and
 * FromBinary each handle just that string, so they stay in step. It derives from RxNetMessageBase
 * rather than RxServerResponse, so no response fields come before the key. Equality compares the
 * key by content, and the hash is 17 * 23 plus the key's hash.
 */
using Engine.Network;
using System.IO;

namespace Messages.worldmap
{
    public class RxWorldMap_SpendRiftScrollRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxWorldMap_SpendRiftScrollRequest>
    {
        public const ushort messageId = 57178;
        public const bool fixedSize = false;

        /// <summary>
        /// Null until the caller or FromBinary assigns it.
        /// </summary>
        public string riftScrollCurrencyKey;

        public RxWorldMap_SpendRiftScrollRequest() : base()
        { }

        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }

        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            return RxNetMessageBase.GetSize_String(riftScrollCurrencyKey);
        }

        public override ushort Id
        {
            get
            {
                return messageId;
            }
        }

        public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
        {
            RxNetMessageBase.Write_String(__data, riftScrollCurrencyKey);
        }

        public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
        {
            // Overwrites the field with the decoded string. Nothing else is read, so the stream is
            // left just past the key.
            riftScrollCurrencyKey = RxNetMessageBase.Read_String(__data);
        }

        public override string ToString()
        {
            return "{ "
                + "riftScrollCurrencyKey = " + RxNetMessageBase.NullableToString(riftScrollCurrencyKey)
                + "; " + "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_SpendRiftScrollRequest)
            {
                return this.Equals((RxWorldMap_SpendRiftScrollRequest)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(RxWorldMap_SpendRiftScrollRequest other)
        {

            // Compares by content; two null keys count as equal.
            if (!object.Equals(this.riftScrollCurrencyKey, other.riftScrollCurrencyKey))
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(riftScrollCurrencyKey);
            return hash;
        }

    }
}
