using UnityEngine;
using System;
using System.IO;
using Engine.Network;
using System.Collections.Generic;

namespace Messages.inventory
{
    public class RxInventory_CraftHeroRequest : Engine.Network.RxNetMessageBase, IEquatable<RxInventory_CraftHeroRequest>
    {
        public const UInt16 messageId = 25838;
        public const bool fixedSize = false;
        public override bool IsFixedSize
        {
            get { return RxInventory_CraftHeroRequest.fixedSize; }
        }
        /// <summary>
        /// There are no fixed-width fields, so the size is just the string size plus whatever
        /// GetSize_RxGukey_array reports for the list.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate)
        { return Engine.Network.RxNetMessageBase.GetSize_String(recipeID) + Engine.Network.RxNetMessageBase.GetSize_RxGukey_array(heroIDs); }

        public override UInt16 Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        { 
            Engine.Network.RxNetMessageBase.Write_RxGukey_array(__data, heroIDs);
            Engine.Network.RxNetMessageBase.Write_String(__data, recipeID);
        }
        
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        { 
            // Replaces the default empty list with the list the reader returns.
            heroIDs = Engine.Network.RxNetMessageBase.Read_RxGukey_array(__data);
            recipeID = Engine.Network.RxNetMessageBase.Read_String(__data);
        }
        
        public override string ToString()
        {
            return "{ recipeID = " + Engine.Network.RxNetMessageBase.NullableToString(recipeID) 
                 + "; heroIDs = " + Engine.Network.RxNetMessageBase.NullableToString(heroIDs) 
                 + "; }";
        }

       public override bool Equals(object obj)
       {
           if (obj is RxInventory_CraftHeroRequest)
               return Equals((RxInventory_CraftHeroRequest)obj);

           return false;
       }
       public bool Equals(RxInventory_CraftHeroRequest other)
       {
           if (!object.Equals(recipeID, other.recipeID)) return false;
           // The list goes through RxNetMessageBase.Equals while the string uses object.Equals.
           // List<T> itself has only reference equality, so any element-wise comparison comes from
           // that helper.
           if (!RxNetMessageBase.Equals(heroIDs, other.heroIDs)) return false;
           return true;
       }
       public override int GetHashCode()
       {
           int hash = 17;
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(recipeID);
           hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(heroIDs);
           return hash;
       }

        public string recipeID;
        /// <summary>
        /// Initialized empty so that a new request has a list to size and write without any setup.
        /// </summary>
        public List<RxGukey> heroIDs = new List<RxGukey>();
    }
}
