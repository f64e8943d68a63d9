using System;
using System.Collections.Generic;
using Braredex.Tracker.Client;
using Braredex.Tracker.Client.Dto;
using Braredex.Tracker.Client.ValueObjects;
using Messages.account;
using Messages.inapppurchases;

/// <summary>
/// Reports the player's milestones (sign-in, account level, guild join, tutorial, checkout and
/// purchases) to the Braredex tracker, at the address the game launch reply gives, while a player
/// is logged in. No ad network is built into this client: no advertising ID is ever loaded and no
/// ad is ever available.
/// </summary>
public class AdSDKManager
{
    /// <summary>
    /// Used when the game launch reply names no tracker: the build's TRACKER_URL setting.
    /// </summary>
    public static string BRAREDEX_TEST_TRACKER_URL { get { return BuildConfig.GetStrConfigValue("TRACKER_URL"); } }

    /// <summary>
    /// The device's advertising ID, as an ad SDK would load it; null, since there is none.
    /// </summary>
    public static string loadedGoogleAdID = null;

    /// <summary>
    /// The client info sent with this session's login.
    /// </summary>
    public static RxLogin_ClientInfo CurrentSessionClientInfo;

    /// <summary>
    /// The client info of the player's previous session, as the server kept it; null for none.
    /// </summary>
    public static RxLogin_ClientInfo LastSessionClientInfo;

    private static AdSDKManager s_instance;

    public static AdSDKManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new AdSDKManager();
            }
            return s_instance;
        }
    }

    /// <summary>
    /// Set while a player is logged in; null otherwise, and then nothing is tracked.
    /// </summary>
    private ITrackerClient _tracker;

    public void PlayerDidLogin()
    {
        GameLaunchData launchData = LoginManager.Instance.LastServerConnectionData;
        _tracker = new TrackerClient(launchData != null ? launchData.BraredexTrackerURL : BRAREDEX_TEST_TRACKER_URL);
    }

    public void PlayerDidLogout()
    {
        _tracker = null;
    }

    public static void TrackSignedInEvent()
    {
        if (Instance._tracker == null)
        {
            return;
        }

        GameLaunchData launchData = LoginManager.Instance.LastServerConnectionData;
        TrackerUserSignedInDto dto = new TrackerUserSignedInDto
        {
            User = BuildUser()
        };
        if (launchData != null)
        {
            dto.User.RegDate = launchData.RegistrationDate;
            dto.User.Email = launchData.RegisteredEmail;
        }
        Instance._tracker.TrackUserSignedIn(dto, false, null, OnTrackerError);
    }

    public static void TrackAccountLevelEvent(int newLevel)
    {
        TrackUserUpdated(TrackerUserUpdateReason.LevelUp, null, newLevel);
    }

    public static void TrackGuildJoinEvent()
    {
        TrackUserUpdated(TrackerUserUpdateReason.GuildJoin, null, null);
    }

    public static void TrackTutorialCompleteEvent()
    {
        TrackUserUpdated(TrackerUserUpdateReason.TutorialComplete, null, null);
    }

    public static void TrackInitiateCheckoutEvent()
    {
        TrackUserUpdated(TrackerUserUpdateReason.InitiateCheckout, null, null);
    }

    /// <summary>
    /// Sends the player's earlier purchases, once they are known, as deposits.
    /// </summary>
    public static void OnTransactionHistoryLoaded(List<RxInAppPurchases_TransactionHistory> histories)
    {
        List<TrackerDepositDto> deposits = new List<TrackerDepositDto>();
        foreach (RxInAppPurchases_TransactionHistory history in histories)
        {
            deposits.Add(new TrackerDepositDto
            {
                Time = TimeTools.JavaMillisecondsToDateTime(history.dateCreatedMsTs),
                Type = TrackerDepositType.InAppPurchase,
                CurrencyIsoCode = history.currencyCode,
                Amount = history.price,
                TransactionId = history.transactionId,
                InternalId = history.offerId
            });
        }
        TrackUserUpdated(TrackerUserUpdateReason.DepositHistory, deposits, null);
    }

    /// <summary>
    /// Sends one confirmed purchase as a deposit.
    /// </summary>
    public static void TrackRevenueEvent(string currencyCode, float revenue, string transactionID, int totalPurchasesMade, long dateCreatedMsTs)
    {
        if (Instance._tracker == null)
        {
            return;
        }

        TrackerUserUpdatedDto dto = new TrackerUserUpdatedDto
        {
            User = BuildUser(),
            Deposits = new TrackerDepositDto[]
            {
                new TrackerDepositDto
                {
                    Time = TimeTools.JavaMillisecondsToDateTime(dateCreatedMsTs),
                    Type = TrackerDepositType.InAppPurchase,
                    CurrencyIsoCode = currencyCode,
                    Amount = revenue,
                    TransactionId = transactionID
                }
            },
            Reason = TrackerUserUpdateReason.Deposit
        };
        Instance._tracker.TrackUserDeposit(dto, false, null, OnTrackerError);
    }

    private static void TrackUserUpdated(TrackerUserUpdateReason reason, IEnumerable<TrackerDepositDto> deposits, int? level)
    {
        if (Instance._tracker == null)
        {
            return;
        }

        TrackerUserUpdatedDto dto = new TrackerUserUpdatedDto
        {
            User = BuildUser(),
            Deposits = deposits,
            Reason = reason
        };
        if (level.HasValue)
        {
            dto.User.Level = level;
        }
        Instance._tracker.TrackUserUpdated(dto, false, null, OnTrackerError);
    }

    /// <summary>
    /// The logged-in player as the tracker knows it: identity, name, level, locale and the
    /// clients of this and the previous session.
    /// </summary>
    private static TrackerUserDto BuildUser()
    {
        ClientAccountData player = ClientAccountData.LocalPlayer;
        TrackerUserDto user = new TrackerUserDto
        {
            IsActiveSession = true,
            LastVisitDate = ClientTime.CurrentTime(),
            Locale = GameDataManager.GetCurrentLocale(),
            ClientInfo = BuildClientInfo(CurrentSessionClientInfo),
            ClientInfoPrev = BuildClientInfo(LastSessionClientInfo)
        };
        if (player != null)
        {
            user.Uid = player.RumplayerGukey.ToString();
            user.FullName = player.AccountName;
            user.Level = player.AccountLevel;
        }
        if (CurrentSessionClientInfo != null)
        {
            user.LastVisitIp = CurrentSessionClientInfo.ipAddress;
            user.Os = CurrentSessionClientInfo.os;
        }
        return user;
    }

    private static ClientInfoDto BuildClientInfo(RxLogin_ClientInfo clientInfo)
    {
        if (clientInfo == null)
        {
            return null;
        }
        return new ClientInfoDto
        {
            // This client is the Android build (see VelmeTix.GetClientType).
            PlatformId = TrackerPlatformId.Android,
            PlatformVersion = clientInfo.osVersion,
            DeviceName = clientInfo.deviceType,
            DeviceAdvertisingId = clientInfo.deviceAdvertisingId
        };
    }

    /// <summary>
    /// Runs on the tracker's worker thread.
    /// </summary>
    private static void OnTrackerError(Exception e)
    {
        RxLog.Warning("Braredex tracking failed: " + e.Message, RxLog.ReportingMethod.LocalOnly);
    }
}
