/*
 * Base world-map task that holds the list of participant IDs as RxGukey values and derives from
 * RxNullable. ToBinary and FromBinary let the base class write or read first, then handle the ID
 * array. RxWorldMap_BattleTask builds on this layout by calling these methods before handling its
 * own fields.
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
using Messages.telemetry;
using Messages.store;
using UnityEngine;
namespace Messages.task
{
    public class RxWorldMap_Task : RxNullable, IEquatable<RxWorldMap_Task>
    {
        public const bool fixedSize = false;
        /// <summary>
        /// The list starts empty, and FromBinary replaces it with the array it reads.
        /// </summary>
        public List<RxGukey> participantIDs = new List<RxGukey>();
        public RxWorldMap_Task()
        {
        }
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // A fixed 1 is added to the array size here instead of calling base.GetBinarySize.
            // ToBinary, by contrast, does write through base.ToBinary before the array.
            return GetSize_RxGukey_array(participantIDs) + 1;
        }
        public override void ToBinary(BinaryWriter __data,DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
            Write_RxGukey_array(__data, participantIDs);
        }
        public override void FromBinary(BinaryReader __data,DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            participantIDs = Read_RxGukey_array(__data);
        }
        public override String ToString()
        {
            return
                "{ " +
                    base.ToString() +
                "participantIDs = " + NullableToString(participantIDs) + "; " +
                "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_Task) return Equals((RxWorldMap_Task)obj);
            return false;
        }

        public bool Equals(RxWorldMap_Task other)
        {
            // RxNullable's equality is checked before the participant lists are compared.
            if (!base.Equals(other)) return false;
            if (!Equals(this.participantIDs, other.participantIDs)) return false;
            return true;
        }

        public override Int32 GetHashCode()
        {
            unchecked
            {
                // The seed is the RxNullable hash; the list hash is then folded in as that seed
                // times 23 plus the list hash.
                var result = base.GetHashCode();

                result = result * 23 + NullableGetHashCode(this.participantIDs);

                return result;
            }
        }
    }
}
