/*
 * Adds a building key and a level to the inventory item data and carries them over the network in
 * binary form. ToBinary and FromBinary both handle the base item's fields first, then buildingKey,
 * then level, so the two methods must stay in the same order. Equals and GetHashCode start from
 * the base results and fold in the same two fields.
 */
namespace Messages.building
{
    // eaba8bb251a8e8df7992f20b84e2f4b9
    #region RxItem_BuildingItem

    public class RxItem_BuildingItem : Messages.item.RxItem_InventoryItem, System.IEquatable<RxItem_BuildingItem>
    {

        public string buildingKey;

        public int level;

        public const bool fixedSize = false;

        public RxItem_BuildingItem() { }

        public override bool IsFixedSize { get { return false; } }
        public override int GetBinarySize(System.DateTime __referenceDate)
        {
            // Only buildingKey has a computed size; everything else is covered by the fixed 17 +
            // 8, so any change to the fixed-width data written here means updating this constant.
            return Engine.Network.RxNetMessageBase.GetSize_String(buildingKey) + 17 + 8;
        }

        public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
            Engine.Network.RxNetMessageBase.Write_String(__data, buildingKey);
            Engine.Network.RxNetMessageBase.Write_int32(__data, level);
        }

        public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            buildingKey = Engine.Network.RxNetMessageBase.Read_String(__data);
            level = Engine.Network.RxNetMessageBase.Read_int32(__data);
        }

        public override string ToString()
        {
            return "{ " + base.ToString() + "buildingKey = " + Engine.Network.RxNetMessageBase.NullableToString((object)buildingKey) + "; level = " + Engine.Network.RxNetMessageBase.NullableToString(level) + "; }";
        }

        public override bool Equals(object obj)
        {
            if (obj is RxItem_BuildingItem)
                return Equals((RxItem_BuildingItem)obj);
            return false;
        }

        public bool Equals(RxItem_BuildingItem other)
        {
            if (!base.Equals(other)) return false;
            if (!object.Equals(buildingKey, other.buildingKey)) return false;
            if (!object.Equals(level, other.level)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            // Starts from the base hash and folds in each field as hash * 23 + fieldHash; in the
            // default unchecked context an overflow wraps around instead of throwing.
            int hash = base.GetHashCode();
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(buildingKey);
            hash = hash * 23 + Engine.Network.RxNetMessageBase.NullableGetHashCode(level);
            return hash;
        }

    }
    #endregion
}
