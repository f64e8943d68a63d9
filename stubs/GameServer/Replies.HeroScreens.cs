// The server's answers for the hero screens beside the barracks' info and equipment: the players'
// ratings of a hero and the player's own vote.
using System.Collections.Generic;
using System.Linq;
using Engine.Network;
using Messages.@base;
using Messages.hero;

namespace GameServer
{
	public sealed partial class Replies
	{
		// The votes a hero can get (HeroRatingPanel).
		static readonly string[] s_heroRatings = { "global_high_hero_ratings", "global_mid_hero_ratings", "global_low_hero_ratings" };

		RxNetMessageBase On(RxHero_GetPlayerHeroRatingsRequest request)
		{
			return new RxHero_GetPlayerHeroRatingsResponse { success = true, ratedHeroes = m_player.heroRatings.Select(r => r.key).ToList(), heroRatings = m_player.heroRatings.Select(r => r.value).ToList() };
		}

		RxNetMessageBase On(RxHero_GetHeroRatingRequest request)
		{
			if (m_tables.Row("heroes", request.xmlName) == null) return Failed<RxHero_GetHeroRatingResponse>("error_no_such_hero");
			return new RxHero_GetHeroRatingResponse
			{
				success = true,
				rating = new RxHero_HeroRating { highRatingCount = RatingCount(request.xmlName, s_heroRatings[0]), midRatingCount = RatingCount(request.xmlName, s_heroRatings[1]), lowRatingCount = RatingCount(request.xmlName, s_heroRatings[2]) }
			};
		}

		/// <summary>
		/// The player's vote on a hero the player has collected: it replaces the player's earlier vote on it in
		/// the players' votes.
		/// </summary>
		RxNetMessageBase On(RxHero_ReportHeroRatingRequest request)
		{
			if (m_tables.Row("heroes", request.xmlName) == null) return Failed<RxHero_ReportHeroRatingResponse>("error_no_such_hero");
			if (!s_heroRatings.Contains(request.rating)) return Failed<RxHero_ReportHeroRatingResponse>("error_invalid_rating");
			if (m_player.heroes.All(h => h.heroKey != request.xmlName)) return Failed<RxHero_ReportHeroRatingResponse>("error_hero_not_collected");
			RxTextProperty vote = m_player.heroRatings.FirstOrDefault(r => r.key == request.xmlName);
			if (vote == null)
			{
				vote = new RxTextProperty { key = request.xmlName };
				m_player.heroRatings.Add(vote);
			}
			else
			{
				AddRatingCount(request.xmlName, vote.value, -1);
			}
			vote.value = request.rating;
			AddRatingCount(request.xmlName, request.rating, 1);
			return new RxHero_ReportHeroRatingResponse { success = true };
		}

		int RatingCount(string heroKey, string rating)
		{
			RxProperty count = m_player.heroRatingCounts.FirstOrDefault(c => c.key == heroKey + "/" + rating);
			return count == null ? 0 : count.value;
		}

		void AddRatingCount(string heroKey, string rating, int votes)
		{
			RxProperty count = m_player.heroRatingCounts.FirstOrDefault(c => c.key == heroKey + "/" + rating);
			if (count == null)
			{
				count = new RxProperty { key = heroKey + "/" + rating };
				m_player.heroRatingCounts.Add(count);
			}
			count.value += votes;
		}
	}
}
