using UnityEngine;
using System;
using System.IO;
using Engine.Network;

namespace Messages.inventory
{
    public class RxInventory_CraftHeroResponse : Messages.message.RxServerResponse, IEquatable<RxInventory_CraftHeroResponse>
    {
        public const UInt16 messageId = 1220;
        public const bool fixedSize = false;
        public override bool IsFixedSize
        {
            get { return RxInventory_CraftHeroResponse.fixedSize; }
        }
        public override int GetBinarySize(DateTime __referenceDate)
        { return base.GetBinarySize(__referenceDate) ; }

        /// <summary>
        /// Returns the literal 1220, which must stay equal to messageId.
        /// </summary>
        public override UInt16 Id { get { return 1220; } }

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
            return "{ " + base.ToString()
                 + "}";
        }

       public override bool Equals(object obj)
       {
           if (obj is RxInventory_CraftHeroResponse)
               return Equals((RxInventory_CraftHeroResponse)obj);

           return false;
       }
       /// <summary>
       /// Equal exactly when the base response parts are equal, since there is nothing else to
       /// compare.
       /// </summary>
       public bool Equals(RxInventory_CraftHeroResponse other)
       {
           if (!base.Equals(other)) return false;
           return true;
       }
       public override int GetHashCode()
       {
           // Returned unchanged from the base, which keeps hashing consistent with Equals.
           int hash = base.GetHashCode();
           return hash;
       }

    }
}
