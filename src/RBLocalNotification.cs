using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class RBLocalNotification
{
    private const string LOCAL_NOTIFICATIONS_ENABLED_KEY = "lclNtfEnbld";

	[Flags]
	public enum CFCalendarUnit : int
	{
		kCFCalendarUnitEra = 2,
		kCFCalendarUnitYear = 4,
		kCFCalendarUnitMonth = 8,
		kCFCalendarUnitDay = 16,
		kCFCalendarUnitHour = 32,
		kCFCalendarUnitMinute = 64,
		kCFCalendarUnitSecond = 128,
		kCFCalendarUnitWeek = 256,
		kCFCalendarUnitWeekday = 512,
		kCFCalendarUnitWeekdayOrdinal = 1024,
		kCFCalendarUnitQuarter = 2048,
		kCFCalendarUnitWeekOfMonth = 4096,
		kCFCalendarUnitWeekOfYear = 8192,
		kCFCalendarUnitYearForWeekOfYear = 16384,
	}

	// NSCalendar styles
	[Flags]
	public enum NSCalendarUnit : int
	{
		NSCalendarUnitEra = 2,
		NSCalendarUnitYear = 4,
		NSCalendarUnitMonth = 8,
		NSCalendarUnitDay = 16,
		NSCalendarUnitHour = 32,
		NSCalendarUnitMinute = 64,
		NSCalendarUnitSecond = 128,
		NSCalendarUnitWeekday = 512,
		NSCalendarUnitWeekdayOrdinal = 1024,
		NSCalendarUnitQuarter = 2048,
		NSCalendarUnitWeekOfMonth = 4096,
		NSCalendarUnitWeekOfYear = 8192,
		NSCalendarUnitYearForWeekOfYear = 16384,
		NSCalendarUnitNanosecond = 32768,
		NSCalendarUnitCalendar = 1048576,
		NSCalendarUnitTimeZone = 2097152
	}

    // The time that the reminder was scheduled to fire.
    public readonly DateTime fireDate;

    // The time zone for the reminder. This value is nil by default.
    // If you set it to a nonnil value, the fireDate is interpreted as a wall-clock time, in the specified time zone.
    public TimeZone timeZone;

    // Built-in repeat interval. The default value is zero-equivalent, no-repeat.
    NSCalendarUnit repeatInterval;

    // The text of the alert message.
    // Also used as lookup string for local language definitions.
    public string alertBodyID;

    // The text of the alert message.
    public string alertBody;

    // Title to be displayed in the action button or slider using the alarm.
    public string alertAction;

    // The filename of an image file in the app bundle.
    public string alertLaunchImage;

    // The name of the sound file to play as an alert.
    public string soundName;

    // The number to badge the application icon with when the reminder fires.
    public int applicationIconBadgeNumber;

    // The reminder's user info dictionary containing linking info for the reminder.
    public Dictionary<string, object> userInfo;

    // Set to nil.
    public string category;

    // Use to determine whether or not local notifications should fire.
    private static bool m_notificationsEnabled = true;

    public bool hasAction = true;

    public RBLocalNotification(DateTime notificationFireDate)
    {
        fireDate = notificationFireDate;
    }

    public RBLocalNotification(DateTime notificationFireDate, bool convertFromSystemToUTCTime)
        : this(convertFromSystemToUTCTime ? notificationFireDate.ToUniversalTime() : notificationFireDate)
    {
    }

    /// <summary>
    /// Localized reminders treat the given time as local and convert it to UTC, and always badge
    /// the icon with 1.
    /// </summary>
    public RBLocalNotification(DateTime notificationFireDate, string bodyLocalizationKey)
        : this(notificationFireDate, true)
    {
        applicationIconBadgeNumber = 1;
        hasAction = true;
        alertAction = null;
        alertBodyID = bodyLocalizationKey;
    }

    /// <summary>
    /// Example: daysFromNow = 3 fires three days after the current local time, then converted to
    /// UTC by the chained constructor.
    /// </summary>
    public RBLocalNotification(int daysFromNow, string bodyLocalizationKey)
        : this(DateTime.Now.AddDays(daysFromNow), bodyLocalizationKey)
    {
    }

    static RBLocalNotification()
    {
        // The stored value is 1 when enabled and -1 when disabled, and a missing key reads as 0,
        // so a fresh install starts enabled and only an explicit disable turns scheduling off.
        m_notificationsEnabled = PlayerPrefs.GetInt(LOCAL_NOTIFICATIONS_ENABLED_KEY, 0) >= 0;
    }

    /// <summary>
    /// Subscribers are forwarded to the notification additions class, so adding or removing here
    /// has the same effect as doing it there.
    /// </summary>
    public static event Action<string> OnNotificationReceived
    {
        add
        {
            VelmeTixNotificationAdditions.OnNotificationReceived += value;
        }

        remove
        {
            VelmeTixNotificationAdditions.OnNotificationReceived -= value;
        }
    }

	public static event Action<bool> NotificationsToggled;

    /// <summary>
    /// The fire date is sent as a Unix timestamp, and a null userInfo is passed as null rather than
    /// as an empty JSON object.
    /// </summary>
    protected void Schedule(string key, bool unscheduleExisting)
    {
        string userInfoSerialized = userInfo == null ? null : JSONTools.JSONEncode(userInfo);

        VelmeTixNotificationAdditions.ScheduleLocalNotification(
            key, 
            alertAction,
            alertBodyID,
            alertBody,
            alertLaunchImage,
            (ulong) fireDate.GetUnixTimeStamp(),
            applicationIconBadgeNumber,
            (uint) repeatInterval,
            hasAction,
            soundName,
            userInfoSerialized,
            unscheduleExisting);
    }

    public void SetRandomAlertBodyID(string alertBodyBaseID)
    {
    }

    public static bool NotificationsEnabled
    {
        get
        {
            return m_notificationsEnabled;
        }
        set
        {
            m_notificationsEnabled = value;
            // Written as 1 or -1 rather than 0 so the static constructor's ">= 0" test can tell an
            // explicit disable apart from a key that was never set.
            PlayerPrefs.SetInt(LOCAL_NOTIFICATIONS_ENABLED_KEY, value ? 1 : -1);
            // Turning reminders off also clears every pending one, so disabling takes effect at
            // once rather than after already scheduled reminders fire.
            if (!value)
            {
                VelmeTixNotificationAdditions.CancelAllLocalNotifications();
            }
            NotificationsToggled.SafeInvoke(value);
        }
    }

    /// <summary>
    /// The notification type name is the key, so scheduling the same type again can replace the
    /// earlier reminder when unscheduleExisting is true.
    /// </summary>
    public static void ScheduleLocalNotificationWithKey(NotificationType type, RBLocalNotification notificationInfo, bool unscheduleExisting = true)
    {
        if (NotificationsEnabled)
        {
            string key = type.ToString();
            notificationInfo.Schedule(key, unscheduleExisting);
        }
    }

    /// <summary>
    /// While reminders are disabled this does nothing, which is harmless because disabling already
    /// cancelled everything.
    /// </summary>
    public static void UnscheduleLocalNotificationWithKey(NotificationType type)
    {
        if (NotificationsEnabled)
        {
            string key = type.ToString();
            VelmeTixNotificationAdditions.CancelAllLocalNotificationsWithUID(key);
        }
    }

    public static void UnscheduleAllLocalNotifications()
    {
        if (NotificationsEnabled)
        {
            VelmeTixNotificationAdditions.CancelAllLocalNotifications();
        }
    }

    public static void ResetIconBadgeNumber()
    {
        VelmeTixNotificationAdditions.ResetIconBadgeNumber();
	}
};
