/*
 * Runs the client's login and its automatic reconnect. A public entry point checks the state
 * machine, then StartLogin chains asynchronous stages, with each success callback starting the
 * next: local resource load, a platform game-launch request, asset bundle setup, game data load,
 * socket connect, the login request, and a run of server data requests. Most failures go through
 * FailLogin, which returns the state to LoggedOut before calling the caller's failed callback.
 * Data fetched along the chain is carried in lambda captures until CompletePlayerLogin builds a
 * ClientAccountData, switches to LoggedIn and sends the client-ready request. After an unexpected
 * socket drop the same pipeline reruns with the saved access token, reuses the existing account
 * data and retries with growing delays.
 */
using UnityEngine;
using Engine.Network;
using System;
using System.Collections.Generic;
using System.Collections;
using Messages.login;
using Messages.datasilo;
using Messages.copyserverdata;
using AssetBundles;
using Messages.quest;
using Messages.account;
using Messages.hero;
using Messages.building;
using Messages.battleship;
using Messages.equipment;
using Messages.worldmap;
using Messages.guild;
using Messages.friends;
using Messages.dailyloginrewards;
using Messages.permissions;

/// <summary>
/// All login flows share this single instance's fields: _loginState, the step counter,
/// lastGameLaunch and the player references. Only one login or reconnect can therefore run at a
/// time, and Login enforces this by refusing every state except LoggedOut.
/// </summary>
public class LoginManager : CoroutineExecutor {

  private static LoginManager _instance;
  
  /// <summary>
  /// Login moves LoggedOut to LoggingIn. AttemptToReconnectFromEndOfCombat moves LoggedOut to
  /// LoggingInReconnecting, and an unexpected disconnect moves LoggedIn to LoggingInReconnecting.
  /// FailLogin and a client-side disconnect return to LoggedOut, and the two completion methods
  /// enter LoggedIn. Only leaving or entering LoggedIn has side effects, in ExitState and
  /// EnterState.
  /// </summary>
  public enum LoginState { LoggedOut, LoggingIn, LoggingInReconnecting, LoggedIn};
  /// <summary>
  /// Holds the account only while LoggedIn. ExitState(LoggedIn) nulls it, while
  /// _lastClientAccountData keeps the same object.
  /// </summary>
  private ClientAccountData _localPlayer;
  private LoginState _loginState = LoginState.LoggedOut;
  /// <summary>
  /// Reset to zero by StartLogin and incremented by ProcessLoginStep. It is the numerator of the
  /// progress fraction.
  /// </summary>
  private int _loginStepsCompleted = 0;
  /// <summary>
  /// These match the number of ProcessLoginStep calls on a full first-time login: 17 steps, or 18
  /// when the battleship step runs. The progress therefore reaches exactly 1.0 at the final
  /// logged_in step.
  /// </summary>
  const int TOTAL_LOGIN_STEPS = 17;
  const int TOTAL_BATTLESHIP_LOGIN_STEPS = 18;
  /// <summary>
  /// With _retryAttempts starting at zero, a reconnect gets the first attempt plus four retries,
  /// delayed by 0, 5, 10 and 15 seconds. AttemptToReconnect gives up when the count equals this
  /// value.
  /// </summary>
  const int MAXIMUM_RETRIES = 4;
  const float RETRY_DELAY_COEFFICIENT = 5.0f; //this*_retryCount is the number of seconds delayed in seconds for the next retry
  /// <summary>
  /// Assigned as soon as a game-launch response is parsed, even one that reports failure.
  /// Reconnects reuse its PlayerAccessToken, and its BattleshipsEnabled flag decides both the step
  /// total and whether battleship data is requested.
  /// </summary>
  public GameLaunchData lastGameLaunch;
  /// <summary>
  /// Starts as an empty object, so LastConnectStatus never returns null, even before any status
  /// message arrives.
  /// </summary>
  private Engine.Network.JsonObject _lastConnectStatus = new Engine.Network.JsonObject();

  /// <summary>
  /// Survives the logout done by ExitState, which only nulls _localPlayer. ForceLogout clears it,
  /// and CompletePlayerLogin replaces it. A reconnect continues with this object instead of
  /// fetching account data again.
  /// </summary>
  private ClientAccountData _lastClientAccountData; // last logged in ClientAccountData - useful for password issue and re-login

  /// <summary>
  /// Reset to zero on each unexpected disconnect. DelayedRetry increments it only after waiting.
  /// </summary>
  private int _retryAttempts;
  /// <summary>
  /// Filled by GetOrCreateUniqueIdentity. GetNetworkID returns it without touching the file once it
  /// is non-empty.
  /// </summary>
  private string _uniqueID;
  /// <summary>
  /// Null means the game defs have not been consulted yet. Once read, the value is cached for the
  /// rest of the session.
  /// </summary>
  private static bool? _login_error_localize_reason = null;
  /// <summary>
  /// Set while a silent CSV request is in flight, so repeated calls send no second request until
  /// the response callback clears it.
  /// </summary>
  private bool _csvsSilentlyRefreshing = false;
  // passed with the next login request
  RxGukey _abandonedRumPlayerGukey = new RxGukey {};

  /// <summary>
  /// Created lazily on first access. The disconnect callbacks and the connect-status listener are
  /// registered only at that moment, so they are attached exactly once, to this instance.
  /// </summary>
  public static LoginManager Instance {
    get {
      if (_instance == null) {
        _instance = new LoginManager();
        CommsManager.Instance.RegisterOnSocketDisconnectedUnexpectedlyCallback(new CommsManager.OnSocketDisconnectedUnexpectedlyCallback(_instance.OnSocketDisconnectedUnexpectedly));
        CommsManager.Instance.RegisterOnSocketDisconnectedByClientCallback(new CommsManager.OnSocketDisconnectedByClientCallback(_instance.OnSocketDisconnectedByClient));
        CommsManager.Instance.AddServerMessageListener<RxLogin_ConnectStatusMessage>(_instance.OnLoginConnectStatusMessage);
      }
      return _instance;
    }
  }

  /// <summary>
  /// Falls back to _lastClientAccountData when _localPlayer is null, for example after
  /// ExitState(LoggedIn) during a reconnect. Callers such as the reconnect failure handler can
  /// therefore still reach the previous account's managers.
  /// </summary>
  public ClientAccountData LocalPlayer {
    get {
      if(_localPlayer == null) {
        if (_lastClientAccountData != null) {
          return _lastClientAccountData;
        }
      }
      return _localPlayer;
    }
  }

  /// <summary>
  /// Reads _lastClientAccountData without a null check, so it expects a prior login. The saved key
  /// goes out as abandonedRumPlayerGukey in the next LoginPlayerRequest and is reset after a
  /// successful login response.
  /// </summary>
  public void AccountRecovered() {
    _abandonedRumPlayerGukey = _lastClientAccountData.RumplayerGukey; // grab so we pass it in re-login scenario
    ForceLogout();
  }

  /// <summary>
  /// The old account is shut down and dropped before the disconnect. The root screen is then
  /// replaced with the login screen, and the static world map, outpost and guild board objects are
  /// destroyed.
  /// </summary>
  public void ForceLogout() {
    if (_lastClientAccountData != null) {
      _lastClientAccountData.ShutdownLocalPlayer();
      _lastClientAccountData = null;
    }
    
    CancelLogin();
    Assets.Scripts.Core_Library.Screen_Management.ScreenDirector.Director.ReplaceRootScreenWithKey("LoginScreen", null);
    Assets.Scripts.Game.WorldMapScreen.WorldMapScreenController.DestroyStaticWorldMapBoardObject();
    OutpostScreenController.DestroyStaticOutpostBoardObject();
    GuildMainScreenController.DestroyStaticGuildMainBoardObject();
  }
    
