/*
 * Places a collectible whose state persists per level in PlayerPrefs, under a key built from the
 * scene's build index and ObjNo. On start it stays if the key reads 0, creating the key when it is
 * missing, and is destroyed if it was already collected. Clicking it stores 1, adds a token,
 * spawns a coin effect, plays a sound and removes the object after two seconds.
 */
using UnityEngine;

public class HiddenObj : MonoBehaviour
{
    public GameObject TokenParticle;
    public int ObjNo;
    int CurrLevelNo;
    public string PlayerPrefStr;
    // Use this for initialization
	void Start () {    
        CurrLevelNo = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
        // Build index minus 2 gives the level number; scene 5 with ObjNo 3 gives the key
        // HidObj_3_3.
        CurrLevelNo = CurrLevelNo - 2;
        PlayerPrefStr = "HidObj_" + CurrLevelNo.ToString() + "_" + ObjNo.ToString(); 
        if (PlayerPrefs.HasKey(PlayerPrefStr))
        {
            if (PlayerPrefs.GetInt(PlayerPrefStr) == 0)
            {
                gameObject.SetActive(true);
            }
            else
            {                
                Destroy(gameObject);
            }
        }
        else
        {
            PlayerPrefs.SetInt(PlayerPrefStr, 0);
            gameObject.SetActive(true);
        }
        gameObject.name = PlayerPrefStr;
	}
    void OnMouseDown()
    {
        PlayerPrefs.SetInt(PlayerPrefStr, 1);
        if (TokenManager.Instance != null)
        {
            TokenManager.Instance.AddTokens(1);
        }
        // Renderer and collider go off at once, so the object can't be clicked again during the
        // 2-second delay before it is destroyed.
        gameObject.GetComponent<MeshRenderer>().enabled = false;
        gameObject.GetComponent<BoxCollider>().enabled = false;        
		GameObject TokenPrefab = Resources.Load("Coin_collection") as GameObject;
		Instantiate(TokenPrefab,gameObject.transform.position,gameObject.transform.rotation);
        if (GamePlayUIManager.Instance != null)
        {
            GamePlayUIManager.Instance.UpdateTokensCount();
        }
        if (SoundManager.SharedInstance != null)
        {
      	   SoundManager.SharedInstance.PlayClip("HiddenObject_Sfx", 1f);
        }
        			   
        Destroy(gameObject,2f);
    }
}
