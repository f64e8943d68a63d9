/*
 * Scroll list cell that holds one jewel and shows it through its JewelVis.
 */
using UnityEngine;
using UnityEngine.Events;
using Assets.Scripts.Core_Library.UI_Elements;

namespace Assets.Scripts.Game.EquipmentManagement
{
    public class JewelContentCell : ScrollViewContentCell
    {
        // elements
        public JewelVis         jewelVis;
        public CompareArrow     statCompareArrow;

        // jewel we represent
        private Jewel           _jewel;
        public Jewel            jewel { get { return _jewel; } }

        /// <summary>
        /// incomingjewel must be non-null, since the view is drawn using the jewel's own type.
        /// </summary>
        public void setJewel(Jewel incomingjewel)
        {
            _jewel = incomingjewel;
            jewelVis.setJewel(_jewel, _jewel.jewelType);
        }
    }
}