  /// <summary>
  /// Proceeds only from LoggedOut. Each other state reports STATUS_LOGIN_UNABLE_TO_BEGIN with its
  /// own localizable key and leaves the state unchanged.
  /// </summary>
  public void Login(OnLoginProgressUpdatedCallback progressCallback, OnLoginFailedCallback failedCallback, OnLoginCompletedCallback completedCallback) {
    if (_loginState == LoginState.LoggingInReconnecting) {
      RxLog.Log(
	  "Unable to login because we are already logging in via reconnecting.",
	  RxLog.ReportingMethod.LocalOnly
	  );
      failedCallback(RxLogin_LoginStatus.STATUS_LOGIN_UNABLE_TO_BEGIN,
	  ConditionallyLocalizeFailMessage("error_already_reconnecting")
	  );
      return;
    }
    if (_loginState == LoginState.LoggingIn) {
      RxLog.Log(
	  "Unable to login because we are already logging in.  Wait for that process to complete.",
	  RxLog.ReportingMethod.LocalOnly
	  );
      failedCallback(RxLogin_LoginStatus.STATUS_LOGIN_UNABLE_TO_BEGIN,
	  ConditionallyLocalizeFailMessage("error_already_logging_in")
	  );
      return;
    }
    if (_loginState == LoginState.LoggedIn) {
      RxLog.Log(
	  "Unable to login because we are already logged in. Logout first",
	  RxLog.ReportingMethod.LocalOnly
	  );
      failedCallback(RxLogin_LoginStatus.STATUS_LOGIN_UNABLE_TO_BEGIN,
	  ConditionallyLocalizeFailMessage("error_already_logged_in")
	  );
      return;
    }

    // The state must be set before StartLogin, because the checks deep in the asynchronous chain
    // only continue while the state is LoggingIn or LoggingInReconnecting.
    ChangeState(LoginState.LoggingIn);
    
    // A null token marks a fresh login, so the access token check after game data loads is
    // skipped.
    StartLogin(null, progressCallback, failedCallback, completedCallback);
  }

  public bool IsLoggedIn { get { return _loginState == LoginState.LoggedIn; }}
  public LoginState State { get {return _loginState;}}

  public GameLaunchData LastServerConnectionData { get { return lastGameLaunch; }}

  //Should be accessed during failure animation for showing the appropriate UI
  //Cleared/refreshed in OnLoginConnectStatusMessage which is guaranteed (?) to trigger before the failedCallback event
  public Engine.Network.JsonObject LastConnectStatus{ get {return _lastConnectStatus;}}

  public void CancelLogin() {
    CommsManager.Instance.Disconnect();
  }

  /// <summary>
  /// Parses the status string as JSON. Anything unparsable becomes an empty object.
  /// </summary>
  private void OnLoginConnectStatusMessage(RxLogin_ConnectStatusMessage msg) {
    try
    {
      _lastConnectStatus = new Engine.Network.JsonObject(msg.statusString);
    }
    catch (Exception)
    {
      _lastConnectStatus = new Engine.Network.JsonObject(); // Blank JsonObject so we don't have to deal with nulls
    }

    if (msg.statusCode == RxLogin_LoginStatus.STATUS_LOGGED_OUT_SERVER_ERROR)
    {
      string errorCode = _lastConnectStatus.GetStringWithDefault("errorCode", null);

      // Example: '{"errorCode":"E1"}' yields "E1". A plain "E1" fails to parse, gives null from
      // the empty object, does not start with '{', and so is used as-is. JSON without an errorCode
      // key passes null to the dialog.
      if (errorCode == null && !msg.statusString.StartsWith("{"))
      {
        errorCode = msg.statusString; // If we can't decompose it as a Json object, we'll just tread it as a single error code string
      }

      Assets.Scripts.Core_Library.Screen_Management.BasicDialogPresenter.PresentBasicConnectionErrorDialog(errorCode);
    }
  }

  /// <summary>
  /// Works only from LoggedOut and reuses the last access token. Progress updates are discarded.
  /// Any other state fails immediately without changing state.
  /// </summary>
  public void AttemptToReconnectFromEndOfCombat(OnLoginFailedCallback failedCallback, OnLoginCompletedCallback completedCallback) {
    if (_loginState == LoginState.LoggedOut)
    {
      ChangeState(LoginState.LoggingInReconnecting);
      StartLogin(lastGameLaunch != null ? lastGameLaunch.PlayerAccessToken : null, (string statusText, float partialProgress, float totalProgress, bool updateLoadingBar)=> {
      }, failedCallback, completedCallback);
    }
    else
    {
      failedCallback(RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR, ConditionallyLocalizeFailMessage("error_cannot_reconnect_logged_in"));
    }
    
  }



  /// <summary>
  /// A disconnect the client itself requested always lands in LoggedOut, with no reconnect attempt.
  /// </summary>
  private void OnSocketDisconnectedByClient() {
    ChangeState(LoginState.LoggedOut);
  }

  /// <summary>
  /// Retries are reset on every unexpected drop. A reconnect starts only if the player was fully
  /// logged in. Leaving LoggedIn runs LocalPlayerDidLogout and nulls _localPlayer.
  /// </summary>
  private void OnSocketDisconnectedUnexpectedly() {
    _retryAttempts = 0;
    if (_loginState == LoginState.LoggedIn) {
      ChangeState(LoginState.LoggingInReconnecting);
      AttemptToReconnect();
    }
  }

  /// <summary>
  /// Reruns the full login pipeline with the saved token. Progress and completion callbacks are
  /// empty, so success simply leaves the state at LoggedIn. Failures decide between giving up and
  /// scheduling DelayedRetry.
  /// </summary>
  private void AttemptToReconnect() {
    StartLogin(lastGameLaunch != null ? lastGameLaunch.PlayerAccessToken : null, (string statusText, float partialProgress, float totalProgress, bool updateLoadingBar)=> {
    }, (RxLogin_LoginStatus statusCode, string failMsgStr)=> {
      // Gives up after the retry limit, or at once for a user logout, a session connected
      // elsewhere, or a required download permission, because retrying cannot change these
      // outcomes.
      if (_retryAttempts == MAXIMUM_RETRIES || statusCode == RxLogin_LoginStatus.STATUS_LOGGED_OUT_USER || statusCode == RxLogin_LoginStatus.STATUS_LOGGED_OUT_CONNECTED_ELSEWHERE || statusCode == RxLogin_LoginStatus.STATUS_DOWNLOAD_PERMISSION_REQUIRED) {
        // LocalPlayer resolves to _lastClientAccountData here, since _localPlayer was nulled when
        // LoggedIn was left. With no visible mission, a dialog is shown and the state stays
        // LoggedOut as FailLogin set it.
        if (LocalPlayer.MissionManager.currentVisibleInstance == null) {
	  if (statusCode == RxLogin_LoginStatus.STATUS_LOGGED_OUT_USER || statusCode == RxLogin_LoginStatus.STATUS_DOWNLOAD_PERMISSION_REQUIRED) {
	    Assets.Scripts.Core_Library.Screen_Management.BasicDialogPresenter.PresentBasicGameUpdatedErrorDialog();
	  }
	  else {
            Assets.Scripts.Core_Library.Screen_Management.BasicDialogPresenter.PresentBasicConnectionErrorDialog(ConditionallyLocalizeFailMessage("error_unabletoreconnect"));
	  }
        } else {
          // With a mission on screen, the mission manager is told first. The state is then forced
          // to LoggedOut and the socket closed, instead of showing a dialog.
          LocalPlayer.MissionManager.LoginManagerDidAbandonReconnecting();
          ChangeState(LoginState.LoggedOut);
          CommsManager.Instance.Disconnect();
        }
      } else {
	// FailLogin has already set LoggedOut before this callback ran. Restoring
	// LoggingInReconnecting lets the retried pipeline pass its state checks and take the
	// reuse-existing-data path in OnLoginResponseMessage.
	ChangeState(LoginState.LoggingInReconnecting);
        StartCoroutine(DelayedRetry());
      }
    }, ()=> {
    });
  }
  
  /// <summary>
  /// Waits 5 seconds times the current count before incrementing. The first retry is therefore
  /// immediate, and later ones wait 5, 10 and 15 seconds.
  /// </summary>
  private IEnumerator DelayedRetry() {
    yield return new WaitForSeconds(RETRY_DELAY_COEFFICIENT*_retryAttempts);
    _retryAttempts++;
    AttemptToReconnect();
  }

