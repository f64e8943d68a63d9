/*
 * Bundles the account's currency data with seven timestamps, each recording the last tick of a
 * different regenerating resource. Every timestamp is sized, written and read with the RxDate
 * helpers, which take the caller's reference date. The nested RxCurrency_Data is serialized in
 * place in the middle of the dates. The wire order is fixed and unrelated to the declaration
 * order, so ToBinary and FromBinary have to be edited together.
 * RxAccount_CurrencyLoginDataResponse wraps this type to send it.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.currency;

namespace Messages.account {
    public class RxAccount_CurrencyLoginData : RxNetMessageBase, IEquatable<RxAccount_CurrencyLoginData> {
        /// <summary>
        /// Created by the initializer and filled in place by FromBinary; the size, write and read
        /// methods all dereference it.
        /// </summary>
        public RxCurrency_Data accountCurrencyData = new RxCurrency_Data();
        /// <summary>
        /// The seven tick dates are DateTime values, so each stays DateTime.MinValue until it is
        /// set or read. All seven pass through the RxDate helpers together with the reference date.
        /// </summary>
        public DateTime lastEnergyTickDate;
        public DateTime lastTempleKeyTickDate;
        public DateTime lastArenaKeyTickDate;
        public DateTime lastGuildWarEnergyTickDate;
        public DateTime lastHeroEventEnergyTickDate;
        public DateTime lastDungeonEventKeyTickDate;
        public DateTime lastCoopDungeonEnergyTickDate;
        public const bool fixedSize = false;

        public RxAccount_CurrencyLoginData() {
        }

        public override bool IsFixedSize {
            get { return fixedSize; }
        }

        /// <summary>
        /// There is no constant part: each date's size comes from GetSize_RxDate with the reference
        /// date, so the total can vary with the date values as well as with the currency data. Pass
        /// the same reference date that ToBinary later receives so the count matches the bytes
        /// written.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate) {
            return (accountCurrencyData.GetBinarySize(__referenceDate) + GetSize_RxDate(lastEnergyTickDate, __referenceDate) + GetSize_RxDate(lastTempleKeyTickDate, __referenceDate) + GetSize_RxDate(lastArenaKeyTickDate, __referenceDate) + GetSize_RxDate(lastGuildWarEnergyTickDate, __referenceDate) + GetSize_RxDate(lastHeroEventEnergyTickDate, __referenceDate) + GetSize_RxDate(lastDungeonEventKeyTickDate, __referenceDate) + GetSize_RxDate(lastCoopDungeonEnergyTickDate, __referenceDate));
        }

        /// <summary>
        /// The wire order is temple, guild war, coop dungeon, hero event, currency data, dungeon
        /// event, energy, arena. FromBinary reads exactly this sequence. Because all seven dates
        /// share one encoding, swapping two of them on one side would silently exchange their
        /// values.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
            Write_RxDate(__data, lastTempleKeyTickDate, __referenceDate);
            Write_RxDate(__data, lastGuildWarEnergyTickDate, __referenceDate);
            Write_RxDate(__data, lastCoopDungeonEnergyTickDate, __referenceDate);
            Write_RxDate(__data, lastHeroEventEnergyTickDate, __referenceDate);
            accountCurrencyData.ToBinary(__data, __referenceDate);
            Write_RxDate(__data, lastDungeonEventKeyTickDate, __referenceDate);
            Write_RxDate(__data, lastEnergyTickDate, __referenceDate);
            Write_RxDate(__data, lastArenaKeyTickDate, __referenceDate);
        }

        /// <summary>
        /// Mirrors ToBinary step for step, handing the same reference date to each date read and to
        /// the nested currency read.
        /// </summary>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
            lastTempleKeyTickDate = Read_RxDate(__data, __referenceDate);
            lastGuildWarEnergyTickDate = Read_RxDate(__data, __referenceDate);
            lastCoopDungeonEnergyTickDate = Read_RxDate(__data, __referenceDate);
            lastHeroEventEnergyTickDate = Read_RxDate(__data, __referenceDate);
            accountCurrencyData.FromBinary(__data, __referenceDate);
            lastDungeonEventKeyTickDate = Read_RxDate(__data, __referenceDate);
            lastEnergyTickDate = Read_RxDate(__data, __referenceDate);
            lastArenaKeyTickDate = Read_RxDate(__data, __referenceDate);
        }

        public override string ToString() {
            String result = "{ accountCurrencyData = " + NullableToString(accountCurrencyData) + "; lastEnergyTickDate = " + NullableToString(lastEnergyTickDate) + "; lastTempleKeyTickDate = " + NullableToString(lastTempleKeyTickDate) + "; lastArenaKeyTickDate = " + NullableToString(lastArenaKeyTickDate) + "; lastGuildWarEnergyTickDate = " + NullableToString(lastGuildWarEnergyTickDate) + "; lastHeroEventEnergyTickDate = " + NullableToString(lastHeroEventEnergyTickDate) + "; lastDungeonEventKeyTickDate = " + NullableToString(lastDungeonEventKeyTickDate) + "; lastCoopDungeonEnergyTickDate = " + NullableToString(lastCoopDungeonEnergyTickDate) + "; }";
            return result;
        }

        public override bool Equals(object obj) {
            if (obj is RxAccount_CurrencyLoginData) {
                return Equals((RxAccount_CurrencyLoginData)obj);
            }
            return false;
        }

        /// <summary>
        /// Compares the currency data through its own Equals and the dates by value, stopping at
        /// the first difference.
        /// </summary>
        public bool Equals(RxAccount_CurrencyLoginData other) {
            if (!object.Equals(this.accountCurrencyData, other.accountCurrencyData))
                return false;
            if (!object.Equals(this.lastEnergyTickDate, other.lastEnergyTickDate))
                return false;
            if (!object.Equals(this.lastTempleKeyTickDate, other.lastTempleKeyTickDate))
                return false;
            if (!object.Equals(this.lastArenaKeyTickDate, other.lastArenaKeyTickDate))
                return false;
            if (!object.Equals(this.lastGuildWarEnergyTickDate, other.lastGuildWarEnergyTickDate))
                return false;
            if (!object.Equals(this.lastHeroEventEnergyTickDate, other.lastHeroEventEnergyTickDate))
                return false;
            if (!object.Equals(this.lastDungeonEventKeyTickDate, other.lastDungeonEventKeyTickDate))
                return false;
            if (!object.Equals(this.lastCoopDungeonEnergyTickDate, other.lastCoopDungeonEnergyTickDate))
                return false;
            return true;
        }

        /// <summary>
        /// Folds the eight fields in declaration order with the 17/23 scheme; under unchecked the
        /// arithmetic wraps on overflow.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                int result = 17;
                result = result * 23 + NullableGetHashCode(this.accountCurrencyData);
                result = result * 23 + NullableGetHashCode(this.lastEnergyTickDate);
                result = result * 23 + NullableGetHashCode(this.lastTempleKeyTickDate);
                result = result * 23 + NullableGetHashCode(this.lastArenaKeyTickDate);
                result = result * 23 + NullableGetHashCode(this.lastGuildWarEnergyTickDate);
                result = result * 23 + NullableGetHashCode(this.lastHeroEventEnergyTickDate);
                result = result * 23 + NullableGetHashCode(this.lastDungeonEventKeyTickDate);
                result = result * 23 + NullableGetHashCode(this.lastCoopDungeonEnergyTickDate);
                return result;
            }
        }
    }
}
