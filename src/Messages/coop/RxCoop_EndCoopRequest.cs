/*
 * Request that closes a cooperative mission for a given leader and carries the sale information
 * for the reward items. It is a fixed-size message: GetBinarySize returns binarySize whatever the
 * reference date. ToBinary writes leaderID and then sellInfo, and FromBinary reads them back in
 * that order.
 */
namespace Messages.coop
{
    // 8009b8cbcbe5c45e6aba59bd5a8eeff5
    #region RxCoop_EndCoopRequest

    public class RxCoop_EndCoopRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxCoop_EndCoopRequest>
    {

        public RxGukey leaderID;

        /// <summary>
        /// 보상 아이템 판매 정보
        /// </summary>
        public Messages.raid.RxWorldMap_RaidItemSellInfoRecord sellInfo = new Messages.raid.RxWorldMap_RaidItemSellInfoRecord();

        public const ushort messageId = 31123;

        /// <summary>
        /// Must equal the bytes ToBinary produces for leaderID plus sellInfo; if either type
        /// changes width, this constant no longer matches the stream.
        /// </summary>
        public const int binarySize = 22;

        public const bool fixedSize = true;

        public RxCoop_EndCoopRequest() { }

        public override bool IsFixedSize { get { return true; } }
        public override int GetBinarySize(System.DateTime __referenceDate) { return binarySize; }

        /// <summary>
        /// 서버에 전송 시 식별할 고유 id.
        /// </summary>
        public override ushort Id { get { return messageId; } }

        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            Engine.Network.RxNetMessageBase.Write_RxGukey(__data, leaderID);
            sellInfo.ToBinary(__data, __referenceDate);
        }

        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            leaderID = Engine.Network.RxNetMessageBase.Read_RxGukey(__data);
            // sellInfo is read into the existing instance, so it must not be null at this point.
            sellInfo.FromBinary(__data, __referenceDate);
        }

        public override string ToString()
        {
            return "{ leaderID = " + Engine.Network.RxNetMessageBase.NullableToString(leaderID) + "; sellInfo = " + Engine.Network.RxNetMessageBase.NullableToString(sellInfo) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxCoop_EndCoopRequest)
                return Equals((RxCoop_EndCoopRequest)obj);
            return false;
        }

        public bool Equals(RxCoop_EndCoopRequest other)
        {
            if (!object.Equals(leaderID, other.leaderID)) return false;
            if (!object.Equals(sellInfo, other.sellInfo)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            // Worked through: 17 * 23 = 391; adding the leaderID hash h1 and multiplying by 23
            // gives 8993 + 23·h1, and the sellInfo hash h2 is then added.
            int hash = 17;
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(leaderID);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(sellInfo);
            return hash;
        }

    }
    #endregion
}
