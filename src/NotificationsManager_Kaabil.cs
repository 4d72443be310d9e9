/*
 * Cancels every pending local notification at start and schedules three reminders through
 * AndroidNotificationManager, saving each returned ID in PlayerPrefs.
 */
using UnityEngine;

public class NotificationsManager_Kaabil : MonoBehaviour {
    public static NotificationsManager_Kaabil Instance;
    private int NotificationId;
    private int NotificationId2;
    private int NotificationId3;

    void Awake()
    {
        Instance = this; 
    }

    void Start () {
        // Cancelling first means each launch restarts the countdowns instead of stacking extra
        // copies.
        SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.CancelAllLocalNotifications();
        // The delay is 3*24*60*60 = 259200, three days counted in seconds; the next two use seven
        // and ten days.
        NotificationId = SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification("Kaabil", "Let's get started with the quest to become KAABIL...!!", 3*24*60*60);
        // Each ID is saved under its own key, and a later launch overwrites it.
        PlayerPrefs.SetInt("NotificationId", NotificationId);
        NotificationId2 = SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification("Kaabil", "Time is running out. Help me to get my revenge and become KAABIL..!!", 7 * 24 * 60 * 60);
        PlayerPrefs.SetInt("NotificationId2", NotificationId2);
        NotificationId3 = SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification("Kaabil", "It's been long time, come back and help me become KAABIL..!!", 10 * 24 * 60 * 60);
        PlayerPrefs.SetInt("NotificationId3", NotificationId3);
    }
	
	void Update () {
	
	}
}