  /// <summary>
  /// Relies on lastGameLaunch, so before any game-launch response exists the total is 17.
  /// </summary>
  private int GetLoginStepCount() {
    if(lastGameLaunch != null && lastGameLaunch.BattleshipsEnabled)
    {
      return TOTAL_BATTLESHIP_LOGIN_STEPS;
    }
    else
    {
      return TOTAL_LOGIN_STEPS;
    }
  }

  /// <summary>
  /// Each call advances the bar by one step and sends the step name to telemetry. Example: the
  /// third step of a login without battleships reports 3/17, about 0.176. The partial progress is
  /// always 0 here.
  /// </summary>
  private void ProcessLoginStep(OnLoginProgressUpdatedCallback progressCallback, string loginStatus, string Message) {
    _loginStepsCompleted++;
    TelemetryManager.Instance.TrackLoginProgressEvent(loginStatus);
    progressCallback(Message, 0f, _loginStepsCompleted / (float)GetLoginStepCount(), true);
  }

  /// <summary>
  /// The failure reason for the loginfailure event is the status name without "STATUS_",
  /// lowercased. Substring(7) strips the same seven characters, so STATUS_LOGIN_GEOBLOCKED becomes
  /// login_geoblocked. The state is reset before the callback runs, so the callback may start a new
  /// Login.
  /// </summary>
  private void FailLogin(OnLoginFailedCallback loginFailedCallback, RxLogin_LoginStatus statusCode, string failMsgStr) {
    Engine.Network.JsonObject jsonParams = new Engine.Network.JsonObject();
    jsonParams.PutString("login_failure_reason", GeneralUtils.convertToString(statusCode).Replace("STATUS_", string.Empty).ToLower());
    if (statusCode != RxLogin_LoginStatus.STATUS_DOWNLOAD_PERMISSION_REQUIRED) // don't send permissions required
    {
	  TelemetryManager.Instance.TrackEvent("loginfailure", jsonParams );
    }
    
    ChangeState(LoginState.LoggedOut);

    TelemetryManager.Instance.TrackLoginProgressEvent(statusCode.ToString().ToLower().Substring(7)); // strip off "STATUS_"
    
    loginFailedCallback(statusCode, failMsgStr);
  }

  /// <summary>
  /// The step counter resets at the start of every attempt, including each reconnect retry. The
  /// whole chain starts only after the local resources finish loading.
  /// </summary>
  private void StartLogin(string existingAccessTokenOrNull, OnLoginProgressUpdatedCallback progressCallback, OnLoginFailedCallback failedCallback, OnLoginCompletedCallback completedCallback) {
    _loginStepsCompleted = 0;

    TelemetryManager.Instance.StartingNewLoginAttempt();

    GameDataManager.Instance.LoadAllResourcesData(()=>{
      TelemetryManager.Instance.TrackFirstEverAppOpen();
      ProcessLoginStep(progressCallback, "starting", string.Empty);
      // When the override flag is set, the attempt fails right after the "starting" step, with a
      // fixed untranslated message and no network request.
      if (!BuildConfig.OVERRIDE_PARSE_FAILURE)
      {
        ProcessLoginStep(progressCallback, "finding_server", GameDataManager.getLocalizedString("loginstatus_findingserver"));
        // Sends the channel id, the persisted device identity and the token, if any. A false
        // success flag, meaning the request itself failed, is reported as a connection problem.
        RxPlatformRequest.GameLaunchRequest(VelmeTix.GetChannelId(), GetOrCreateUniqueIdentity(), existingAccessTokenOrNull, (bool gameLaunchSuccess, Engine.Network.JsonObject result) => {
          if (gameLaunchSuccess)
          {
            ProcessLoginStep(progressCallback, "connecting_to_server",GameDataManager.getLocalizedString("loginstatus_connectingtoserver"));
            GameLaunchData gameLaunchData = new GameLaunchData(result);
            lastGameLaunch = gameLaunchData; // At this point, any subsequent login attempts will have the gameLaunchData available for a retry, so store the lastGameLaunch data
            
    // A launch response that parsed but reports failure is turned into a specific status inside
    // this test, which has already called FailLogin when it returns false.
    if (TestForAndReportGameLaunchSuccess(gameLaunchData, failedCallback)) {
                TelemetryManager.Instance.TrackInstallEvent();
              // Should be able to read the data at this point
              string manifestVersion = gameLaunchData.ManifestVersionString;
              // Produces "<CDNUrl><platform>/<manifest>/". CDNUrl must end with a separator for
              // this to form a valid path.
              string cdnUrl = gameLaunchData.CDNUrl + Utility.GetPlatformName() + "/" + manifestVersion + "/";

	      // The localhost server replaces the whole URL and drops the manifest segment.
	      if (BuildConfig.GetBoolConfigValue("LOCALHOST_SERVER_DEVELOPMENT"))
              {
                cdnUrl = "http://localhost:7888/" + Utility.GetPlatformName() + "/";
              }

		 GameDataManager.Instance.InitLocale(lastGameLaunch);
		 // The defaults are cloned so the shared array is never modified. Example: defaults [a, b]
		 // with locale x become [a, b, x]. A locale already present adds nothing.
		 string[] newActiveVariants = AssetBundleManager.DEFAULT_ACTIVE_VARIANTS.Clone() as string[];
		 if (!newActiveVariants.Contains(GameDataManager.GetCurrentLocale())) {
		   Array.Resize(ref newActiveVariants, newActiveVariants.Length + 1);
		   newActiveVariants[newActiveVariants.Length - 1] = GameDataManager.GetCurrentLocale();
		 }
		 AssetBundleManager.ActiveVariants = newActiveVariants;
	      
            bool onWiFi = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
            // Full downloading is offered only on a local-area connection, when the cached account
            // level is at least the server minimum, and when the player has not declined before.
            // Example: level 10 against a minimum of 12 gives false.
            bool levelAllowsFullDownloading = ClientAccountData.LastKnownClientCachedAccountLevel >= gameLaunchData.MinimumFullDownloadingRequestLevel && !ClientAccountData.DoNotOfferEnablingFullDownloadsAgain;

              // The megabyte size is scaled by 1,000,000, so 250 becomes 250,000,000 bytes. An
              // overall progress of 0 falls back to the step fraction, so the bar does not jump
              // back during bundle checks.
              AssetBundleManager.InitializeAssetBundleManager(cdnUrl, gameLaunchData.CDNContentSizeMB*1000000, gameLaunchData.CacheResetVersion, (onWiFi && levelAllowsFullDownloading), GameDataManager.getLocalizedString, GameDataManager.initialDownloadBundles, GameDataManager.bundleSizes, (float overallProgress, float assetProgress, string progressText, bool updateLoadingBar) => {
                progressCallback(progressText, assetProgress, overallProgress == 0 ? _loginStepsCompleted / (float)GetLoginStepCount() : overallProgress, false);
                },
                (RxLogin_LoginStatus errorCode, string failedReason) => {
                  FailLogin(failedCallback, errorCode, failedReason);
                },
                ()=> {
                ProcessLoginStep(progressCallback, "loading_game_data", GameDataManager.getLocalizedString("loginstatus_loadinggamedata"));
                GameDataManager.Instance.LoadAllGameData(()=>{
                  // The state may have changed while data loaded, for example after a client-side
                  // disconnect set LoggedOut. In that case the attempt fails instead of
                  // connecting.
                  if (State == LoginState.LoggingIn ||
                      State == LoginState.LoggingInReconnecting) {
                    try {
		      /* Slight hack because the access token may become invalid
		       * via change of device channel, during login.
		       * Through most short-lived disconnects, this check should keep logins from failing.
		       */
		      if (   (existingAccessTokenOrNull != null) &&
			     (!gameLaunchData.PlayerAccessToken.Equals(existingAccessTokenOrNull)))
		      {
		      FailLogin(failedCallback,
				RxLogin_LoginStatus.STATUS_LOGGED_OUT_CONNECTED_ELSEWHERE,
				ConditionallyLocalizeFailMessage(
				  "error_session_expired"
				  )
				);
                        return;
		      }
                      // Kept inside the try so any exception thrown while setting up the
                      // connection becomes a general "failed to connect" failure, not an unhandled
                      // error.
                      ConnectToServer(progressCallback, failedCallback, completedCallback, gameLaunchData);
                    }
                    catch (Exception ex) {
		      RxLog.Error("Failed to connect to server" + ex.Message, RxLog.ReportingMethod.LocalOnly);
		      FailLogin(failedCallback,
				RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR,
				ConditionallyLocalizeFailMessage(
				  "error_failedtoconnect"
				  )
				);
                    }
                  } else {
		    FailLogin(failedCallback,
			RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR,
			ConditionallyLocalizeFailMessage(
			  "error_pleasetryagain"
			  )
			);
                  }
                });
              });
            }
          } else {
            // Reached when the game-launch request itself did not succeed. No launch data is
            // stored in this case.
            FailLogin(failedCallback,
		RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR,
		ConditionallyLocalizeFailMessage(
		  "error_pleasecheckconnection"
		  )
		);
          }
        });
      } else {
          string failReason = "Failed To Load Data";
          FailLogin(failedCallback, RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR, failReason);
        }
    });
  }

