// Stand-in of Google Play Games (GooglePlayGames.BasicApi.SavedGame): the saved-game client interface, its statuses and metadata.
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus
	{
		Success = 1,
		AuthenticationError = -3
	}

	public enum ConflictResolutionStrategy
	{
		UseOriginal
	}

	public interface ISavedGameMetadata
	{
		string Description { get; }
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
			Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);

		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

		void Delete(ISavedGameMetadata metadata);
	}

	/// <summary>The changes to a saved game's metadata made with a commit.</summary>
	public struct SavedGameMetadataUpdate
	{
		public class Builder
		{
			public SavedGameMetadataUpdate Build()
			{
				return new SavedGameMetadataUpdate();
			}
		}
	}
}
