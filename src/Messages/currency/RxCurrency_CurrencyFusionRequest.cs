/*
 * Request message carrying a fusion recipe ID and how many times to apply it, identified through
 * the Id property by messageId 31867. On the wire the int32 operationCount comes first and the
 * recipe string second, and FromBinary reads them back in that order. GetBinarySize adds four
 * bytes for the int to the string's encoded size.
 */
using System;
using System.IO;
using Engine.Network;
using Messages;
using Messages.currency;
namespace Messages.currency
{
    public class RxCurrency_CurrencyFusionRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxCurrency_CurrencyFusionRequest>
    {
        public string fusionRecipeID;
        /// <summary>
        /// Defaults to 1, so a request built without setting it asks for a single operation.
        /// FromBinary overwrites it with the received value.
        /// </summary>
        public int operationCount = 1;
        public const ushort messageId = 31867;
        public const bool fixedSize = false;
        public RxCurrency_CurrencyFusionRequest()
        {
        }
        public override bool IsFixedSize
        {
            get
            {
                return RxCurrency_CurrencyFusionRequest.fixedSize;
            }
        }
        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            // The 4 is the width of the int32 written by Write_int32. For example, a recipe ID
            // whose string size is S gives S + 4 bytes.
            return 0 + Engine.Network.RxNetMessageBase.GetSize_String(this.fusionRecipeID) + 4;
        }
        public override ushort Id
        {
            get
            {
                return RxCurrency_CurrencyFusionRequest.messageId;
            }
        }
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            // operationCount is written before fusionRecipeID even though it is declared after it,
            // and FromBinary must keep that order.
            Engine.Network.RxNetMessageBase.Write_int32(__data, this.operationCount);
            Engine.Network.RxNetMessageBase.Write_String(__data, this.fusionRecipeID);
        }
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            this.operationCount = Engine.Network.RxNetMessageBase.Read_int32(__data);
            this.fusionRecipeID = Engine.Network.RxNetMessageBase.Read_String(__data);
        }
        public override string ToString()
        {
            return "{ fusionRecipeID = " + Engine.Network.RxNetMessageBase.NullableToString(this.fusionRecipeID) + "; operationCount = " + Engine.Network.RxNetMessageBase.NullableToString(this.operationCount) + "; }";
        }
        public override bool Equals(object obj)
        {
            return obj is RxCurrency_CurrencyFusionRequest && this.Equals((RxCurrency_CurrencyFusionRequest)obj);
        }
        public bool Equals(RxCurrency_CurrencyFusionRequest other)
        {
            return object.Equals(this.fusionRecipeID, other.fusionRecipeID) && object.Equals(this.operationCount, other.operationCount);
        }
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.fusionRecipeID);
            // Both fields feed the hash, matching the two fields Equals compares, so equal
            // requests hash equally.
            return hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(this.operationCount);
        }
    }
}
