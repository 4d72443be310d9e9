// Stand-in for the Flurry analytics SDK: nothing is sent anywhere; the session and the events
// are only recorded so a test can see them.
using System.Collections.Generic;

namespace Analytics
{
    public class Flurry
    {
        public static readonly List<string> LoggedEvents = new List<string>();

        public static Flurry Instance { get; } = new Flurry();

        public bool SessionStarted { get; private set; }

        public void StartSession(string apiKeyAndroid, string apiKeyIOS)
        {
            SessionStarted = true;
        }

        public void LogEvent(string eventName)
        {
            LoggedEvents.Add(eventName);
        }

        public static void Reset()
        {
            Instance.SessionStarted = false;
            LoggedEvents.Clear();
        }
    }

    public static class FlurryAndroid
    {
        public static void LogEvent(string eventName)
        {
            Flurry.Instance.LogEvent(eventName);
        }
    }
}
