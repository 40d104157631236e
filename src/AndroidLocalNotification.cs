/*
 * Schedules and cancels local notifications through static calls on an Android Java plugin class,
 * one call per method.
 */
using UnityEngine;

/// <summary>
/// Local notifications through the Android notification plugin class.
/// </summary>
public class AndroidLocalNotification : ILocalNotification
{
	private AndroidJavaClass plugin = new AndroidJavaClass("com.game.notification.LocalNotificationPlugin");

	public void CreateNotification(int id, string title, string text, float delaySeconds)
	{
		// The delay is passed as whole milliseconds: 2.5 seconds becomes 2500, and any fraction of
		// a millisecond is dropped.
		plugin.CallStatic("SetNotification", id, (long)(delaySeconds * 1000), title, text);
	}

	public void CancelScheduledNotification(int id)
	{
		plugin.CallStatic("CancelNotification", id);
	}

	public void CancelAllScheduledNotification()
	{
		plugin.CallStatic("CancelAll");
	}
}