  /// <summary>
  /// Until the game defs are loaded it localizes by default without caching. After that, the
  /// login_error_messages_localize flag is read once and reused. When localization is off, the key
  /// string itself is returned as the message.
  /// </summary>
  public static string ConditionallyLocalizeFailMessage(string failMsgStr)
  {
      bool loc = _login_error_localize_reason ?? true;
      if (GameDataManager.gameDefs != null &&
	  GameDataManager.gameDefs != null &&
	  (_login_error_localize_reason == null))
      {
	loc = GameDataManager.gameDefs.GetBoolWithDefault("login_error_messages_localize",
	    true);
	_login_error_localize_reason = loc;
      }

      string result = failMsgStr;
      if (loc) {
	result = GameDataManager.getLocalizedString(result);
      }

      return result;
  }

  /// <summary>
  /// A known errorCode maps to maintenance, suspended, incompatible version or geoblocked. A null
  /// or unrecognized code stays a server error. The failure message is null, so callers must derive
  /// their text from the status code.
  /// </summary>
  private bool TestForAndReportGameLaunchSuccess(GameLaunchData gameLaunchResult, OnLoginFailedCallback failedCallback)  {
    bool wasSuccessful = gameLaunchResult.Success;

    if (!wasSuccessful) {
      RxLogin_LoginStatus failCode = RxLogin_LoginStatus.STATUS_LOGGED_OUT_SERVER_ERROR;
      if (gameLaunchResult.ErrorCode != null) {
        if (gameLaunchResult.ErrorCode.Equals("maintenance")) {
          failCode = RxLogin_LoginStatus.STATUS_LOGIN_FAILED_USER_MAINTENANCE;
        } else if (gameLaunchResult.ErrorCode.Equals("banned")) {
          failCode = RxLogin_LoginStatus.STATUS_LOGIN_FAILED_SUSPENDED;
        } else if (gameLaunchResult.ErrorCode.Equals("unsupportedClientVersion")) {
          failCode = RxLogin_LoginStatus.STATUS_LOGIN_FAILED_INCOMPATIBLE_VERSION;
        } else if (gameLaunchResult.ErrorCode.Equals("geoblocked")) {
          failCode = RxLogin_LoginStatus.STATUS_LOGIN_GEOBLOCKED;
        }
      }

      FailLogin(failedCallback, failCode, null);
      return false;
    }
    return true;
  }

  private void ConnectToServer(OnLoginProgressUpdatedCallback progressCallback, OnLoginFailedCallback failedCallback, OnLoginCompletedCallback completedCallback, GameLaunchData gameLaunchResult = null ) {
    // Cancel any currently pending connect/login requests, and ensure the socket is disconnected
    if (!CommsManager.Instance.CanConnect){
      CommsManager.Instance.Disconnect();
    }
    
    // The connect callback carries a success flag plus a status and message, which are forwarded
    // to FailLogin unchanged when the connection fails.
    CommsManager.Instance.Connect(gameLaunchResult.GameServerAddress, gameLaunchResult.GameServerPort, (bool serverConnectedSuccess, RxLogin_LoginStatus statusCode, string failMsgStr)=> {
      if (serverConnectedSuccess) {
        // The account key from the launch data becomes the userName of the login request.
        string rumPlayerGukey = null;
        if (gameLaunchResult != null) {
          rumPlayerGukey = gameLaunchResult.RumplayerGukey;
        }

        ProcessLoginStep(progressCallback, "logging_in", GameDataManager.getLocalizedString("loginstatus_loggingin")); 

        TelemetryManager.Instance.WillLoginToServer();

	// Milliseconds since TimeTools.javaStartDate. If the computation throws, 0 is sent.
	long connectTimestamp = 0;
	try {
	  connectTimestamp = (long)(System.DateTime.UtcNow - TimeTools.javaStartDate).TotalMilliseconds;
	}
	catch (System.Exception) { //No worries
	}

	string timezone = null;
	try {
	  // The local-to-UTC offset is rounded to whole minutes and scaled by 600,000,000 ticks per
	  // minute. Example: +330 minutes gives 05:30:00, then "UTC+05:30:00", cut to "UTC+05:30". A
	  // −5 hour offset gives "UTC-05:00:00", cut to "UTC-05:00". If this throws, timezone stays
	  // null.
	  TimeSpan localTimeZoneAdjusted = new TimeSpan((long)(System.Math.Round(System.DateTime.Now.Subtract(System.DateTime.UtcNow).TotalSeconds/60)*600000000));
	  timezone = ((localTimeZoneAdjusted.CompareTo(TimeSpan.Zero) > 0 ? "UTC+" : "UTC") + localTimeZoneAdjusted.ToString()).Substring(0, 9);
	}
	catch (System.Exception ex) { //Compute fail
	  RxLog.Error("Failed to compute client timezone. " + ex.Message);
	}

	// The client info is also kept on AdSDKManager for the current session.
	Messages.account.RxLogin_ClientInfo clientInfo = new Messages.account.RxLogin_ClientInfo {
	  deviceType = VelmeTix.GetDeviceType(),
	  deviceClass = VelmeTix.GetDeviceClass(),
	  screenResolution = Screen.currentResolution.width + "x" + Screen.currentResolution.height,
	  os = VelmeTix.GetChannelId(),
	  clientBuildVersion = VelmeTix.GetBuildNumber(),
	  systemLanguage = Application.systemLanguage.ToString(),
	  sessionID = TelemetryManager.Instance.SessionID,
	  clientBundleID = Application.identifier,
	  enabledNotifications = VelmeTixAndroidDeviceInfoAdditions.getNotificationsEnabled(),
	  osVersion = VelmeTixAndroidDeviceInfoAdditions.getOSVersion(),
	  deviceAdvertisingId = AdSDKManager.loadedGoogleAdID,
	  ipAddress = gameLaunchResult.GeoipAddr,
	  countryCode = gameLaunchResult.CountryCode,
	  connectTimestamp = connectTimestamp,
	  timeZoneOffset = timezone,
	};
	AdSDKManager.CurrentSessionClientInfo = clientInfo;

	List<Messages.account.RxLogin_ClientInfo> clientInfoList = new List<Messages.account.RxLogin_ClientInfo>();
	clientInfoList.Add(clientInfo);
        // The access token comes from lastGameLaunch, which StartLogin set to the same launch data
        // passed in here.
        RxLogin_LoginPlayerRequest msg = new RxLogin_LoginPlayerRequest { userName = rumPlayerGukey, clientInfo = clientInfoList, accessToken = lastGameLaunch.PlayerAccessToken, abandonedRumPlayerGukey = _abandonedRumPlayerGukey };
        // Allows 30 seconds for the response. A transport failure and a rejected login are
        // reported separately: the server's own reason for a rejection, and a localized
        // cannot-connect text for a transport failure.
        CommsManager.Instance.RequestServerResponse(msg, (bool success, RxLogin_LoginPlayerResponse response)=> {
          if (success) {
            if (response.success) {
              OnLoginResponseMessage(progressCallback, failedCallback, completedCallback, rumPlayerGukey, response);
            } else {
              FailLogin(failedCallback, RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR, response.failReasonStr);
            }
          } else {
            FailLogin(failedCallback, RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR, GameDataManager.getLocalizedString("error_cannotconnect"));
          }
        }, false, 30.0f);
      } else {
        FailLogin(failedCallback, statusCode, failMsgStr);
      }
    });
  } 

