/*
 * Serializes one deposit record with short keys. The writer drops null strings and zero amounts,
 * type or time, so a field left at its default does not appear in the output.
 */
using System;
using Braredex.Tracker.Client.JsonWriter;
using Braredex.Tracker.Client.ValueObjects;

namespace Braredex.Tracker.Client.Dto
{
    public class TrackerDepositDto : ITrackerDto
    {

        /// <summary>
        /// Emitted as milliseconds since 1970-01-01, and the DateTime Kind is not taken into
        /// account.
        /// </summary>
        public DateTime Time;
        public TrackerDepositType Type;
        public string CurrencyIsoCode;
        public double Amount;
        public double GoldAmount;
        public string TransactionId;
        public string InternalId;

        public void ToJson(ISimpleJsonWriter writer)
        {
            writer
            .Write("d", Time)
            .Write("t", (int)Type)
            .Write("c", CurrencyIsoCode)
            .Write("v", Amount)
            .Write("g", GoldAmount)
            .Write("i", TransactionId)
            .Write("ii", InternalId);
        }
    }
}
