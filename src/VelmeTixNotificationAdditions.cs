/*
 * Android side of local notification scheduling and cancelling: RBLocalNotification passes a key
 * and an absolute UTC UNIX timestamp, which is turned into a delay in whole seconds from now and
 * sent with the body text and body ID to the native notification manager's instance method.
 * Cancellation works per key, and cancelling all loops over every NotificationType name, the same
 * strings RBLocalNotification uses as keys. Off device every method here returns without doing
 * anything.
 */
using UnityEngine;
using System;
using System.Linq;
using LitJson;

public class VelmeTixNotificationAdditions : MonoBehaviour
{
    #region UI Events
    public static event Action<string> OnNotificationReceived
    {
        add
        {
        }
        remove
        {
        }
    }
    #endregion


    private const string CLASS_NOTIFICATIONS = "com.torvator.velmetixlibrary.RNBNotificationManager";
    private const string METHOD_NOTIFICATION_WITH_UNIX_TIME = "ScheduleNotification";
    private const string METHOD_CANCEL_ALL_NOTIFICATIONS = "CancelAlarm";

    #region Register for Local Notifications
    public static void RegisterForLocalNotifications()
    {
    }
    #endregion

    #region Local Scheduling
    public static void ScheduleLocalNotification(
        string notificationId,
        string alertAction,
        string alertBodyID,
        string alertBody,
        string alertLaunchImage,
        ulong fireUnixTimeStampUTC,
        int applicationIconBadgeNumber,
        uint repeatInterval,
		bool hasAction,
        string soundName,
        string jsonInfoString,
        bool unscheduleExisting)
	{ 
        if(VelmeTix.IsRealNativeAndNotEditor)
        {
            TimeSpan alarm = GetTimespanForUnixTimeStampUTC(fireUnixTimeStampUTC);
            // The delay is passed as a decimal string, so 120 seconds is sent as "120".
            VelmeTixAndroidDeviceInfoAdditions.CallAndroidMethod(
                                    CLASS_NOTIFICATIONS, 
                                    METHOD_NOTIFICATION_WITH_UNIX_TIME, 
                                    notificationId, 
                                    alertBody,
                                    alertBodyID,
                                    alarm.TotalSeconds.ToString()
            );
        }
    }

    public static void CancelAllLocalNotificationsWithUID(string notificationId)
    {
        if (VelmeTix.IsRealNativeAndNotEditor)
        {
            VelmeTixAndroidDeviceInfoAdditions.CallAndroidMethod(
                 CLASS_NOTIFICATIONS,
                 METHOD_CANCEL_ALL_NOTIFICATIONS,
                 notificationId
                );
        }
    }

    public static void CancelAllLocalNotifications()
    {
        if (VelmeTix.IsRealNativeAndNotEditor)
        {
            // Cancels by enum name only, so a notification scheduled under any other key is not
            // cleared here.
            foreach (NotificationType type in Enum.GetValues(typeof (NotificationType)))
            {
                CancelAllLocalNotificationsWithUID(type.ToString());
            }
        }
    }
    #endregion

    #region Iconbadge
    public static void ResetIconBadgeNumber()
    {
    }
  #endregion


    private static TimeSpan GetTimespanForUnixTimeStampUTC(ulong fireUnixTimeStampUTC)
    {
        DateTime present = DateTime.UtcNow;
        var secondsReceived = present.GetUnixTimeStampUTCSeconds();
        var unixFireTime = (long)fireUnixTimeStampUTC;
        // Example: a fire time of 1,000,120 with now at 1,000,000 gives 120 seconds; a fire time
        // already past gives a negative value, which Max clamps so it is sent as a zero delay.
        var relativeFireTime = unixFireTime - secondsReceived;
        // relative fire time may comeback as before time due to latency, report back as now
        return new TimeSpan(0, 0, System.Math.Max(0, (int)relativeFireTime));
    }
}
