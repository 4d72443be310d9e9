using UnityEngine;

/// <summary>
/// Runs in the editor and hands out object numbers from a counter that one shared PlayerPrefs key
/// keeps across levels. In play the numbers already given stay as they are.
/// </summary>
[ExecuteInEditMode]
public class HiddenObjcountAdder : MonoBehaviour
{
    public GameObject TokenParticle;
    public int ObjNo;
    public int CurrLevelNo;
    public int HiddObjCurrCount;
    public string PlayerPrefStr;
    // Use this for initialization
    void Start()
    {       
        if (Application.isPlaying)
            return;
        CurrLevelNo = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
        CurrLevelNo = CurrLevelNo - 2;
        HiddObjCurrCount = PlayerPrefs.GetInt("HiddObjCurrCount");
        PlayerPrefStr = "HidObj_" + CurrLevelNo.ToString() + "_" + HiddObjCurrCount.ToString();
        // A number that has already been registered is left alone, so the counter moves on only
        // when a new key is created.
        if (PlayerPrefs.HasKey(PlayerPrefStr))
        {
            
        }
        else
        {
            if (gameObject.GetComponent<HiddenObj>())
            {
                gameObject.GetComponent<HiddenObj>().ObjNo = HiddObjCurrCount;
                gameObject.name = "HidObj_" + CurrLevelNo.ToString() + "_" + HiddObjCurrCount.ToString();
                HiddObjCurrCount++;
                PlayerPrefs.SetInt("HiddObjCurrCount", HiddObjCurrCount);
                PlayerPrefs.SetInt(PlayerPrefStr, 0);
            }
        }  
    }  
}
