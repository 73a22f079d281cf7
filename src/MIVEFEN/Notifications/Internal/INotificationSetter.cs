/*
 * Contract for scheduling and cancelling local notifications by id. A notification can fire once
 * at a given time, or repeat after a millisecond interval. Most overloads also take optional
 * status, title and content text, and a whole Notification object can be passed instead. Ids may
 * be ints or strings, depending on the overload.
 */
using UnityEngine;
using System;
namespace MIVEFEN.Notifications.Internal
{
    public interface INotificationSetter
    {
        void Init();

        int GetCurrentStartNotifId();

        string GetCurrentStartNotifIdString();

        void SetRepeatingNotification(int id, DateTime timeToFire, long millisToRepeat);

        void SetRepeatingNotification(int id, DateTime timeToFire, long millisToRepeat, string status, string title, string content);

        void SetNotification(int id, DateTime timeToFire);

        void SetNotification(int id, DateTime timeToFire, string status, string title, string content);

        void SetNotification(string id, DateTime timeToFire, string status, string title, string content);

        /// <summary>
        /// Takes an array, so several scheduled ids can be cancelled in one call.
        /// </summary>
        void Remove(int[] id);

        /// <summary>
        /// remove all the notifications that are scheduled
        /// </summary>
        void RemoveAll(bool clearExisting = true);

        void SetTileNotificationWP8(string id, DateTime dateTime);
        
        /// <summary>
        /// use this method to set a notification
        /// </summary>
        /// <param name="notification"></param>
        void SetNotification(global::Notification notification);
    }
}
