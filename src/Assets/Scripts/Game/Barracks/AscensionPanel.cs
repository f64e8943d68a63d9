/*
 * Barracks panel for ascending a hero. setCharacter picks one of three layouts. A hero that can
 * ascend gets a preview of the ascended form with its ability and material costs, an ascended hero
 * is shown as is, and any other hero gets a no-ascend message. The awaken button sends an ascend
 * request to the server, either directly or after loading the awaken screen. A successful response
 * refreshes the panel, announces the ascension and can push that screen with the new hero. Holding
 * a material slot shows its details in a shared tooltip.
 */
using System.Collections.Generic;
using Assets.Scripts.Core_Library;
using Messages.currency;
using Assets.Scripts.Core_Library.Screen_Management;
using Messages.hero;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using TMPro;

namespace Assets.Scripts.Game.Barracks
{
    public class AscensionPanel : PanelBase
    {
        public TextMeshProUGUI ascendsTo;
        public TextMeshProUGUI noAscendText;
        public TextMeshProUGUI requirementsText;
        public Button awakenButton;
        public TextMeshProUGUI ascensionEffectDescription;
        public AscensionAbilityPanel abilityPanel;
        public AscensionMaterialControl tooltipPanel;
        public HeroViewer heroViewer;
        public Camera heroCam;
        public Vector3 heroViewerCamPosWithAbilityPanel;
        public Vector3 heroViewerCamPosWithoutAbilityPanel;
        public string hintDialogName;
        /// <summary>
        /// Cost slots are filled in order from the hero's ascension cost table; slots beyond the
        /// cost list stay hidden.
        /// </summary>
        public List<AscensionMaterialControl> materialSlots = new List<AscensionMaterialControl>();
        
        public GameObject ascendedObject;
        public GameObject notAscendedObject;

        public string awakenScreenName = "HeroAscend";

        void Awake()
        {
            for (int i = 0; i < materialSlots.Count; i++)
            {
                // Copied on each iteration so that each listener refers to its own slot.
                var temp = materialSlots[i];

                temp.onPress.AddListener(() =>
                {
                    this.OnAscensionMaterialControlPressed(temp);
                });

                temp.onRelease.AddListener(() =>
                {
                    this.OnAscensionMaterialControlReleased(temp);
                });
                
                // Default the material slots to being inactive.  
                // They will be activated as necessary by setCharacter
                temp.NullSafeSetActive(false);
            }

            tooltipPanel.NullSafeSetActive(false);

            awakenButton.onClick.AddListener(this.OnAscendHeroClicked);
        }

        public override void ParentScreenDidPresentDialog()
        {
            // Hides the hero viewer while a dialog covers the parent screen and shows it again
            // when the dialog closes.
            heroViewer.NullSafeSetActive(false);
        }

        public override void ParentScreenDidHideDialog()
        {
            heroViewer.NullSafeSetActive(true);
        }

        private void OnAscendHeroClicked()
        {
            // Skill, xp and rank heroes ascend in place with no follow-up screen. Other heroes
            // first load the awaken screen and send the request with its controller, which a
            // successful response later pushes.
            if (this._currentCharacter.isSkillHero || this._currentCharacter.isXpHero || this._currentCharacter.isRankHero)
            {
                RequestAscendHero();
                return;
            }

            ScreenDirector.Director.LoadScreen(this.awakenScreenName,
                controller => this.RequestAscendHero((AscensionCompleteController) controller));;
        }

        private void RequestAscendHero(AscensionCompleteController controller = null)
        {
            CommsManager.Instance.RequestServerResponse(new RxHero_AscendStatRequest
            {
                heroId = this._currentCharacter.uniqueID
            }, new CommsManagerNetMessageResponse<RxHero_AscendStatResponse>((success, response) =>
            {
                // Both the transport and the server's own success flag must be set; any other
                // outcome only logs an error.
                if (success && response.success)
                {
                    this.OnAscendHeroResponseMessage(response, controller);
                }
                else
                {
                    RxLog.Error("update team error");
                }
                this.awakenButton.enabled = true;
            }), true, 10);

            // The button stays disabled from sending until the response handler runs, whatever the
            // outcome.
            this.awakenButton.enabled = false;
        }
        
        private void OnAscendHeroResponseMessage(RxHero_AscendStatResponse msg, AscensionCompleteController heroAscend)
        {
            if (msg.success)
            {
                // The hero is looked up again by ID in local account data, and the panel is
                // redrawn with that hero.
                Character hero = ClientAccountData.LocalPlayer.getHeroByID(msg.hero.uniqueID);
                setCharacter(hero);
                EventManager.fire(new HeroAscendedMessage());
                // A chat announcement goes out only for non-xp heroes whose stars reach the
                // chatEvent_ascensionStarsThreshold game setting.
                if (!hero.isXpHero && hero.stars >= GameDataManager.gameDefs.GetInt("chatEvent_ascensionStarsThreshold"))
                {
                    ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToAllChats(ChatSpecialEvent.FactorySpecialEventForAscension(hero,
                        ClientAccountData.LocalPlayer.AccountName, ClientAccountData.LocalPlayer.NorlarioGukey.ToString()));
                }

                // Null for skill, xp and rank heroes, which stay on this panel.
                if (heroAscend.NonNull())
                {
                    heroAscend.SetHero(hero);
                    ScreenDirector.Director.PushScreen(heroAscend);
                }
            }
            else
            {
                // ascend hero failed
                BasicDialogPresenter.PresentDefaultBasicDialog(
                    GameDataManager.getLocalizedString("ascension_error_message"),
                    msg.failReasonStr,
                    null,
                    false,
                    "default_dialog_confirm_button_title",
                    "default_dialog_cancel_button_title",
                    true,
                    false,
                    false);
            }
        }

