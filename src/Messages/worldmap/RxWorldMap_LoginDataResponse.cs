/*
 * Carries one RxWorldMap_LoginData as the whole response payload. Size, writing and reading pass
 * straight to loginData, which passes them on to its map, so the encoded bytes are just the
 * encoded world map. It derives from RxNetMessageBase directly rather than RxServerResponse, so no
 * base response fields are written or read. Equality and hashing look only at loginData.
 */
using Engine.Network;
using System.IO;
using Messages.message;

namespace Messages.worldmap
{
    public class RxWorldMap_LoginDataResponse : Engine.Network.RxNetMessageBase, System.IEquatable<RxWorldMap_LoginDataResponse>
    {
        public const ushort messageId = 35650;
        public const bool fixedSize = false;

        /// <summary>
        /// Created up front so FromBinary has an instance to decode into; FromBinary fills this
        /// object rather than assigning a new one.
        /// </summary>
        public Messages.worldmap.RxWorldMap_LoginData loginData = new Messages.worldmap.RxWorldMap_LoginData();

        public RxWorldMap_LoginDataResponse() : base()
        { }

        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }

        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            // No base size is added, because ToBinary writes nothing before loginData.
            return loginData.GetBinarySize (__referenceDate);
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
            loginData.ToBinary (__data, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
        {
            loginData.FromBinary (__data, __referenceDate);
        }

        public override string ToString()
        {
            return "{ "
                + "loginData = " + RxNetMessageBase.NullableToString(loginData)
                + "; " + "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_LoginDataResponse)
            {
                return this.Equals((RxWorldMap_LoginDataResponse)obj);
            }
            else
            {
                return false;
            }
        }

        public bool Equals(RxWorldMap_LoginDataResponse other)
        {

            // object.Equals calls RxWorldMap_LoginData.Equals(object), which in turn compares the
            // nested maps.
            if (!object.Equals(this.loginData, other.loginData))
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(loginData);
            return hash;
        }

    }
}
