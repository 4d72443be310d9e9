/*
 * Keeps the token balance in PlayerPrefs under Tokens, seeding 50 on first run, behind one shared
 * instance. Spending succeeds only if the balance stays non-negative, and adding tokens triggers
 * an achievement check based on hidden objects found.
 */
using UnityEngine;

public class TokenManager : MonoBehaviour
{
    public static TokenManager Instance;

	// Use this for initialization
	void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
            Destroy(gameObject);
        DontDestroyOnLoad(gameObject);
        if (!PlayerPrefs.HasKey("Tokens"))
            PlayerPrefs.SetInt("Tokens",50);
    }

    public int GetTotTokens()
    {
        return PlayerPrefs.GetInt("Tokens");
    }

    public bool DeductTokens(int TokensToDeduct)
    {
        int totaltokens = GetTotTokens();
        // Example: balance 50 and cost 60 gives -10, so nothing is saved and false is returned;
        // cost 50 leaves 0 and succeeds.
        int finalTokens = totaltokens - TokensToDeduct;
        if (finalTokens >= 0)
        {
            PlayerPrefs.SetInt("Tokens", finalTokens);
            return true;
        }
        else
        {
            print("Show out of coins");
            return false;
        }
    }

    public void AddTokens(int TokensToAdd)
    {
        //total tokens
        int totaltokens = GetTotTokens();
        totaltokens += TokensToAdd;
        PlayerPrefs.SetInt("Tokens", totaltokens);
        CheckForAchievement();
    }

    public void CheckForAchievement()
    {
        int CollectObjCnt = CountCollectedObjects();
        // Achievements are checked only at these collected-object counts.
        if (CollectObjCnt == 30 || CollectObjCnt == 31 || CollectObjCnt == 32 || CollectObjCnt == 33 || CollectObjCnt == 34 || CollectObjCnt >= 70)
        {
            AchievementManager.Instance.CheckForAchievemnts();
        }
    }

    /// <summary>
    /// Hidden objects collected in all levels, as the achievements count them.
    /// </summary>
    public int CountCollectedObjects()
    {
        int CollectObjCnt = 0;
        //counting all objs
        for (int i = 1; i < 29; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                if (PlayerPrefs.GetInt("HidObj_" + i.ToString() + "_" + j) == 1)
                {
                    CollectObjCnt++;
                }
            }
        }
        return CollectObjCnt;
    }
}
