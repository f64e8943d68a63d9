/*
 * Defines the wire messages for a social feature: accepting, declining and offering friendship,
 * searching for a friend by screen name and answering that search, plus one class with no payload
 * that only holds network name constants. Every class derives from RxNetMessageBase and overrides
 * the same set of members. GetBinarySize, ToBinary and FromBinary must agree on which fields are
 * sent, in what order and at what width, because the reader has no tags to recover from a
 * mismatch. ToString, Equals and GetHashCode work field by field, in declaration order.
 */
using Engine.Network;

namespace Messages.social
{
    /// <summary>
    /// Holds platform key constants only; it has no payload and no Id override, so it serializes to
    /// nothing.
    /// </summary>
    public class kRxSocial_SocialNetworkKeys : RxNetMessageBase, System.IEquatable<kRxSocial_SocialNetworkKeys>
    {
    /// <summary>
    /// String constants naming social networks for use elsewhere; they are not serialized.
    /// </summary>
    public const string TWITTER = "twitter"; public const string FACEBOOK = "facebook"; public const string REDDIT = "reddit";
        /// <summary>
        /// Zero matches the empty ToBinary and FromBinary bodies. A new field would need all three
        /// changed, along with IsFixedSize and fixedSize.
        /// </summary>
        public const int binarySize = 0;
        public const bool fixedSize = true;
        
        /// <summary>
        /// True here because the encoded length is zero for every instance, whatever its state.
        /// </summary>
        public override bool IsFixedSize
        {
            get { return true; }
        }
        
        #region Serialization
        /// <summary>
        /// The reference date is ignored, and the constant zero is returned.
        /// </summary>
        public override int GetBinarySize( System.DateTime __referenceDate )
        {
            return binarySize;
        }
        
        /// <summary>
        /// Writes nothing, so the writer's position is unchanged.
        /// </summary>
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
        }
        
