/*
 * World-map task that also records whether a battle finished and whether it was won. It extends
 * RxWorldMap_Task and appends its two flags after the base task's bytes. Size, read, write, text,
 * equality and hashing all go through the base class before this class handles its own fields.
 */
using System;
using System.IO;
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
    public class RxWorldMap_BattleTask : RxWorldMap_Task, IEquatable<RxWorldMap_BattleTask>
    {
        public const bool fixedSize = false;
        public bool battleCompleted;
        /// <summary>
        /// Nothing here ties isVictory to battleCompleted, so any combination of the two flags is
        /// encoded as given.
        /// </summary>
        public bool isVictory;
        public RxWorldMap_BattleTask()
        {
        }
        public override bool IsFixedSize { get { return fixedSize; } }
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The base size plus 2 bytes, counted as one byte for each boolean.
            return base.GetBinarySize(__referenceDate) + 2;
        }
        public override void ToBinary(BinaryWriter __data,DateTime __referenceDate)
        {
            // The base task bytes go first. FromBinary reads them in the same position, then reads
            // battleCompleted before isVictory.
            base.ToBinary(__data, __referenceDate);
            Write_boolean(__data, battleCompleted);
            Write_boolean(__data, isVictory);
        }
        public override void FromBinary(BinaryReader __data,DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            battleCompleted = Read_boolean(__data);
            isVictory = Read_boolean(__data);
        }
        public override String ToString()
        {
            return
                "{ " +
                    base.ToString() +
                "battleCompleted = " + NullableToString(battleCompleted) + "; " +
                "isVictory = " + NullableToString(isVictory) + "; " +
                "}";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxWorldMap_BattleTask) return Equals((RxWorldMap_BattleTask)obj);
            return false;
        }

        public bool Equals(RxWorldMap_BattleTask other)
        {
            // Base equality runs first, so a difference in participant IDs returns false before
            // the flags are checked.
            if (!base.Equals(other)) return false;
            if (!Equals(this.battleCompleted, other.battleCompleted)) return false;
            if (!Equals(this.isVictory, other.isVictory)) return false;
            return true;
        }

        public override Int32 GetHashCode()
        {
            unchecked
            {
                // The seed is the base task hash, and each flag is then folded in as result * 23 +
                // its hash.
                var result = base.GetHashCode();

                result = result * 23 + NullableGetHashCode(this.battleCompleted);
                result = result * 23 + NullableGetHashCode(this.isVictory);

                return result;
            }
        }
    }
}
