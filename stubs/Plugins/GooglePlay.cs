// Stand-in for the Google Play sign-in, achievements and saved-games service: connects at once,
// keeps achievements and named snapshots in memory, and can simulate another device's save
// so that the next load reports a conflict.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public enum GPConnectionState
{
    STATE_UNCONFIGURED,
    STATE_DISCONNECTED,
    STATE_CONNECTING,
    STATE_CONNECTED
}

public enum GP_ConnectionResultCode
{
    SUCCESS,
    SIGN_IN_REQUIRED,
    NETWORK_ERROR,
    CANCELED
}

public class GooglePlayConnectionResult
{
    public GP_ConnectionResultCode code;

    public GooglePlayConnectionResult(GP_ConnectionResultCode code)
    {
        this.code = code;
    }

    public bool IsSuccess
    {
        get { return code == GP_ConnectionResultCode.SUCCESS; }
    }
}

public class GooglePlayResult
{
    public bool IsSucceeded { get; private set; }
    public string Message { get; private set; }

    public GooglePlayResult(bool isSucceeded, string message)
    {
        IsSucceeded = isSucceeded;
        Message = message;
    }
}

public class GooglePlayConnection : SA.Common.Pattern.Singleton<GooglePlayConnection>
{
    public static event Action ActionPlayerConnected;
    public static event Action ActionPlayerDisconnected;
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    private GPConnectionState _state = GPConnectionState.STATE_DISCONNECTED;

    public static GPConnectionState State
    {
        get
        {
            GooglePlayConnection live = LiveInstance;
            return live == null ? GPConnectionState.STATE_DISCONNECTED : live._state;
        }
    }

    public void Connect()
    {
        if (_state == GPConnectionState.STATE_CONNECTED)
        {
            return;
        }
        _state = GPConnectionState.STATE_CONNECTED;
        ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult(GP_ConnectionResultCode.SUCCESS));
        ActionPlayerConnected?.Invoke();
    }

    public void Disconnect()
    {
        _state = GPConnectionState.STATE_DISCONNECTED;
        ActionPlayerDisconnected?.Invoke();
    }
}

public enum GPAchievementState
{
    STATE_HIDDEN,
    STATE_REVEALED,
    STATE_UNLOCKED
}

public class GPAchievement
{
    public string Id { get; private set; }
    public GPAchievementState State { get; internal set; }

    public GPAchievement(string id, GPAchievementState state)
    {
        Id = id;
        State = state;
    }
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
    public int AchievementsUIShownCount;
    // Every unlock the service took, in order.
    public readonly List<string> Unlocks = new List<string>();

    private readonly Dictionary<string, GPAchievement> _achievements = new Dictionary<string, GPAchievement>();

    private static bool Connected(string call)
    {
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            return true;
        }
        Debug.Log("GooglePlayManager." + call + ": player is not connected");
        return false;
    }

    public void UnlockAchievement(string id)
    {
        if (Connected("UnlockAchievement"))
        {
            GetOrAdd(id).State = GPAchievementState.STATE_UNLOCKED;
            Unlocks.Add(id);
        }
    }

    public void ResetAllAchievements()
    {
        if (Connected("ResetAllAchievements"))
        {
            _achievements.Clear();
        }
    }

    public void ShowAchievementsUI()
    {
        if (Connected("ShowAchievementsUI"))
        {
            // Only counts the call; the real manager opens the Google Play achievements screen.
            AchievementsUIShownCount++;
        }
    }

    // Never null: an achievement not unlocked yet reads as revealed.
    public GPAchievement GetAchievement(string id)
    {
        Connected("GetAchievement");
        GPAchievement a;
        if (_achievements.TryGetValue(id, out a))
        {
            return a;
        }
        return new GPAchievement(id, GPAchievementState.STATE_REVEALED);
    }

    private GPAchievement GetOrAdd(string id)
    {
        GPAchievement a;
        if (!_achievements.TryGetValue(id, out a))
        {
            a = new GPAchievement(id, GPAchievementState.STATE_REVEALED);
            _achievements[id] = a;
        }
        return a;
    }
}

public class GP_SnapshotMeta
{
    public string Title;
    public string Description;
    public string CoverImageUrl;
    public long LastModifiedTimestamp;
    public long TotalPlayedTime;
}

public class GP_Snapshot
{
    public GP_SnapshotMeta meta;
    public byte[] bytes;
    public string stringData;

    public GP_Snapshot(GP_SnapshotMeta meta, string data)
    {
        this.meta = meta;
        stringData = data;
        bytes = data == null ? new byte[0] : Encoding.UTF8.GetBytes(data);
    }
}

public class GP_SpanshotLoadResult
{
    public bool IsSucceeded { get; private set; }
    public string Message { get; private set; }
    public GP_Snapshot Snapshot { get; private set; }

