/*
 * Scroll-view cell that passes its battleship, selected state and busy state straight through to
 * its chooser portrait container.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Battleships
{
    public class BattleshipChooserScrollViewContentCell : ScrollViewContentCell
    {
        public BattleshipChooserPortraitContainer battleshipPortraitContainer;

        public virtual void SetBattleship(Battleship battleship)
        {
            battleshipPortraitContainer.setBattleship(battleship);
        }

        public void SetSelected(bool selected)
        {
            battleshipPortraitContainer.setSelected(selected);
        }

        public void SetBusy(bool isBusy)
        {
            battleshipPortraitContainer.setBusy(isBusy);
        }

        /// <summary>
        /// True while the checkmark is hidden; the chooser passes this as setActive, so tapping an
        /// unchecked cell tries to select and tapping a checked one tries to deselect.
        /// </summary>
        public bool IsActiveForSelection
        {
            get
            {
                return !battleshipPortraitContainer.checkmark.gameObject.activeSelf;
            }
        }
    }

}
