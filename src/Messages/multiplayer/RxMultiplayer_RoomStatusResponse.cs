/*
 * Defines the server reply that lists open rooms, each identified by an RxGukey. The base response
 * comes first on the wire and the key array after it, and GetBinarySize, ToBinary and FromBinary
 * all follow that order. The message is variable-size because the list can hold any number of
 * keys, including none.
 */
namespace Messages.multiplayer
{
    #region RxMultiplayer_RoomStatusResponse

    /// <summary>
    /// The players whose multiplayer rooms are open.
    /// </summary>
    public class RxMultiplayer_RoomStatusResponse : Messages.message.RxServerResponse, System.IEquatable<RxMultiplayer_RoomStatusResponse>
    {

        /// <summary>
        /// Starts empty so that a reply with no open rooms serializes as an empty array; FromBinary
        /// replaces the whole list with the one it reads.
        /// </summary>
        public System.Collections.Generic.List<RxGukey> openRooms = new System.Collections.Generic.List<RxGukey>();

        public const ushort messageId = 62133;

        public const bool fixedSize = false;

        public RxMultiplayer_RoomStatusResponse() { }

        public override bool IsFixedSize { get { return false; } }
        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            // Only the array term grows with the number of rooms; the base term depends on the
            // base response's own fields.
            return base.GetBinarySize(__referenceDate) + Engine.Network.RxNetMessageBase.GetSize_RxGukey_array(openRooms);
        }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
            Engine.Network.RxNetMessageBase.Write_RxGukey_array(__data, openRooms);
        }

        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            openRooms = Engine.Network.RxNetMessageBase.Read_RxGukey_array(__data);
        }

        public override string ToString()
        {
            return "{ " + base.ToString() + "openRooms = " + Engine.Network.RxNetMessageBase.NullableToString<RxGukey>(openRooms) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxMultiplayer_RoomStatusResponse)
                return Equals((RxMultiplayer_RoomStatusResponse)obj);
            return false;
        }

        public bool Equals(RxMultiplayer_RoomStatusResponse other)
        {
            if (!base.Equals(other)) return false;
            if (!Engine.Network.RxNetMessageBase.Equals(openRooms, other.openRooms)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            // Starts from the base hash so that base fields count toward the hash, as they do in
            // Equals.
            int hash = base.GetHashCode();
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(openRooms);
            return hash;
        }

    }
    #endregion
}
