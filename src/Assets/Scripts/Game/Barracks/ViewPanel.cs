/*
 * Shows a hero's element icon, level, name, star ranks and 3D model. The model is hidden while the
 * parent screen has a dialog open.
 */
using Assets.Scripts.Game.Barracks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Barracks
{
    public class ViewPanel : PanelBase {

        public TextMeshProUGUI levelText;
        public Image factorImage;
        public TextMeshProUGUI characterNameText;
        public StarRankWidget stars;
        public StarRankWidget2 stars2;
        public HeroViewer heroViewer;

        public override void setCharacter(Character c)
        {
            base.setCharacter(c);
            // The hero must not be null, because its element and level are read without a check.
            // The sprite name is "icon" plus the element's string form, loaded from the
            // shared-dynamic atlas.
            factorImage.SafeSetSpriteAsync("shared-dynamic", "icon" + GeneralUtils.convertToString(c.element));
            levelText.text = "Level: " + c.level;
            characterNameText.text = c.localizedName;

            heroViewer.NullSafeSetActive(true);
            heroViewer.SetHero(c);

            if (stars.NonNull())
            {
                stars.SetHero(c, SpecialStarRanks.None);
            }

            if (stars2.NonNull())
            {
                stars2.SetHero(c, SpecialStarRanks.None);
            }
        }

        /// <summary>
        /// Accepts every hero it is asked about.
        /// </summary>
        public override bool CanDisplayHero(Character hero)
        {
            return true;
        }

        /// <summary>
        /// Hiding the model while a dialog is up and showing it again afterwards keeps the two
        /// paired.
        /// </summary>
        public override void ParentScreenDidPresentDialog()
        {
            heroViewer.NullSafeSetActive(false);
        }

        public override void ParentScreenDidHideDialog()
        {
            heroViewer.NullSafeSetActive(true);
        }
    }
}
