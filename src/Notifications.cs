/*
 * Schedules recurring local reminders. Set initializes the base, removes every pending
 * notification and creates four: Friday, Saturday, Sunday and Wednesday at targetHour. Each has
 * its own id from 0 to 3, so one does not overwrite another. Calling Set again rebuilds the same
 * four instead of adding duplicates.
 */
using System;

using MIVEFEN.Notifications.Internal;

using UnityEngine;


public class Notifications : NotificationsBase<Notifications>
{
	/// <summary>
	/// Hour of notification sending.
	/// Nearest day will be evaluated every day new.
	/// </summary>
	private static readonly int targetHour = 17;

	private static readonly string defaultTitle = "One more Pool Game?";
	private static readonly string defaultMessage = "Billiards Table is waiting for You";
	private static readonly string status = "One more Pool Game?";

	private static bool applicationIsQuitting = false;
	private static object _lock = new object();

	public static Notifications Instance
	{
		get
		{
			if (applicationIsQuitting) {
				return null;
			}
				
			lock(_lock)
			{
				if (_instance == null)
				{
					_instance = (Notifications)FindObjectOfType(typeof(Notifications));
				}

				if (FindObjectsOfType(typeof(Notifications)).Length > 1)
				{
					return _instance;
				}

				if (_instance == null)
				{
					GameObject singleton = new GameObject();
					_instance = singleton.AddComponent<Notifications>();
					singleton.name = "(singleton) " + typeof(Notifications).ToString();

					DontDestroyOnLoad(singleton);
				}

				return _instance;
			}
		}
	}

	private static Notifications _instance;

	private void OnDestroy()
	{
		applicationIsQuitting = true;
	}

	public void Set()
	{
		InitInternal();

		RemoveAll(true);

		CreateNotificationNextWeekday(DayOfWeek.Friday, targetHour);
		CreateNotificationNextWeekday(DayOfWeek.Saturday, targetHour, 1);
		CreateNotificationNextWeekday(DayOfWeek.Sunday, targetHour, 2);
		CreateNotificationNextWeekday(DayOfWeek.Wednesday, targetHour, 3);
	}

	private void CreateNotificationNextWeekday(DayOfWeek day, int hour, int id = 0)
    {
		var target = NearestDay(day, hour);
		// NearestDay can return today, including an hour already passed. Any target under four
		// hours away, including one in the past, is moved a week on. Friday 15:00 aiming at Friday
		// 17:00 is 2 hours away, so it becomes next Friday 17:00.
		if ((target - DateTime.Now).TotalHours < 4) 
		{
			target = target.AddDays(7);
		}
		Notification notificationToSet = new Notification(id, string.Empty, target, 604800000L, status, defaultTitle, defaultMessage, false, "custom_sound");
		SetNotification(notificationToSet);
    }

	private static DateTime NearestDay(DayOfWeek dayOfWeek, int hour)
	{
		var today = DateTime.Now;
		// Adding 7 keeps the difference non-negative before the modulo. Thursday (4) to Wednesday
		// (3) gives (3-4+7)%7 = 6. Thursday to Friday gives 1, and the same day gives 0.
		int deltaDays = ((int)dayOfWeek - (int)today.DayOfWeek + 7) % 7;
		var targetDay = today.AddDays(deltaDays);
		// The date keeps Kind from DateTime.Now, with minutes, seconds and milliseconds set to
		// zero.
		return new DateTime(targetDay.Year, targetDay.Month, targetDay.Day, hour, 0, 0, 0, targetDay.Kind);
	}
}
