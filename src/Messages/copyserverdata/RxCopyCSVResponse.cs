/*
 * Server reply that delivers three lists of data records: time spans, localization entries and
 * guild war schedules. After the base response, ToBinary writes timeSpan, then
 * guildwarScheduleData, then localization, which is not the declaration order. FromBinary reads
 * them in that same order and replaces the lists. GetBinarySize just sums the base size and each
 * list's size, so its order does not matter. Equality compares the lists element by element, and
 * hashing folds in all three.
 */
namespace Messages.copyserverdata
{
    // 883a1ed827a04dcbae2ec0b18ffea220
    #region RxCopyCSVResponse

    public class RxCopyCSVResponse : Messages.message.RxServerResponse, System.IEquatable<RxCopyCSVResponse>
    {

        /// <summary>
        /// The three lists start empty, so a new response can be sized, written and compared before
        /// any data is added.
        /// </summary>
        public System.Collections.Generic.List<RxTimeSpanData> timeSpan = new System.Collections.Generic.List<RxTimeSpanData>();

        public System.Collections.Generic.List<RxLocalizationData> localization = new System.Collections.Generic.List<RxLocalizationData>();

        public System.Collections.Generic.List<RxGuildWarScheduleData> guildwarScheduleData = new System.Collections.Generic.List<RxGuildWarScheduleData>();

        public const ushort messageId = 7291;

        public const bool fixedSize = false;

        public RxCopyCSVResponse() { }

        public override bool IsFixedSize { get { return false; } }
        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            // No fixed constant is added: the total is the base size plus the three list sizes,
            // each computed with the same reference date.
            return base.GetBinarySize(__referenceDate) + Engine.Network.RxNetMessageBase.GetSize_object_array<RxTimeSpanData>(timeSpan, __referenceDate) + Engine.Network.RxNetMessageBase.GetSize_object_array<RxLocalizationData>(localization, __referenceDate) + Engine.Network.RxNetMessageBase.GetSize_object_array<RxGuildWarScheduleData>(guildwarScheduleData, __referenceDate);
        }

        /// <summary>
        /// 서버에 전송 시 식별할 고유 id.
        /// </summary>
        public override ushort Id { get { return messageId; } }

        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
            Engine.Network.RxNetMessageBase.Write_object_array<RxTimeSpanData>(__data, timeSpan, __referenceDate);
            // guildwarScheduleData is written before localization; swapping these two lines
            // without also swapping the reads would decode schedule bytes as localization records.
            Engine.Network.RxNetMessageBase.Write_object_array<RxGuildWarScheduleData>(__data, guildwarScheduleData, __referenceDate);
            Engine.Network.RxNetMessageBase.Write_object_array<RxLocalizationData>(__data, localization, __referenceDate);
        }

        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            // Each assignment replaces the list instance, so a reference to the old list held
            // elsewhere does not see the new data.
            timeSpan = Engine.Network.RxNetMessageBase.Read_object_array<RxTimeSpanData>(__data, __referenceDate);
            guildwarScheduleData = Engine.Network.RxNetMessageBase.Read_object_array<RxGuildWarScheduleData>(__data, __referenceDate);
            localization = Engine.Network.RxNetMessageBase.Read_object_array<RxLocalizationData>(__data, __referenceDate);
        }

        public override string ToString()
        {
            return "{ " + base.ToString() + "timeSpan = " + Engine.Network.RxNetMessageBase.NullableToString<RxTimeSpanData>(timeSpan) + "; localization = " + Engine.Network.RxNetMessageBase.NullableToString<RxLocalizationData>(localization) + "; guildwarScheduleData = " + Engine.Network.RxNetMessageBase.NullableToString<RxGuildWarScheduleData>(guildwarScheduleData) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxCopyCSVResponse)
                return Equals((RxCopyCSVResponse)obj);
            return false;
        }

        public bool Equals(RxCopyCSVResponse other)
        {
            // The base fields are checked before the lists, so a base mismatch returns false
            // without walking any list.
            if (!base.Equals(other)) return false;
            // The lists are compared item by item.
            if (!Engine.Network.RxNetMessageBase.Equals(timeSpan, other.timeSpan)) return false;
            if (!Engine.Network.RxNetMessageBase.Equals(localization, other.localization)) return false;
            if (!Engine.Network.RxNetMessageBase.Equals(guildwarScheduleData, other.guildwarScheduleData)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            // Folds in the lists in declaration order (timeSpan, localization,
            // guildwarScheduleData), which differs from the wire order; the hash order only has to
            // stay the same from call to call, not match the stream.
            int hash = base.GetHashCode();
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(timeSpan);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(localization);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(guildwarScheduleData);
            return hash;
        }

    }
    #endregion
}
