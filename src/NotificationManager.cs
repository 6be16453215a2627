/*
 * Passes a delay and the gift message to an Android class's schedule method.
 */
using UnityEngine;

public static class NotificationManager
{
	public static void ScheduleNotification(float seconds)
	{
		new AndroidJavaClass("com.example.herogame.Notifications").CallStatic("schedule", seconds, "Your free gift is ready!");
	}
}
