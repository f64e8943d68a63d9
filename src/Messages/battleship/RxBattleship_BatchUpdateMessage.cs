/*
 * Sends a batch of battleship item records as one message with a fixed message id. Unlike the
 * property types beside it, it overrides Id. Size, encoding and decoding all go through the
 * generic object-array helpers, which receive the same reference date so the three stay
 * consistent.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;

namespace Messages.battleship
{
    public class RxBattleship_BatchUpdateMessage : RxNetMessageBase, IEquatable<RxBattleship_BatchUpdateMessage>
    {
        public List<RxItem_BattleshipItem> ships = new List<RxItem_BattleshipItem>();

        /// <summary>
        /// Id returns this constant. As a const it can be read without an instance.
        /// </summary>
        public const UInt16 messageId = 6634;
        public const bool fixedSize = false;

        public RxBattleship_BatchUpdateMessage() 
        {
            
        }

        public override bool IsFixedSize { get { return false; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The size comes entirely from the array helper, which takes the reference date as
            // ToBinary and FromBinary do.
            return 
                GetSize_object_array<RxItem_BattleshipItem>(ships,__referenceDate);
        }

        public override UInt16 Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_object_array(__data, ships, __referenceDate);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            // Replaces the list with the one the helper returns, so earlier items and outside
            // references to the old list are not updated.
            ships = Read_object_array<RxItem_BattleshipItem>(__data, __referenceDate);
        }

        public override string ToString()
        {
            return "{ ships = " + NullableToString(ships) + "; }";
        }

        public override bool Equals(object obj)
        {
            // Null and objects of other types give false.
            if (obj is RxBattleship_BatchUpdateMessage)
                return Equals((RxBattleship_BatchUpdateMessage)obj);
            else
                return false;
        }

        /// <summary>
        /// The ships list is compared item by item.
        /// </summary>
        public bool Equals(RxBattleship_BatchUpdateMessage other)
        {
            if (!RxNetMessageBase.Equals(ships, other.ships)) return false;

            return true;
        }

        public override int GetHashCode()
        {
            int result = 17;

            // Seeds 17 and adds the list's hash once after multiplying by 23, giving 391 +
            // hash(ships).
            result = result * 23 + NullableGetHashCode(ships);

            return result;
        }
    }
}
