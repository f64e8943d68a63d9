/*
 * Wraps Google Play Games sign-in, achievements and one cloud saved game that stores a network ID
 * as UTF-8 text. Sign-in authenticates, opens the save from the network, reads its bytes and
 * decodes them into _savedNetworkID. If the save is empty, it falls back to the local ID from
 * LoginManager and may offer to write that ID to the cloud. The caller's callback waits in
 * _loginCallback across these asynchronous steps, and whichever step ends the flow calls it once
 * and clears it. The instance is created lazily, and Init activates the platform before any other
 * member uses it.
 */
using System;
using System.Text;
using Assets.Scripts.Core_Library.Screen_Management;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class RumbleGPGServices
{
	#region Singleton

    /// <summary>
    /// Creates the shared instance and runs Init only on the first access, so the platform is
    /// configured before any other member touches PlayGamesPlatform.Instance.
    /// </summary>
    public static RumbleGPGServices Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RumbleGPGServices();
                _instance.Init();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Returns the ID decoded from the cloud save, or the local fallback chosen in
    /// OnSavedGameDataRead. It is null until a read sets it and empty after GPGSignOut.
    /// </summary>
    public string GetSavedNetworkID()
    {
        return _savedNetworkID;
    }

    public bool IsAuthenticated()
    {
        return PlayGamesPlatform.Instance.IsAuthenticated();
    }

    #endregion


    private const string SAVED_GAME_NAME = "Alliance";
    private string _savedNetworkID;
    /// <summary>
    /// Holds the sign-in caller's callback from a successful Authenticate until the save has been
    /// opened and read. LoadGameData or OnSavedGameDataRead calls it once and then sets it to null.
    /// </summary>
    private Action<bool> _loginCallback;
    static RumbleGPGServices _instance;

    private void Init()
    {
        RxLog.Log("GPG Init", RxLog.ReportingMethod.LocalOnly, isUserAction: true);

        // Saved-game support is enabled here because sign-in, linking and deletion all go through
        // PlayGamesPlatform.Instance.SavedGame.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                .EnableSavedGames()
                .Build();


        // Activate the Google Play Games platform
        PlayGamesPlatform.InitializeInstance (config);
        PlayGamesPlatform.Activate();
    }

    /// <summary>
    /// On success the callback is not called here; it is stored and fired only after the save is
    /// opened and read, so it reports the whole sign-in and load. On failure it is called at once
    /// with false.
    /// </summary>
    public void GPGSignInAndLoadNetworkID(Action<bool> callback, bool silentLogin)
    {
        PlayGamesPlatform.Instance.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                RxLog.Log("GPG Sign In: success", RxLog.ReportingMethod.LocalOnly, isUserAction: true);
                _loginCallback = callback;
                // ReadNetworkOnly fetches the save from the server, and UseOriginal settles any
                // conflict automatically before LoadGameData runs.
                PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(SAVED_GAME_NAME, DataSource.ReadNetworkOnly, ConflictResolutionStrategy.UseOriginal, LoadGameData);
            }
            else
            {
                RxLog.Log("GPG Sign In: failed", RxLog.ReportingMethod.LocalOnly, isUserAction: true);
                callback(success);
            }
        }, silentLogin);
       
    }

    public void GPGSignOut()
    {
        if(PlayGamesPlatform.Instance.IsAuthenticated())
        {
            RxLog.Log("GPG Sign Out", RxLog.ReportingMethod.LocalOnly, isUserAction: true);
            PlayGamesPlatform.Instance.SignOut();
            // Clears the cached ID so GetSavedNetworkID stops returning the previous account's
            // value.
            _savedNetworkID = string.Empty;
        }
        else
        {
            RxLog.Warning("GPG Sign Out: user is not authenticated", RxLog.ReportingMethod.LocalOnly, isUserAction: true);
        }
    }

    public void ReportAchievementProgress(string achievementID, float progress)
    {
        // IDs for which IsNullOrEmpty is true are ignored silently, without the not-authenticated
        // warning.
        if(!achievementID.IsNullOrEmpty())
        {
            if(PlayGamesPlatform.Instance.IsAuthenticated())
            {
                // The report's result is discarded.
                PlayGamesPlatform.Instance.ReportProgress(achievementID, progress, (success) =>
                {
                });
            }
            else
            {
                RxLog.Warning("GPG ReportAchievementProgress: user is not authenticated", RxLog.ReportingMethod.LocalOnly, isUserAction: true);
            }
        }
    }

    /// <summary>
    /// The save is opened first because Delete needs the metadata object that the open returns.
    /// When the user is not signed in, nothing happens and nothing is logged.
    /// </summary>
    public void DeleteGameData()
    {
        if(PlayGamesPlatform.Instance.IsAuthenticated())
        {
            ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;
            savedGame.OpenWithAutomaticConflictResolution(SAVED_GAME_NAME, DataSource.ReadNetworkOnly, ConflictResolutionStrategy.UseOriginal, DeleteSavedGame);
        }
    }

    private void DeleteSavedGame(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if(status == SavedGameRequestStatus.Success)
        {
            RxLog.Log("GPG DeleteSavedGame: " + status, RxLog.ReportingMethod.LocalOnly, isUserAction: true);
            ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;
            savedGame.Delete(game);
        }
        else
        {
            RxLog.Log("GPG DeleteSavedGame failed: " + status, RxLog.ReportingMethod.LocalOnly, isUserAction: true);
        }
    }

    /// <summary>
    /// Receives the open started by sign-in. On success it chains to ReadBinaryData; otherwise it
    /// ends the sign-in flow by reporting false to the stored callback.
    /// </summary>
    private void LoadGameData(SavedGameRequestStatus status, ISavedGameMetadata game)
    {  
        if (status == SavedGameRequestStatus.Success)
        {
            PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, OnSavedGameDataRead);
        }
        else
        {
            RxLog.Warning("GPG ReadSavedGame: error opening game: " + status,
                RxLog.ReportingMethod.LocalOnly, isUserAction: true);
            if (_loginCallback != null)
            {
                _loginCallback(false);
                _loginCallback = null;
            }
            else
            {
                RxLog.Warning("GPG ReadSavedGame: missing Login callback",
                    RxLog.ReportingMethod.LocalOnly, isUserAction: true);
            }
        }
    }

    // resolving client's network ID when authenticating with google play account
    // GPG save data's priority is higher than local data since google play account is shared between devices right now
    // at this moment we don't support separating network IDs for GPG and can only have a single shared network ID
    private void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data) 
    {
        if (status == SavedGameRequestStatus.Success)
        {
            RxLog.Log("GPG SaveGameLoaded: " + status, RxLog.ReportingMethod.LocalOnly, isUserAction: true);

            if (data != null)
            {
                _savedNetworkID = FromBytes(data);
            }

            // Runs when the save had no data or decoded to empty text, for example for a new
            // account, and falls back to the ID held by LoginManager.
            if (_savedNetworkID.IsNullOrEmpty())
            {
                _savedNetworkID = LoginManager.Instance.GetNetworkID();
                RxLog.Log("GPG SaveGameLoaded: no saves, loading local networkID " + _savedNetworkID, RxLog.ReportingMethod.LocalOnly, isUserAction: true);

                // The user is asked to link only when a local player already exists. Confirming
                // reopens the save so that SaveGame writes the local ID. The dialog is not
                // awaited, so the login callback below fires before the user answers.
                if (ClientAccountData.IsLocalPlayerInitialized)
                {
                    BasicDialogPresenter.PresentDefaultSystemDialog("GPG_title_signIn", "GPG_link_account_message", (dialog) =>
                        dialog.onDialogConfirmed.AddListener(vc =>
                        {
                            RxLog.Log("GPG SaveGameLoaded: linking network ID " + _savedNetworkID,
                                RxLog.ReportingMethod.LocalOnly, isUserAction: true);

                            PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(SAVED_GAME_NAME,
                                DataSource.ReadNetworkOnly, ConflictResolutionStrategy.UseOriginal, SaveGame);
                        }));
                }
            }
            else
            {
                RxLog.Log("GPG SaveGameLoaded: using networkID from save " + _savedNetworkID, RxLog.ReportingMethod.LocalOnly, isUserAction: true);
            }
        }
        else
        {
            RxLog.Warning("GPG SaveGameLoaded: Error reading game: " + status,
                RxLog.ReportingMethod.LocalOnly, isUserAction: true);
        }

        // Success reflects only the read status, so an empty save resolved by the local fallback
        // still reports true.
        if(_loginCallback != null)
        {
            _loginCallback(status == SavedGameRequestStatus.Success);
            _loginCallback = null;
        }
        else
        {
            RxLog.Warning("GPG SaveGameLoaded: missing Login callback",
                RxLog.ReportingMethod.LocalOnly, isUserAction: true);
        }
    }

    /// <summary>
    /// Writes the current LoginManager ID rather than _savedNetworkID. The metadata update is built
    /// with no fields set.
    /// </summary>
    private void SaveGame(SavedGameRequestStatus status, ISavedGameMetadata game) 
    {
        if (status == SavedGameRequestStatus.Success)
        {
            byte[] savedData = ToBytes(LoginManager.Instance.GetNetworkID());

            SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
            SavedGameMetadataUpdate updatedMetadata = builder.Build();

            PlayGamesPlatform.Instance.SavedGame.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameWritten);
        }
        else
        {
            RxLog.Warning("GPG SavetoOpenSavedGame: error opening game: " + status,
                RxLog.ReportingMethod.LocalOnly, isUserAction: true);
        }
    }

    private void OnSavedGameWritten (SavedGameRequestStatus status, ISavedGameMetadata game) 
    {
        if (status == SavedGameRequestStatus.Success)
        {
            RxLog.Log("GPG SavedGameWritten: " + game.Description,
                RxLog.ReportingMethod.LocalOnly, isUserAction: true);
        }
        else
        {
            RxLog.Warning("GPG SavedGameWritten: error saving game: " + status,
                RxLog.ReportingMethod.LocalOnly, isUserAction: true);
        }
    }

    /// <summary>
    /// ToBytes and FromBytes form the UTF-8 round trip for the stored ID; for example, "abc"
    /// becomes the bytes 0x61 0x62 0x63 and decodes back to "abc".
    /// </summary>
    byte[] ToBytes(string value)
    {
        return Encoding.UTF8.GetBytes(value);
    }

    string FromBytes(byte[] bytes)
    {
        return Encoding.UTF8.GetString(bytes);
    }
}
