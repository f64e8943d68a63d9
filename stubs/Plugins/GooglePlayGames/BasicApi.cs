// Stand-in of Google Play Games (GooglePlayGames.BasicApi): the client configuration and the data source of a saved-game request.
namespace GooglePlayGames.BasicApi
{
	public enum DataSource
	{
		ReadCacheOrNetwork,
		ReadNetworkOnly
	}

	/// <summary>What the game asks of the Play Games client; kept, though no client exists here.</summary>
	public struct PlayGamesClientConfiguration
	{
		public bool EnableSavedGames { get; private set; }

		public class Builder
		{
			bool m_enableSavedGames;

			public Builder EnableSavedGames()
			{
				m_enableSavedGames = true;
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration { EnableSavedGames = m_enableSavedGames };
			}
		}
	}
}