        public override void setCharacter(Character c)
        {
            base.setCharacter(c);
            // All material slots and the ability panel start hidden; the branches below show what
            // applies.
            abilityPanel.gameObject.SetActive(false);
            foreach (var control in materialSlots)
            {
                control.NullSafeSetActive(false);
            }

            if (c.isAscended)
            {
                requirementsText.text = GameDataManager.getLocalizedString("ascension_requirements_already_awakened_label");
            }
            else
            {
                requirementsText.text = GameDataManager.getLocalizedString("ascension_requirements_label");
            }


            ascendsTo.text = GameDataManager.getLocalizedString(c.getName(true, false));

            // Start off by defaulting some parameters true.
            // These will be changed below if necessary.
            this.heroViewer.NullSafeSetActive(true);
            // Every element starts visible, and the no-ascend branch hides them again.
            this.awakenButton.gameObject.SetActive(true);
            this.ascendsTo.NullSafeSetActive(true);
            this.requirementsText.NullSafeSetActive(true);
            this.ascensionEffectDescription.NullSafeSetActive(true);
            this.abilityPanel.NullSafeSetActive(true);

            if (c.canBeAscended)
            {
                this.awakenButton.gameObject.SetActive(true);
                this.awakenButton.enabled = true;
                this.noAscendText.NullSafeSetActive(false);
                this.heroViewer.NullSafeSetActive(true);

                // The preview is a base character rebuilt from this hero's xmlName, stars, xp,
                // rank and lock state; the viewer and ability panel show it rather than c.
                Character tempChar = Character.factoryBaseCharacter(c.xmlName, c.stars, c.xp,
                    true, c.rank, c.IsLocked);

                heroViewer.SetHero(tempChar);

                ascendsTo.NullSafeSetActive(true);
                requirementsText.NullSafeSetActive(true);
                ascensionEffectDescription.NullSafeSetActive(true);

                abilityPanel.SetAscendedHero(tempChar);

                // The button stays visible but accepts clicks only when the local player can
                // afford the ascension.
                awakenButton.interactable = c.CanLocalPlayerAffordAscension;

                // Must come after SetAscendedHero, which may hide the ability panel. The camera
                // moves to one of two inspector-set positions depending on whether the panel ended
                // up shown.
                if (this.abilityPanel.isActiveAndEnabled)
                {
                    this.heroCam.transform.localPosition = heroViewerCamPosWithAbilityPanel;
                }
                else
                {
                    this.heroCam.transform.localPosition = heroViewerCamPosWithoutAbilityPanel;

                }

                // Now deal with ascension costs

                string ascensionCostTableName = GameDataManager
                    .heroData[c.baseXMLName]
                    .GetStringWithDefault("ascensionCostTable");

                // Costs come from the first row of the table named by the hero data's
                // ascensionCostTable field, and its cost string is parsed into currency pairs.
                // Example: two pairs with three slots fill slots 0 and 1 and hide slot 2.
                var dataRow = GameDataManager.statAscensionCosts[ascensionCostTableName][0];
                List<RxCurrency_Pair> pairs =
                    GameDataManager.getCurrencyPairsFromString(dataRow.GetStringWithDefault("cost", string.Empty));

                for (int i = 0; i < materialSlots.Count; i++)
                {
                    if (i >= pairs.Count)
                    {
                        materialSlots[i].NullSafeSetActive(false);
                        continue;
                    }

                    var pair = pairs[i];
                    
                    materialSlots[i].NullSafeSetActive(true);
                    materialSlots[i].SetAscensionMaterialCurrencyKeyAndCost(pair.currencyKey, pair.currencyAmount);
                }
            }
            else if (c.isAscended)
            {
                // An ascended hero that cannot ascend further is shown as is, with no material
                // costs.
                heroViewer.SetHero(c);
            }
            else
            {
                // A hero that neither can ascend nor has ascended shows only noAscendText.
                heroViewer.NullSafeSetActive(false);
                awakenButton.gameObject.SetActive(false);
                ascendsTo.NullSafeSetActive(false);
                requirementsText.NullSafeSetActive(false);
                ascensionEffectDescription.NullSafeSetActive(false);
                abilityPanel.NullSafeSetActive(false);
                noAscendText.NullSafeSetActive(true);
            }

            notAscendedObject.NullSafeSetActive(!c.isAscended);
            ascendedObject.NullSafeSetActive(c.isAscended);
        }
        
        public override bool CanDisplayHero(Character hero)
        {
            return true && BarrackManager.Instance.ViewingLocalPlayer();
        }

        void OnAscensionMaterialControlPressed(AscensionMaterialControl control)
        {
            tooltipPanel.NullSafeSetActive(true);
            // A cost of 0 makes the tooltip use the valid amount format for any non-negative
            // holding.
            tooltipPanel.SetAscensionMaterialCurrencyKeyAndCost(control.AscensionMaterialCurrencyKey, 0);
        }

        void OnAscensionMaterialControlReleased(AscensionMaterialControl control)
        {
            tooltipPanel.NullSafeSetActive(false);
        }
    }
}
