/*
 * Holds one owner key and two parallel lists, heroes and their slot indices. They are written in a
 * fixed order: the key, the hero list, then the index list. FromBinary reads them back in that
 * order and replaces both lists with freshly read ones. Size, equality, text and hashing each
 * cover the same three fields.
 */
namespace Messages.multiplayer
{
    #region RxMultiplayer_Team

    /// <summary>
    /// One player's team in a multiplayer session. It has no message id, so it is only sent as part of
    /// another message.
    /// </summary>
    public class RxMultiplayer_Team : Engine.Network.RxNetMessageBase, System.IEquatable<RxMultiplayer_Team>
    {

        public RxGukey ownerGukey;

        public System.Collections.Generic.List<Messages.hero.RxItem_PlatformHeroItem> heroes = new System.Collections.Generic.List<Messages.hero.RxItem_PlatformHeroItem>();

        /// <summary>
        /// The slot of each hero in heroes; the two lists are parallel.
        /// </summary>
        public System.Collections.Generic.List<int> indices = new System.Collections.Generic.List<int>();

        public const bool fixedSize = false;

        public RxMultiplayer_Team() { }

        public override bool IsFixedSize { get { return false; } }
        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            // The helpers count the two lists, and the trailing 16 covers ownerGukey, the one
            // field they leave out. That is the same 16 bytes the unready message gives its single
            // key.
            return Engine.Network.RxNetMessageBase.GetSize_object_array<Messages.hero.RxItem_PlatformHeroItem>(heroes, __referenceDate) + Engine.Network.RxNetMessageBase.GetSize_int32_array(indices) + 16;
        }

        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            // Key first, then heroes, then indices; FromBinary must read in exactly this order or
            // the fields come back misaligned.
            Engine.Network.RxNetMessageBase.Write_RxGukey(__data, ownerGukey);
            Engine.Network.RxNetMessageBase.Write_object_array<Messages.hero.RxItem_PlatformHeroItem>(__data, heroes, __referenceDate);
            Engine.Network.RxNetMessageBase.Write_int32_array(__data, indices);
        }

        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            ownerGukey = Engine.Network.RxNetMessageBase.Read_RxGukey(__data);
            // The lists are replaced rather than filled, so references to the old lists held
            // elsewhere do not see the newly read data.
            heroes = Engine.Network.RxNetMessageBase.Read_object_array<Messages.hero.RxItem_PlatformHeroItem>(__data, __referenceDate);
            indices = Engine.Network.RxNetMessageBase.Read_int32_array(__data);
        }

        public override string ToString()
        {
            return "{ ownerGukey = " + Engine.Network.RxNetMessageBase.NullableToString(ownerGukey) + "; heroes = " + Engine.Network.RxNetMessageBase.NullableToString<Messages.hero.RxItem_PlatformHeroItem>(heroes) + "; indices = " + Engine.Network.RxNetMessageBase.NullableToString<int>(indices) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxMultiplayer_Team)
                return Equals((RxMultiplayer_Team)obj);
            return false;
        }

        public bool Equals(RxMultiplayer_Team other)
        {
            // object.Equals is true when both keys are null, false when only one is, and otherwise
            // defers to the key's own Equals; the lists go through the base helper.
            if (!object.Equals(ownerGukey, other.ownerGukey)) return false;
            if (!Engine.Network.RxNetMessageBase.Equals(heroes, other.heroes)) return false;
            if (!Engine.Network.RxNetMessageBase.Equals(indices, other.indices)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            // Each field folds in as hash * 23 + field hash. With field hashes 1, 2 and 3 this
            // gives ((17*23+1)*23+2)*23+3 = 207,417. Overflow on large hashes wraps in C#'s
            // default unchecked context.
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(ownerGukey);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(heroes);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(indices);
            return hash;
        }

    }
    #endregion
}
