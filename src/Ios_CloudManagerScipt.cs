/*
 * Keeps level number and token count in step between PlayerPrefs and iCloud key-value storage
 * under the single key "JsondataKey". Saving copies the two PlayerPrefs values into a serializable
 * object, turns it into JSON and writes it to that key. Loading requests the key; the reply
 * arrives in OnCloudDataReceivedAction, which merges it into PlayerPrefs by keeping the larger of
 * each value. Event handlers are added in Awake and removed in OnDestroy.
 */
using UnityEngine;
using System;

/// <summary>
/// Shape of the JSON stored in iCloud; JsonUtility serializes its public fields.
/// </summary>
[Serializable]
public class IOSGameProgressData
{

	public int LevelNumber;
	public int Tokens;

}
public class Ios_CloudManagerScipt : MonoBehaviour {
   public static Ios_CloudManagerScipt Instance;
    
    public IOSGameProgressData iosGamePrograssDataInstance;
    private bool isClickedOnCloudLoad;
    private string json;

    [HideInInspector]
    public IOSGameProgressData iosCloudDataGameProgress;
    void Awake()
    {
        Instance = this;
        iCloudManager.OnCloudInitAction += OnCloundInitAction;
        iCloudManager.OnCloudDataReceivedAction += OnCloudDataReceivedAction;
        iCloudManager.OnStoreDidChangeExternally += HandleOnStoreDidChangeExternally;

       LoadSavedGames();
    }
    public void SaveGameProgressToCloud()
 	 {
       saveDataToIOSCloud();
	}

    public void LoadSavedGames()
    {
        SA.Common.Pattern.Singleton<iCloudManager> .Instance.requestDataForKey("JsondataKey");
    }
    public void PreLoadSavedGames()
    {
        SA.Common.Pattern.Singleton<iCloudManager>.Instance.requestDataForKey("JsondataKey");
    }
    public void ClearCloudData()
    {
        SA.Common.Pattern.Singleton<iCloudManager>.Instance.setString("JsondataKey", " ");
    }
    public void GenerateGameProgressDataToJson()
    {
        json = null;
        iosGamePrograssDataInstance.LevelNumber = PlayerPrefs.GetInt("LevelNumber");
        iosGamePrograssDataInstance.Tokens = PlayerPrefs.GetInt("Tokens");
       
        // Uses the serialized iosGamePrograssDataInstance field, which must be set before saving;
        // the JSON is kept in the json field for saveDataToIOSCloud.
        json = JsonUtility.ToJson(iosGamePrograssDataInstance);
        
    }
    /// <summary>
    /// Takes the larger of cloud and local per field: cloud LevelNumber 12 with local 9 sets 12,
    /// while cloud Tokens 100 with local 300 keeps 300. The merged values are not written back to
    /// iCloud here.
    /// </summary>
    public void GetandSetGameProgressDataFromCloud(string jsonfromcloud)
    {
        iosCloudDataGameProgress = JsonUtility.FromJson<IOSGameProgressData>(jsonfromcloud);
        if(iosCloudDataGameProgress.LevelNumber>PlayerPrefs.GetInt("LevelNumber"))
        {
            PlayerPrefs.SetInt("LevelNumber", iosCloudDataGameProgress.LevelNumber);
        }
        if(iosCloudDataGameProgress.Tokens > PlayerPrefs.GetInt("Tokens"))
        {
            PlayerPrefs.SetInt("Tokens", iosCloudDataGameProgress.Tokens);
        }
    }

    private void saveDataToIOSCloud()
    {
        // Saving a String 
        GenerateGameProgressDataToJson();
          SA.Common.Pattern.Singleton<iCloudManager>.Instance.setString("JsondataKey", json);
    }
    public void RetriveDataFromCloud()
    {
        //Retreve Custom User Data
        SA.Common.Pattern.Singleton<iCloudManager>.Instance.requestDataForKey("JsondataKey");
    }
    void OnCloundInitAction(SA.Common.Models.Result result)
    {
        if (result.IsSucceeded)
        {
            // A successful iCloud start triggers another request for the saved key, besides the
            // one made in Awake.
            LoadSavedGames();
        }
    }

    void OnCloudDataReceivedAction(iCloudData data)
    {
        // A blank value, as ClearCloudData writes, holds no progress to take.
        if (!data.IsEmpty && !string.IsNullOrWhiteSpace(data.stringValue))
        {
            GetandSetGameProgressDataFromCloud(data.stringValue);
        }
    }

    void HandleOnStoreDidChangeExternally (System.Collections.Generic.List<iCloudData> changedData) {
		foreach(iCloudData cloudData in changedData) {
			ISN_Logger.Log("Cloud data with key:  " + cloudData.key + " was chnaged");
		}
	}

    void OnDestroy() {
		iCloudManager.OnCloudInitAction -= OnCloundInitAction;
		iCloudManager.OnCloudDataReceivedAction -= OnCloudDataReceivedAction;
		iCloudManager.OnStoreDidChangeExternally -= HandleOnStoreDidChangeExternally;
	}

}
