/*
 * Caches the local player's own hero ratings and the community vote counts for each hero, and
 * talks to the server through CommsManager. PlayerDidLogin loads the player's ratings.
 * GetCommunityRatingForHero serves a cached count younger than ten minutes and otherwise asks the
 * server. ReportRating sends a vote and, on success, moves the player's vote within the cached
 * counts so both dictionaries agree. Results arrive through callbacks, which run at once for cache
 * hits and later for server replies.
 */
using Engine.Network;
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Barracks;

public class HeroRatingManager
{
	public delegate void GetHeroRatingDelegate(bool success, string xmlName, HeroRating heroRating);

	public delegate void ReportHeroRatingDelegate(bool success);

	public const string HERO_RATING_REGION = "global";

	/// <summary>
	/// 600 seconds, so a cached count is reused for up to ten minutes.
	/// </summary>
	private const int heroRatingExpirationSeconds = 600;

	/// <summary>
	/// Counts at or below this are not shown as a split by the panel and are never treated as fresh
	/// in the cache.
	/// </summary>
	public const int heroRatingCountLowThreshold = 3;

	/// <summary>
	/// Community vote counts keyed by hero xml name.
	/// </summary>
	private Dictionary<string, HeroRating> _heroRatings;

	/// <summary>
	/// The local player's rating key for each hero xml name, filled at login and replaced after
	/// each successful report.
	/// </summary>
	private Dictionary<string, string> _playerHeroRatings;

	private bool _syncedHeroRatings;

	public HeroRatingManager()
	{
		this._heroRatings = new Dictionary<string, HeroRating>();
		this._playerHeroRatings = new Dictionary<string, string>();
	}

	public void PlayerDidLogin()
	{
		CommsManager.Instance.RequestServerResponse<Messages.hero.RxHero_GetPlayerHeroRatingsResponse>(new Messages.hero.RxHero_GetPlayerHeroRatingsRequest(), new CommsManagerNetMessageResponse<Messages.hero.RxHero_GetPlayerHeroRatingsResponse>(delegate(bool success, Messages.hero.RxHero_GetPlayerHeroRatingsResponse response)
		{
			if (!success)
			{
				BasicDialogPresenter.PresentBasicConnectionErrorDialog(null, true);
				return;
			}
			if (response.success)
			{
				// Pairs the two parallel lists by index and stops at the shorter one, so unmatched
				// entries are ignored. A later entry for the same hero overwrites an earlier one.
				for (int i = 0; i < response.ratedHeroes.Count && i < response.heroRatings.Count; i++)
				{
					this._playerHeroRatings[response.ratedHeroes[i]] = response.heroRatings[i];
				}
			}
			else
			{
				RxLog.Log("RxHero_GetPlayerHeroRatingsRequest failure", RxLog.ReportingMethod.LocalOnly, true, null);
			}
		}), true, 10f);
	}

	/// <summary>
	/// Returns null when the player has not rated the hero.
	/// </summary>
	public string GetPlayerRatingForHero(string xmlName)
	{
		if (this._playerHeroRatings.ContainsKey(xmlName))
		{
			return this._playerHeroRatings[xmlName];
		}
		return null;
	}

