using System;
using System.Collections.Generic;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.guild
{
    #region Server Message Type Definitions

    /// <summary>
    /// Response for an attempt to set a new motto for the player's guild.
    /// </summary>
    // Inherits from Messages.message.RxServerResponse
    public class RxGuild_SetMottoResponse : RxServerResponse, IEquatable<RxGuild_SetMottoResponse>
    {
        /// <summary>
        /// ID of this message
        /// <para>This value can be used to determine the message type in situations where the type isn't known when parsing serialised messages.</para>
        /// </summary>
        public new const ushort messageId = 0x1DC9;
        
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() will return a constant value for all instances of this type.</para>
        /// </summary>
        public new const bool fixedSize = false;

        /// <summary>
        /// Initialises a new instance with default parameters.
        /// </summary>
        public RxGuild_SetMottoResponse()
        {
        }
        
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() on any instance of this type or its derived types will return a constant value.</para>
        /// </summary>
        public override bool IsFixedSize
        {
            get
            {
                return fixedSize;
            }
        }

        /// <summary>
        /// Get the byte length required to store instances of this type.
        /// </summary>
        /// <param name="__referenceDate">Reference date for the binary size calculation. Use DateTime.UtcNow when unsure.</param>
        /// <returns>Required size in bytes.</returns>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // This type adds no fields, so its size is exactly the RxServerResponse payload.
            // GetBinarySize, ToBinary and FromBinary must keep deferring to the base together, or
            // the declared size and the bytes written drift apart.
            return base.GetBinarySize(__referenceDate);
        }

        /// <summary>
        /// ID of this message.
        /// <para>This value can be used to determine the type of a serialised message when the type wasn't known.</para>
        /// </summary>
        public override ushort Id
        {
            get
            {
                // messageId is declared with `new`, so it hides the base constant rather than
                // overriding it. Code that reads the constant through a base-typed name gets the
                // base value, while this virtual Id always yields this type's ID.
                return messageId;
            }
        }
        
        /// <summary>
        /// Write members to a binary data stream.
        /// </summary>
        /// <param name="__data">Target binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Only the base response fields are written. No message-specific data follows them, so
            // a reader of this ID stops after the base payload.
            base.ToBinary(__data, __referenceDate);
        }

        /// <summary>
        /// Populate the class members from a binary data stream.
        /// </summary>
        /// <param name="__data">Source binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // This mirrors ToBinary. Reading anything beyond the base fields here would consume
            // bytes that belong to whatever follows in the stream.
            base.FromBinary(__data, __referenceDate);
        }

        /// <summary>
        /// Convert this instance to a human-readable string.
        /// </summary>
        /// <returns>Human-readable string conversion.</returns>
        public override string ToString()
        {
            return "{ " + base.ToString() + "}";
        }

        /// <summary>
        /// Compares an object instance with this instance.
        /// </summary>
        /// <param name="obj">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public override bool Equals(Object obj)
        {
            // `is` is false for null and true for subclasses. So null never reaches the typed
            // Equals from here, while an instance of a derived type can still compare equal to
            // this one.
            if (obj is RxGuild_SetMottoResponse)
                return Equals((RxGuild_SetMottoResponse)obj);
            else
                return false;
        }

        /// <summary>
        /// Compares an instance of this type with this instance.
        /// </summary>
        /// <param name="other">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public bool Equals(RxGuild_SetMottoResponse other)
        {
            // The cast selects the RxServerResponse typed overload, so equality rests wholly on
            // the base fields. Any two instances holding the same base values are equal.
            if (!base.Equals((RxServerResponse)other)) return false;
            return true;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // This reuses the base hash unchanged, which keeps it consistent with Equals: both
                // look only at base fields.
                int hash = base.GetHashCode();
                return hash;
            }
        }
    }
    
    /// <summary>
    /// Request to set a new name for the player's guild.
    /// </summary>
    // Inherits from Engine.Network.RxNetMessageBase
    public class RxGuild_SetNameRequest : RxNetMessageBase, IEquatable<RxGuild_SetNameRequest>
    {
        /// <summary>
        /// ID of this message
        /// <para>This value can be used to determine the message type in situations where the type isn't known when parsing serialised messages.</para>
        /// </summary>
        public new const ushort messageId = 0x6578;
        
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() will return a constant value for all instances of this type.</para>
        /// </summary>
        public new const bool fixedSize = false;

        /// <summary>
        /// New name.
        /// </summary>
        public String name;
        
        /// <summary>
        /// Initialises a new instance with default parameters.
        /// </summary>
        public RxGuild_SetNameRequest()
        {
        }
        
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() on any instance of this type or its derived types will return a constant value.</para>
        /// </summary>
        public override bool IsFixedSize
        {
            get
            {
                return fixedSize;
            }
        }

        /// <summary>
        /// Get the byte length required to store instances of this type.
        /// </summary>
        /// <param name="__referenceDate">Reference date for the binary size calculation. Use DateTime.UtcNow when unsure.</param>
        /// <returns>Required size in bytes.</returns>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The whole payload is this one string, so the size is just its encoded length. That
            // length depends on the content, which is why fixedSize is false. __referenceDate
            // plays no part here.
            return RxNetMessageBase.GetSize_String(name);
        }

        /// <summary>
        /// ID of this message.
        /// <para>This value can be used to determine the type of a serialised message when the type wasn't known.</para>
        /// </summary>
        public override ushort Id
        {
            get
            {
                return messageId;
            }
        }
        
        /// <summary>
        /// Write members to a binary data stream.
        /// </summary>
        /// <param name="__data">Target binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // This type derives straight from RxNetMessageBase, so no response header precedes
            // name on the wire. The string is the entire body.
            RxNetMessageBase.Write_String(__data, this.name);
        }

        /// <summary>
        /// Populate the class members from a binary data stream.
        /// </summary>
        /// <param name="__data">Source binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            this.name = RxNetMessageBase.Read_String(__data);
        }

        /// <summary>
        /// Convert this instance to a human-readable string.
        /// </summary>
        /// <returns>Human-readable string conversion.</returns>
        public override string ToString()
        {
            return "{ name = " + RxNetMessageBase.NullableToString(this.name) + "; }";
        }

        /// <summary>
        /// Compares an object instance with this instance.
        /// </summary>
        /// <param name="obj">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public override bool Equals(Object obj)
        {
            if (obj is RxGuild_SetNameRequest)
                return Equals((RxGuild_SetNameRequest)obj);
            else
                return false;
        }

        /// <summary>
        /// Compares an instance of this type with this instance.
        /// </summary>
        /// <param name="other">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public bool Equals(RxGuild_SetNameRequest other)
        {
            // The caller must pass a non-null other, because other.name is read directly;
            // Equals(Object) filters null before calling here. Object.Equals is true when both
            // names are null and otherwise compares ordinally and case-sensitively, so names
            // differing only in case are unequal.
            if (!Object.Equals(this.name, other.name)) return false;
            return true;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // The hash is seeded with 17 and multiplied by 23 per field. unchecked lets the
                // multiply wrap instead of throwing in a checked build. For a name hashing to 5:
                // 17 * 23 + 5 = 396.
                int hash = 17;
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.name);
                return hash;
            }
        }
    }
    
    /// <summary>
    /// Response for an attempt to set a new name for the player's guild.
    /// </summary>
    // Inherits from Messages.message.RxServerResponse
    public class RxGuild_SetNameResponse : RxServerResponse, IEquatable<RxGuild_SetNameResponse>
    {
        /// <summary>
        /// ID of this message
        /// <para>This value can be used to determine the message type in situations where the type isn't known when parsing serialised messages.</para>
        /// </summary>
        public new const ushort messageId = 0x8133;
        
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() will return a constant value for all instances of this type.</para>
        /// </summary>
        public new const bool fixedSize = false;

        /// <summary>
        /// Initialises a new instance with default parameters.
        /// </summary>
        public RxGuild_SetNameResponse()
        {
        }
        
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() on any instance of this type or its derived types will return a constant value.</para>
        /// </summary>
        public override bool IsFixedSize
        {
            get
            {
                return fixedSize;
            }
        }

        /// <summary>
        /// Get the byte length required to store instances of this type.
        /// </summary>
        /// <param name="__referenceDate">Reference date for the binary size calculation. Use DateTime.UtcNow when unsure.</param>
        /// <returns>Required size in bytes.</returns>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // As with the motto response, the size is entirely the RxServerResponse payload,
            // because this type adds no fields.
            return base.GetBinarySize(__referenceDate);
        }

        /// <summary>
        /// ID of this message.
        /// <para>This value can be used to determine the type of a serialised message when the type wasn't known.</para>
        /// </summary>
        public override ushort Id
        {
            get
            {
                return messageId;
            }
        }
        
        /// <summary>
        /// Write members to a binary data stream.
        /// </summary>
        /// <param name="__data">Target binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
        }

        /// <summary>
        /// Populate the class members from a binary data stream.
        /// </summary>
        /// <param name="__data">Source binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
        }

        /// <summary>
        /// Convert this instance to a human-readable string.
        /// </summary>
        /// <returns>Human-readable string conversion.</returns>
        public override string ToString()
        {
            return "{ " + base.ToString() + "}";
        }

        /// <summary>
        /// Compares an object instance with this instance.
        /// </summary>
        /// <param name="obj">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public override bool Equals(Object obj)
        {
            if (obj is RxGuild_SetNameResponse)
                return Equals((RxGuild_SetNameResponse)obj);
            else
                return false;
        }

        /// <summary>
        /// Compares an instance of this type with this instance.
        /// </summary>
        /// <param name="other">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public bool Equals(RxGuild_SetNameResponse other)
        {
            // Instances are equal whenever the base fields match. The differing message ID is not
            // compared here, but Equals(Object) has already rejected unrelated types.
            if (!base.Equals(other)) return false;
            return true;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = base.GetHashCode();
                return hash;
            }
        }
    }

    // Inherits from Engine.Network.RxNetMessageBase
    public class RxGuild_SuggestGuildRequest : RxNetMessageBase, IEquatable<RxGuild_SuggestGuildRequest>
    {
        /// <summary>
        /// ID of this message
        /// <para>This value can be used to determine the message type in situations where the type isn't known when parsing serialised messages.</para>
        /// </summary>
        public new const ushort messageId = 0x9D41;
        
        /// <summary>
        /// Binary size of this message.
        /// <para>This value is meaningful only for fixed-size types.</para>
        /// </summary>
        public new const int binarySize = 0; // 0B
        
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() will return a constant value for all instances of this type.</para>
        /// </summary>
        public new const bool fixedSize = true;

        /// <summary>
        /// Initialises a new instance with default parameters.
        /// </summary>
        public RxGuild_SuggestGuildRequest()
        {
        }
        
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() on any instance of this type or its derived types will return a constant value.</para>
        /// </summary>
        public override bool IsFixedSize
        {
            get
            {
                return fixedSize;
            }
        }

        /// <summary>
        /// Get the byte length required to store instances of this type.
        /// </summary>
        /// <param name="__referenceDate">Reference date for the binary size calculation. Use DateTime.UtcNow when unsure.</param>
        /// <returns>Required size in bytes.</returns>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The size is always 0 because the request carries no fields. Only its message ID
            // distinguishes it on the wire, which is why ToBinary and FromBinary are empty.
            return binarySize;
        }

        /// <summary>
        /// ID of this message.
        /// <para>This value can be used to determine the type of a serialised message when the type wasn't known.</para>
        /// </summary>
        public override ushort Id
        {
            get
            {
                return messageId;
            }
        }
        
        /// <summary>
        /// Write members to a binary data stream.
        /// </summary>
        /// <param name="__data">Target binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
        }

        /// <summary>
        /// Populate the class members from a binary data stream.
        /// </summary>
        /// <param name="__data">Source binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
        }

        /// <summary>
        /// Convert this instance to a human-readable string.
        /// </summary>
        /// <returns>Human-readable string conversion.</returns>
        public override string ToString()
        {
            return "{ }";
        }

        /// <summary>
        /// Compares an object instance with this instance.
        /// </summary>
        /// <param name="obj">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public override bool Equals(Object obj)
        {
            if (obj is RxGuild_SuggestGuildRequest)
                return Equals((RxGuild_SuggestGuildRequest)obj);
            else
                return false;
        }

        /// <summary>
        /// Compares an instance of this type with this instance.
        /// </summary>
        /// <param name="other">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public bool Equals(RxGuild_SuggestGuildRequest other)
        {
            // With no fields, any two instances are equal. other is never read, so this returns
            // true whatever is passed in.
            return true;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // Every instance gets the same constant hash, matching Equals, which treats all
                // instances as equal.
                int hash = 17;
                return hash;
            }
        }
    }

    // Inherits from Messages.message.RxServerResponse
    public class RxGuild_SuggestGuildResponse : RxServerResponse, IEquatable<RxGuild_SuggestGuildResponse>
    {
        /// <summary>
        /// ID of this message
        /// <para>This value can be used to determine the message type in situations where the type isn't known when parsing serialised messages.</para>
        /// </summary>
        public new const ushort messageId = 0x6345;
        
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() will return a constant value for all instances of this type.</para>
        /// </summary>
        public new const bool fixedSize = false;

        /// <summary>
        /// The list is initialised non-null so a freshly built response can be serialised without
        /// assigning guilds. FromBinary replaces this list, so a reference taken before
        /// deserialising will not see the received items.
        /// </summary>
        public List<RxGuild> guilds = new List<RxGuild>();
        
        /// <summary>
        /// Initialises a new instance with default parameters.
        /// </summary>
        public RxGuild_SuggestGuildResponse()
        {
        }
        
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() on any instance of this type or its derived types will return a constant value.</para>
        /// </summary>
        public override bool IsFixedSize
        {
            get
            {
                return fixedSize;
            }
        }

        /// <summary>
        /// Get the byte length required to store instances of this type.
        /// </summary>
        /// <param name="__referenceDate">Reference date for the binary size calculation. Use DateTime.UtcNow when unsure.</param>
        /// <returns>Required size in bytes.</returns>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The size is the base response payload plus the encoded guild array. __referenceDate
            // is passed through because sizing each RxGuild element takes it.
            return base.GetBinarySize(__referenceDate) + RxNetMessageBase.GetSize_object_array<RxGuild>(this.guilds, __referenceDate);
        }

        /// <summary>
        /// ID of this message.
        /// <para>This value can be used to determine the type of a serialised message when the type wasn't known.</para>
        /// </summary>
        public override ushort Id
        {
            get
            {
                return messageId;
            }
        }
        
        /// <summary>
        /// Write members to a binary data stream.
        /// </summary>
        /// <param name="__data">Target binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Base fields precede the guild array. FromBinary reads in the same order, so the two
            // methods must change together.
            base.ToBinary(__data, __referenceDate);
            RxNetMessageBase.Write_object_array<RxGuild>(__data, this.guilds, __referenceDate);
        }

        /// <summary>
        /// Populate the class members from a binary data stream.
        /// </summary>
        /// <param name="__data">Source binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            // A new list is assigned here rather than filling the existing one.
            this.guilds = RxNetMessageBase.Read_object_array<RxGuild>(__data, __referenceDate);
        }

        /// <summary>
        /// Convert this instance to a human-readable string.
        /// </summary>
        /// <returns>Human-readable string conversion.</returns>
        public override string ToString()
        {
            return "{ " + base.ToString() + "guilds = " + RxNetMessageBase.NullableToString<RxGuild>(this.guilds) + "; }";
        }

        /// <summary>
        /// Compares an object instance with this instance.
        /// </summary>
        /// <param name="obj">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public override bool Equals(Object obj)
        {
            if (obj is RxGuild_SuggestGuildResponse)
                return Equals((RxGuild_SuggestGuildResponse)obj);
            else
                return false;
        }

        /// <summary>
        /// Compares an instance of this type with this instance.
        /// </summary>
        /// <param name="other">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public bool Equals(RxGuild_SuggestGuildResponse other)
        {
            if (!base.Equals(other)) return false;
            if (!RxNetMessageBase.Equals(this.guilds, other.guilds)) return false;
            return true;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = base.GetHashCode();
                // The hash is seeded from the base hash instead of 17, so responses that differ
                // only in base fields also tend to hash apart.
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.guilds);
                return hash;
            }
        }
    }

    // Inherits from Engine.Network.RxNetMessageBase
    public class RxGuild_Summary : RxNetMessageBase, IEquatable<RxGuild_Summary>
    {
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() will return a constant value for all instances of this type.</para>
        /// </summary>
        public new const bool fixedSize = false;

        /// <summary>
        /// This type declares no messageId and no Id override of its own.
        /// </summary>
        public RxGukey guildID;
        
        public String name;
        
        public String emblemID;
        
        public Int32 xp;
        
        public Int32 memberCount;
        
        /// <summary>
        /// Initialises a new instance with default parameters.
        /// </summary>
        public RxGuild_Summary()
        {
        }
        
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() on any instance of this type or its derived types will return a constant value.</para>
        /// </summary>
        public override bool IsFixedSize
        {
            get
            {
                return fixedSize;
            }
        }

        /// <summary>
        /// Get the byte length required to store instances of this type.
        /// </summary>
        /// <param name="__referenceDate">Reference date for the binary size calculation. Use DateTime.UtcNow when unsure.</param>
        /// <returns>Required size in bytes.</returns>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The constant 24 covers guildID, memberCount and xp. At 4 bytes per Int32 the two
            // counters take 8, which leaves 16 for the RxGukey. That matches the 20 used by
            // RxGuildWar_BeginMissionRequest for one RxGukey plus one Int32. Only name and
            // emblemID vary in length.
            return RxNetMessageBase.GetSize_String(this.name) + RxNetMessageBase.GetSize_String(this.emblemID) + 24;
        }

        /// <summary>
        /// Write members to a binary data stream.
        /// </summary>
        /// <param name="__data">Target binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Wire order is guildID, name, memberCount, xp, emblemID, which differs from both the
            // declaration order and the ToString order. Decoding is purely positional, so
            // reordering these writes changes the format even though no field name changes.
            RxNetMessageBase.Write_RxGukey(__data, this.guildID);
            RxNetMessageBase.Write_String(__data, this.name);
            RxNetMessageBase.Write_int32(__data, this.memberCount);
            RxNetMessageBase.Write_int32(__data, this.xp);
            RxNetMessageBase.Write_String(__data, this.emblemID);
        }

        /// <summary>
        /// Populate the class members from a binary data stream.
        /// </summary>
        /// <param name="__data">Source binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // This must mirror the write order exactly. memberCount and xp are both Int32, so
            // swapping these two reads would still parse cleanly but would silently exchange the
            // values.
            this.guildID = RxNetMessageBase.Read_RxGukey(__data);
            this.name = RxNetMessageBase.Read_String(__data);
            this.memberCount = RxNetMessageBase.Read_int32(__data);
            this.xp = RxNetMessageBase.Read_int32(__data);
            this.emblemID = RxNetMessageBase.Read_String(__data);
        }

        /// <summary>
        /// Convert this instance to a human-readable string.
        /// </summary>
        /// <returns>Human-readable string conversion.</returns>
        public override string ToString()
        {
            return "{ guildID = " + RxNetMessageBase.NullableToString(this.guildID) + "; name = " + RxNetMessageBase.NullableToString(this.name) + "; emblemID = " + RxNetMessageBase.NullableToString(this.emblemID) + "; xp = " + RxNetMessageBase.NullableToString(this.xp) + "; memberCount = " + RxNetMessageBase.NullableToString(this.memberCount) + "; }";
        }

        /// <summary>
        /// Compares an object instance with this instance.
        /// </summary>
        /// <param name="obj">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public override bool Equals(Object obj)
        {
            if (obj is RxGuild_Summary)
                return Equals((RxGuild_Summary)obj);
            else
                return false;
        }

        /// <summary>
        /// Compares an instance of this type with this instance.
        /// </summary>
        /// <param name="other">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public bool Equals(RxGuild_Summary other)
        {
            // All five fields are compared. guildID goes through Object.Equals, so RxGukey's own
            // equality decides that field, and the Int32 fields are compared by value after
            // boxing.
            if (!Object.Equals(this.guildID, other.guildID)) return false;
            if (!Object.Equals(this.name, other.name)) return false;
            if (!Object.Equals(this.emblemID, other.emblemID)) return false;
            if (!Object.Equals(this.xp, other.xp)) return false;
            if (!Object.Equals(this.memberCount, other.memberCount)) return false;
            return true;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // The hash covers the same five fields Equals compares, so equal summaries hash
                // alike. The hash order follows declaration order, not wire order, and only the
                // set of fields matters for consistency.
                int hash = 17;
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.guildID);
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.name);
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.emblemID);
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.xp);
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.memberCount);
                return hash;
            }
        }
    }

    // Inherits from Engine.Network.RxNetMessageBase
    public class RxGuild_UpdateGuildRequest : RxNetMessageBase, IEquatable<RxGuild_UpdateGuildRequest>
    {
        /// <summary>
        /// ID of this message
        /// <para>This value can be used to determine the message type in situations where the type isn't known when parsing serialised messages.</para>
        /// </summary>
        public new const ushort messageId = 0x3C92;
        
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() will return a constant value for all instances of this type.</para>
        /// </summary>
        public new const bool fixedSize = false;

        public String name;
        
        public String owner;
        
        public String motto;
        
        public String announcement;
        
        public String emblemID;
        
        public Boolean open;
        
        public Int32 guildXP;
        
        /// <summary>
        /// Initialises a new instance with default parameters.
        /// </summary>
        public RxGuild_UpdateGuildRequest()
        {
        }
        
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() on any instance of this type or its derived types will return a constant value.</para>
        /// </summary>
        public override bool IsFixedSize
        {
            get
            {
                return fixedSize;
            }
        }

        /// <summary>
        /// Get the byte length required to store instances of this type.
        /// </summary>
        /// <param name="__referenceDate">Reference date for the binary size calculation. Use DateTime.UtcNow when unsure.</param>
        /// <returns>Required size in bytes.</returns>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The 5 fixed bytes cover guildXP and open: 4 for the Int32 leaves 1 for the Boolean.
            // The five strings supply the rest. For example, if each string encodes to 10 bytes,
            // the total is 5 * 10 + 5 = 55.
            return RxNetMessageBase.GetSize_String(this.name) + RxNetMessageBase.GetSize_String(this.owner) + RxNetMessageBase.GetSize_String(this.motto) + RxNetMessageBase.GetSize_String(this.announcement) + RxNetMessageBase.GetSize_String(this.emblemID) + 5;
        }

        /// <summary>
        /// ID of this message.
        /// <para>This value can be used to determine the type of a serialised message when the type wasn't known.</para>
        /// </summary>
        public override ushort Id
        {
            get
            {
                return messageId;
            }
        }
        
        /// <summary>
        /// Write members to a binary data stream.
        /// </summary>
        /// <param name="__data">Target binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // Wire order is open, announcement, motto, guildXP, emblemID, owner, name, unrelated
            // to the declaration order. The receiving side reads strictly by position, so any
            // change here must be made in FromBinary and on the other end together.
            RxNetMessageBase.Write_boolean(__data, this.open);
            RxNetMessageBase.Write_String(__data, this.announcement);
            RxNetMessageBase.Write_String(__data, this.motto);
            RxNetMessageBase.Write_int32(__data, this.guildXP);
            RxNetMessageBase.Write_String(__data, this.emblemID);
            RxNetMessageBase.Write_String(__data, this.owner);
            RxNetMessageBase.Write_String(__data, this.name);
        }

        /// <summary>
        /// Populate the class members from a binary data stream.
        /// </summary>
        /// <param name="__data">Source binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // This mirrors ToBinary step for step. The five strings carry no tags on the wire, so
            // a misordered read would put, say, the motto text into announcement without raising
            // any error.
            this.open = RxNetMessageBase.Read_boolean(__data);
            this.announcement = RxNetMessageBase.Read_String(__data);
            this.motto = RxNetMessageBase.Read_String(__data);
            this.guildXP = RxNetMessageBase.Read_int32(__data);
            this.emblemID = RxNetMessageBase.Read_String(__data);
            this.owner = RxNetMessageBase.Read_String(__data);
            this.name = RxNetMessageBase.Read_String(__data);
        }

        /// <summary>
        /// Convert this instance to a human-readable string.
        /// </summary>
        /// <returns>Human-readable string conversion.</returns>
        public override string ToString()
        {
            return "{ name = " + RxNetMessageBase.NullableToString(this.name) + "; owner = " + RxNetMessageBase.NullableToString(this.owner) + "; motto = " + RxNetMessageBase.NullableToString(this.motto) + "; announcement = " + RxNetMessageBase.NullableToString(this.announcement) + "; emblemID = " + RxNetMessageBase.NullableToString(this.emblemID) + "; open = " + RxNetMessageBase.NullableToString(this.open) + "; guildXP = " + RxNetMessageBase.NullableToString(this.guildXP) + "; }";
        }

        /// <summary>
        /// Compares an object instance with this instance.
        /// </summary>
        /// <param name="obj">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public override bool Equals(Object obj)
        {
            if (obj is RxGuild_UpdateGuildRequest)
                return Equals((RxGuild_UpdateGuildRequest)obj);
            else
                return false;
        }

        /// <summary>
        /// Compares an instance of this type with this instance.
        /// </summary>
        /// <param name="other">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public bool Equals(RxGuild_UpdateGuildRequest other)
        {
            // Every string field is compared ordinally and case-sensitively. open and guildXP are
            // boxed by Object.Equals but still compared by value.
            if (!Object.Equals(this.name, other.name)) return false;
            if (!Object.Equals(this.owner, other.owner)) return false;
            if (!Object.Equals(this.motto, other.motto)) return false;
            if (!Object.Equals(this.announcement, other.announcement)) return false;
            if (!Object.Equals(this.emblemID, other.emblemID)) return false;
            if (!Object.Equals(this.open, other.open)) return false;
            if (!Object.Equals(this.guildXP, other.guildXP)) return false;
            return true;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // This hashes the same seven fields Equals compares. Adding a field to one without
                // the other lets equal requests produce different hashes.
                int hash = 17;
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.name);
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.owner);
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.motto);
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.announcement);
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.emblemID);
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.open);
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.guildXP);
                return hash;
            }
        }
    }

    /// <summary>
    /// Response for an attempt to update the player's guild profile.
    /// </summary>
    // Inherits from Messages.message.RxServerResponse
    public class RxGuild_UpdateGuildResponse : RxServerResponse, IEquatable<RxGuild_UpdateGuildResponse>
    {
        /// <summary>
        /// ID of this message
        /// <para>This value can be used to determine the message type in situations where the type isn't known when parsing serialised messages.</para>
        /// </summary>
        public new const ushort messageId = 0x4E0B;
        
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() will return a constant value for all instances of this type.</para>
        /// </summary>
        public new const bool fixedSize = false;

        /// <summary>
        /// Initialises a new instance with default parameters.
        /// </summary>
        public RxGuild_UpdateGuildResponse()
        {
        }
        
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() on any instance of this type or its derived types will return a constant value.</para>
        /// </summary>
        public override bool IsFixedSize
        {
            get
            {
                return fixedSize;
            }
        }

        /// <summary>
        /// Get the byte length required to store instances of this type.
        /// </summary>
        /// <param name="__referenceDate">Reference date for the binary size calculation. Use DateTime.UtcNow when unsure.</param>
        /// <returns>Required size in bytes.</returns>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // This type adds no fields, so the size and payload are entirely the base response's.
            return base.GetBinarySize(__referenceDate);
        }

        /// <summary>
        /// ID of this message.
        /// <para>This value can be used to determine the type of a serialised message when the type wasn't known.</para>
        /// </summary>
        public override ushort Id
        {
            get
            {
                return messageId;
            }
        }
        
        /// <summary>
        /// Write members to a binary data stream.
        /// </summary>
        /// <param name="__data">Target binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
        }

        /// <summary>
        /// Populate the class members from a binary data stream.
        /// </summary>
        /// <param name="__data">Source binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
        }

        /// <summary>
        /// Convert this instance to a human-readable string.
        /// </summary>
        /// <returns>Human-readable string conversion.</returns>
        public override string ToString()
        {
            return "{ " + base.ToString() + "}";
        }

        /// <summary>
        /// Compares an object instance with this instance.
        /// </summary>
        /// <param name="obj">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public override bool Equals(Object obj)
        {
            if (obj is RxGuild_UpdateGuildResponse)
                return Equals((RxGuild_UpdateGuildResponse)obj);
            else
                return false;
        }

        /// <summary>
        /// Compares an instance of this type with this instance.
        /// </summary>
        /// <param name="other">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public bool Equals(RxGuild_UpdateGuildResponse other)
        {
            // Equality is decided by the base response fields alone.
            if (!base.Equals(other)) return false;
            return true;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = base.GetHashCode();
                return hash;
            }
        }
    }
    
    /// <summary>
    /// The grade values that a player object has within a specified guild. Used to convey grade changes between client and server without requiring re-transmission of the whole player data profile.
    /// </summary>
    // Inherits from Engine.Network.RxNetMessageBase
    public class RxGuildGradeChange : RxNetMessageBase, IEquatable<RxGuildGradeChange>
    {
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() will return a constant value for all instances of this type.</para>
        /// </summary>
        public new const bool fixedSize = false;

        /// <summary>
        /// ID of the player who is a member of the specified guild.
        /// </summary>
        public String playerID;
        
        /// <summary>
        /// Whether the player is either an Officer or Leader
        /// </summary>
        public String grade;
        
        /// <summary>
        /// Initialises a new instance with default parameters.
        /// </summary>
        public RxGuildGradeChange()
        {
        }
        
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() on any instance of this type or its derived types will return a constant value.</para>
        /// </summary>
        public override bool IsFixedSize
        {
            get
            {
                return fixedSize;
            }
        }

        /// <summary>
        /// Get the byte length required to store instances of this type.
        /// </summary>
        /// <param name="__referenceDate">Reference date for the binary size calculation. Use DateTime.UtcNow when unsure.</param>
        /// <returns>Required size in bytes.</returns>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // There are two strings and no fixed part, so the size is only their encoded lengths.
            return RxNetMessageBase.GetSize_String(this.playerID) + RxNetMessageBase.GetSize_String(this.grade);
        }

        /// <summary>
        /// Write members to a binary data stream.
        /// </summary>
        /// <param name="__data">Target binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // playerID goes before grade, and FromBinary reads in the same order. Both are
            // strings, so a swapped order would still parse.
            RxNetMessageBase.Write_String(__data, this.playerID);
            RxNetMessageBase.Write_String(__data, this.grade);
        }

        /// <summary>
        /// Populate the class members from a binary data stream.
        /// </summary>
        /// <param name="__data">Source binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            this.playerID = RxNetMessageBase.Read_String(__data);
            this.grade = RxNetMessageBase.Read_String(__data);
        }

        /// <summary>
        /// Convert this instance to a human-readable string.
        /// </summary>
        /// <returns>Human-readable string conversion.</returns>
        public override string ToString()
        {
            return "{ playerID = " + RxNetMessageBase.NullableToString(this.playerID) + "; grade = " + RxNetMessageBase.NullableToString(this.grade) + "; }";
        }

        /// <summary>
        /// Compares an object instance with this instance.
        /// </summary>
        /// <param name="obj">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public override bool Equals(Object obj)
        {
            if (obj is RxGuildGradeChange)
                return Equals((RxGuildGradeChange)obj);
            else
                return false;
        }

        /// <summary>
        /// Compares an instance of this type with this instance.
        /// </summary>
        /// <param name="other">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public bool Equals(RxGuildGradeChange other)
        {
            // grade is compared as an ordinal, case-sensitive string, so grade names that differ
            // only in case count as different.
            if (!Object.Equals(this.playerID, other.playerID)) return false;
            if (!Object.Equals(this.grade, other.grade)) return false;
            return true;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.playerID);
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.grade);
                return hash;
            }
        }
    }

    /// <summary>
    /// Guild membership status of a player. Joins a player with a guild so that the client will be able to show a list of guilds belonging to the player.
    /// </summary>
    // Inherits from Engine.Network.RxNetMessageBase
    public class RxGuildMembership : RxNetMessageBase, IEquatable<RxGuildMembership>
    {
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() will return a constant value for all instances of this type.</para>
        /// </summary>
        public new const bool fixedSize = false;

        /// <summary>
        /// Guild ID
        /// </summary>
        public String guildID;
        
        /// <summary>
        /// Player ID
        /// </summary>
        public String playerID;
        
        /// <summary>
        /// A value indicating whether a player has a grade of either Leader, Officer, or Member within a guild
        /// </summary>
        public String grade;
        
        /// <summary>
        /// Initialises a new instance with default parameters.
        /// </summary>
        public RxGuildMembership()
        {
        }
        
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() on any instance of this type or its derived types will return a constant value.</para>
        /// </summary>
        public override bool IsFixedSize
        {
            get
            {
                return fixedSize;
            }
        }

        /// <summary>
        /// Get the byte length required to store instances of this type.
        /// </summary>
        /// <param name="__referenceDate">Reference date for the binary size calculation. Use DateTime.UtcNow when unsure.</param>
        /// <returns>Required size in bytes.</returns>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // There are three strings and no fixed part. The size varies with the length of each
            // ID and the grade text.
            return RxNetMessageBase.GetSize_String(this.guildID) + RxNetMessageBase.GetSize_String(this.playerID) + RxNetMessageBase.GetSize_String(this.grade);
        }

        /// <summary>
        /// Write members to a binary data stream.
        /// </summary>
        /// <param name="__data">Target binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // playerID is written before guildID, even though guildID is declared and printed
            // first. Both are strings, so a reader following declaration order would swap the two
            // IDs without any parse failure.
            RxNetMessageBase.Write_String(__data, this.playerID);
            RxNetMessageBase.Write_String(__data, this.guildID);
            RxNetMessageBase.Write_String(__data, this.grade);
        }

        /// <summary>
        /// Populate the class members from a binary data stream.
        /// </summary>
        /// <param name="__data">Source binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // The order is the same as ToBinary: playerID, guildID, grade.
            this.playerID = RxNetMessageBase.Read_String(__data);
            this.guildID = RxNetMessageBase.Read_String(__data);
            this.grade = RxNetMessageBase.Read_String(__data);
        }

        /// <summary>
        /// Convert this instance to a human-readable string.
        /// </summary>
        /// <returns>Human-readable string conversion.</returns>
        public override string ToString()
        {
            return "{ guildID = " + RxNetMessageBase.NullableToString(this.guildID) + "; playerID = " + RxNetMessageBase.NullableToString(this.playerID) + "; grade = " + RxNetMessageBase.NullableToString(this.grade) + "; }";
        }

        /// <summary>
        /// Compares an object instance with this instance.
        /// </summary>
        /// <param name="obj">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public override bool Equals(Object obj)
        {
            if (obj is RxGuildMembership)
                return Equals((RxGuildMembership)obj);
            else
                return false;
        }

        /// <summary>
        /// Compares an instance of this type with this instance.
        /// </summary>
        /// <param name="other">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public bool Equals(RxGuildMembership other)
        {
            // Compares in declaration order, which differs from wire order. Equality depends only
            // on the three values, not on how they were serialised.
            if (!Object.Equals(this.guildID, other.guildID)) return false;
            if (!Object.Equals(this.playerID, other.playerID)) return false;
            if (!Object.Equals(this.grade, other.grade)) return false;
            return true;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.guildID);
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.playerID);
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.grade);
                return hash;
            }
        }
    }

    /// <summary>
    /// Indicates a request from a player to join/leave a guild (I want/No longer want to be a member of guild [guildID]) or indicates an approval, from a leader or officer of a guild, for a player to become a member of the guild (player [playerID] is a now a member of guild [guildID]).
    /// </summary>
    // Inherits from Engine.Network.RxNetMessageBase
    public class RxGuildRequest : RxNetMessageBase, IEquatable<RxGuildRequest>
    {
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() will return a constant value for all instances of this type.</para>
        /// </summary>
        public new const bool fixedSize = false;

        /// <summary>
        /// ID of guild concerning the request.
        /// </summary>
        public String guildID;
        
        /// <summary>
        /// ID of player making request.
        /// </summary>
        public String playerID;
        
        /// <summary>
        /// Status of request.
        /// Approved - the leader or officer of a guild has approved a player to become a member of the guild
        /// Cancelled - the player has cancelled their request to become a member of a guild
        /// Pending - the player has requested to become a member of a guild. The leader or officer of a guild has not yet responded to said request.
        /// Rejected - the leader or officer of a guild has rejected the player from becoming a member of the guild
        /// </summary>
        public String status;
        
        /// <summary>
        /// Initialises a new instance with default parameters.
        /// </summary>
        public RxGuildRequest()
        {
        }
        
        /// <summary>
        /// Whether the serialised message type has a constant size.
        /// <para>If true, GetBinarySize() on any instance of this type or its derived types will return a constant value.</para>
        /// </summary>
        public override bool IsFixedSize
        {
            get
            {
                return fixedSize;
            }
        }

        /// <summary>
        /// Get the byte length required to store instances of this type.
        /// </summary>
        /// <param name="__referenceDate">Reference date for the binary size calculation. Use DateTime.UtcNow when unsure.</param>
        /// <returns>Required size in bytes.</returns>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Like RxGuildMembership, this is three strings with no fixed part.
            return RxNetMessageBase.GetSize_String(this.guildID) + RxNetMessageBase.GetSize_String(this.playerID) + RxNetMessageBase.GetSize_String(this.status);
        }

        /// <summary>
        /// Write members to a binary data stream.
        /// </summary>
        /// <param name="__data">Target binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // This uses the same playerID-then-guildID order as RxGuildMembership. status goes
            // last.
            RxNetMessageBase.Write_String(__data, this.playerID);
            RxNetMessageBase.Write_String(__data, this.guildID);
            // Serialisation does not restrict status to the four values listed on the field. Any
            // string round-trips, and Equals matches it ordinally and case-sensitively, so the
            // spelling and case of each status must agree on both ends.
            RxNetMessageBase.Write_String(__data, this.status);
        }

        /// <summary>
        /// Populate the class members from a binary data stream.
        /// </summary>
        /// <param name="__data">Source binary data stream.</param>
        /// <param name="__referenceDate">Reference date for the conversion. Use DateTime.UtcNow when unsure.</param>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            this.playerID = RxNetMessageBase.Read_String(__data);
            this.guildID = RxNetMessageBase.Read_String(__data);
            this.status = RxNetMessageBase.Read_String(__data);
        }

        /// <summary>
        /// Convert this instance to a human-readable string.
        /// </summary>
        /// <returns>Human-readable string conversion.</returns>
        public override string ToString()
        {
            return "{ guildID = " + RxNetMessageBase.NullableToString(this.guildID) + "; playerID = " + RxNetMessageBase.NullableToString(this.playerID) + "; status = " + RxNetMessageBase.NullableToString(this.status) + "; }";
        }

        /// <summary>
        /// Compares an object instance with this instance.
        /// </summary>
        /// <param name="obj">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public override bool Equals(Object obj)
        {
            if (obj is RxGuildRequest)
                return Equals((RxGuildRequest)obj);
            else
                return false;
        }

        /// <summary>
        /// Compares an instance of this type with this instance.
        /// </summary>
        /// <param name="other">Other instance.</param>
        /// <returns>True if both instances are equal.</returns>
        public bool Equals(RxGuildRequest other)
        {
            // The same ordinal, case-sensitive comparison applies to all three IDs and the status.
            if (!Object.Equals(this.guildID, other.guildID)) return false;
            if (!Object.Equals(this.playerID, other.playerID)) return false;
            if (!Object.Equals(this.status, other.status)) return false;
            return true;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.guildID);
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.playerID);
                hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.status);
                return hash;
            }
        }
    }

    #endregion
    
}
