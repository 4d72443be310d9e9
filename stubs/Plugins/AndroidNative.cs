// Stand-in for the Android native plugin's notification, toast, message, share and dialog calls:
// records them in memory; nothing is shown on a device.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidNotificationManager : SA.Common.Pattern.Singleton<AndroidNotificationManager>
{
    public class ScheduledNotification
    {
        public int Id;
        public string Title;
        public string Message;
        public int Seconds;
    }

    public List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();
    private int _lastId;

    public int ScheduleLocalNotification(string title, string message, int seconds)
    {
        _lastId++;
        Scheduled.Add(new ScheduledNotification { Id = _lastId, Title = title, Message = message, Seconds = seconds });
        return _lastId;
    }

    public void CancelAllLocalNotifications()
    {
        Scheduled.Clear();
    }

    public void ShowToastNotification(string text, int duration)
    {
        AndroidToast.ShowToastNotification(text, duration);
    }
}

public static class AndroidToast
{
    public static List<string> Shown = new List<string>();

    /// <summary>
    /// The duration argument is ignored and only the text goes into Shown, whereas the plugin uses
    /// it as the toast's display length on the device.
    /// </summary>
    public static void ShowToastNotification(string text, int duration)
    {
        Shown.Add(text);
    }
}

public class AndroidMessage
{
    public static List<AndroidMessage> Created = new List<AndroidMessage>();

    public string Title { get; private set; }
    public string Message { get; private set; }

    private AndroidMessage(string title, string message)
    {
        Title = title;
        Message = message;
    }

    public static AndroidMessage Create(string title, string message)
    {
        AndroidMessage msg = new AndroidMessage(title, message);
        Created.Add(msg);
        return msg;
    }
}

public static class AndroidSocialGate
{
    public static event Action<bool, string> OnShareIntentCallback;

    public static List<(string Caption, string Message)> Shared = new List<(string Caption, string Message)>();

    public static void StartShareIntent(string caption, string message, string subject)
    {
        Shared.Add((caption, message));
        // As the share sheet would report once the user picked an app.
        OnShareIntentCallback?.Invoke(true, "com.android.stand_in.share");
    }
}

public enum AndroidDialogResult
{
    YES,
    NO,
    NEUTRAL,
    CLOSED
}

// Example-scene UI widgets, used by the game only as serialized fields.
public class DefaultPreviewButton : MonoBehaviour
{
}

public class SA_Label : MonoBehaviour
{
}
