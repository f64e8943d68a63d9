/*
 * Defines a variable-size request that carries three strings: the game type, the mission XML and
 * the metadata. They are written and read strictly in that order, and GetBinarySize sums the three
 * string sizes, so adding or reordering a field means changing all three methods together.
 * Equality compares the strings by value, and the hash mixes them in the same order.
 */
namespace Messages.multiplayer
{
    #region RxMultiplayer_StartMultiplayerRequest

    /// <summary>
    /// Starts a multiplayer session led by the player, for the given game type and mission.
    /// </summary>
    public class RxMultiplayer_StartMultiplayerRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxMultiplayer_StartMultiplayerRequest>
    {

        public string gameType;

        /// <summary>
        /// Sent as a plain string; nothing in this class parses or checks it as XML.
        /// </summary>
        public string missionXML;

        /// <summary>
        /// Like gameType and missionXML, passed along as a plain string.
        /// </summary>
        public string metaData;

        public const ushort messageId = 57857;

        public const bool fixedSize = false;

        public RxMultiplayer_StartMultiplayerRequest() { }

        public override bool IsFixedSize { get { return false; } }
        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            // Each string is sized on its own, so a long mission XML makes the message longer
            // without changing how the other two fields are encoded.
            return Engine.Network.RxNetMessageBase.GetSize_String(gameType) + Engine.Network.RxNetMessageBase.GetSize_String(missionXML) + Engine.Network.RxNetMessageBase.GetSize_String(metaData);
        }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            Engine.Network.RxNetMessageBase.Write_String(__data, gameType);
            Engine.Network.RxNetMessageBase.Write_String(__data, missionXML);
            Engine.Network.RxNetMessageBase.Write_String(__data, metaData);
        }

        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            // Must read in the same order as the writes; swapping two reads would load one field's
            // text into another without any error from the stream, because all three use the same
            // string encoding.
            gameType = Engine.Network.RxNetMessageBase.Read_String(__data);
            missionXML = Engine.Network.RxNetMessageBase.Read_String(__data);
            metaData = Engine.Network.RxNetMessageBase.Read_String(__data);
        }

        public override string ToString()
        {
            // The casts to object select the object overload of NullableToString for each string.
            return "{ gameType = " + Engine.Network.RxNetMessageBase.NullableToString((object)gameType) + "; missionXML = " + Engine.Network.RxNetMessageBase.NullableToString((object)missionXML) + "; metaData = " + Engine.Network.RxNetMessageBase.NullableToString((object)metaData) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxMultiplayer_StartMultiplayerRequest)
                return Equals((RxMultiplayer_StartMultiplayerRequest)obj);
            return false;
        }

        public bool Equals(RxMultiplayer_StartMultiplayerRequest other)
        {
            if (!object.Equals(gameType, other.gameType)) return false;
            if (!object.Equals(missionXML, other.missionXML)) return false;
            if (!object.Equals(metaData, other.metaData)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(gameType);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(missionXML);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(metaData);
            return hash;
        }

    }
    #endregion
}
