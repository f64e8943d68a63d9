using UnityEngine;

namespace Assets.Scripts.Game.EquipmentManagement
{
    /// <summary>
    /// When jewel data has been populated, show the number representation, or how ever it should be represented, in the stat
    /// </summary>
    public class JewelStatVis : JewelVis
    {
        public CompareArrow compareArrow;

        /// <summary>
        /// Act on the data that is set by parent for what needs to be represented
        /// </summary>
        public override void setJewel(Jewel jewel, Messages.equipment.RxEquipment_JewelType jewelType)
        {
            base.setJewel(jewel, jewelType);

            compareArrow.setArrow(CompareArrow.CompareArrowType.NeutralSame);
        }
    }
}
