/*
 * Shows the community's high, mid and low split for one hero and lets the local player pick and
 * send their own rating. Init stores the hero key, starts the community rating fetch and then sets
 * up the player's side; the fetch result comes back in OnRecievedCommunityHeroRating and is
 * ignored if the panel has since moved to another hero. All three choice buttons go through
 * OnRatingSelected, which tracks the pending choice in _currentRating. It enables the send button
 * only when that choice differs from the player's stored rating and the hero is in the player's
 * collection. After a successful send the panel re-runs Init to refresh, and closes its dialog if
 * SetCloseDialog(true) was called.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;
using Assets.Scripts.Core_Library.Screen_Management;

namespace Assets.Scripts.Game.Barracks
{
	public class HeroRatingPanel : PanelBase
	{
		[SerializeField]
		private GameObject currentRatingContainer;

		[SerializeField]
		private Slider highSlider;

		[SerializeField]
		private TextMeshProUGUI highAmount;

		[SerializeField]
		private Slider midSlider;

		[SerializeField]
		private TextMeshProUGUI midAmount;

		[SerializeField]
		private Slider lowSlider;

		[SerializeField]
		private TextMeshProUGUI lowAmount;

		[SerializeField]
		private TextMeshProUGUI currentRatingStatusLabel;

		[SerializeField]
		private TextMeshProUGUI rateHeroLabel;

		[SerializeField]
		private TextMeshProUGUI rateHeroUnavailable;

		[SerializeField]
		private TextMeshProUGUI rateHeroButtonLabel;

		[SerializeField]
		private Button rateHeroButton;

		[SerializeField]
		private Button highRatingButton;

		[SerializeField]
		private GameObject highOn;

		[SerializeField]
		private GameObject highOff;

		[SerializeField]
		private Button midRatingButton;

		[SerializeField]
		private GameObject midOn;

		[SerializeField]
		private GameObject midOff;

		[SerializeField]
		private Button lowRatingButton;

		[SerializeField]
		private GameObject lowOn;

		[SerializeField]
		private GameObject lowOff;

		/// <summary>
		/// Key of the shown hero, used for heroData and rating manager lookups; null or empty is
		/// handled as no hero.
		/// </summary>
		private string _xmlName;

		/// <summary>
		/// The highlighted choice, one of the three rating keys or null; it is the value
		/// OnSendHeroRating reports.
		/// </summary>
		private string _currentRating;

		private bool _closeDialog;

		/// <summary>
		/// Each button passes a fixed key; the same strings are what the rating manager stores and
		/// what OnRatingSelected compares to light the on and off markers.
		/// </summary>
		private void Awake()
		{
			if (highRatingButton.NonNull())
			{
				highRatingButton.onClick.AddListener(delegate
				{
					OnRatingSelected("global_high_hero_ratings");
				});
			}
			if (midRatingButton.NonNull())
			{
				midRatingButton.onClick.AddListener(delegate
				{
					OnRatingSelected("global_mid_hero_ratings");
				});
			}
			if (lowRatingButton.NonNull())
			{
				lowRatingButton.onClick.AddListener(delegate
                {
					OnRatingSelected("global_low_hero_ratings");
				});
			}
			if (rateHeroButton.NonNull())
			{
				rateHeroButton.onClick.AddListener(delegate
				{
					OnSendHeroRating();
				});
			}
		}

		public void Init(string xmlName)
		{
			this._xmlName = xmlName;

			if (currentRatingStatusLabel.NonNull())
			{
				currentRatingStatusLabel.text = GameDataManager.getLocalizedString("heroRating_loadingRating", new object[0]);
			}
			// When the manager holds a fresh cached result it calls back at once, so the community
			// view can be filled in before InitUI runs.
			ClientAccountData.LocalPlayer.heroRatingManager.GetCommunityRatingForHero(xmlName, new HeroRatingManager.GetHeroRatingDelegate(OnRecievedCommunityHeroRating));
			InitUI();
		}

		/// <summary>
		/// Every branch first disables the send button and then calls OnRatingSelected, which is
		/// the only step here that can enable it again.
		/// </summary>
		private void InitUI()
		{
			if (!string.IsNullOrEmpty(this._xmlName))
			{
				string heroName = GameDataManager.getLocalizedString(GameDataManager.heroData[this._xmlName].GetStringWithDefault("heroName", "unknown_hero_name"), new object[0]);
				rateHeroLabel.NullSafeSetActive(true);
				if (rateHeroLabel.NonNull())
				{
					rateHeroLabel.text = GameDataManager.getLocalizedString("heroRating_howWouldYouRateHero", new object[]
					{
						heroName
					});
				}
				// A hero outside the player's collection shows the unavailable notice and has no
				// preselected rating.
				if (ClientAccountData.LocalPlayer.isHeroInCollection(this._xmlName))
				{
					rateHeroUnavailable.NullSafeSetActive(false);
					string playerRatingForHero = ClientAccountData.LocalPlayer.heroRatingManager.GetPlayerRatingForHero(this._xmlName);
					if (playerRatingForHero != null)
					{
						if (rateHeroButtonLabel.NonNull())
						{
							rateHeroButtonLabel.text = GameDataManager.getLocalizedString("heroRating_updateRating", new object[0]);
						}
						if (rateHeroButton.NonNull())
						{
							rateHeroButton.interactable = false;
						}
						// The preselected choice equals the stored rating, so OnRatingSelected
						// either sets the button to non-interactable or skips it when
						// _currentRating already matches. In both cases the button stays disabled
						// until a different choice is made.
						OnRatingSelected(playerRatingForHero);
					}
					else
					{
						if (rateHeroButtonLabel.NonNull())
						{
							rateHeroButtonLabel.text = GameDataManager.getLocalizedString("heroRating_sendRating", new object[0]);
						}
						if (rateHeroButton.NonNull())
						{
							rateHeroButton.interactable = false;
						}
						// Null clears the highlight; if _currentRating is already null, the button
						// update is skipped and the button stays disabled.
						OnRatingSelected(null);
					}
				}
				else
				{
					rateHeroUnavailable.NullSafeSetActive(true);
					if (rateHeroButtonLabel.NonNull())
					{
						rateHeroButtonLabel.text = GameDataManager.getLocalizedString("heroRating_sendRating", new object[0]);
					}
					if (rateHeroButton.NonNull())
					{
						rateHeroButton.interactable = false;
					}
					OnRatingSelected(null);
				}
			}
			else
			{
				rateHeroLabel.NullSafeSetActive(false);
				rateHeroUnavailable.NullSafeSetActive(true);
				if (rateHeroButtonLabel.NonNull())
				{
					rateHeroButtonLabel.text = GameDataManager.getLocalizedString("heroRating_sendRating", new object[0]);
				}
				if (rateHeroButton.NonNull())
				{
					rateHeroButton.interactable = false;
				}
				OnRatingSelected(null);
			}
		}

		private void OnRecievedCommunityHeroRating(bool success, string xmlName, HeroRating heroRating)
		{
			// The name check drops a late reply for a hero the panel no longer shows.
			if (success && heroRating != null && xmlName == this._xmlName)
			{
				int ratingCount = heroRating.GetRatingCount();
				// The split is shown only for more than heroRatingCountLowThreshold votes, so four
				// or more with the threshold at 3; fewer shows a not-enough-ratings message.
				if (ratingCount > HeroRatingManager.heroRatingCountLowThreshold)
				{
					this.currentRatingContainer.NullSafeSetActive(true);
					if (currentRatingStatusLabel.NonNull())
					{
						currentRatingStatusLabel.text = GameDataManager.getLocalizedString("heroRating_currentRating", new object[0]);
					}
					if (highSlider.NonNull())
					{
						// Each slider gets its share of all votes, from 0 to 1. Example: 6 high, 3
						// mid and 1 low give 0.6, 0.3 and 0.1, shown as 60, 30 and 10. Rounding
						// each share on its own means the three need not add to 100: three equal
						// shares show 33 each.
						highSlider.value = heroRating.highRatingCount / (float)ratingCount;
					}
					if (highAmount.NonNull())
					{
						highAmount.text = GameDataManager.getLocalizedString("heroRating_percentage", new object[]
						{
							Mathf.RoundToInt(highSlider.value * 100f)
						});
					}
					if (midSlider.NonNull())
					{
						midSlider.value = heroRating.midRatingCount / (float)ratingCount;
					}
					if (midAmount.NonNull())
					{
						midAmount.text = GameDataManager.getLocalizedString("heroRating_percentage", new object[]
						{
							Mathf.RoundToInt(midSlider.value * 100f)
						});
					}
					if (lowSlider.NonNull())
					{
						lowSlider.value = heroRating.lowRatingCount / (float)ratingCount;
					}
					if (lowAmount.NonNull())
					{
						lowAmount.text = GameDataManager.getLocalizedString("heroRating_percentage", new object[]
						{
							Mathf.RoundToInt(lowSlider.value * 100f)
						});
					}
				}
				else
				{
					this.currentRatingContainer.NullSafeSetActive(false);
					if (currentRatingStatusLabel.NonNull())
					{
						currentRatingStatusLabel.text = GameDataManager.getLocalizedString("heroRating_notEnoughRatings", new object[0]);
					}
				}
			}
			else
			{
				this.currentRatingContainer.NullSafeSetActive(false);
				if (currentRatingStatusLabel.NonNull())
				{
					currentRatingStatusLabel.text = GameDataManager.getLocalizedString("heroRating_loadRatingError", new object[0]);
				}
			}
		}

		/// <summary>
		/// Picking the choice that is already highlighted skips the button update, but the on and
		/// off markers are set again on every call.
		/// </summary>
		private void OnRatingSelected(string rating)
		{
			if (!string.IsNullOrEmpty(this._xmlName) && this._currentRating != rating)
			{
				this._currentRating = rating;
				if (rateHeroButton.NonNull())
				{
					string playerRatingForHero = ClientAccountData.LocalPlayer.heroRatingManager.GetPlayerRatingForHero(this._xmlName);
					// The button is enabled when no rating is stored or when the new choice
					// differs from it. Selecting the stored rating again disables the button.
					if (playerRatingForHero == null || playerRatingForHero != this._currentRating)
					{
						rateHeroButton.interactable = ClientAccountData.LocalPlayer.isHeroInCollection(this._xmlName);
					}
					else
					{
						rateHeroButton.interactable = false;
					}
				}
			}
			this.highOn.NullSafeSetActive(rating == "global_high_hero_ratings");
			this.highOff.NullSafeSetActive(rating != "global_high_hero_ratings");
			this.midOn.NullSafeSetActive(rating == "global_mid_hero_ratings");
			this.midOff.NullSafeSetActive(rating != "global_mid_hero_ratings");
			this.lowOn.NullSafeSetActive(rating == "global_low_hero_ratings");
			this.lowOff.NullSafeSetActive(rating != "global_low_hero_ratings");
		}

		/// <summary>
		/// Does nothing until a rating is chosen.
		/// </summary>
		private void OnSendHeroRating()
		{
			if (!string.IsNullOrEmpty(this._xmlName) && !string.IsNullOrEmpty(this._currentRating))
			{
				ClientAccountData.LocalPlayer.heroRatingManager.ReportRating(this._xmlName, this._currentRating, new HeroRatingManager.ReportHeroRatingDelegate(this.OnSendHeroRatingCompleted));
			}
		}

		/// <summary>
		/// On failure the panel keeps its current state.
		/// </summary>
		private void OnSendHeroRatingCompleted(bool success)
		{
			if (success)
			{
				// The manager has already updated its stored player rating and any cached counts
				// for this hero before calling back. The re-run therefore shows the new vote, and
				// if the choice is unchanged the manager reports success without a server call.
				this.Init(this._xmlName);
				if (this._closeDialog)
				{
					// Needs a ScreenDialogController on the same GameObject.
					base.GetComponent<ScreenDialogController>().DialogDidConfirm();
				}
			}
		}

		public void SetCloseDialog(bool value)
		{
			this._closeDialog = value;
		}

		public string GetCurrentXML()
		{
			return this._xmlName;
		}

		public void SetRateButtonInteractability(bool interactable)
		{
			if (rateHeroButton.NonNull())
			{
				rateHeroButton.interactable = interactable;
			}
		}

		public void SetRateButtonVisibility(bool active)
		{
			rateHeroButton.NullSafeSetActive(active);
		}

		/// <summary>
		/// Only combat heroes can be shown in this panel.
		/// </summary>
		public override bool CanDisplayHero(Character c)
		{
			return c.isCombatHero;
		}
	}
}