  /// <summary>
  /// The abandoned key is reset only after a successful response. A failed login keeps it for the
  /// next attempt.
  /// </summary>
  private void OnLoginResponseMessage(OnLoginProgressUpdatedCallback progressCallback, OnLoginFailedCallback failedCallback, OnLoginCompletedCallback completedCallback, string rumPlayerGukey, RxLogin_LoginPlayerResponse msg) {
    if (msg.success) {
      _abandonedRumPlayerGukey = new RxGukey(); // Clear out the abandonedRumPlayerGukey after a succesful login.
      // Broader message traffic is enabled before the time sync, which the next comment ties to
      // the message flow.
      CommsManager.Instance.BeginAllowingAllMessages();

      // Get the time offset before we start getting message spam
      ClientTime.SyncClientTime( (bool success) => {
        if (success) {
          // A reconnect keeps the existing account object instead of requesting player data again.
          // If there is none, the failed callback is called directly and the state is left
          // unchanged.
          if (State == LoginState.LoggingInReconnecting) {
            // reconnect and dont process client data
            if (_lastClientAccountData == null) {
              // something very wrong happened
              RxLog.Error("Unable to relogin without new data.  Old data is empty.");
              failedCallback(
		  RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR, 
		  ConditionallyLocalizeFailMessage(
		    "error_unabletoreconnect"
		    )
		  );
            } else {
              CompletePlayerLoginWithoutNewData(progressCallback, failedCallback, completedCallback);
            }
          } else {
            // Process all clientData
            LoadPlayerComponentData(progressCallback, failedCallback, completedCallback, rumPlayerGukey);
          }
        } else {
          FailLogin(failedCallback,
	      RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR,
	      ConditionallyLocalizeFailMessage(
		"error_cannotconnect"
		)
	      );
        }
      });

      
    } else {
      FailLogin(failedCallback,
	  RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR,
	  ConditionallyLocalizeFailMessage(
	    msg.failReasonStr
	    )
	  );
    }
  }
  
  /// <summary>
  /// Account, currency and world map data are requested one after another, each with a 30-second
  /// timeout. Their results are passed on to LoadItems. The first failure stops the chain with a
  /// fixed message.
  /// </summary>
  private void LoadPlayerComponentData(OnLoginProgressUpdatedCallback progressCallback, OnLoginFailedCallback failedCallback, OnLoginCompletedCallback completedCallback, string rumPlayerGukey) {
    float timeout = 30.0f;
    ProcessLoginStep(progressCallback, "loading_account_data", GameDataManager.getLocalizedString("loginstatus_loading_account_data"));
    CommsManager.Instance.RequestServerResponse(new RxAccount_AccountLoginDataRequest(), (bool accountLoginSuccess, RxAccount_AccountLoginDataResponse accountLoginResponse)=> {
      if (accountLoginSuccess) {
          RxAccount_AccountLoginData accountData = accountLoginResponse.loginData;
          RxPermissions_PermissionsData permissionsData = accountLoginResponse.permissionsData;

          CommsManager.Instance.RequestServerResponse(new RxAccount_CurrencyLoginDataRequest(), (bool currencyLoginSuccess, RxAccount_CurrencyLoginDataResponse currencyLoginResponse)=> {
            if (currencyLoginSuccess) {
              RxAccount_CurrencyLoginData currencyData = currencyLoginResponse.loginData;
              ProcessLoginStep(progressCallback, "loading_world_map", GameDataManager.getLocalizedString("loginstatus_loading_world_map"));

              CommsManager.Instance.RequestServerResponse(new RxWorldMap_LoginDataRequest {}, (bool worldMapSuccess, RxWorldMap_LoginDataResponse worldMapResponse)=> {
                if (worldMapSuccess) {
                  RxWorldMap_LoginData worldMapData = worldMapResponse.loginData;
                  LoadItems(progressCallback, failedCallback, completedCallback, rumPlayerGukey, accountData, permissionsData, currencyData, worldMapData);
                }  else {
                  FailLogin(failedCallback, RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR, "Unable to load world map data");
                }
              }, false, timeout);

            } else {
              FailLogin(failedCallback, RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR, "Unable to load currency data");
            }
          }, false, timeout);

      } else {
        FailLogin(failedCallback, RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR, "Unable to load account data");
      }
    }, false, timeout);
  }
  
