/*
 * Keeps a single AchievementManager across scene loads. On request, it unlocks achievements
 * through GooglePlayManager, using TokenManager's collected count and PlayerPrefs flags, and it
 * opens the service's achievement list.
 */
using UnityEngine;

/// <summary>
/// Unlocks the game's achievements on the game service once their records hold, and opens the
/// service's achievement list.
/// </summary>
public class AchievementManager : MonoBehaviour
{
    public static AchievementManager Instance;

    public const string HiddenCoins30 = "HiddenCoins_30";
    public const string HiddenCoins70 = "HiddenCoins_70";
    public const string EnemyKilled11 = "EnemyKilled_11";
    public const string VisionGuardInPit12 = "VisionGuardInPit_12";

    /// <summary>
    /// The first instance is kept; a later one destroys its own object.
    /// </summary>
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

    /// <summary>
    /// If 45 objects have been collected, only HiddenCoins_30 unlocks; at 70 or more, both unlock.
    /// The other two achievements unlock only when their PlayerPrefs flag is exactly 1.
    /// </summary>
    public void CheckForAchievemnts()
    {
        int HiddenCoins = TokenManager.Instance.CountCollectedObjects();
        if (HiddenCoins >= 30)
            Unlock(HiddenCoins30);
        if (HiddenCoins >= 70)
            Unlock(HiddenCoins70);
        if (PlayerPrefs.GetInt(EnemyKilled11) == 1)
            Unlock(EnemyKilled11);
        if (PlayerPrefs.GetInt(VisionGuardInPit12) == 1)
            Unlock(VisionGuardInPit12);
    }

    void Unlock(string AchievementId)
    {
        // Achievements that are already unlocked are skipped, so repeated checks don't send the
        // unlock again.
        if (GooglePlayManager.Instance.GetAchievement(AchievementId).State != GPAchievementState.STATE_UNLOCKED)
        {
            GooglePlayManager.Instance.UnlockAchievement(AchievementId);
        }
    }

    public void ShowAchievements()
    {
        GooglePlayManager.Instance.ShowAchievementsUI();
    }
}
