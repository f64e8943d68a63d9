/*
 * Carries a guild's maximum member count as a fixed four-byte message. ToBinary and FromBinary
 * move one int32, and equality and hashing both rest on that single field.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages
{
    namespace guild
    {
        public class RxGuild_GuildMaxNumMembersUpdateMessage : RxNetMessageBase, IEquatable<RxGuild_GuildMaxNumMembersUpdateMessage>
        {
            public int maxNumMembers;

            public const UInt16 messageId = 38872;
            /// <summary>
            /// Four bytes for the one Write_int32; the Id literal below must also stay equal to
            /// messageId.
            /// </summary>
            public const int binarySize = 4;
            public const bool fixedSize = true;

            public RxGuild_GuildMaxNumMembersUpdateMessage(){}

            public override bool IsFixedSize {get{return true;}}
            public override int GetBinarySize(DateTime __referenceDate)
            {
                return binarySize;
            }
            public override UInt16 Id {get{return 38872;}}

            public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
            {
                Write_int32(__data,maxNumMembers);
            }
            public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
            {
                // Any int32 is accepted, including zero or negative counts, since the read does no
                // checks.
                maxNumMembers = Read_int32(__data);
            }

            public override string ToString()
            {
                return ("{ maxNumMembers = " + NullableToString(maxNumMembers)
                        + "; }");
            }
            public override bool Equals(object obj)
            {
                if (obj is RxGuild_GuildMaxNumMembersUpdateMessage)
                {
                    return Equals((RxGuild_GuildMaxNumMembersUpdateMessage)obj);
                }
                return false;
            }
            public bool Equals(RxGuild_GuildMaxNumMembersUpdateMessage other)
            {
                if (!Equals(maxNumMembers,other.maxNumMembers)) {return false;}

                return true;
            }
            public override int GetHashCode()
            {
                unchecked
                {
                    int __result = 17;
                    // With a field hash of h this gives 391 + h, wrapping on overflow inside
                    // unchecked.
                    __result = __result * 23 + NullableGetHashCode(maxNumMembers);
                    return __result;
                }
            }
        }
    }
}
