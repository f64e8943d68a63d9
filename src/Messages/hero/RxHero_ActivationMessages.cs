/*
 * Defines hero activation messages: a request and a server response that each carry a list of hero
 * keys with a single activate flag, and a fixed-size message announcing one hero's activation
 * state. Every class writes the flag before the keys, even though the fields are declared the
 * other way round, and FromBinary reads them back in that same order. Sizes count the flag as 1
 * byte and a key as 16 bytes, which gives the single-hero message its fixed 17 bytes.
 */
using Engine.Network;
using System;
using System.Collections.Generic;
using System.IO;

namespace Messages.hero
{
    /// <summary>
    /// The one activate flag applies to every key in heroIds. The flag is still written when the
    /// list is empty.
    /// </summary>
    public class RxHero_ActivateRequest : RxNetMessageBase, IEquatable<RxHero_ActivateRequest>
    {
        public const ushort messageId = 11405;
        public const bool fixedSize = false;
        public List<RxGukey> heroIds = new List<RxGukey>();
        public Boolean activate;
        public RxHero_ActivateRequest() { }
        public override Boolean IsFixedSize { get { return false; } }
        /// <summary>
        /// The key array's size plus 1 byte for the boolean flag.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) { return GetSize_RxGukey_array(heroIds) + 1; }
        public override UInt16 Id {  get { return messageId; } }
        /// <summary>
        /// The flag comes first and the key array after it. FromBinary depends on this order.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) { Write_boolean(__data, activate); Write_RxGukey_array(__data, heroIds); }
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) { activate = Read_boolean(__data); heroIds = Read_RxGukey_array(__data); }

        public override String ToString() { return "{ activate = " + NullableToString(activate) + "; heroIds = " + NullableToString(heroIds) + "; }"; }

        public override Boolean Equals(Object obj) { if (obj is RxHero_ActivateRequest) return Equals((RxHero_ActivateRequest) obj); return false; }
        public Boolean Equals(RxHero_ActivateRequest other) {
            // The flag is compared first, then the key lists through RxNetMessageBase.Equals.
            if (!Object.Equals(this.activate, other.activate)) return false;
            if (!RxNetMessageBase.Equals(this.heroIds, other.heroIds)) return false;
            return true;
        }

        public override int GetHashCode() {
            unchecked {
                int hash = 17;
                hash = hash * 23 +NullableGetHashCode(this.activate);
                hash = hash * 23 +NullableGetHashCode(this.heroIds);
                return hash;
            }
        }
    }


    /// <summary>
    /// Mirrors the request after the base response fields: the flag first, then the hero keys.
    /// </summary>
    public class RxHero_ActivateResponse : Messages.message.RxServerResponse, IEquatable<RxHero_ActivateResponse>
    {
        public const ushort messageId = 6842;
        public const bool fixedSize = false;
        public List<RxGukey> heroIds = new List<RxGukey>();
        public Boolean activate;
        public RxHero_ActivateResponse() { }
        public override Boolean IsFixedSize { get { return false; } }
        /// <summary>
        /// The base response size plus the key array plus 1 byte for the flag.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) { return base.GetBinarySize(__referenceDate) + GetSize_RxGukey_array(heroIds) + 1; }
        public override UInt16 Id {  get { return messageId; } }
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) { base.ToBinary(__data, __referenceDate); Write_boolean(__data, activate); Write_RxGukey_array(__data, heroIds); }
        /// <summary>
        /// base.FromBinary must consume the base fields before the flag is read, or every later
        /// read would be misaligned.
        /// </summary>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) { base.FromBinary(__data, __referenceDate); activate = Read_boolean(__data); heroIds = Read_RxGukey_array(__data); }

        public override String ToString() { return "{ " + base.ToString() + "activate = " + NullableToString(activate) + "; heroIds = " + NullableToString(heroIds) + "; }"; }

        public override Boolean Equals(Object obj) { if (obj is RxHero_ActivateResponse) return Equals((RxHero_ActivateResponse) obj); return false; }
        public Boolean Equals(RxHero_ActivateResponse other) {
            if (!base.Equals(other)) return false;
            if (!Object.Equals(this.activate, other.activate)) return false;
            if (!RxNetMessageBase.Equals(this.heroIds, other.heroIds)) return false;
            return true;
        }

        public override int GetHashCode() {
            unchecked {
                int hash = base.GetHashCode();
                hash = hash * 23 +NullableGetHashCode(this.activate);
                hash = hash * 23 +NullableGetHashCode(this.heroIds);
                return hash;
            }
        }
    }


    /// <summary>
    /// Reports the activation state of a single hero in a fixed 17-byte layout: heroID followed by
    /// activate.
    /// </summary>
    public class RxHero_ActivationStateChangedMessage : RxNetMessageBase, IEquatable<RxHero_ActivationStateChangedMessage>
    {
        public const ushort messageId = 39058;
        public const bool fixedSize = true;
        public RxGukey heroID;
        public Boolean activate;
        public RxHero_ActivationStateChangedMessage() { }
        public override Boolean IsFixedSize { get { return true; } }
        /// <summary>
        /// Returns the constant, so any new field also requires binarySize to change.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) { return binarySize; }
        public override UInt16 Id {  get { return messageId; } }
        /// <summary>
        /// heroID goes before the flag, the opposite of the list-based messages, which write the
        /// flag first.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) { Write_RxGukey(__data, heroID); Write_boolean(__data, activate); }
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) { heroID = Read_RxGukey(__data); activate = Read_boolean(__data); }

        public override String ToString() { return "{ heroID = " + NullableToString(heroID) + "; activate = " + NullableToString(activate) + "; }"; }

        public override Boolean Equals(Object obj) { if (obj is RxHero_ActivationStateChangedMessage) return Equals((RxHero_ActivationStateChangedMessage) obj); return false; }
        public Boolean Equals(RxHero_ActivationStateChangedMessage other) {
            if (!Object.Equals(this.heroID, other.heroID)) return false;
            if (!Object.Equals(this.activate, other.activate)) return false;
            return true;
        }

        public override int GetHashCode() {
            unchecked {
                // Seeded with binarySize, which is 17 and so equals the seed used by the other
                // messages; the hash follows the same formula.
                int hash = binarySize;
                hash = hash * 23 +NullableGetHashCode(this.heroID);
                hash = hash * 23 +NullableGetHashCode(this.activate);
                return hash;
            }
        }

        /// <summary>
        /// 16 bytes for heroID plus 1 byte for activate, matching exactly what ToBinary writes.
        /// </summary>
        public const int binarySize = 17;
    }
}
