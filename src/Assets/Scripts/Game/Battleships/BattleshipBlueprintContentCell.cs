/*
 * Shows one battleship blueprint as a scroll-view cell with a build button. SetBlueprintInfo sets
 * the localized name label and stores the blueprint key, which OnBuild later sends in a build
 * request; pressing the button before SetBlueprintInfo sends a null key.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Messages.battleship;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Battleships
{
    public class BattleshipBlueprintContentCell : ScrollViewContentCell
    {
        [SerializeField]
        Button _buildButton;

        [SerializeField]
        TextMeshProUGUI _name;

        string _battleshipKey;

        protected override void Awake()
        {
            base.Awake();
            // Registered once in Awake, so reusing the cell for another blueprint only needs
            // another SetBlueprintInfo call.
            _buildButton.NullSafeAddOnClick(OnBuild);
        }

        public void SetBlueprintInfo(string battleshipKey, string name)
        {
            _name.NullSafeSetTextFromLoc(name);
            _battleshipKey = battleshipKey;
        }

        /// <summary>
        /// Reports only the success flag in a basic dialog; the response body is not shown.
        /// </summary>
        void OnBuild()
        {
            BattleshipComms.RequestBuildBlueprint(_battleshipKey, (bool success, RxBattleship_BuildBlueprintResponse response) =>
            {
                BasicDialogPresenter.PresentBasicDialog("BasicDialog02", "Created battleship from blueprint", success.ToString(), false, false, null, null, true, null, true);
            });
        }
    }
}
