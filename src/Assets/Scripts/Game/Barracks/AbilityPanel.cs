/*
 * Barracks panel that lists a hero's abilities as buttons and describes the selected one.
 * setCharacter rebuilds _abilities through BuildAbilityData and gives each button its ability,
 * icon and locked state. It may append a locked preview of the ability gained by ascending, then
 * selects the first button. A click runs clickedButton, which fills in the name and description,
 * lists each upgrade level as reached or not, and moves the highlight to that button.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library;
using Messages.equipment;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Assets.Scripts.Core_Library.Screen_Management;

namespace Assets.Scripts.Game.Barracks
{
    public class AbilityPanel : PanelBase
    {
        public TextMeshProUGUI abilityNameText;
        public TextMeshProUGUI abilityDescText;
        public Button showCombatEffects;

        [Tooltip("References to AbilityPanelButton objects for abilities")]
        public List<AbilityPanelButton> abilityPanelButtons = new List<AbilityPanelButton>();
        /// <summary>
        /// Shown abilities in button order, actives first and then passives; _abilityUpgradeCount
        /// runs parallel to it.
        /// </summary>
        List<Ability> _abilities = new List<Ability>();
        List<int> _abilityUpgradeCount = new List<int>();
        /// <summary>
        /// Preview ability for the button just after the last real ability; clickedButton picks it
        /// when index equals _abilities.Count.
        /// </summary>
        private Ability _ascendedAbility;


        public void Awake()
        {
            for (int i = 0; i < abilityPanelButtons.Count; ++i)
            {
                // Copied on each iteration so that each listener captures its own index rather
                // than the shared loop variable.
                int index = i;
                abilityPanelButtons[i].GetComponent<Button>().onClick.AddListener(() => clickedButton(index));
            }
        }

        public void ShowCombatEffects()
        {
            ScreenDirector.Director.PushDialogWithKey("CombatEffects", (sdc) => { });
        }

        public override bool CanDisplayHero(Character hero)
        {
            return true;
        }

        void clickedButton(int index)
        {
            if (_abilities.Count > 0)
            {
                Ability a = null;
                if (index == _abilities.Count)
                {
                    a = _ascendedAbility;
                }
                else
                {
                    a = _abilities[index];
                }

                // With no preview ability set, the click is ignored and the text and highlight
                // stay unchanged.
                if (a == null) { return; } 
                
                abilityNameText.text = a.name;
                abilityDescText.text = a.GetDescription(true, true) + "\n";

                // Listed upgrades are capped by the source item's stars: an ability with 5
                // upgrades on a jewel whose stars allow level 4 lists only 3.
                int maxUpgrades = a.upgrades.Count;
                if (a.source == Ability.Source.Equipment)
                {
                    maxUpgrades = Math.Min(maxUpgrades, GameDataManager.getMaxLevelForEquipmentOfStars(a.sourceStars, RxEquipment_SlotType.crown) - 1);
                }
                else if (a.source == Ability.Source.Jewel)
                {
                    maxUpgrades = Math.Min(maxUpgrades, GameDataManager.getMaxLevelForJewelOfStars(a.sourceStars) - 1);
                }
                    
                // Each line is labelled i + 2 because level 1 is the base ability. With
                // upgradeLevel 2, upgrades 0 and 1 show as upgraded and the rest do not; the
                // preview ability lists all of them as not upgraded.
                for (int i = 0; i < maxUpgrades; ++i)
                {
                    if (index < _abilities.Count && a.upgradeLevel > i)
                    {
                        abilityDescText.text += GameDataManager.getLocalizedString("ability_upgrade_upgraded", (i + 2), a.upgrades[i].name);
                    }
                    else
                    {
                        abilityDescText.text += GameDataManager.getLocalizedString("ability_upgrade_not_upgraded", (i + 2), a.upgrades[i].name);
                    }
                }

                abilityNameText.gameObject.SetActive(true);
                abilityDescText.gameObject.SetActive(true);
            }
            else
            {
                // With no abilities the text fields are hidden, but the highlight below still
                // moves.
                abilityNameText.gameObject.SetActive(false);
                abilityDescText.gameObject.SetActive(false);
            }

            for (int i = 0; i < abilityPanelButtons.Count; ++i)
            {
                abilityPanelButtons[i].SetHighlighted(i == index);
            }
        }

        public override void setCharacter(Character c)
        {
            base.setCharacter(c);

            // Reset the ability data
            BuildAbilityData();

            Ability artifactAbility = c.GetArtifactAbility();

            string ascensionHint = c.ascensionHint;

            // Update ability buttons
            for (int i = 0; i < abilityPanelButtons.Count; ++i)
            {
                if (i >= _abilities.Count)
                {
                    // Only the first slot past the real abilities can hold a preview, and only for
                    // a hero that can ascend and has a hint "ability,N" with a one-based N. For
                    // example, "ability,3" takes abilities[2] of a base character rebuilt from
                    // this hero's xmlName, stars, xp, rank and lock state, and it is shown locked.
                    if (i == _abilities.Count && ascensionHint != String.Empty && c.canBeAscended)
                    {
                        string[] words = ascensionHint.Split(',');
                        if (words[0] == "ability")
                        {
                            int abilityIndex = int.Parse(words[1]) - 1;
                            Character tempHero = Character.factoryBaseCharacter(c.xmlName, c.stars, c.xp, true, c.rank, c.IsLocked);
                            if (tempHero != null && tempHero.abilities.Count > abilityIndex)
                            {
                                _ascendedAbility = tempHero.abilities[abilityIndex];

                                abilityPanelButtons[i].setAbility(_ascendedAbility, true);
                                abilityPanelButtons[i].gameObject.SetActive(true);

                                ascensionHint = String.Empty;
                                continue;
                            }
                        }
                    }

                    // Slots with no ability, or with no usable ability preview, are hidden.
                    abilityPanelButtons[i].gameObject.SetActive(false);
                    continue;
                }
                
                abilityPanelButtons[i].gameObject.SetActive(true);
                Ability a = _abilities[i];
                if (a == artifactAbility)
                {
                    // An equipped artifact ability takes its icon from the first equipment piece
                    // that has an artifact key. If no piece has one, iconPath stays null and the
                    // ability's own skills icon is used. An unequipped artifact ability is shown
                    // locked.
                    if (c.artifactEquipped)
                    {
                        string iconPath = null;
                        for (int ie = 0; ie < c.GetEquipment().Count; ie++)
                        {
                            if (! c.GetEquipment()[ie].artifactKey.IsNullOrEmpty())
                            {
                                iconPath = c.GetEquipment()[ie].GetImageName();
                                break;
                            }
                        }

                        abilityPanelButtons[i].setAbility(a, false, iconPath);
                    }
                    else
                    {
                        abilityPanelButtons[i].setAbility(a, true);
                    }
                }
                else if (a.source == Ability.Source.Equipment || a.source == Ability.Source.Jewel)
                {
                    // Passing the ability's own iconPath as an override loads it from the
                    // equipment atlas instead of the skills atlas.
                    abilityPanelButtons[i].setAbility(a, false, a.iconPath);
                }
                else
                {
                    abilityPanelButtons[i].setAbility(a);
                }
            }
            // Selects the first button so that the description and highlight match the new hero.
            clickedButton(0);
        }

        /// <summary>
        /// Rebuilds _abilities from _currentCharacter in two passes, actives and then passives,
        /// keeping the character's order within each group. Abilities with showInAbilityPanel false
        /// are skipped. Example: [P0, A1, A2 hidden, P3] gives [A1, P0, P3].
        /// </summary>
        void BuildAbilityData()
        {
            _abilities.Clear();
            _abilityUpgradeCount.Clear();

            // First gather all the active abilities

            for (int i = 0; i < _currentCharacter.abilities.Count; i++)
            {
                Ability ability = _currentCharacter.abilities[i];
                
                if (! ability.showInAbilityPanel)
                    continue;

                if (ability.isPassive() == false)
                {
                    _abilities.Add(ability);
                    // Upgrade counts are read at the ability's index in the full character list
                    // and default to 0 when that list is shorter.
                    if(_currentCharacter.abilityUpgradeCount.Count > i)
                        _abilityUpgradeCount.Add(_currentCharacter.abilityUpgradeCount[i]);
                    else
                        _abilityUpgradeCount.Add(0);
                }
            }

            // Then all still viable passive abilities

            for (int i = 0; i < _currentCharacter.abilities.Count; i++)
            {
                Ability ability = _currentCharacter.abilities[i];
                
                if (! ability.showInAbilityPanel)
                    continue;

                if (ability.isPassive())
                {
                    _abilities.Add(ability);
                    if (_currentCharacter.abilityUpgradeCount.Count > i)
                        _abilityUpgradeCount.Add(_currentCharacter.abilityUpgradeCount[i]);
                    else
                        _abilityUpgradeCount.Add(0);
                }
            }
        }
    }
}
