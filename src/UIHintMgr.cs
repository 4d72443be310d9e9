/*
 * Manages the hint button, the remaining-hint count and a popup for buying a hint with tokens. The
 * count is kept in PlayerPrefs under TotalHint and seeded to 2 on the first run. HintClick either
 * spends a hint, storing a HintClick flag before calling ReloadForHint, or opens the popup when
 * none are left. The next Start reads that flag to turn on HintManager and hide the hint button.
 * Opening or closing the popup pauses or resumes the player character.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHintMgr : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so other scripts see null until this object's Start has run.
    /// </summary>
    public static UIHintMgr instance;

    public GameObject UISwitch;
    public GameObject HintManager;
    public GameObject UI_Hint;
    public GameObject UI_NA;
    public bool IsHintIsgoingOn;
    public Text TotHintCnt,BuyToken_Text,TotalTokenCnt;
    [HideInInspector]
    public bool otheractivity;
    public bool Moving;
    public bool GameStart;
    public bool PlayerMove;
    public int TotalHint;
    /// <summary>
    /// Token price of one hint, the same 15 spelled out in the buy text.
    /// </summary>
    int OneHintReq_Tokens = 15;
    bool MovingDoneSent ,flag2, SufficientTokens;
    int TotalTokens;
    void Start()
    {
		instance = this;
        BuyToken_Text.text = "SPEND 15 COINS TO BUY 1 HINT";
        if(TokenManager.Instance != null)
        {
            TotalTokenCnt.text = TokenManager.Instance.GetTotTokens().ToString();
        }
		HintMgr ();
        // HintClick is stored as 1 just before ReloadForHint; reading and clearing it here means
        // the hint runs once, on the Start that follows, and later Starts show the hint button
        // again.
        if (PlayerPrefs.GetInt("HintClick") == 1)
        {
            PlayerPrefs.SetInt("IsHintUsed", 1);
            if (HintManager != null)
            {
                HintManager.SetActive(true);
                IsHintIsgoingOn = true;
                HintActDeact(false);
            }
            PlayerPrefs.SetInt("HintClick", 0);
        }
        else
        {
            PlayerPrefs.SetInt("IsHintUsed", 0);
            HintActDeact(true);
        }
    }

	void Update()
	{
		// Escape closes the buy popup and resumes the player, the same as BuyTokens.
		if (Input.GetKeyUp (KeyCode.Escape)) 
		{
			TurnOffHintNA_UI (false);
		}
	}
		
	public void TurnOn()
	{
		UISwitch.SetActive (true);
	}
	public void TurnOFF()
	{
		UISwitch.SetActive (false);
        // IsSwitchDone is only reset when HintGeneration exists and is active and enabled.
        if(HintGeneration.instance != null && HintGeneration.instance.isActiveAndEnabled)
        {
            HintGeneration.instance.IsSwitchDone = false;
        }
	}
    public void HintClick()
    {
        if (TotalHint >0)
        {
            FlurryInterface.SendGenericEvent("LevelHint_" + GamePlayUIManager.Instance.CurrentLevel.ToString() + "Hint");
            PlayerPrefs.SetInt("HintClick", 1);
            TotalHint--;
            PlayerPrefs.SetInt("TotalHint", TotalHint);
            ShowHintCount(TotalHint);
            GamePlayUIManager.Instance.ReloadForHint();
        }
        else
        {
            if(TokenManager.Instance != null)
            {
                // Without a TokenManager the balance from the last read is kept, starting at 0.
                TotalTokens = TokenManager.Instance.GetTotTokens();
            }
            // SufficientTokens is kept for UseTokens, so the buy button acts on the balance seen
            // when the popup opened.
            if (TotalTokens >= OneHintReq_Tokens)
            {
                SufficientTokens = true;
                BuyToken_Text.color = Color.white;
            }
            else
            {
                SufficientTokens = false;
                BuyToken_Text.color = Color.red;
            }
            TurnOffHintNA_UI(true);
        }
        if(TokenManager.Instance != null)
        {
            TotalTokenCnt.text = TokenManager.Instance.GetTotTokens().ToString();
        }
    }
    public void HintActDeact(bool status)
    {
        UI_Hint.SetActive(status);
    }
    public void Flag(bool value)
    {
        Moving = value;
        if (value)
        {
            // Moving clears itself 0.24 s later. WaitTime also cancels any other pending WaitTime,
            // so after two quick Flag(true) calls the first timer ends Moving and the second never
            // runs.
            Invoke("WaitTime", .24f);
        }
    }

    void WaitTime()
    {
        Moving = false;
        CancelInvoke("WaitTime");
    }

    public void GameStarted(bool value)
    {
        GameStart = value;
    }
    public void PlayerMoving(bool value)
    {

        PlayerMove = value;
        if (value)
        {
            // Calls MovingDone once per movement. MovingDoneSent is reset when the player stops.
            if (HintGeneration.instance != null && !MovingDoneSent)
            {
                MovingDoneSent = true;
                HintGeneration.instance.MovingDone();
            }
        }
        else
        {
            MovingDoneSent = false;
        }
    }

	void HintMgr()
	{
		// Only the first run seeds two free hints; FirstTime then stays 1.
		if(PlayerPrefs.GetInt("FirstTime") != 1)
		{
			PlayerPrefs.SetInt ("FirstTime", 1);
			PlayerPrefs.SetInt ("TotalHint", 2);
		}
		TotalHint = PlayerPrefs.GetInt("TotalHint");
		ShowHintCount (TotalHint);
	}

	void ShowHintCount(int value)
	{
		if (TotHintCnt != null) {
			TotHintCnt.text = value.ToString();
		}	
	}

    public void TurnOffHintNA_UI(bool value)
    {
        UI_NA.SetActive(value);
        // The popup pauses the player and closing it resumes play. Only one character is touched,
        // with Sydetro checked first.
        if(value)
        {
            if(SydetroMovement.Instance != null)
            {
                SydetroMovement.Instance.IsGameStarted=false;
            }
            else if(YamiMovement.Instance != null)
            {
                YamiMovement.Instance.IsGameStarted = false;
            }
        }
        else
        {
            if (SydetroMovement.Instance != null)
            {
                SydetroMovement.Instance.IsGameStarted = true;
            }
            else if (YamiMovement.Instance != null)
            {
                YamiMovement.Instance.IsGameStarted = true;
            }
        }
    }
    public void BuyTokens()
    {
        TurnOffHintNA_UI(false);
    }
    public void UseTokens()
    {
        if(SufficientTokens)
        {
            if(TokenManager.Instance != null)
            {
                TokenManager.Instance.DeductTokens(OneHintReq_Tokens);
                TotalTokenCnt.text = TokenManager.Instance.GetTotTokens().ToString();
            }
            TurnOffHintNA_UI(false);
            // Sets the stored count to 1 rather than adding to it; HintMgr then reloads it and
            // refreshes the label.
            PlayerPrefs.SetInt("TotalHint", 1);
            HintMgr();
        }
        else
        {
            // With too few tokens a store purchase starts instead and the popup stays open.
            GameBillingManager_Kaabil.purchase("stack_of_tokens");
        }
    }
}
