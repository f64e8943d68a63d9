/*
 * Shows the ability a hero gains on ascension, taken from the hero's ascension hint.
 * SetAscendedHero decides whether the panel is visible. For a valid ability hint it passes the
 * ability to setAbility, which fills whichever name, description and icon fields are assigned.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Barracks
{
    public class AscensionAbilityPanel : MonoBehaviour
    {
        public TextMeshProUGUI abilityDescText;
        public TextMeshProUGUI abilityNameText;
        public Image abilityImage;
        public PressAndReleaseTrigger pressTrigger;

        public void SetAscendedHero(Character ascendedHero)
        {
            if (ascendedHero.isAscended)
            {
                string ascensionHint = ascendedHero.ascensionHint;
                if (ascensionHint != String.Empty)
                {
                    // Hidden first, so any hint other than a valid ability hint leaves the panel
                    // hidden.
                    this.NullSafeSetActive(false);

                    string[] words = ascensionHint.Split(',');
                    switch (words[0])
                    {
                        case "ability":
                            bool newAbility = int.Parse(words[1]) > ascendedHero.abilities.Count;
                            // N in "ability,N" is one-based: "ability,2" on a hero with three
                            // abilities shows abilities[1]. An N past the end logs a warning with
                            // the hero's xmlName, and the panel stays hidden.
                            int abilityIndex = int.Parse(words[1]) - 1;
                            if (ascendedHero.abilities.Count > abilityIndex)
                            {
                                this.NullSafeSetActive(true);
                                setAbility(newAbility, ascendedHero.abilities[abilityIndex]);
                            }
                            else
                            {
                                RxLog.Warning("Invalid ascend hint for hero", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>
                                {
                                    { "heroXmlName", ascendedHero.xmlName } 
                                });
                            }
                            break;
                    }
                }
                else
                {
                    this.NullSafeSetActive(false);
                }
            }
            else
            {
                // A hero that is not ascended only logs a warning and leaves the panel's
                // visibility unchanged.
                RxLog.Warning("You must set an ascended hero in an AscensionAbilityPanel");
            }
        }

        private void setAbility(bool newAbility, Ability ability)
        {
            if (abilityNameText.NonNull())
            {
                abilityNameText.text = ability.name;
            }

            if (abilityDescText.NonNull())
            {
                abilityDescText.text = ability.GetDescription(true, false);
            }

            // The icon is replaced only when the ability has an icon path; otherwise the previous
            // sprite stays.
            if (ability.iconPath != null && abilityImage != null)
            {
                abilityImage.SafeSetSpriteAsync("atlas-skills", ability.iconPath);
            }
        }
    }
}