  /// <summary>
  /// Waits for buildings, heroes, battleships, equipment, jewels, guild, perks, quests, friends and
  /// server CSVs in that order. Each reply starts the next request, so one slow response delays
  /// everything after it.
  /// </summary>
  private void LoadItems(OnLoginProgressUpdatedCallback progressCallback, OnLoginFailedCallback failedCallback, OnLoginCompletedCallback completedCallback, string rumPlayerGukey, RxAccount_AccountLoginData accountData, RxPermissions_PermissionsData permissionsData, RxAccount_CurrencyLoginData currencyData, RxWorldMap_LoginData worldMapData) {
    float timeout = 30.0f;
    List<RxItem_BuildingItem> buildingItems = new List<RxItem_BuildingItem>();
    List<RxItem_HeroItem> heroItems = new List<RxItem_HeroItem>();
    List<RxItem_BattleshipItem> battleshipItems = new List<RxItem_BattleshipItem>();
    List<RxItem_EquipmentItem> equipmentItems = new List<RxItem_EquipmentItem>();
    List<RxItem_JewelItem> jewelItems = new List<RxItem_JewelItem>();
    List<RxTeam_TeamData> teams = new List<RxTeam_TeamData>();
    List<RxFriends_FriendInfo> friends = new List<RxFriends_FriendInfo>();

    // These listeners collect batch update messages the server pushes during the item requests.
    // The lists only grow until CompletePlayerLogin consumes them.
    Listener<RxHero_BatchUpdateMessage> heroListener = (RxHero_BatchUpdateMessage msg)=> {
      heroItems.AddRange(msg.heros);
    };
    Listener<RxBattleship_BatchUpdateMessage> battleshipListener = (RxBattleship_BatchUpdateMessage msg)=> {
      battleshipItems.AddRange(msg.ships);
    };
    Listener<RxEquipment_BatchUpdateMessage> equipmentListener = (RxEquipment_BatchUpdateMessage msg) => {
      equipmentItems.AddRange(msg.updatedEquipmentBatch);
    };
    Listener<RxEquipment_BatchJewelUpdateMessage> jewelListener = (RxEquipment_BatchJewelUpdateMessage msg) => {
      jewelItems.AddRange(msg.updatedJewelBatch);
    };

    CommsManager.Instance.AddServerMessageListener(heroListener);
    CommsManager.Instance.AddServerMessageListener(battleshipListener);
    CommsManager.Instance.AddServerMessageListener(equipmentListener);
    CommsManager.Instance.AddServerMessageListener(jewelListener);

    OnLoginFailedCallback originalFailedCallback = failedCallback;
    // Every failure below goes through this wrapper, so the batch listeners are removed before the
    // original callback runs. Otherwise they would keep appending to these lists after an
    // abandoned login.
    failedCallback = (RxLogin_LoginStatus statusCode, string failMsgStr) => {
      CommsManager.Instance.RemoveServerMessageListener(heroListener);
      CommsManager.Instance.RemoveServerMessageListener(battleshipListener);
      CommsManager.Instance.RemoveServerMessageListener(equipmentListener);
      CommsManager.Instance.RemoveServerMessageListener(jewelListener);
      originalFailedCallback(statusCode, failMsgStr);
    };

    LoadItemsBuilding(progressCallback, failedCallback, buildingItems, timeout, ()=> {
      LoadItemsHero(progressCallback, failedCallback, teams, timeout, ()=> {
        LoadItemsBattleship(progressCallback, failedCallback, timeout, ()=> {
          LoadItemsEquipment(progressCallback, failedCallback, timeout, ()=> {
            LoadItemsJewel(progressCallback, failedCallback, timeout, ()=> {

              ProcessLoginStep(progressCallback, "loading_guild", GameDataManager.getLocalizedString("loginstatus_loading_guild"));
              RxGuild_GetMyGuildInfoRequest request = new RxGuild_GetMyGuildInfoRequest();
              CommsManager.Instance.RequestServerResponse(request, (bool guildMemberSuccess, RxGuild_GetMyGuildInfoResponse guildMemberResponse)=> {
                if (guildMemberSuccess) {
                  RxGuild guildData = null;
                  if (guildMemberResponse.guild != null) {
                    // A guild with the default key means the player has no guild, so guildData
                    // stays null.
                    if (!guildMemberResponse.guild.guildID.Equals(default(RxGukey))) { //recognize for neophytes who don't have a guild
                      RxLog.Log("LoginManager.LoadItems guild memberships is " + guildMemberResponse.guild.guildID, RxLog.ReportingMethod.LocalOnly);
                      guildData = guildMemberResponse.guild;
                    }
                  }

		  ProcessLoginStep(progressCallback, "loading_perks", GameDataManager.getLocalizedString("loginstatus_loading_perks"));

                  CommsManager.Instance.RequestServerResponse(new RxAccount_GetMyPerksRequest(), (bool perkSuccess, RxAccount_PerksMessage perkResponse)=> {
                    if (perkSuccess) {

                      PerkManager perkManager = new PerkManager(perkResponse.perks);

		  ProcessLoginStep(progressCallback, "loading_story", GameDataManager.getLocalizedString("loginstatus_loading_story"));

                      CommsManager.Instance.RequestServerResponse(
			  new RxQuest_LoginDataRequest {},
			  (bool questSuccess, RxQuest_LoginDataResponse questResponse)=> {
                        if (questSuccess) {
                          RxQuest_QuestInstanceStatusMessage questStatus = questResponse.status;
                          // Nothing in this chain requests daily login rewards, so this value
                          // reaches CompletePlayerLogin as null.
                          RxDailyLoginRewards_UpdateMessage dailyLoginRewardsStatus = null;

			  ProcessLoginStep(progressCallback, "loading_friends", GameDataManager.getLocalizedString("loginstatus_loading_friends"));

                          RxFriends_ListFriendsRequest listFriendsRequest = new RxFriends_ListFriendsRequest();
                          CommsManager.Instance.RequestServerResponse(listFriendsRequest, (bool friendsSuccess, RxFriends_ListFriendsResponse friendsResponse)=> {
                            if (friendsSuccess) {
                              // Replaces the empty starting list with the server's list object.
                              friends = friendsResponse.friends;
                              ProcessLoginStep(progressCallback, "finalizing_load", GameDataManager.getLocalizedString("loginstatus_finalizing_load"));
                              CommsManager.Instance.RequestServerResponse(
				  new RxCopyCSVRequest {},
				  (bool servercsvSuccess, RxCopyCSVResponse csvResponse) => {
                                if (servercsvSuccess) {
                                  // The listeners are removed here, once all data has arrived and
                                  // before building the player. On a failure, the wrapped
                                  // failedCallback removes them instead.
                                  CommsManager.Instance.RemoveServerMessageListener(heroListener);
                                  CommsManager.Instance.RemoveServerMessageListener(battleshipListener);
                                  CommsManager.Instance.RemoveServerMessageListener(equipmentListener);
                                  CommsManager.Instance.RemoveServerMessageListener(jewelListener);
                                  
                                  // Server CSV overrides must be merged into GameDataManager
                                  // before the account is built from them.
                                  BuildCSVs(csvResponse);

                                  // The unwrapped failure callback is passed on, because the
                                  // listeners are already removed and a later failure must not try
                                  // to remove them again.
                                  StartCoroutine(CompletePlayerLogin(progressCallback, originalFailedCallback, completedCallback, rumPlayerGukey, accountData, permissionsData, currencyData, buildingItems, heroItems, battleshipItems, jewelItems, equipmentItems, teams, worldMapData, guildData, guildMemberResponse.isLevelChanged, friends, friendsResponse.maxNumFriends, friendsResponse.maxHeroUsage, friendsResponse.lastGiftRollover, friendsResponse.giftsRecipientsForDay, friendsResponse.lastGiftRollover, friendsResponse.heroUsedFriendIDsForDay, perkManager, questStatus, dailyLoginRewardsStatus));
                                } else {
                                  FailLogin(failedCallback, RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR, "Unable to load server csv data.");
                                }
                              }, false, timeout);

                            } else {
                              FailLogin(failedCallback, RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR, "Unable to load friends.");
                            }
                          }, false, timeout);

                        } else {
                            FailLogin(failedCallback, RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR, 
			    "Unable to load quest data.");
                        }
                      }, false, timeout);

                    } else {
                        FailLogin(failedCallback, RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR,
			    "Unable to load perk data.");
                    }
                  }, false, timeout);
                } else {
                  FailLogin(failedCallback, RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR, "Unable to load Alliance data.");
                }
              }, false, timeout);
            });
          });
        });
      });
    });
  }

  /// <summary>
  /// The list is cleared before filling, so a repeated call never duplicates entries in the shared
  /// list.
  /// </summary>
  private void LoadItemsBuilding(OnLoginProgressUpdatedCallback progressCallback, OnLoginFailedCallback failedCallback, List<RxItem_BuildingItem> buildingItems, float timeout, Action successCallback)
  {
        ProcessLoginStep(progressCallback, "loading_buildings", GameDataManager.getLocalizedString("loginstatus_loading_buildings"));

              CommsManager.Instance.RequestServerResponse(new RxBuilding_BuildingLoginDataRequest(), (bool buildingSuccess, RxBuilding_BuildingLoginDataResponse buildingResponse)=> {
                if (buildingSuccess) {
                  buildingItems.Clear();
                  buildingItems.AddRange(buildingResponse.buildings);
                  successCallback();
                } else {
                  FailLogin(failedCallback, RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR, "Unable to load buildings.");
                }
              }, false, timeout);
    }

  /// <summary>
  /// Fills the teams list from the response. Hero items arrive separately, through the batch
  /// listener in LoadItems.
  /// </summary>
  private void LoadItemsHero(OnLoginProgressUpdatedCallback progressCallback, OnLoginFailedCallback failedCallback, List<RxTeam_TeamData> teams, float timeout, Action successCallback) 
  {
        ProcessLoginStep(progressCallback, "loading_heroes", GameDataManager.getLocalizedString("loginstatus_loading_heroes"));

              CommsManager.Instance.RequestServerResponse(new RxHero_HeroLoginDataRequest(), (bool heroSuccess, RxHero_HeroLoginDataResponse heroResponse)=> {
                if (heroSuccess) {
                  teams.Clear();
                  teams.AddRange(heroResponse.teams);
                  successCallback();
                } else {
                  FailLogin(failedCallback, RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR, "Unable to load heroes.");
                }
              }, false, timeout);
    }

  /// <summary>
  /// When battleships are disabled, the request and its progress step are skipped. This matches
  /// GetLoginStepCount returning 17 instead of 18.
  /// </summary>
  private void LoadItemsBattleship(OnLoginProgressUpdatedCallback progressCallback, OnLoginFailedCallback failedCallback, float timeout, Action successCallback) 
  {
    if (!lastGameLaunch.BattleshipsEnabled)
    {
      successCallback();
      return;
    }

        ProcessLoginStep(progressCallback, "loading_battleships", GameDataManager.getLocalizedString("loginstatus_loading_battleships"));

              // The response body is not read. The ship data comes from the battleship batch
              // listener.
              CommsManager.Instance.RequestServerResponse(new RxBattleship_LoginDataRequest(), (bool success, RxBattleship_LoginDataResponse battleshipsResponse) =>
              {
                if (success)
                {
                  successCallback();
                } else {
                  FailLogin(failedCallback, RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR, "Unable to load battleships");
                }
              }, false, timeout);
    }

