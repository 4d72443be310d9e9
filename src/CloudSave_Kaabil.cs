/*
 * Syncs game progress, the level number and token count kept in PlayerPrefs, with a Google Play
 * saved-game snapshot titled "Kaabil". Start subscribes to the connection and saved-game events,
 * and OnDestroy removes them. While the "IsFirstInstall" key is missing, connecting lists the
 * available saves and loads the Kaabil snapshot. DecodeJsonDataFromCloud then merges it with the
 * local values and uploads through SendToCloud when the local side was ahead. Several handlers
 * unsubscribe themselves after one call, so each later load or save must subscribe again, as
 * TakeFromCloud and SendToCloud do.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SA.Android.Media;

using SA.Common.Models;
using System.Linq;
using SimpleJSON;
public class CloudSave_Kaabil : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at whichever instance woke last.
    /// </summary>
    public static CloudSave_Kaabil Instance;

    public GameObject avatar;
    private Texture defaulttexture;
    public DefaultPreviewButton connectButton;
    public SA_Label playerLabel;
    public DefaultPreviewButton[] ConnectionDependedntButtons;
    /// <summary>
    /// Reused by every GenerateJson call; only its two fields are overwritten each time.
    /// </summary>
    public GameProgressData ToCloudData;
    public Texture2D Screenshot;
    public GameObject PopUp;
    /// <summary>
    /// Holds the output of the latest GenerateJson, which SendToCloud uploads.
    /// </summary>
    private string Json;
    /// <summary>
    /// Last progress decoded from the cloud, or an empty GameProgressData when the snapshot text
    /// was blank.
    /// </summary>
    public GameProgressData FrmCloudData_Json;

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        ToCloudData = new GameProgressData();
     

        // If the player is already connected when Start runs, this event has already fired, which
        // is why the state check below calls the handler directly.
        GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
        GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
        GooglePlayConnection.ActionConnectionResultReceived += OnConnectionResult;
        GooglePlaySavedGamesManager.ActionNewGameSaveRequest += ActionNewGameSaveRequest;
        GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
        GooglePlaySavedGamesManager.ActionConflict += ActionConflict;
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            OnPlayerConnected();
        }
    }

    

    private void OnDestroy()
    {
        GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
        GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
        GooglePlayConnection.ActionConnectionResultReceived -= OnConnectionResult;
        GooglePlaySavedGamesManager.ActionNewGameSaveRequest -= ActionNewGameSaveRequest;
        GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;
        GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;
    }

    /// <summary>
    /// Toggles the connection: disconnects when connected, otherwise starts a connect in every
    /// other state.
    /// </summary>
    private void ConncetButtonPress()
    {
        Debug.Log("GooglePlayManager State  -> " + GooglePlayConnection.State.ToString());
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {

            GooglePlayConnection.Instance.Disconnect();
        }
        else
        {

            GooglePlayConnection.Instance.Connect();
        }
    }

    void FixedUpdate()
    {
    }



    public void CreateNewSnapshot()
    {
        StartCoroutine(MakeScreenshotAndSaveGameData());

        
    }

    private void ShowSavedGamesUI()
    {
        // The saved-games screen lists at most five saves.
        int maxNumberOfSavedGamesToShow = 5;
        GooglePlaySavedGamesManager.Instance.ShowSavedGamesUI("See My Saves", maxNumberOfSavedGamesToShow, true, true);
    }



    public void LoadSavedGames()
    {
        // Subscribed per call because ActionAvailableGameSavesLoaded removes itself on its first
        // run.
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += ActionAvailableGameSavesLoaded;
        GooglePlaySavedGamesManager.Instance.LoadAvailableSavedGames();
        Debug.Log("Loading saved games.. ");

    }

    private void ActionAvailableGameSavesLoaded(GooglePlayResult res)
    {
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= ActionAvailableGameSavesLoaded;

        if (res.IsSucceeded)
        {

            foreach(GP_SnapshotMeta meta in GooglePlaySavedGamesManager.Instance.AvailableGameSaves)
            {
                Debug.Log("Meta.Title: " + meta.Title);
                Debug.Log("Meta.Description: " + meta.Description);
                Debug.Log("Meta.CoverImageUrl): " + meta.CoverImageUrl);
                Debug.Log("Meta.LastModifiedTimestamp: " + meta.LastModifiedTimestamp);
                Debug.Log("Meta.TotalPlayedTime" + meta.TotalPlayedTime);
                
            }
            
            
            // The first entry is only logged; the load below always asks for the snapshot named
            // "Kaabil", whatever titles are listed. With zero saves, "IsFirstInstall" stays unset,
            // so a later session that connects tries again.
            if (GooglePlaySavedGamesManager.Instance.AvailableGameSaves.Count > 0)
            {

                GP_SnapshotMeta meta = GooglePlaySavedGamesManager.Instance.AvailableGameSaves[0];

                UnityEngine.MonoBehaviour.print("GAme Save title: " + meta.Title);

                GooglePlaySavedGamesManager.Instance.LoadSpanshotByName("Kaabil");
            }
        }
        else
        {
            // A failed listing still marks the install as handled, so OnPlayerConnected will not
            // retry.
            PlayerPrefs.SetInt("IsFirstInstall", 1);
        }
    }

    private void OnSpanshotLoadDialogComplete(AndroidDialogResult res)
    {
        if (res == AndroidDialogResult.YES)
        {
            // Assumes at least one save is listed, and loads the first one by its own title.
            GP_SnapshotMeta meta = GooglePlaySavedGamesManager.Instance.AvailableGameSaves[0];
            GooglePlaySavedGamesManager.Instance.LoadSpanshotByName(meta.Title);
        }
    }

    private void ActionNewGameSaveRequest()
    {
        Debug.Log("New  Game Save Requested, Creating new save..");
    }

    private void ActionGameSaveLoaded(GP_SpanshotLoadResult result)
    {
        // Removes itself after one result, so the Start subscription serves only the first load;
        // later loads go through TakeFromCloud, which subscribes again.
        GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;
       
        Debug.Log("ActionGameSaveLoaded: " + result.Message);
        if (result.IsSucceeded)
        {
            Debug.Log("Snapshot.Title: " + result.Snapshot.meta.Title);
            Debug.Log("Snapshot.Description: " + result.Snapshot.meta.Description);
            Debug.Log("Snapshot.CoverImageUrl): " + result.Snapshot.meta.CoverImageUrl);
            Debug.Log("Snapshot.LastModifiedTimestamp: " + result.Snapshot.meta.LastModifiedTimestamp);
            Debug.Log("Snapshot.stringData: " + result.Snapshot.stringData);
            Debug.Log("Snapshot.bytes.Length: " + result.Snapshot.bytes.Length);



            Debug.Log("Snapshot Loaded Data: " + result.Snapshot.stringData);
            
            // Set before merging, so later connections skip the automatic load.
            PlayerPrefs.SetInt("IsFirstInstall", 1);
            DecodeJsonDataFromCloud(result.Snapshot.stringData);
        }



    }

    private void ActionGameSaveResult(GP_SpanshotLoadResult result)
    {
        // SendToCloud and ClearCloudData each add this handler, and it removes itself once per
        // result.
        GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;

        Debug.Log("ActionGameSaveResult: " + result.Message);

        if (result.IsSucceeded)
        {
            Debug.Log("Cloud save success");
        }
        else
        {
            Debug.Log("Fail Cloud save Fail");
        }

    }

    private void ActionConflict(GP_SnapshotConflict result)
    {
        Debug.Log("Conflict Detected: ");
        GP_Snapshot s1 = result.Snapshot;
        GP_Snapshot s2 = result.ConflictingSnapshot;


        // Keeps the snapshot with the later LastModifiedTimestamp; on a tie the first snapshot
        // wins.
        GP_Snapshot s = s1;
        if (s1.meta.LastModifiedTimestamp < s2.meta.LastModifiedTimestamp)
        {
            s = s2;
        }

        result.Resolve(s);
    }

    private void OnPlayerDisconnected()
    {
        UnityEngine.MonoBehaviour.print("player disconnecte from cloud");
    }

    private void OnPlayerConnected()
    {
        UnityEngine.MonoBehaviour.print("Player ConnectedFor Cloud.............." + GooglePlaySavedGamesManager.Instance.AvailableGameSaves.Count);
        // The automatic cloud load runs only while the "IsFirstInstall" key is missing.
        if (!PlayerPrefs.HasKey("IsFirstInstall"))
        {
            LoadSavedGames();
        }

        // Removed after the first call, so it runs at most once for this component, whether the
        // call came from the event or from Start.
        GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
    }

    /// <summary>
    /// Writes defaults only for missing keys (20 tokens, level 1) and leaves existing progress
    /// untouched.
    /// </summary>
    public void UseDefaultData()
    {
        if (!PlayerPrefs.HasKey("Tokens"))
        {

            PlayerPrefs.SetInt("Tokens", 20);
        }
        if(!PlayerPrefs.HasKey("LevelNumber"))
        {
            PlayerPrefs.SetInt("LevelNumber", 1);
        }
       
    }

    public void TakeFromCloud()
    {
        // Removed first, so a subscription left from Start is not doubled.
        GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;
        GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
        GooglePlaySavedGamesManager.Instance.LoadSpanshotByName("Kaabil");
    }
    private void OnConnectionResult(GooglePlayConnectionResult result)
    {
        Debug.Log(result.code.ToString());
    }

    private IEnumerator MakeScreenshotAndSaveGameData()
    {
        
        yield return new WaitForEndOfFrame();

    }

    /// <summary>
    /// A missing PlayerPrefs key reads as 0, so with no saved progress the JSON carries level 0 and
    /// 0 tokens.
    /// </summary>
    public void GenerateJson()
    {
        Json = null;
        ToCloudData.TotLevelPlayed = PlayerPrefs.GetInt("LevelNumber");
        ToCloudData.TotTokens = PlayerPrefs.GetInt("Tokens");
        Json = JsonUtility.ToJson(ToCloudData);

    }

    public void SendToCloud()
    {
        GenerateJson();

        UnityEngine.MonoBehaviour.print("Send TO Cloud...............");
        // The played time sent is always a fixed 20000 ms, not a measured value.
        long playedTimeToSet = 20000; // MS
        // Must match the name that TakeFromCloud and ActionAvailableGameSavesLoaded load by.
        string titleToSet = "Kaabil";
        string descriptionToSet = "Modified data at: " + System.DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");

        GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
        GooglePlaySavedGamesManager.Instance.CreateNewSnapshot(titleToSet, descriptionToSet, Screenshot, Json, playedTimeToSet);
       

    }
    /// <summary>
    /// Writes an empty string under the same title, replacing the stored progress with data that
    /// DecodeJsonDataFromCloud reads as level 0 and 0 tokens.
    /// </summary>
    public void ClearCloudData()
    {
        long playedTimeToSet = 20000; // MS
        string titleToSet = "Kaabil";
        string descriptionToSet = "Modified data at: " + System.DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");

        GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
        GooglePlaySavedGamesManager.Instance.CreateNewSnapshot(titleToSet, descriptionToSet, Screenshot, string.Empty, playedTimeToSet);

    }

    /// <summary>
    /// Keeps the higher of the local and cloud values for each field. For example, local 30 tokens
    /// and level 4 against cloud 50 tokens and level 2 gives local tokens 50. Level 4 stays, and an
    /// upload then sends level 4 with 50 tokens. Equal values copy the cloud value locally without
    /// an upload.
    /// </summary>
    public void DecodeJsonDataFromCloud(string JsonFromCloud)
    {
        int tempToken = 0;
        int tempLevel = 0;
        bool upload = false;
        tempToken = PlayerPrefs.GetInt("Tokens");
        tempLevel = PlayerPrefs.GetInt("LevelNumber");

        // A blank snapshot, as ClearCloudData writes, reads as no progress: level 0 and 0 tokens.
        FrmCloudData_Json = string.IsNullOrWhiteSpace(JsonFromCloud) ? new GameProgressData() : JsonUtility.FromJson<GameProgressData>(JsonFromCloud);

        if (tempToken > FrmCloudData_Json.TotTokens)
        {
            // Tokens and level are compared separately; the local data is uploaded once, after
            // both are merged, so the upload carries the higher level and token count.
            upload = true;
        }
        else
        {
            PlayerPrefs.SetInt("Tokens", FrmCloudData_Json.TotTokens);
        }

        if (tempLevel > FrmCloudData_Json.TotLevelPlayed)
        {
            upload = true;
        }
        else
        {
            // A cloud level of 0, as from a blank snapshot, resets the local level to 1 rather
            // than 0.
            if (FrmCloudData_Json.TotLevelPlayed > 0)
            {
                PlayerPrefs.SetInt("LevelNumber", FrmCloudData_Json.TotLevelPlayed);
            }
            else
            {
                PlayerPrefs.SetInt("LevelNumber", 1);
            }
           
        }

        if (upload)
        {
            // Runs after both merges, so the upload reads the merged PlayerPrefs through
            // GenerateJson.
            SendToCloud();
        }

        UnityEngine.MonoBehaviour.print("FrmCloudData_Json.TotLevelPlayed............." + FrmCloudData_Json.TotLevelPlayed);
        UnityEngine.MonoBehaviour.print("FrmCloudData_Json.TotTokens.............." + FrmCloudData_Json.TotTokens);
       
    }

   
}

/// <summary>
/// Plain data carried as JSON through JsonUtility; only these two public fields are written and
/// read.
/// </summary>
public class GameProgressData
{
    public int TotLevelPlayed;
    public int TotTokens;
}