    public GP_SpanshotLoadResult(bool isSucceeded, string message, GP_Snapshot snapshot)
    {
        IsSucceeded = isSucceeded;
        Message = message;
        Snapshot = snapshot;
    }
}

public class GP_SnapshotConflict
{
    public GP_Snapshot Snapshot { get; private set; }
    public GP_Snapshot ConflictingSnapshot { get; private set; }

    private readonly GooglePlaySavedGamesManager _manager;
    private readonly string _name;

    internal GP_SnapshotConflict(GooglePlaySavedGamesManager manager, string name, GP_Snapshot snapshot, GP_Snapshot conflicting)
    {
        _manager = manager;
        _name = name;
        Snapshot = snapshot;
        ConflictingSnapshot = conflicting;
    }

    public void Resolve(GP_Snapshot chosen)
    {
        _manager.ResolveConflict(_name, chosen);
    }
}

public class GooglePlaySavedGamesManager : SA.Common.Pattern.Singleton<GooglePlaySavedGamesManager>
{
    public static event Action ActionNewGameSaveRequest;
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;
    public static event Action<GP_SnapshotConflict> ActionConflict;
    public static event Action<GooglePlayResult> ActionAvailableGameSavesLoaded;
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;

    public List<GP_SnapshotMeta> AvailableGameSaves = new List<GP_SnapshotMeta>();
    public int SavedGamesUIShownCount;

    private readonly Dictionary<string, GP_Snapshot> _snapshots = new Dictionary<string, GP_Snapshot>();
    private readonly Dictionary<string, GP_Snapshot> _conflicts = new Dictionary<string, GP_Snapshot>();
    private static long _lastStamp;

    private static long NextStamp()
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        _lastStamp = now > _lastStamp ? now : _lastStamp + 1;
        return _lastStamp;
    }

    public void ShowSavedGamesUI(string title, int maxNumberOfSavedGamesToShow, bool allowAddButton, bool allowDelete)
    {
        // Only counts the call and ignores all four arguments; the real manager opens the Google
        // Play saved-games screen.
        SavedGamesUIShownCount++;
    }

    public void LoadAvailableSavedGames()
    {
        AvailableGameSaves = new List<GP_SnapshotMeta>();
        foreach (GP_Snapshot s in _snapshots.Values)
        {
            AvailableGameSaves.Add(s.meta);
        }
        ActionAvailableGameSavesLoaded?.Invoke(new GooglePlayResult(true, "Saved games loaded"));
    }

    public void LoadSpanshotByName(string name)
    {
        GP_Snapshot stored;
        _snapshots.TryGetValue(name, out stored);
        GP_Snapshot other;
        if (stored != null && _conflicts.TryGetValue(name, out other))
        {
            ActionConflict?.Invoke(new GP_SnapshotConflict(this, name, stored, other));
            return;
        }
        if (stored == null)
        {
            ActionGameSaveLoaded?.Invoke(new GP_SpanshotLoadResult(false, "Snapshot not found: " + name, null));
            return;
        }
        ActionGameSaveLoaded?.Invoke(new GP_SpanshotLoadResult(true, "Snapshot loaded", stored));
    }

    public void CreateNewSnapshot(string name, string description, Texture2D image, string data, long playedTime)
    {
        // The image argument is ignored and the cover URL left empty, where the real service keeps
        // the image as the save's cover.
        GP_SnapshotMeta meta = new GP_SnapshotMeta
        {
            Title = name,
            Description = description,
            CoverImageUrl = string.Empty,
            LastModifiedTimestamp = NextStamp(),
            TotalPlayedTime = playedTime
        };
        GP_Snapshot snapshot = new GP_Snapshot(meta, data);
        _snapshots[name] = snapshot;
        ActionGameSaveResult?.Invoke(new GP_SpanshotLoadResult(true, "Snapshot saved", snapshot));
    }

    // Simulates a save of the same name made on another device. With nothing stored under the
    // name it simply becomes the stored snapshot; otherwise the next load of the name conflicts.
    public void AddConflictingSave(string name, string data, long lastModifiedTimestamp)
    {
        GP_SnapshotMeta meta = new GP_SnapshotMeta
        {
            Title = name,
            Description = "Saved on another device",
            CoverImageUrl = string.Empty,
            LastModifiedTimestamp = lastModifiedTimestamp,
            TotalPlayedTime = 0
        };
        GP_Snapshot snapshot = new GP_Snapshot(meta, data);
        if (_snapshots.ContainsKey(name))
        {
            _conflicts[name] = snapshot;
        }
        else
        {
            _snapshots[name] = snapshot;
        }
    }

    internal void ResolveConflict(string name, GP_Snapshot chosen)
    {
        if (chosen == null || !_conflicts.Remove(name))
        {
            return;
        }
        _snapshots[name] = chosen;
        ActionGameSaveLoaded?.Invoke(new GP_SpanshotLoadResult(true, "Conflict resolved", chosen));
    }
}
