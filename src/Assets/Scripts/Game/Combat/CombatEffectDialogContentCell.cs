/*
 * Fills one row of the effects dialog with a localized name, a description and an icon loaded from
 * the "combat-ui" bundle. The golden frame and the critical description are used when the effect,
 * or the caller's flag, is critical. Active rows read the effect instance, while inactive rows
 * work from the type alone.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Assets.Scripts.Core_Library.UI_Elements;

namespace Assets.Scripts.Game.Combat
{
    /// <summary>
    /// Cell for the CombatEffectDialog
    /// </summary>
    public class CombatEffectDialogContentCell : ScrollViewContentCell
    {
        public TextMeshProUGUI nameText = null;
        public TextMeshProUGUI descText = null;
        public Image effectImage = null;
        public Image goldenFrame = null;

        public void setActiveEffect(CombatEffect effect)
        {
            // An effect with an empty texture source leaves the cell unchanged, so its texts and
            // image keep whatever the template or an earlier call set.
            if ( effect.getTextureSource() != string.Empty )
            {
                nameText.text = GameDataManager.getLocalizedString( CombatEffect.getEffectNameStringID( effect.type ) );
                // The icon comes from the effect instance here, while setInactiveEffect derives it
                // from the type through getIconPath.
                effectImage.SafeSetSpriteAsync( "combat-ui", effect.getTextureSource() );

                // The frame is toggled on every call, so a reused cell loses a frame left on by an
                // earlier critical effect.
                goldenFrame.NullSafeSetActive( effect.critical );

                if ( effect.critical )
                {
                    descText.text = GameDataManager.getLocalizedString( CombatEffect.getEffectCritDescStringID( effect.type ) );
                }
                else
                {
                    descText.text = GameDataManager.getLocalizedString( CombatEffect.getEffectDescStringID( effect.type ) );
                }
            }
        }

        public void setInactiveEffect(CombatEffect.EffectType effectType, bool isCritical)
        {
            nameText.text = GameDataManager.getLocalizedString( CombatEffect.getEffectNameStringID( effectType ) );
            effectImage.SafeSetSpriteAsync( "combat-ui", CombatEffect.getIconPath( effectType ) );

            goldenFrame.NullSafeSetActive( isCritical );

            if (isCritical)
            {
                descText.text = GameDataManager.getLocalizedString(CombatEffect.getEffectCritDescStringID(effectType));
            }
            else
            {
                descText.text = GameDataManager.getLocalizedString(CombatEffect.getEffectDescStringID(effectType));
            }
        }
    }
}