  /// <summary>
  /// Only the success flag matters. Equipment items arrive through the equipment batch listener.
  /// </summary>
  private void LoadItemsEquipment(OnLoginProgressUpdatedCallback progressCallback, OnLoginFailedCallback failedCallback, float timeout, Action successCallback) {
        ProcessLoginStep(progressCallback, "loading_equipment", GameDataManager.getLocalizedString("loginstatus_loading_equipment"));

              CommsManager.Instance.RequestServerResponse(new RxEquipment_EquipmentLoginDataRequest(), (bool equipmentSuccess, RxEquipment_EquipmentLoginDataResponse equipmentResponse) =>
              {
                if (equipmentSuccess)
                {
                  successCallback();
                } else {
                    FailLogin(failedCallback, RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR, 
		    "Unable to load equipment");
                }
              }, false, timeout);
    }

  /// <summary>
  /// Jewel items arrive through the jewel batch listener. This response only signals that loading
  /// is done.
  /// </summary>
  private void LoadItemsJewel(OnLoginProgressUpdatedCallback progressCallback, OnLoginFailedCallback failedCallback, float timeout, Action successCallback) 
  {
        ProcessLoginStep(progressCallback, "loading_jewels", GameDataManager.getLocalizedString("loginstatus_loading_jewels"));

              CommsManager.Instance.RequestServerResponse(new RxEquipment_JewelLoginDataRequest(), (bool jewelSuccess, RxEquipment_JewelLoginDataResponse jewelResponse) =>
              {
                if (jewelSuccess)
                {
                  successCallback();
                } else {
                  FailLogin(failedCallback, RxLogin_LoginStatus.STATUS_LOGIN_FAILED_GENERAL_ERROR,
		      "Unable to load Jewels");
                }
              }, false, timeout);
    }

  /// <summary>
  /// Captures the current player and applies the CSVs only if the same player is still current when
  /// the reply arrives. The in-flight flag is cleared whether the request succeeded or not. The
  /// timeout is 10 seconds.
  /// </summary>
  public void RefreshCSVsSilently() {
    if (!_csvsSilentlyRefreshing) {
      _csvsSilentlyRefreshing = true;
                ClientAccountData myPlayer = ClientAccountData.LocalPlayer;
                CommsManager.Instance.RequestServerResponse(
                    new RxCopyCSVRequest {},
                    (bool servercsvSuccess, RxCopyCSVResponse csvResponse) => {
                      if (servercsvSuccess) {
                        if (ClientAccountData.LocalPlayer == myPlayer) {
                          BuildCSVs(csvResponse);
                        } else {
                          RxLog.Warning(
                            "CSV Silent Refresh failed because the local player has changed."
                          );
                        }
                      }
                      _csvsSilentlyRefreshing = false;
                }, false, 10.0f);
    }
  }

  /// <summary>
  /// Time spans are upserted by key. The string overrides for each language are rebuilt from
  /// scratch, so keys the server dropped disappear. Dictionary.Add throws if one language repeats a
  /// key. Guild war schedules are upserted by schedule id.
  /// </summary>
  private void BuildCSVs(RxCopyCSVResponse response) {
    List<RxTimeSpanData> timeSpans = response.timeSpan;
    foreach (RxTimeSpanData current in timeSpans) {
      if (!GameDataManager.timespanDict.ContainsKey(current.key)) {
        GameDataManager.timespanDict.Add(current.key, current);
      } else {
        GameDataManager.timespanDict[current.key] = current;
      }
    }

    List<RxLocalizationData> localizationData = response.localization;
    foreach(RxLocalizationData current in localizationData) {
      if (!GameDataManager.stringOverridesDict.ContainsKey(current.language)) {
        Dictionary<string,string> tmpDict = new Dictionary<string,string>();
        foreach(RxDataSilo_KeyValuePair pair in current.dict.kvPairs) {
          tmpDict.Add(pair.key, pair.value);
        }
        GameDataManager.stringOverridesDict.Add(current.language, tmpDict);
      } else { //Reconstitute the dictionary based on latest data
        Dictionary<string,string> tmpDict = new Dictionary<string,string>();
        foreach(RxDataSilo_KeyValuePair pair in current.dict.kvPairs) {
          tmpDict.Add(pair.key, pair.value);
        }
        GameDataManager.stringOverridesDict[current.language] = tmpDict;
      }
    }

    List<RxGuildWarScheduleData> guildWarScheduleCSVData = response.guildwarScheduleData;
    foreach (RxGuildWarScheduleData current in guildWarScheduleCSVData) {
      GameDataManager.guildWarSchedulesData[current.scheduleID] = current;
    }
  }

  /// <summary>
  /// Builds the new account one frame later, enters LoggedIn, loads any boards that need loading,
  /// then sends the client-ready request.
  /// </summary>
  private IEnumerator CompletePlayerLogin(OnLoginProgressUpdatedCallback progressCallback, OnLoginFailedCallback failedCallback, OnLoginCompletedCallback completedCallback, string rumPlayerGukey, RxAccount_AccountLoginData accountData, RxPermissions_PermissionsData permissionsData, RxAccount_CurrencyLoginData currencyData, List<RxItem_BuildingItem> buildingData, List<RxItem_HeroItem> heroData, List<RxItem_BattleshipItem> battleshipData, List<RxItem_JewelItem> jewelData, List<RxItem_EquipmentItem> equipmentData, List<RxTeam_TeamData> teams, RxWorldMap_LoginData worldMapData, RxGuild guildData, bool isGuildLevelChanged, List<RxFriends_FriendInfo> friends, int maxNumFriends, int maxHeroesUsage, DateTime lastGiftRollover, List<string> giftsRecipientsForDay, DateTime lastHeroUsedRollover, List<string> heroUsedFriendIDsForDay, PerkManager perkManager, RxQuest_QuestInstanceStatusMessage questStatus, RxDailyLoginRewards_UpdateMessage dailyLoginRewardsStatus) {

    yield return null; //Delay for GameObject cleanup and prepare a frame to bail if the player manager creation is activator/initializer heavy
    
    // The previous account is shut down before being replaced, so two local players are never
    // active at once.
    if (_lastClientAccountData != null) {
      _lastClientAccountData.ShutdownLocalPlayer();
    }
    
    // Both references must be set before ChangeState, because EnterState(LoggedIn) calls
    // LocalPlayerDidLogin on _localPlayer.
    _localPlayer = _lastClientAccountData = new ClientAccountData(rumPlayerGukey);
    _localPlayer.init(accountData, permissionsData, currencyData, buildingData, heroData, battleshipData, jewelData, equipmentData, teams, worldMapData, guildData, friends, maxNumFriends, maxHeroesUsage, lastGiftRollover, giftsRecipientsForDay, lastHeroUsedRollover, heroUsedFriendIDsForDay, perkManager, questStatus, dailyLoginRewardsStatus);

    if (guildData != null && isGuildLevelChanged) {
      _localPlayer.clientNotifsManager.AddNotif(new GuildLevelUpMessage {});
    }
    ChangeState(LoginState.LoggedIn);

    // A first-load date at or before Java epoch zero means the server has none recorded yet. The
    // client asks the server to set it and tracks the sign-in only after the reply.
    if (accountData.firstLoadCompleteDate <= TimeTools.JavaMillisecondsToDateTime(0)) {
      CommsManager.Instance.RequestServerResponse<RxAccount_FirstLoadCompleteDateResponse>(new Messages.account.RxAccount_SetFirstLoadCompleteDateMessage {}, (bool receivedResponse, RxAccount_FirstLoadCompleteDateResponse response)=> {
        if(receivedResponse) {
          accountData.firstLoadCompleteDate = response.firstLoadCompleteDate;
          _localPlayer.SetFirstLoadCompleteDate(response.firstLoadCompleteDate);

	  AdSDKManager.TrackSignedInEvent();
	} else {
          failedCallback(RxLogin_LoginStatus.STATUS_LOGGED_OUT_SERVER_ERROR, "Login Failed");
        }
      }, false, 10.0f);
    } else {
      AdSDKManager.TrackSignedInEvent();
    }

    // The currency snapshot is replayed as a local server message, so currency listeners receive
    // the login values the same way as live updates.
    RxAccount_CurrencyUpdateMessage currencyUpdate = new RxAccount_CurrencyUpdateMessage { accountCurrencyData = currencyData.accountCurrencyData };
    CommsManager.Instance.ReceiveForwardedServerMessage(currencyUpdate);

    // Each board load is awaited in turn. The guild board is loaded only when the player has a
    // guild.
    if(Assets.Scripts.Game.WorldMapScreen.WorldMapScreenController.NeedsBoardObjectLoad) {
      yield return Assets.Scripts.Game.WorldMapScreen.WorldMapScreenController.LoadBoard();
    }

    if (OutpostScreenController.NeedsOutpostObjectLoad) {
      yield return OutpostScreenController.LoadOutpost();
    }

    if (guildData != null && GuildMainScreenController.NeedsGuildMainObjectLoad) {
         yield return GuildMainScreenController.LoadGuildMain();
    }

    ClientAccountData.LocalPlayer.guildWarManager.LoadGuildWar();

    GameDataManager.BuildEventsDataSortedByStartTime();

    Resources.UnloadUnusedAssets();
    
    // The client-ready request goes out after all boards are loaded. Telemetry records the success
    // right after sending it, without waiting for the reply.
    SendClientReadyMessageAndCompleteLogin(progressCallback, failedCallback, completedCallback);

    TelemetryManager.Instance.DidLoginSuccessfully();

  }

