// Stand-in of Google Play Games (GooglePlayGames): the platform and its local user; there is no Google Play here, so nobody is ever signed in.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames
{
	/// <summary>The Google Play Games platform. No Google Play service exists here: sign-in answers "not signed in" at once and nothing reaches a cloud.</summary>
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform s_instance;
		static PlayGamesClientConfiguration s_configuration;

		readonly PlayGamesLocalUser m_localUser;
		readonly ISavedGameClient m_savedGame = new UnavailableSavedGameClient();

		PlayGamesPlatform()
		{
			m_localUser = new PlayGamesLocalUser();
		}

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (s_instance == null) s_instance = new PlayGamesPlatform();
				return s_instance;
			}
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			s_configuration = configuration;
		}

		/// <summary>Makes this the social platform; here it only logs.</summary>
		public static PlayGamesPlatform Activate()
		{
			Debug.Log("PlayGamesPlatform.Activate: Google Play Games is not available here; sign-in will fail");
			return Instance;
		}

		public PlayGamesLocalUser localUser { get { return m_localUser; } }

		/// <summary>The saved-game client; every call answers at once that nobody is signed in.</summary>
		public ISavedGameClient SavedGame { get { return m_savedGame; } }

		public bool IsAuthenticated() { return m_localUser.authenticated; }

		public void SignOut() { }

		/// <summary>Achievement progress cannot be reported without a signed-in player: the callback gets false.</summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null) callback(false);
		}
	}

	/// <summary>The local player, who is never signed in.</summary>
	public class PlayGamesLocalUser
	{
		internal PlayGamesLocalUser()
		{
		}

		public bool authenticated { get { return false; } }

		/// <summary>Tries to sign in: the callback gets false at once.</summary>
		public void Authenticate(Action<bool> callback, bool silent)
		{
			Debug.Log("PlayGamesLocalUser.Authenticate(silent: " + silent + "): not signed in (no Google Play here)");
			if (callback != null) callback(false);
		}
	}

	/// <summary>The saved-game client of a platform where nobody can sign in: each request fails at once with AuthenticationError.</summary>
	sealed class UnavailableSavedGameClient : ISavedGameClient
	{
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
			Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
		{
			if (completedCallback != null) completedCallback(SavedGameRequestStatus.AuthenticationError, null);
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			if (completedCallback != null) completedCallback(SavedGameRequestStatus.AuthenticationError, null);
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (callback != null) callback(SavedGameRequestStatus.AuthenticationError, null);
		}

		public void Delete(ISavedGameMetadata metadata)
		{
		}
	}
}
