/*
 * Schedules a free-coin reminder through an Android notification object whenever the create event
 * fires, using the event's delay, and cancels every scheduled reminder on start and whenever the
 * app resumes.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LocalNotification : MonoBehaviour {
	
	private const string titleGame = "Crazy Car Chase";
	private const string freeCoin = "Free Coins Available Now";
	
	private ILocalNotification localNotification;
    
    void Awake() {
		localNotification = new AndroidLocalNotification();
    }

    // Use this for initialization
    void Start () {
		cancelAllNotification();
	}

	void OnEnable(){
		FC_Event.CreateLocalNotifE += CallLocalNotifications;
	}

	void OnDisable(){
		FC_Event.CreateLocalNotifE -= CallLocalNotifications;
	}

	void CallLocalNotifications(float waitingTime){
		localNotification.CreateNotification(1, titleGame, freeCoin, waitingTime);
	}

	void OnApplicationPause(bool isPaused)
	{
		// Only resuming cancels; pausing leaves scheduled reminders in place.
		if (isPaused == false){
			cancelAllNotification();
		}
	}

	public void cancelAllNotification() {
		localNotification.CancelAllScheduledNotification();
	}
}
