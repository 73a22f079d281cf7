using System;
using UnityEngine;

namespace MIVEFEN.Notifications.Internal
{
    /// <summary>
    /// Hands the reminders to the device's activity through the Android bridge.
    /// </summary>
    public class NotificationsBase<T> : MonoBehaviour where T : NotificationsBase<T>
    {
        private AndroidJavaObject activity;

        protected void InitInternal()
        {
            AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = player.GetStatic<AndroidJavaObject>("currentActivity");
        }

        protected void RemoveAll(bool clearExisting)
        {
            activity.Call("RemoveAllNotifications", clearExisting);
        }

        /// <summary>The time to fire goes as milliseconds since 1970 (UTC).</summary>
        protected void SetNotification(Notification notification)
        {
            long fireAt = new DateTimeOffset(notification.timeToFire).ToUnixTimeMilliseconds();
            activity.Call("SetRepeatingNotification", notification.id, fireAt, notification.millisToRepeat,
                notification.status, notification.title, notification.content, notification.sound);
        }
    }
}
