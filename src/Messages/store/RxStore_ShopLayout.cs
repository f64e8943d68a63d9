/*
 * Holds a shop key and an ordered list of category layouts, encoded as a variable-size body with
 * no message id of its own. ToBinary writes the list before the key and FromBinary reads them back
 * in that order. ToString, Equals and GetHashCode look at the key first. Only the order used by
 * ToBinary and FromBinary affects the bytes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;
using Messages.@base;
using Messages.inventory;
using Messages.item;
using Messages.login;
using Messages.message;
using Messages.mission;
using Messages.reward;
using Messages.social;
using Messages.task;
using Messages.telemetry;
using UnityEngine;
namespace Messages.store
{
    public class RxStore_ShopLayout : RxNetMessageBase, IEquatable<RxStore_ShopLayout>
    {

        public const bool fixedSize = false;

        /// <summary>
        /// The list starts empty so that size and write work on a new instance. FromBinary replaces
        /// it with the list Read_object_array returns instead of filling this one.
        /// </summary>
        public List<RxStore_CategoryLayout> categoryLayouts = new List<RxStore_CategoryLayout>();
        public string shopKey;
        public RxStore_ShopLayout()
        {
        }
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The array size comes from the base helper, which is passed the reference date for
            // the sizing of the layouts it contains.
            return GetSize_String(shopKey) + GetSize_object_array(categoryLayouts, __referenceDate);
        }
        public override void ToBinary(BinaryWriter __data,DateTime __referenceDate)
        {
            // The list goes first and the key second; FromBinary must mirror this order.
            Write_object_array(__data, categoryLayouts, __referenceDate);
            Write_String(__data, shopKey);
        }
        public override void FromBinary(BinaryReader __data,DateTime __referenceDate)
        {
            categoryLayouts = Read_object_array<RxStore_CategoryLayout>(__data, __referenceDate);
            shopKey = Read_String(__data);
        }
        public override String ToString()
        {
            return
                "{ " +
                "shopKey = " + NullableToString(shopKey) + "; " +
                "categoryLayouts = " + NullableToString(categoryLayouts) + "; " +
                "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxStore_ShopLayout) return Equals((RxStore_ShopLayout)obj);
            return false;
        }

        /// <summary>
        /// The lists are compared item by item, through the list Equals of RxNetMessageBase.
        /// </summary>
        public bool Equals(RxStore_ShopLayout other)
        {
            if (!Equals(this.shopKey, other.shopKey)) return false;
            if (!Equals(this.categoryLayouts, other.categoryLayouts)) return false;
            return true;
        }

        public override Int32 GetHashCode()
        {
            unchecked
            {
                var result = 17;

                result = result * 23 + NullableGetHashCode(this.shopKey);
                // The whole list adds one hash through NullableGetHashCode. With key hash k and
                // list hash l the result is (391 + k) * 23 + l.
                result = result * 23 + NullableGetHashCode(this.categoryLayouts);

                return result;
            }
        }
    }
}
