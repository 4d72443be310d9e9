// Stand-in for the Flurry analytics SDK: nothing is sent anywhere; sessions and events are only
// recorded in static lists so a test can see them.
using System.Collections.Generic;

namespace Analytics
{
    public class Flurry
    {
        public static readonly List<string> LoggedEvents = new List<string>();
        public static readonly List<string> StartedSessions = new List<string>();

        public static Flurry Instance { get; } = new Flurry();

        public bool SessionStarted { get; private set; }

        public void StartSession(string apiKeyAndroid, string apiKeyIOS)
        {
            SessionStarted = true;
            lock (StartedSessions)
            {
                StartedSessions.Add(apiKeyAndroid);
            }
        }

        public void LogEvent(string eventName)
        {
            Record(eventName);
        }

        public static void Reset()
        {
            Instance.SessionStarted = false;
            lock (StartedSessions)
            {
                StartedSessions.Clear();
            }
            lock (LoggedEvents)
            {
                LoggedEvents.Clear();
            }
        }

        internal static void Record(string eventName)
        {
            lock (LoggedEvents)
            {
                LoggedEvents.Add(eventName);
            }
        }
    }

    public static class FlurryAndroid
    {
        public static void LogEvent(string eventName)
        {
            Flurry.Record(eventName);
        }
    }
}