	public void GetCommunityRatingForHero(string xmlName, HeroRatingManager.GetHeroRatingDelegate callback)
	{
		if (this._heroRatings.ContainsKey(xmlName))
		{
			HeroRating heroRating = this._heroRatings[xmlName];
			// DEFAULT_TIME marks an entry that is never fresh. A count of three or fewer votes is
			// stored that way, so it is fetched again on every call.
			if (heroRating.timestamp != TimeTools.DEFAULT_TIME && (ClientTime.CurrentTime() - heroRating.timestamp).TotalSeconds < heroRatingExpirationSeconds)
			{
				if (callback != null)
				{
					callback(true, xmlName, heroRating);
				}
				return;
			}
		}
		Messages.hero.RxHero_GetHeroRatingRequest rxHero_GetHeroRatingRequest = new Messages.hero.RxHero_GetHeroRatingRequest();
		rxHero_GetHeroRatingRequest.xmlName = xmlName;
		CommsManager.Instance.RequestServerResponse<Messages.hero.RxHero_GetHeroRatingResponse>(rxHero_GetHeroRatingRequest, new CommsManagerNetMessageResponse<Messages.hero.RxHero_GetHeroRatingResponse>(delegate(bool success, Messages.hero.RxHero_GetHeroRatingResponse response)
		{
			if (success && response.success)
			{
				HeroRating updatedRating = new HeroRating();
				updatedRating.timestamp = TimeTools.DEFAULT_TIME;
				updatedRating.highRatingCount = response.rating.highRatingCount;
				updatedRating.midRatingCount = response.rating.midRatingCount;
				updatedRating.lowRatingCount = response.rating.lowRatingCount;
				// Low-count results are cached but left stale, so a hero with few votes gets fetched
				// again.
				if (updatedRating.GetRatingCount() > heroRatingCountLowThreshold)
				{
					updatedRating.timestamp = ClientTime.CurrentTime();
				}
				this._heroRatings[xmlName] = updatedRating;
				if (callback != null)
				{
					callback(true, rxHero_GetHeroRatingRequest.xmlName, updatedRating);
				}
			}
			else if (callback != null)
			{
				callback(false, rxHero_GetHeroRatingRequest.xmlName, null);
			}
		}), false, 10f);
	}

	/// <summary>
	/// Sending the rating that is already stored reports success with no server call.
	/// </summary>
	public void ReportRating(string xmlName, string rating, HeroRatingManager.ReportHeroRatingDelegate callback)
	{
		if (this._playerHeroRatings.ContainsKey(xmlName) && this._playerHeroRatings[xmlName] == rating)
		{
			if (callback != null)
			{
				callback(true);
			}
			return;
		}
		Messages.hero.RxHero_ReportHeroRatingRequest rxHero_ReportHeroRatingRequest = new Messages.hero.RxHero_ReportHeroRatingRequest();
		rxHero_ReportHeroRatingRequest.xmlName = xmlName;
		rxHero_ReportHeroRatingRequest.rating = rating;
		CommsManager.Instance.RequestServerResponse<Messages.hero.RxHero_ReportHeroRatingResponse>(rxHero_ReportHeroRatingRequest, new CommsManagerNetMessageResponse<Messages.hero.RxHero_ReportHeroRatingResponse>(delegate(bool success, Messages.hero.RxHero_ReportHeroRatingResponse response)
		{
			if (!success)
			{
				BasicDialogPresenter.PresentDefaultBasicDialog("heroRating_error", "heroRating_unableToUpdateRating", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
				if (callback != null)
				{
					callback(false);
				}
			}
			else if (response.success)
			{
				// Only counts that are already cached are adjusted, and the entry's timestamp is
				// kept. Example: 5 high and 2 mid, with the player moving from mid to high,
				// becomes 6 high and 1 mid.
				if (this._heroRatings.ContainsKey(rxHero_ReportHeroRatingRequest.xmlName))
				{
					if (this._playerHeroRatings.ContainsKey(rxHero_ReportHeroRatingRequest.xmlName))
					{
						string previousRating = this._playerHeroRatings[rxHero_ReportHeroRatingRequest.xmlName];
						this._heroRatings[rxHero_ReportHeroRatingRequest.xmlName].IncrementRating(previousRating, -1);
					}
					this._heroRatings[rxHero_ReportHeroRatingRequest.xmlName].IncrementRating(rxHero_ReportHeroRatingRequest.rating, 1);
				}
				// Stored even when no community count is cached for the hero.
				this._playerHeroRatings[rxHero_ReportHeroRatingRequest.xmlName] = rxHero_ReportHeroRatingRequest.rating;
				if (callback != null)
				{
					callback(true);
				}
			}
			else
			{
				RxLog.Log("RxHero_ReportHeroRatingRequest failure", RxLog.ReportingMethod.LocalOnly, true, null);
				if (callback != null)
				{
					callback(false);
				}
			}
		}), true, 10f);
	}
}
