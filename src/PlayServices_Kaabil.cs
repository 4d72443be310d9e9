using UnityEngine;

/// <summary>
/// Connects to the game service at start (CloudSave_Kaabil loads the saved progress once the
/// player is connected) and resets the achievements on it.
/// </summary>
public class PlayServices_Kaabil : MonoBehaviour
{
    public static PlayServices_Kaabil Instance;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
            Destroy(gameObject);
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        GooglePlayConnection.Instance.Connect();
    }

    public void ResetAllAchievements()
    {
        GooglePlayManager.Instance.ResetAllAchievements();
    }
}