  /// <summary>
  /// Reuses the kept account and enters LoggedIn, which calls LocalPlayerDidLogin on it. The world
  /// map, guild and CSVs are then refreshed in the background instead of being awaited.
  /// </summary>
  private void CompletePlayerLoginWithoutNewData(OnLoginProgressUpdatedCallback progressCallback, OnLoginFailedCallback failedCallback, OnLoginCompletedCallback completedCallback) {
    _localPlayer = _lastClientAccountData;
    ChangeState(LoginState.LoggedIn);

    AdSDKManager.TrackSignedInEvent();

    SendClientReadyMessageAndCompleteLogin(progressCallback, failedCallback, completedCallback);

    _localPlayer.worldMap.RefreshWorldmapSilently();
    _localPlayer.reloadGuildInformation(null);
    RefreshCSVsSilently();
    
  }
  
  /// <summary>
  /// The completion callback fires only after the server answers the ready request within 10
  /// seconds. A timeout calls the failed callback directly, with no state change.
  /// </summary>
  private void SendClientReadyMessageAndCompleteLogin(OnLoginProgressUpdatedCallback progressCallback, OnLoginFailedCallback failedCallback, OnLoginCompletedCallback completedCallback) {
    CommsManager.Instance.RequestServerResponse(new RxLogin_ClientReadyRequest(), (bool receivedResponse, RxLogin_ClientReadyResponse response)=> { 
      if (receivedResponse) {
        ProcessLoginStep(progressCallback, "logged_in", GameDataManager.getLocalizedString("loginstatus_logged_in"));
        completedCallback();
      } else {
        failedCallback(RxLogin_LoginStatus.STATUS_LOGGED_OUT_SERVER_ERROR, "Login Failed");
      }
    }, false, 10.0f);
  }

  /// <summary>
  /// partialProgress is progress within the current asset download, and totalProgress is the
  /// overall fraction from 0 to 1. updateLoadingBar is true for login steps and false for asset
  /// progress.
  /// </summary>
  public delegate void OnLoginProgressUpdatedCallback(string statusText, float partialProgress, float totalProgress, bool updateLoadingBar);
  public delegate void OnLoginFailedCallback(RxLogin_LoginStatus statusCode, string failMsgStr);
  public delegate void OnLoginCompletedCallback();

  static OnLoginProgressUpdatedCallback _pendingProgressCallback = null;

  static OnLoginProgressUpdatedCallback _pendingSecondaryProgressCallback = null;

  static OnLoginCompletedCallback _pendingCompletedCallback = null;

  static AssetBundleManager.GetLocalizedString _pendingLocalizedStringGetter = null;

  #region LoginManager unique identifier
  /// <summary>
  /// Once an identity has been computed or read, it is returned from memory. Otherwise the
  /// file-backed lookup runs.
  /// </summary>
  public string GetNetworkID()
  {
    if (!string.IsNullOrEmpty(_uniqueID))
    {
      Debug.LogError("GPG GetNetworkID");
      return _uniqueID;
    }
    else {
      return GetOrCreateUniqueIdentity();
    }
  }

  /// <summary>
  /// Starts from a new random key, replaces it with the file's contents when the file is non-empty,
  /// and writes the result back, so the first run persists the random key. A non-empty saved
  /// network ID from an authenticated service overrides the cached value but is not written to the
  /// file.
  /// </summary>
  private string GetOrCreateUniqueIdentity()
  {
    string existingID = RxGukey.NewRandom().ToString();
    string path = Application.persistentDataPath + "/" + "resource0812.pi";

    if (System.IO.File.Exists(path))
    {
      string fromFile = System.IO.File.ReadAllText(path);
      if (!string.IsNullOrEmpty(fromFile))
      {
        existingID = fromFile;
      }
    }
    
    System.IO.File.WriteAllText(path, existingID);

    if (RumbleGPGServices.Instance.IsAuthenticated())
    {
      if (!string.IsNullOrEmpty(RumbleGPGServices.Instance.GetSavedNetworkID()))
      {
        existingID = RumbleGPGServices.Instance.GetSavedNetworkID();
        Debug.Log("GPG GetOrCreateUniqueIdentity using saved ID");
      }
    }

    _uniqueID = existingID;
    return _uniqueID;
  }

  /// <summary>
  /// Overwrites the same identity file, so the next GetOrCreateUniqueIdentity reads this value. The
  /// in-memory _uniqueID is not updated.
  /// </summary>
  public void CacheNetworkID(string uniqueID)
  {
    string path = Application.persistentDataPath + "/" + "resource0812.pi";
    System.IO.File.WriteAllText(path, uniqueID);
  }
  #endregion
  
  /// <summary>
  /// A transition to the current state is only logged. Exit and enter hooks run only when the state
  /// actually changes.
  /// </summary>
  private void ChangeState(LoginState newState) {
    if (_loginState != newState) {
      ExitState(_loginState);
      _loginState = newState;
      EnterState(_loginState);
    }
    else
    {
      RxLog.Log("ChangeState did not change state because we are already in state: " + newState, RxLog.ReportingMethod.LocalOnly);
    }
  }

  /// <summary>
  /// Leaving LoggedIn notifies the account of logout and clears _localPlayer. The other states need
  /// no cleanup.
  /// </summary>
  private void ExitState(LoginState state) {
    switch (state) {
      case LoginState.LoggedIn:
        _localPlayer.LocalPlayerDidLogout();
        _localPlayer = null;        
        break;
      case LoginState.LoggedOut:        
        break;
      case LoginState.LoggingIn:
        break;
      case LoginState.LoggingInReconnecting:
        break;
    }
  }

  /// <summary>
  /// Entering LoggedIn requires _localPlayer to be non-null, which both completion methods ensure
  /// before switching state.
  /// </summary>
  private void EnterState(LoginState state) {
    switch (state) {
      case LoginState.LoggedIn:
        _localPlayer.LocalPlayerDidLogin();
        break;
      case LoginState.LoggedOut:        
        break;
      case LoginState.LoggingIn:
        break;
      case LoginState.LoggingInReconnecting:
        break;
    }
  }

}
