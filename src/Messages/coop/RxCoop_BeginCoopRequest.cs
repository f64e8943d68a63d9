/*
 * Request the client sends to start a cooperative mission, naming the leader, region, node and
 * airship, the characters taking part and their team layout. The class converts itself to and from
 * a flat byte stream. GetBinarySize adds the variable size of the two lists to a fixed amount.
 * ToBinary writes the fields in a set wire order, and FromBinary reads them back in that same
 * order. Equals and GetHashCode cover the same six fields, so equal requests hash alike.
 */
namespace Messages.coop
{
    // bff92f7922839291143046d2b48aa8f7
    #region RxCoop_BeginCoopRequest

    /// <summary>
    /// 협공 미션을 수행합니다.
    /// </summary>
    /// <remarks>
    /// 출전하는 캐릭터가 팀 구성이 가능한지 체크해야합니다.
    /// 각 캐릭터의 출전 가능 상태를 체크(출전중)
    /// 에너지 체크 
    /// </remarks>
    public class RxCoop_BeginCoopRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxCoop_BeginCoopRequest>
    {

        public RxGukey leaderID;

        public RxGukey regionID;

        public RxGukey nodeID;

        public RxGukey airshipID;

        /// <summary>
        /// Both lists start empty, so a new request can be sized, written and compared before
        /// anything is added; FromBinary replaces them with freshly read lists.
        /// </summary>
        public System.Collections.Generic.List<RxGukey> characterIDs = new System.Collections.Generic.List<RxGukey>();

        public System.Collections.Generic.List<Messages.multiplayer.RxMultiplayer_Team> teams = new System.Collections.Generic.List<Messages.multiplayer.RxMultiplayer_Team>();

        public const ushort messageId = 39856;

        public const bool fixedSize = false;

        public RxCoop_BeginCoopRequest() { }

        public override bool IsFixedSize { get { return false; } }
        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            // Only the two lists vary in length; the fixed-width fields are covered by the
            // constant 64, so adding or removing one of them means changing it.
            return Engine.Network.RxNetMessageBase.GetSize_RxGukey_array(characterIDs) + Engine.Network.RxNetMessageBase.GetSize_object_array<Messages.multiplayer.RxMultiplayer_Team>(teams, __referenceDate) + 64;
        }

        /// <summary>
        /// 서버에 전송 시 식별할 고유 id.
        /// </summary>
        public override ushort Id { get { return messageId; } }

        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            // Wire order is leaderID, nodeID, teams, characterIDs, regionID, airshipID, which
            // differs from declaration order; FromBinary must read in exactly this sequence or
            // every later field is misread.
            Engine.Network.RxNetMessageBase.Write_RxGukey(__data, leaderID);
            Engine.Network.RxNetMessageBase.Write_RxGukey(__data, nodeID);
            Engine.Network.RxNetMessageBase.Write_object_array<Messages.multiplayer.RxMultiplayer_Team>(__data, teams, __referenceDate);
            Engine.Network.RxNetMessageBase.Write_RxGukey_array(__data, characterIDs);
            Engine.Network.RxNetMessageBase.Write_RxGukey(__data, regionID);
            Engine.Network.RxNetMessageBase.Write_RxGukey(__data, airshipID);
        }

        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            // Mirrors ToBinary field for field; the stream position after each read decides where
            // the next field starts, and there are no markers to resynchronise on if the order
            // ever differs.
            leaderID = Engine.Network.RxNetMessageBase.Read_RxGukey(__data);
            nodeID = Engine.Network.RxNetMessageBase.Read_RxGukey(__data);
            teams = Engine.Network.RxNetMessageBase.Read_object_array<Messages.multiplayer.RxMultiplayer_Team>(__data, __referenceDate);
            characterIDs = Engine.Network.RxNetMessageBase.Read_RxGukey_array(__data);
            regionID = Engine.Network.RxNetMessageBase.Read_RxGukey(__data);
            airshipID = Engine.Network.RxNetMessageBase.Read_RxGukey(__data);
        }

        public override string ToString()
        {
            return "{ leaderID = " + Engine.Network.RxNetMessageBase.NullableToString(leaderID) + "; regionID = " + Engine.Network.RxNetMessageBase.NullableToString(regionID) + "; nodeID = " + Engine.Network.RxNetMessageBase.NullableToString(nodeID) + "; airshipID = " + Engine.Network.RxNetMessageBase.NullableToString(airshipID) + "; characterIDs = " + Engine.Network.RxNetMessageBase.NullableToString<RxGukey>(characterIDs) + "; teams = " + Engine.Network.RxNetMessageBase.NullableToString<Messages.multiplayer.RxMultiplayer_Team>(teams) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxCoop_BeginCoopRequest)
                return Equals((RxCoop_BeginCoopRequest)obj);
            return false;
        }

        /// <summary>
        /// Expects a non-null other; Equals(object) forwards here only after the type test, which
        /// rejects null. The ids are compared with object.Equals, which dispatches to their own
        /// Equals.
        /// </summary>
        public bool Equals(RxCoop_BeginCoopRequest other)
        {
            if (!object.Equals(leaderID, other.leaderID)) return false;
            if (!object.Equals(regionID, other.regionID)) return false;
            if (!object.Equals(nodeID, other.nodeID)) return false;
            if (!object.Equals(airshipID, other.airshipID)) return false;
            // This compares the lists item by item.
            if (!Engine.Network.RxNetMessageBase.Equals(characterIDs, other.characterIDs)) return false;
            if (!Engine.Network.RxNetMessageBase.Equals(teams, other.teams)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            // Seeded with 17, each field hash h is folded in as hash * 23 + h: after leaderID the
            // value is 391 + h1, and after regionID it is (391 + h1) * 23 + h2 = 8993 + 23·h1 +
            // h2.
            int hash = 17;
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(leaderID);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(regionID);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(nodeID);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(airshipID);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(characterIDs);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(teams);
            return hash;
        }

    }
    #endregion
}
