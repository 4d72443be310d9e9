/*
 * Reads the saved level count and token count from PlayerPrefs into a serializable
 * GameProgressDataTest and turns that record into a JSON string. It also parses such JSON back
 * into FrmCloudData_Json and prints both values. SendToCloud builds the JSON first and then sets a
 * title, a play time and a timestamped description.
 */
using UnityEngine;


public class CloudJson : MonoBehaviour {



    public GameProgressDataTest ToCloudData;

    public Texture2D Screenshot;

    string Json;

    public GameProgressDataTest FrmCloudData_Json;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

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

        long playedTimeToSet = 20000;
        string titleToSet = "Kaabil";
        string descriptionToSet = "Modified data at: " + System.DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");
    }
       
    public void DecodeJsonDataFromCloud(string JsonFromCloud)
    {
        // Empty or whitespace input gives a fresh record with both counts at zero instead of being
        // parsed.
        FrmCloudData_Json = string.IsNullOrWhiteSpace(JsonFromCloud) ? new GameProgressDataTest() : JsonUtility.FromJson<GameProgressDataTest>(JsonFromCloud);
        print(FrmCloudData_Json.TotLevelPlayed);
        print(FrmCloudData_Json.TotTokens);
     
    }

}

[System.Serializable]
public class GameProgressDataTest
{
    public int TotLevelPlayed;
    public int TotTokens;
}
