/*
 * Network message reporting an account level-up: the new level, the airships added and an item
 * definition for the items added. It writes and reads a binary form in a fixed field order, and
 * gives value-based equality and hashing over its three fields.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.account
{
    /// <summary>
    /// RxAccount_AccountLevelUpMessage
    /// </summary>
    public class RxAccount_AccountLevelUpMessage : RxNetMessageBase, IEquatable<RxAccount_AccountLevelUpMessage>
    {
        public int newLevel;
        public int addedAirships;
        /// <summary>
        /// Created with an empty definition so that serialization and equality can call into it
        /// without a null check.
        /// </summary>
        public Messages.item.RxItem_ItemDefinition addedItems = new Messages.item.RxItem_ItemDefinition();

        /// <summary>
        /// Returned through Id to identify this message type.
        /// </summary>
        public const ushort messageId = 15225;
        public override ushort Id { 
            get {
                return messageId;
            }
        }

        /// <summary>
        /// Marked variable-size because the binary length depends on the nested item definition.
        /// </summary>
        public const bool fixedSize = false;
        public override bool IsFixedSize { 
            get {
                return fixedSize;
            }
        }

        /// <summary>
        /// The 8 is the two 4-byte int32 fields, newLevel and addedAirships, plus whatever the item
        /// definition reports.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return 8
                + addedItems.GetBinarySize(__referenceDate) /* Messages.item.RxItem_ItemDefinition */
            ;
        }
        

        /// <summary>
        /// Writes airships, then items, then level, which is not the declaration order. FromBinary
        /// must read in exactly this order.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_int32(__data, addedAirships);
            addedItems.ToBinary(__data, __referenceDate); // Messages.item.RxItem_ItemDefinition
            Write_int32(__data, newLevel);
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            addedAirships = Read_int32(__data);
            addedItems.FromBinary(__data, __referenceDate); // Messages.item.RxItem_ItemDefinition
            newLevel = Read_int32(__data);
        }

        public override string ToString()
        {
            return "{ "
                 + "newLevel = " + NullableToString(newLevel) + "; "
                 + "addedAirships = " + NullableToString(addedAirships) + "; "
                 + "addedItems = " + NullableToString(addedItems) + "; "
                 + "}";
        }

        public override bool Equals(object obj)
        {
            if(obj is RxAccount_AccountLevelUpMessage)
            {
                return Equals((RxAccount_AccountLevelUpMessage)obj);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Compares each field with object.Equals, so addedItems is compared through its own Equals
        /// override.
        /// </summary>
        public bool Equals(RxAccount_AccountLevelUpMessage other)
        {
            if(!object.Equals(this.newLevel, other.newLevel)) return false;
            if(!object.Equals(this.addedAirships, other.addedAirships)) return false;
            if(!object.Equals(this.addedItems, other.addedItems)) return false;
            return true;
        }

        /// <summary>
        /// Folds each field into a running value with the 17/23 multiply-add scheme, so field order
        /// affects the result.
        /// </summary>
        public override int GetHashCode()
        {
            int __hash = 17;
            __hash = __hash * 23 + NullableGetHashCode(newLevel);
            __hash = __hash * 23 + NullableGetHashCode(addedAirships);
            __hash = __hash * 23 + NullableGetHashCode(addedItems);
            return __hash;
        }
    }
}