        /// <summary>
        /// Reads nothing, so the reader is left at the same position for whatever follows.
        /// </summary>
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
        }
        #endregion
        
        #region Textual Serialization
        /// <summary>
        /// With no fields to show, the result is always the same empty braces.
        /// </summary>
        public override string ToString()
        {
            return "{ }";
        }
        #endregion
        
        #region Equality and Hash Code
        /// <summary>
        /// A null argument or an object of another type gives false; anything that passes the is
        /// test goes to the typed overload.
        /// </summary>
        public override bool Equals(System.Object obj) {
            if (obj is kRxSocial_SocialNetworkKeys)
            {
                return this.Equals((kRxSocial_SocialNetworkKeys)obj);
            }
            return false;
        }
        
        /// <summary>
        /// Having no state, any instance counts as equal to any other, which agrees with the
        /// constant hash below.
        /// </summary>
        public bool Equals(kRxSocial_SocialNetworkKeys other)
        {
            return true;
        }
        
        /// <summary>
        /// A constant hash keeps equal objects on equal hashes, since Equals treats all instances
        /// alike.
        /// </summary>
        public override int GetHashCode() {
            int __h = 17;
            return __h;
        }
        #endregion
    }
    
    /// <summary>
    /// Carries only the key of the player whose friendship offer is accepted.
    /// </summary>
    public class RxSocial_AcceptFriendshipMessage : RxNetMessageBase, System.IEquatable<RxSocial_AcceptFriendshipMessage>
    {
        /// <summary>
        /// May be null; NullableToString and NullableGetHashCode are used on it, and object.Equals
        /// treats two nulls as equal.
        /// </summary>
        public string gukey;
        /// <summary>
        /// Returned by Id. The decline message has the same body layout, so a wrong value here
        /// would make a receiver read an accept as something else.
        /// </summary>
        public const ushort messageId = 58381;
        public const bool fixedSize = false;
        
        /// <summary>
        /// False because the length depends on the string in gukey.
        /// </summary>
        public override bool IsFixedSize
        {
            get { return false; }
        }
        
        #region Serialization
        public override int GetBinarySize( System.DateTime __referenceDate )
        {
            // Size depends entirely on the string encoding used by GetSize_String, so it must stay
            // consistent with Write_String.
            return GetSize_String(this.gukey);
        }
        
        public override ushort Id
        {
            get { return messageId; }
        }
        
        /// <summary>
        /// Only one field goes out, and FromBinary must read it back with the matching Read_String.
        /// </summary>
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            Write_String(__data, this.gukey);
        }
        
        /// <summary>
        /// Replaces gukey with the decoded value, overwriting whatever the instance held before.
        /// </summary>
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            this.gukey = Read_String(__data);
        }
        #endregion
        
        #region Textual Serialization
        /// <summary>
        /// Built by concatenation in field order; NullableToString is what covers a null gukey.
        /// </summary>
        public override string ToString()
        {
            return "{ gukey = " + NullableToString(this.gukey) + "; }";
        }
        #endregion
        
        #region Equality and Hash Code
        public override bool Equals(System.Object obj) {
            if (obj is RxSocial_AcceptFriendshipMessage)
            {
                return this.Equals((RxSocial_AcceptFriendshipMessage)obj);
            }
            return false;
        }
        
        /// <summary>
        /// The static object.Equals gives true for two nulls and false when only one is null.
        /// Otherwise it compares the string contents, not the references.
        /// </summary>
        public bool Equals(RxSocial_AcceptFriendshipMessage other)
        {
            if (!(object.Equals(this.gukey, other.gukey)))
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Seeds 17, then multiplies by 23 and adds the field hash. For a field hash h the result
        /// is 391 + h, which wraps on overflow in unchecked arithmetic.
        /// </summary>
        public override int GetHashCode() {
            int __h = 17;
            __h = (__h * 23) + NullableGetHashCode(this.gukey);
            return __h;
        }
        #endregion
    }
    
    /// <summary>
    /// Same layout as the accept message, and only the message ID tells the two apart on the wire.
    /// </summary>
    public class RxSocial_DeclineFriendshipMessage : RxNetMessageBase, System.IEquatable<RxSocial_DeclineFriendshipMessage>
    {
        public string gukey;
        /// <summary>
        /// Returned by Id, and it must differ from the accept message's 58381, since the bodies
        /// cannot tell the two apart.
        /// </summary>
        public const ushort messageId = 60086;
        public const bool fixedSize = false;
        
        public override bool IsFixedSize
        {
            get { return false; }
        }
        
        #region Serialization
        /// <summary>
        /// Size comes only from the one string, just as in the accept message.
        /// </summary>
        public override int GetBinarySize( System.DateTime __referenceDate )
        {
            return GetSize_String(this.gukey);
        }
        
        public override ushort Id
        {
            get { return messageId; }
        }
        
        /// <summary>
        /// Writes just gukey; FromBinary must mirror this with a single Read_String.
        /// </summary>
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            Write_String(__data, this.gukey);
        }
        
        /// <summary>
        /// Overwrites gukey with the decoded string.
        /// </summary>
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            this.gukey = Read_String(__data);
        }
        #endregion
        
        #region Textual Serialization
        public override string ToString()
        {
            return "{ gukey = " + NullableToString(this.gukey) + "; }";
        }
        #endregion
        
        #region Equality and Hash Code
        public override bool Equals(System.Object obj) {
            if (obj is RxSocial_DeclineFriendshipMessage)
            {
                return this.Equals((RxSocial_DeclineFriendshipMessage)obj);
            }
            return false;
        }
        
        /// <summary>
        /// Equal exactly when the gukey values match under object.Equals, nulls included.
        /// </summary>
        public bool Equals(RxSocial_DeclineFriendshipMessage other)
        {
            if (!(object.Equals(this.gukey, other.gukey)))
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Same scheme as the accept message: 17 times 23 plus the gukey hash.
        /// </summary>
        public override int GetHashCode() {
            int __h = 17;
            __h = (__h * 23) + NullableGetHashCode(this.gukey);
            return __h;
        }
        #endregion
    }
    
    /// <summary>
    /// Searches for a friend having a specified screen name.
    /// </summary>
    public class RxSocial_FriendSearchRequestMessage : RxNetMessageBase, System.IEquatable<RxSocial_FriendSearchRequestMessage>
    {
        /// <summary>
        /// The only payload, sent as one string; it may be null.
        /// </summary>
        public string screenName;
        /// <summary>
        /// Returned by Id so a receiver can pick this class before decoding the body.
        /// </summary>
        public const ushort messageId = 1892;
        public const bool fixedSize = false;
        
        public override bool IsFixedSize
        {
            get { return false; }
        }
        
        #region Serialization
        /// <summary>
        /// Varies with the screen name, so IsFixedSize reports false.
        /// </summary>
        public override int GetBinarySize( System.DateTime __referenceDate )
        {
            return GetSize_String(this.screenName);
        }
        
        public override ushort Id
        {
            get { return messageId; }
        }
        
        /// <summary>
        /// One string out; it must match the single read in FromBinary.
        /// </summary>
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            Write_String(__data, this.screenName);
        }
        
        /// <summary>
        /// Overwrites screenName with the decoded value.
        /// </summary>
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            this.screenName = Read_String(__data);
        }
        #endregion
        
        #region Textual Serialization
        public override string ToString()
        {
            return "{ screenName = " + NullableToString(this.screenName) + "; }";
        }
        #endregion
        
        #region Equality and Hash Code
        public override bool Equals(System.Object obj) {
            if (obj is RxSocial_FriendSearchRequestMessage)
            {
                return this.Equals((RxSocial_FriendSearchRequestMessage)obj);
            }
            return false;
        }
        
        /// <summary>
        /// Two requests are equal when their screen names match, with null equal only to null.
        /// </summary>
        public bool Equals(RxSocial_FriendSearchRequestMessage other)
        {
            if (!(object.Equals(this.screenName, other.screenName)))
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Gives 391 plus the screenName hash, as in the other single-field messages.
        /// </summary>
        public override int GetHashCode() {
            int __h = 17;
            __h = (__h * 23) + NullableGetHashCode(this.screenName);
            return __h;
        }
        #endregion
    }
    
    /// <summary>
    /// Contains the GUKEY of the person identified by the Screen Name.
    /// </summary>
    public class RxSocial_FriendSearchResponseMessage : RxNetMessageBase, System.IEquatable<RxSocial_FriendSearchResponseMessage>
    {
        /// <summary>
        /// Echoes the searched screen name so a reply can be matched to its request.
        /// </summary>
        public string screenName;
        
        /// <summary>
        /// The looked-up key, sent after screenName.
        /// </summary>
        public string gukey;
        /// <summary>
        /// Returned by Id; it is distinct from the request's 1892, so a search and its reply cannot
        /// be confused.
        /// </summary>
        public const ushort messageId = 36064;
        public const bool fixedSize = false;
        
        public override bool IsFixedSize
        {
            get { return false; }
        }
        
        #region Serialization
        public override int GetBinarySize( System.DateTime __referenceDate )
        {
            // Sum of both string sizes; there is no fixed part.
            return GetSize_String(this.screenName) + GetSize_String(this.gukey);
        }
        
        public override ushort Id
        {
            get { return messageId; }
        }
        
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            Write_String(__data, this.screenName);
            // Screen name goes before key; swapping these, or the reads, would exchange the two
            // values without any error.
            Write_String(__data, this.gukey);
        }
        
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            // Reads in the same order as ToBinary writes, screen name first.
            this.screenName = Read_String(__data);
            this.gukey = Read_String(__data);
        }
        #endregion
        
        #region Textual Serialization
        public override string ToString()
        {
            return "{ screenName = " + NullableToString(this.screenName) + "; gukey = " + NullableToString(this.gukey) + "; }";
        }
        #endregion
        
        #region Equality and Hash Code
        public override bool Equals(System.Object obj) {
            if (obj is RxSocial_FriendSearchResponseMessage)
            {
                return this.Equals((RxSocial_FriendSearchResponseMessage)obj);
            }
            return false;
        }
        
        /// <summary>
        /// Checks screenName before gukey and returns false at the first mismatch; both must match
        /// for equality.
        /// </summary>
        public bool Equals(RxSocial_FriendSearchResponseMessage other)
        {
            if (!(object.Equals(this.screenName, other.screenName)))
            {
                return false;
            }
            if (!(object.Equals(this.gukey, other.gukey)))
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Combines both fields in order. With hashes a and b the result is (391 + a) * 23 + b, so
        /// swapping the two values usually changes the hash.
        /// </summary>
        public override int GetHashCode() {
            int __h = 17;
            __h = (__h * 23) + NullableGetHashCode(this.screenName);
            __h = (__h * 23) + NullableGetHashCode(this.gukey);
            return __h;
        }
        #endregion
    }
    
    /// <summary>
    /// Friendship offer naming the other player by key and screen name, with a creation time.
    /// </summary>
    public class RxSocial_OfferFriendshipMessage : RxNetMessageBase, System.IEquatable<RxSocial_OfferFriendshipMessage>
    {
        public string gukey;
        
        public string screenName;
        
        /// <summary>
        /// A 32-bit value written as the first four bytes of the body.
        /// </summary>
        public int creationTime;
        /// <summary>
        /// Returned by Id; it must stay distinct from the accept and decline IDs, which share part
        /// of this payload.
        /// </summary>
        public const ushort messageId = 54361;
        public const bool fixedSize = false;
        
        public override bool IsFixedSize
        {
            get { return false; }
        }
        
        #region Serialization
        public override int GetBinarySize( System.DateTime __referenceDate )
        {
            // The four added bytes are the int32 creationTime.
            return GetSize_String(this.gukey) + GetSize_String(this.screenName) + 4;
        }
        
        public override ushort Id
        {
            get { return messageId; }
        }
        
        /// <summary>
        /// The wire order is creationTime, gukey, screenName, which differs from the declaration
        /// order. FromBinary must follow the wire order, not the field list.
        /// </summary>
        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            Write_int32(__data, this.creationTime);
            Write_String(__data, this.gukey);
            Write_String(__data, this.screenName);
        }
        
        /// <summary>
        /// Mirrors ToBinary's order. Reading the strings before the int would misplace every later
        /// byte.
        /// </summary>
        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            this.creationTime = Read_int32(__data);
            this.gukey = Read_String(__data);
            this.screenName = Read_String(__data);
        }
        #endregion
        
        #region Textual Serialization
        /// <summary>
        /// Shows fields in declaration order, not the order they take on the wire.
        /// </summary>
        public override string ToString()
        {
            return "{ gukey = " + NullableToString(this.gukey) + "; screenName = " + NullableToString(this.screenName) + "; creationTime = " + NullableToString(this.creationTime) + "; }";
        }
        #endregion
        
        #region Equality and Hash Code
        public override bool Equals(System.Object obj) {
            if (obj is RxSocial_OfferFriendshipMessage)
            {
                return this.Equals((RxSocial_OfferFriendshipMessage)obj);
            }
            return false;
        }
        
        public bool Equals(RxSocial_OfferFriendshipMessage other)
        {
            if (!(object.Equals(this.gukey, other.gukey)))
            {
                return false;
            }
            if (!(object.Equals(this.screenName, other.screenName)))
            {
                return false;
            }
            // object.Equals on two ints compares their boxed values, so equal times compare equal.
            if (!(object.Equals(this.creationTime, other.creationTime)))
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Folds the three fields in declaration order: ((391 + g) * 23 + s) * 23 + t, where g, s
        /// and t are the field hashes.
        /// </summary>
        public override int GetHashCode() {
            int __h = 17;
            __h = (__h * 23) + NullableGetHashCode(this.gukey);
            __h = (__h * 23) + NullableGetHashCode(this.screenName);
            __h = (__h * 23) + NullableGetHashCode(this.creationTime);
            return __h;
        }
        #endregion
    }
}
