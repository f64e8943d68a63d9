using UnityEngine;
using System;
using System.IO;
using Engine.Network;
using System.Collections.Generic;

namespace Messages.inventory
{
    public class RxInventory_InventoryData : Engine.Network.RxNetMessageBase, IEquatable<RxInventory_InventoryData>
    {
        public const bool fixedSize = false;
        public override bool IsFixedSize
        {
            get { return RxInventory_InventoryData.fixedSize; }
        }
        /// <summary>
        /// The whole size is the array size, since there are no other fields.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate)
        { return Engine.Network.RxNetMessageBase.GetSize_object_array(levels, __referenceDate); }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        { 
            Engine.Network.RxNetMessageBase.Write_object_array(__data, levels, __referenceDate);
        }
        
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        { 
            // Replaces the initial empty list with whatever the array reader returns, passing
            // __referenceDate through for the elements.
            levels = Engine.Network.RxNetMessageBase.Read_object_array<RxInventory_InventoryLevelRecord>(__data, __referenceDate);
        }
        
        public override string ToString()
        {
            return "{ levels = " + Engine.Network.RxNetMessageBase.NullableToString(levels) 
                 + "; }";
        }

       public override bool Equals(object obj)
       {
           if (obj is RxInventory_InventoryData)
               return Equals((RxInventory_InventoryData)obj);

           return false;
       }
       public bool Equals(RxInventory_InventoryData other)
       {
           if (!RxNetMessageBase.Equals(levels, other.levels)) return false;
           return true;
       }
       public override int GetHashCode()
       {
           int hash = 17;
           // Single-field hash: 17*23 plus the list's hash from NullableGetHashCode.
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(levels);
           return hash;
       }

        public List<RxInventory_InventoryLevelRecord> levels = new List<RxInventory_InventoryLevelRecord>();
    }
}
