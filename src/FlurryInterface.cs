/*
 * Starts a Flurry analytics session in Start and offers two static helpers: one logs a fixed menu
 * event through the Android binding, the other logs a named event through the shared instance.
 */
using UnityEngine;
using Analytics;
public class FlurryInterface : MonoBehaviour
{
    // Use this for initialization
    void Start () {
        Flurry.Instance.StartSession("YOUR_FLURRY_API_KEY_1", "YOUR_FLURRY_API_KEY_2");

	
	}
	
    public static void SendEvent()
    {
        FlurryAndroid.LogEvent("Menu");
    }
    public static void SendGenericEvent(string EventName)
    {
        Flurry.Instance.LogEvent(EventName);
    }
}
