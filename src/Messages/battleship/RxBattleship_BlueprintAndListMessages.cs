/*
 * Defines four battleship network message types: a blueprint build request that carries one
 * string, a response that adds nothing to its RxServerResponse base, a payload-free holder of
 * string key constants, and a list request that carries one RxGukey. Each type reports its encoded
 * size and whether that size is fixed. Types with fields write and read them with RxNetMessageBase
 * helpers in the same order. Equals and GetHashCode cover the same fields, so equal messages hash
 * alike. The __referenceDate argument is only passed along to base calls and never read here.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.battleship
{
    public class RxBattleship_BuildBlueprintRequest : RxNetMessageBase, System.IEquatable<RxBattleship_BuildBlueprintRequest>
    {
        /// <summary>
        /// RxString
        /// </summary>
        public string blueprintId;

        /// <summary>
        /// Identifier that Id returns for this message type; it must differ from the ids of the
        /// other message types.
        /// </summary>
        public const ushort messageId = 62382;
        public const bool fixedSize = false;

        public override bool IsFixedSize => false;
        /// <summary>
        /// The size depends on the string's contents, which is why IsFixedSize is false and the
        /// size is computed for each message.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return GetSize_String(blueprintId);
        }

        public override ushort Id { get { return messageId; } }

        /// <summary>
        /// ToBinary and FromBinary must stay mirror images: a new field has to be written and read
        /// at the same position, or every later field decodes wrongly.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_String(__data, blueprintId);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            blueprintId = Read_String(__data);
        }

        public override string ToString()
        {
            return
		"{ blueprintId = " + NullableToString(blueprintId) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxBattleship_BuildBlueprintRequest)
                return Equals((RxBattleship_BuildBlueprintRequest)obj);
            return false;
        }


        public bool Equals(RxBattleship_BuildBlueprintRequest other)
        {
            // object.Equals treats two null ids as equal and a null id against a non-null id as
            // unequal.
            if (!object.Equals(this.blueprintId, other.blueprintId))
            {
                return false;
            }
            return true;
        }


        public override int GetHashCode()
        {
            // Seed 17 times 23 gives 391, and the field hash is added to that; with one field,
            // equal ids always give equal hashes.
            int result = 17;
            result = result * 23 + NullableGetHashCode(this.blueprintId);
            return result;
        }

    }
}

namespace Messages.battleship
{
    /// <summary>
    /// Has no fields of its own, so its wire form, text and equality are all those of
    /// RxServerResponse, and only its messageId tells it apart.
    /// </summary>
    public class RxBattleship_BuildBlueprintResponse : Messages.message.RxServerResponse, System.IEquatable<RxBattleship_BuildBlueprintResponse>
    {
        public const ushort messageId = 36845;
        public const bool fixedSize = false;

        public override bool IsFixedSize => false;
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return base.GetBinarySize(__referenceDate);
        }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            // Wraps the base text in braces, giving "{ " followed by the base output and "}".
            return
		"{ " + base.ToString() + "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxBattleship_BuildBlueprintResponse)
                return Equals((RxBattleship_BuildBlueprintResponse)obj);
            return false;
        }


        public bool Equals(RxBattleship_BuildBlueprintResponse other)
        {
            if (!base.Equals(other))
            {
                return false;
            }
            return true;
        }


        public override int GetHashCode()
        {
            int result = base.GetHashCode();
            return result;
        }

    }
}

namespace Messages.battleship
{
    /// <summary>
    /// Holds only string key constants and has an empty body of zero bytes. It declares no
    /// messageId or Id override, so Id comes from RxNetMessageBase.
    /// </summary>
    public class RxBattleship_DataConstants : RxNetMessageBase, System.IEquatable<RxBattleship_DataConstants>
    {
        public const string COLLECTIBLE_TIMESPAN_START_OR_BOOL = "collectibleTimespanStartOrBool";
        public const string MAX_LEVEL = "maxLevel";
        public const string XP_REQUIRED = "xpRequired";
        public const string ELEMENT = "element";
        public const string ASCENDED_XML_NAME = "ascendedXmlName";
        public const string NAT_STARS = "natStars";
        public const string ARCHETYPE = "archetype";
        public const int binarySize = 0;
        public const bool fixedSize = true;

        public override bool IsFixedSize => true;
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return binarySize;
        }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
        }

        public override string ToString()
        {
            return
		"{ " + "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxBattleship_DataConstants)
                return Equals((RxBattleship_DataConstants)obj);
            return false;
        }


        /// <summary>
        /// With no fields, any two instances compare equal, which matches the constant hash of 17
        /// below.
        /// </summary>
        public bool Equals(RxBattleship_DataConstants other)
        {
            return true;
        }


        public override int GetHashCode()
        {
            int result = 17;
            return result;
        }

    }
}

namespace Messages.battleship
{
    public class RxBattleship_GetListRequest : RxNetMessageBase, System.IEquatable<RxBattleship_GetListRequest>
    {
        /// <summary>
        /// RxGukey
        /// </summary>
        public RxGukey playerGukey;

        public const ushort messageId = 12574;
        /// <summary>
        /// Fixed at 16 bytes, two ulong values, which must match what Write_RxGukey emits; if the
        /// key's layout changes, this constant must change with it.
        /// </summary>
        public const int binarySize = sizeof(ulong) + sizeof(ulong);
        public const bool fixedSize = true;

        public override bool IsFixedSize => true;
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return binarySize;
        }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_RxGukey(__data, playerGukey);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            playerGukey = Read_RxGukey(__data);
        }

        public override string ToString()
        {
            return
		"{ playerGukey = " + NullableToString(playerGukey) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxBattleship_GetListRequest)
                return Equals((RxBattleship_GetListRequest)obj);
            return false;
        }


        public bool Equals(RxBattleship_GetListRequest other)
        {
            // Equality rests on object.Equals, so it follows whatever equality RxGukey defines.
            if (!object.Equals(this.playerGukey, other.playerGukey))
            {
                return false;
            }
            return true;
        }


        public override int GetHashCode()
        {
            int result = 17;
            // The result is 391 plus the key's hash, the same scheme as the blueprint request.
            result = result * 23 + NullableGetHashCode(this.playerGukey);
            return result;
        }

    }
}
