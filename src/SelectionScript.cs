/*
 * Runs the level-selection screen. On Start it reads saved progress and energy from PlayerPrefs
 * and clamps them, then lights the unlocked level buttons, scrolls the level strip and switches to
 * the looping background music. Energy is a 0–5 bar saved under "EnergyBarVal". When it is empty,
 * a timer that ticks once per second uses a saved start time and the "EnerBarWithTimer" counter to
 * refill it one unit at a time, and rewarded videos add units too. Update polls the token total
 * and the "Ads" flag to refresh labels, and sends the Escape key by InPage, which the two panel
 * methods keep current. Level buttons call SelectLevel, which loads a scene through a one-second
 * fade in LoadScenes, but only while energy is above zero.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class SelectionScript : MonoBehaviour
{
    public GameObject LevelSelectionBGMusic;
    /// <summary>
    /// Children of LevelSelParent are indexed by level number. Indices 1 to 28 are walked in
    /// UnlockingLevels, and index LevelNumber can reach 29, so the parent needs at least 30
    /// children.
    /// </summary>
    public GameObject LevelSelParent, LevelHighLight;

    /// <summary>
    /// EnergyBarValue mirrors the stored "EnergyBarVal" in the range 0..5. TokensCount is a cached
    /// copy of the TokenManager total, so Update can tell when the label needs redrawing.
    /// </summary>
    public int LevelNumber, EnergyBarValue, TokensCount;

    /// <summary>
    /// Cached copy of the "Ads" preference. Update compares it with the stored value each frame and
    /// refreshes the store labels when they differ.
    /// </summary>
    public int CheckRemoveAds;

    public Sprite LevelNmbSpr;

    /// <summary>
    /// Token totals per level, indexed by level number from 1 to 28. The array must therefore have
    /// at least 29 entries.
    /// </summary>
    public int[] LevelTokensCount;

    public GameObject PreviousPlaydLvlPart;
    public GameObject InsufficientButton;

    public Text TokensCountText,EnergyTimeDisplay;

    /// <summary>
    /// Seconds needed per energy unit. EnergyRegenerationTimer compares it, multiplied by the
    /// "EnerBarWithTimer" counter, with the seconds elapsed since the saved start time.
    /// </summary>
    public float EnergyRegenTime;

    public GameObject EnergyBar, InsufficientTokens, InsufficientEnergy;

    public Color EmptyEnerBar, FullEnerBar;

    private DateTime currentDate;

    public enum PageStatus
    {
        LevelSelection,
        OutOfEnergy,
        OutOfTokens
    }
    public Text CostOfRemoveAds, CostOfStackCoins, CostOfHeapCoins;

    /// <summary>
    /// Tells Update what the Escape key should close: the out-of-energy panel, the out-of-tokens
    /// panel, or the whole screen through Menu.
    /// </summary>
    public PageStatus InPage;

    void Start()
    {
        if (SoundManager.SharedInstance != null)
        {
            SwitchingAudio();
        }

        LevelNumber = PlayerPrefs.GetInt("LevelNumber");
        // The saved level is kept in 1..29, so a fresh install with no key still highlights level
        // 1.
        LevelNumber = Mathf.Clamp(LevelNumber, 1, 29);

        EnergyBarValue = PlayerPrefs.GetInt("EnergyBarVal");
        EnergyBarValue = Mathf.Clamp(EnergyBarValue, 0, 5);

        // Writes the clamped energy back, so any overflow from rewards (which add without a limit)
        // is trimmed to 5 here.
        PlayerPrefs.SetInt("EnergyBarVal", Mathf.Clamp(PlayerPrefs.GetInt("EnergyBarVal"), 0, 5));


        PlayerPrefs.SetInt("ShowObjective", 0);

        print("LevelNumber........" + LevelNumber + "EnergyBarVal........" + EnergyBarValue);

        UnlockingLevels();

        CheckRemoveAds = PlayerPrefs.GetInt("Ads");

        if (TokenManager.Instance != null)
        {
            TokensCountText.text = TokenManager.Instance.GetTotTokens().ToString();
        }

        UpdateEnergyBar(EnergyBarValue);

        // Slides the level strip to the page holding the relevant level. At 29 the last played
        // "CurrLvl" is used instead of the progress level. For example, LevelNumber 15 gives x =
        // 160. LevelNumber 20 first matches 160 and is then overwritten by -1020. Values up to 10
        // leave the strip where it is.
        if (LevelNumber >= 29)
        {
            if (PlayerPrefs.GetInt("CurrLvl") >= 10 && PlayerPrefs.GetInt("CurrLvl") < 20)
            {
                LevelSelParent.GetComponent<RectTransform>().transform.localPosition = new Vector3(160, 0, 0);
            }
            if (PlayerPrefs.GetInt("CurrLvl") >= 20)
            {
                LevelSelParent.GetComponent<RectTransform>().transform.localPosition = new Vector3(-1020, 0, 0);

            }
        }
        else
        {
            if (LevelNumber > 10 && LevelNumber < 21)
            {
                LevelSelParent.GetComponent<RectTransform>().transform.localPosition = new Vector3(160, 0, 0);
            }
            if (LevelNumber >= 20)
            {
                LevelSelParent.GetComponent<RectTransform>().transform.localPosition = new Vector3(-1020, 0, 0);
            }
        }

        // Starts the refill timer when the bar is empty or a refill cycle is already counting.
        // Invoking it by its string name means renaming EnergyRegenerationTimer would silently
        // stop energy refilling.
        if (EnergyBarValue <= 0 || PlayerPrefs.GetInt("EnerBarWithTimer") > 0)
        {
            if (EnergyBarValue <= 0)
            {
                EnergyBarValue = 0;

            }

            InvokeRepeating("EnergyRegenerationTimer", 0, 1);
        }

        // A full bar cancels any timer that was just started and clears the refill counter.
        if (EnergyBarValue >= 5)
        {
            CancelInvoke("EnergyRegenerationTimer");
            PlayerPrefs.SetInt("EnerBarWithTimer", 0);
            InsufficientButton.SetActive(false);
        }


        if (PlayerPrefs.GetInt("IsSound") == 0)
        {
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = 1;
        }

        UpdateStoreCost();
    }

    /// <summary>
    /// Logs an analytics event chosen by product id, with any id other than the first two logged as
    /// the heap purchase, then hands the same id to the purchase call.
    /// </summary>
    public void BuyFromStore(string ToBuy)
    {
        if (ToBuy == "stack_of_tokens")
        {
            FlurryInterface.SendGenericEvent("Click_StackTokens");
        }
        else if (ToBuy == "remove_ads")
        {
            FlurryInterface.SendGenericEvent("Click_RemoveAds");
        }
        else
        {
            FlurryInterface.SendGenericEvent("Click_Heaptokens");
        }

        GameBillingManager_Kaabil.purchase(ToBuy);
    }

    /// <summary>
    /// Colours children 1 to 5 of EnergyBar; child 0 is left untouched. For example, Value 3 gives
    /// children 1–3 the full colour and 4–5 the empty colour. Values above 5 fill all five.
    /// </summary>
    public void UpdateEnergyBar(int Value)
    {
        for (int i = 1; i < 6; i++)
        {
            if (i <= Value)
            {
                EnergyBar.transform.GetChild(i).GetComponent<Image>().color = FullEnerBar;
            }
            else
            {
                EnergyBar.transform.GetChild(i).GetComponent<Image>().color = EmptyEnerBar;
            }
        }
    }
    /// <summary>
    /// If some other track is first in the sound list, it fades to silence over 1.5 seconds and
    /// iTween then calls PlayAudio by name on this object, so that method name must stay as it is.
    /// If the list is empty, music starts at once. If the loop track is already first, nothing
    /// changes.
    /// </summary>
    public void SwitchingAudio()
    {
        if (SoundManager.SharedInstance.m_ptrSounds.Count != 0)
        {
            if (SoundManager.SharedInstance.m_ptrSounds[0].name != "MelodyBeatLoop_BG")
            {
                iTween.AudioTo(SoundManager.SharedInstance.m_ptrSounds[0], iTween.Hash("audiosource", SoundManager.SharedInstance.m_ptrSounds[0].GetComponent<AudioSource>(), "volume", 0.0f, "time", 1.5f,
                                                                                       "easetype", iTween.EaseType.linear, "oncomplete", "PlayAudio", "oncompletetarget", this.gameObject, "ignoretimescale", true));
            }
        }
        else
        {
            PlayAudio();
        }
    }
    public void WatchVideoForTokens()
    {
        FlurryInterface.SendGenericEvent("VideoForTokens");
        RewardForTokens();
    }

    /// <summary>
    /// Shows a message and stops when offline. Otherwise it plays a rewarded video if one is ready,
    /// or shows a short toast saying none was found.
    /// </summary>
    public void RewardForTokens()   
    {
        if (CheckForInternet() == false)
        {
            AndroidMessage.Create("Sorry", "No Internet");
             
            return;
        }

        // The handler is added just before the video, once even if the button is tapped again
        // before the video closes, and removed inside itself, so each shown video adds at most
        // one reward.
        if (Supersonic.Agent.isRewardedVideoAvailable())
        {
            SupersonicEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent_Tokens;
            SupersonicEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent_Tokens;
            Supersonic.Agent.showRewardedVideo();
        }
        else
        {
            AndroidToast.ShowToastNotification("No Video Ads Found", 1);
        }
    }
    /// <summary>
    /// Runs when the video closes. It adds 5 tokens, refreshes the label from the manager's total,
    /// and then unsubscribes itself.
    /// </summary>
    private void RewardedVideoAdClosedEvent_Tokens()
    {
        TokenManager.Instance.AddTokens(5);
        TokensCount = TokenManager.Instance.GetTotTokens();
        TokensCountText.text = TokensCount.ToString();
        SupersonicEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent_Tokens;
    }

    public void WatchVideoForEnergy()
    {
        FlurryInterface.SendGenericEvent("VideoForEnergy");
        RewardForEnergy();
    }
   
    /// <summary>
    /// Same flow as RewardForTokens, but the close handler adds one energy unit instead of tokens.
    /// </summary>
    public void RewardForEnergy()
    {
        
        if (CheckForInternet() == false)
        {
            AndroidMessage.Create("Sorry", "No Internet");
            
            return;
        }

        if (Supersonic.Agent.isRewardedVideoAvailable())
        {
            SupersonicEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
            SupersonicEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
            Supersonic.Agent.showRewardedVideo();
        }
        else
        {
            AndroidToast.ShowToastNotification("No Video Ads Found", 1);
        }
    }

    /// <summary>
    /// Counts both local-network and carrier-data reachability as online; every other state returns
    /// false.
    /// </summary>
    public bool CheckForInternet()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return true;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Adds one energy unit directly in PlayerPrefs with no upper limit. The next Start clamps the
    /// stored value back to 5, and the bar display fills at most five slots.
    /// </summary>
    private void RewardedVideoAdClosedEvent()
    {
        PlayerPrefs.SetInt("EnergyBarVal", PlayerPrefs.GetInt("EnergyBarVal") + 1);
        EnergyBarValue = PlayerPrefs.GetInt("EnergyBarVal");
        UpdateEnergyBar(PlayerPrefs.GetInt("EnergyBarVal"));
        SupersonicEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
    }

    /// <summary>
    /// Once a remove_ads price string has been stored, the labels show the stored prices, and
    /// remove-ads shows "Purchased" when "Ads" is non-zero. Otherwise fixed default prices are
    /// shown. The coin counts on the parent labels are written in both cases.
    /// </summary>
    public void UpdateStoreCost()
    {
        if (PlayerPrefs.GetString("remove_ads") != string.Empty)
        {
            if (PlayerPrefs.GetInt("Ads") == 0)
            {
                CostOfRemoveAds.text = " " + PlayerPrefs.GetString("remove_ads");
            }
            else
            {
                CostOfRemoveAds.text = "Purchased";
            }
            CostOfStackCoins.text = " " + PlayerPrefs.GetString("stack_of_tokens");
            CostOfHeapCoins.text = " " + PlayerPrefs.GetString("heap_tokens");
        }
        else
        {
            CostOfRemoveAds.text = "@ $0.99";
            CostOfStackCoins.text = "@ $0.99";
            CostOfHeapCoins.text = "@ $1.99";
        }
        CostOfStackCoins.transform.parent.GetComponent<Text>().text = "30 Coins";
        CostOfHeapCoins.transform.parent.GetComponent<Text>().text = "90 Coins";
    }
    /// <summary>
    /// Stops the current sounds, starts the looping background clip, then fades the first tracked
    /// sound to full volume over one second, ignoring time scale.
    /// </summary>
    public void PlayAudio()
    {
        SoundManager.SharedInstance.StopSoundsWhileSceneChange();
        SoundManager.SharedInstance.PlayClip("MelodyBeatLoop_BG", 0f, true);
        if (SoundManager.SharedInstance.m_ptrSounds.Count > 0)
        {
            iTween.AudioTo(SoundManager.SharedInstance.m_ptrSounds[0],
                           iTween.Hash("audiosource", SoundManager.SharedInstance.m_ptrSounds[0].GetComponent<AudioSource>(),
                                       "volume", 1.0f, "time", 1.0f,
                                       "easetype", iTween.EaseType.linear, "oncomplete", string.Empty, "ignoretimescale", true));
        }
    }

    /// <summary>
    /// Called every second. Elapsed time is measured from the "sysString" start time and compared
    /// with EnergyRegenTime × counter. With EnergyRegenTime 600, counter 1 and 125 seconds elapsed,
    /// nothing is added yet and the label shows 475 s as 07:55. At 600 seconds one unit is added
    /// and the counter becomes 2, so the next unit needs 1200 seconds from the same start.
    /// </summary>
    private void EnergyRegenerationTimer()
    {
        // Still ticks while the counter is 0 if the bar is empty. After the start time exists, 0 ≤
        // elapsed holds at once, so the first unit is added on the next tick and the counter
        // becomes 1.
        if (EnergyBarValue <= 0 || PlayerPrefs.GetInt("EnerBarWithTimer") > 0)
        {
            currentDate = System.DateTime.Now;
            if (PlayerPrefs.HasKey("sysString"))
            {
                long temp = Convert.ToInt64(PlayerPrefs.GetString("sysString"));
                DateTime oldDate = DateTime.FromBinary(temp);
                TimeSpan differenceInTime = currentDate.Subtract(oldDate);
                if(!EnergyTimeDisplay.gameObject.activeInHierarchy)
                {
                    EnergyTimeDisplay.gameObject.SetActive(true);
                }

                if (PlayerPrefs.GetInt("EnergyBarVal") < 5)
                {
                    if (EnergyRegenTime * PlayerPrefs.GetInt("EnerBarWithTimer") <= differenceInTime.TotalMilliseconds / 1000)
                    {
                        EnergyBarValue = PlayerPrefs.GetInt("EnergyBarVal");

                        EnergyBarValue++;

                        PlayerPrefs.SetInt("EnergyBarVal", EnergyBarValue);

                        // Once the counter has reached 5, the cycle ends: the start time is
                        // deleted, the timer stops, and the countdown and insufficient button are
                        // hidden.
                        if (PlayerPrefs.GetInt("EnerBarWithTimer") >= 5)
                        {
                            PlayerPrefs.DeleteKey("sysString");
                            CancelInvoke("EnergyRegenerationTimer");
                            InsufficientButton.SetActive(false);
                            PlayerPrefs.SetInt("EnerBarWithTimer", 0);
                            EnergyTimeDisplay.gameObject.SetActive(false);
                        }
                        else
                        {
                            PlayerPrefs.SetInt("EnerBarWithTimer",PlayerPrefs.GetInt("EnerBarWithTimer") + 1);
                        }



                        UpdateEnergyBar(EnergyBarValue);
                    }
                }
                else
                {
                    PlayerPrefs.DeleteKey("sysString");
                    CancelInvoke("EnergyRegenerationTimer");
                    PlayerPrefs.SetInt("EnerBarWithTimer", 0);
                    InsufficientButton.SetActive(false);
                    PlayerPrefs.SetInt("EnergyBarVal", 5);
                    EnergyTimeDisplay.gameObject.SetActive(false);
                }
                // Past 50 minutes the countdown shows 00:00 rather than the remaining-time
                // formula.
                if (differenceInTime.TotalMinutes <= 50)
                {
                    EnergyTimeDisplay.text = string.Format("{0:00}:{1:00}", Mathf.Floor((EnergyRegenTime * PlayerPrefs.GetInt("EnerBarWithTimer") - (float)differenceInTime.TotalSeconds) / 60),
                                                                               Mathf.Floor((EnergyRegenTime * PlayerPrefs.GetInt("EnerBarWithTimer") - (float)differenceInTime.TotalSeconds) % 60));
                }
                else
                {
                    EnergyTimeDisplay.text = string.Format("{0:00}:{1:00}", 0, 0);
                }

            }
            else
            {
                // On the first tick with no start time, this stores the current time, with
                // ToBinary, as a string. The branch above reads it back with FromBinary, so both
                // must use the same encoding.
                PlayerPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString()); ;
            }

        }
    }

    /// <summary>
    /// This adds five energy units, up to the bar's 5, and closes the out-of-energy panel.
    /// </summary>
    public void WatchVideo()
    {
        EnergyBarValue = Mathf.Clamp(EnergyBarValue + 5, 0, 5);
        PlayerPrefs.SetInt("EnergyBarVal", EnergyBarValue);
        UpdateEnergyBar(EnergyBarValue);
        ShowOutOfEnergyPanel(false);
    }

    /// <summary>
    /// Plays the click sound, then posts through the Facebook manager only when CheckForInternet
    /// reports a connection.
    /// </summary>
    public void FBShare()
    {

        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);
        }

        if (CheckForInternet())
        {
            FB_Kaabil.Instance.PostMessage();
        }
        else
        {
            AndroidMessage.Create("Sorry", "No Internet");
        }
      

    }
    /// <summary>
    /// The handler is added on each tap, and each callback removes one subscription.
    /// </summary>
    public void ShareText()
    {
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);
        }
        AndroidSocialGate.OnShareIntentCallback += HandleOnShareIntentCallback;
        AndroidSocialGate.StartShareIntent("KAABIL: The Official Game", "Play the official strategy game: Kaabil    https://play.google.com/store/apps/details?id=com.dorrotec.kaabil", string.Empty);
    }
    void HandleOnShareIntentCallback(bool status, string package)
    {
        AndroidSocialGate.OnShareIntentCallback -= HandleOnShareIntentCallback;
        Debug.Log("[HandleOnShareIntentCallback] " + status + " " + package);
    }

    /// <summary>
    /// Scales the tokens panel up to 1 to open it, or down to 0 after a short delay to close it,
    /// and sets InPage to match so Escape closes the right thing. The analytics event is sent on
    /// both open and close.
    /// </summary>
    public void ShowOutOfTokensPanel(bool Status)
    {
        FlurryInterface.SendGenericEvent("Click_LSTokenAdd");
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);
        }
        if (Status)
        {
            iTween.ScaleTo(InsufficientTokens, iTween.Hash("x", 1, "y", 1, "time", 0.5f));
            InPage = PageStatus.OutOfTokens;
        }
        else
        {
            iTween.ScaleTo(InsufficientTokens, iTween.Hash("x", 0, "y", 0, "delay", 0.1f, "time", 0.5f));
            InPage = PageStatus.LevelSelection;
        }
    }

    /// <summary>
    /// Same open and close pattern for the energy panel. WatchVideo and Escape both close it
    /// through this method, so each close also logs the click event.
    /// </summary>
    public void ShowOutOfEnergyPanel(bool Status)
    {
        FlurryInterface.SendGenericEvent("Click_LSEnergyCart");
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);
        }

        if (Status)
        {
            iTween.ScaleTo(InsufficientEnergy, iTween.Hash("x", 1, "y", 1, "time", 0.5f));
            InPage = PageStatus.OutOfEnergy;
        }
        else
        {
            iTween.ScaleTo(InsufficientEnergy, iTween.Hash("x", 0, "y", 0, "delay", 0.1f, "time", 0.5f));
            InPage = PageStatus.LevelSelection;
        }
    }

    /// <summary>
    /// Within each level button, children 1 and 2 are the current-level highlight, 3 and 4 are
    /// toggled by locked state, and 5 is enabled when a button is reset by SetLevelNumbers. The
    /// current button LevelNumber gets its highlight and animator. The button before it plays its
    /// animation and is reset after half a second.
    /// </summary>
    public void UnlockingLevels()
    {
        LevelSelParent.transform.GetChild(LevelNumber).GetChild(1).gameObject.SetActive(true);

        LevelSelParent.transform.GetChild(LevelNumber).GetChild(2).gameObject.SetActive(true);

        LevelSelParent.transform.GetChild(LevelNumber).GetComponent<Animator>().enabled = true;

        if (LevelNumber > 1)
        {
            LevelSelParent.transform.GetChild(LevelNumber - 1).GetComponent<Animation>().Play();
            StartCoroutine(SetUnlockLevel(LevelSelParent.transform.GetChild(LevelNumber - 1).gameObject));
        }
        // Buttons below LevelNumber − 1 are reset immediately. For example, with LevelNumber 4,
        // buttons 1–2 reset now and button 3 resets through the coroutine. Buttons up to 4 hide
        // child 4, and 5–28 hide child 3.
        for (int i = 1; i < 29; i++)
        {
            if (i < LevelNumber - 1)
            {
                SetLevelNumbers(LevelSelParent.transform.GetChild(i).gameObject);
            }

            if (i <= LevelNumber)
            {
                LevelSelParent.transform.GetChild(i).GetChild(4).gameObject.SetActive(false);
            }
            else
            {
                LevelSelParent.transform.GetChild(i).GetChild(3).gameObject.SetActive(false);
            }
        }

        // Shows how many tokens are still uncollected in each level. A token counts as collected
        // when "HidObj_level_index" is 1. For example, with 4 tokens and two of them collected,
        // the label shows 2.
        for (int i = 1; i < 29; i++)
        {
            int CollectedTokens = 0;
            for (int j = 0; j < LevelTokensCount[i]; j++)
            {
                if (PlayerPrefs.GetInt("HidObj_" + i + "_" + j) == 1)
                {
                    CollectedTokens++;
                }
            }
            LevelSelParent.transform.GetChild(i).FindChild("LevelTokens").GetChild(0).GetComponent<Text>().text = (LevelTokensCount[i] - CollectedTokens).ToString();
        }

        // After progress passes 28, the previously played level gets the highlight again, because
        // the LevelNumber highlight then points at the last index.
        if (PlayerPrefs.GetInt("PrevoiusPlayedLvl") > 0 && PlayerPrefs.GetInt("LevelNumber") > 28)
        {
            LevelSelParent.transform.GetChild(PlayerPrefs.GetInt("PrevoiusPlayedLvl")).GetComponent<Animator>().enabled = true;
            LevelSelParent.transform.GetChild(PlayerPrefs.GetInt("PrevoiusPlayedLvl")).GetChild(1).gameObject.SetActive(true);
            LevelSelParent.transform.GetChild(PlayerPrefs.GetInt("PrevoiusPlayedLvl")).GetChild(2).gameObject.SetActive(true);
        }

    }
    /// <summary>
    /// The half-second wait lets the unlock animation started in UnlockingLevels play before
    /// SetLevelNumbers stops it.
    /// </summary>
    IEnumerator SetUnlockLevel(GameObject Level)
    {
        yield return new WaitForSeconds(0.5f);
        SetLevelNumbers(Level);
    }
    /// <summary>
    /// Puts a button into its finished look: 0.7 scale, no rotation, animation stopped, child 3
    /// sprite swapped, highlight children 1–2 hidden, child 5 shown, and the CanvasGroup fully
    /// opaque.
    /// </summary>
    public void SetLevelNumbers(GameObject Level)
    {
        Level.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        Level.transform.localEulerAngles = Vector3.zero;
        Level.GetComponent<Animation>().Stop();
        Level.transform.GetChild(3).GetComponent<Image>().sprite = LevelNmbSpr;
        Level.transform.GetChild(1).gameObject.SetActive(false);
        Level.transform.GetChild(2).gameObject.SetActive(false);
        Level.transform.GetChild(5).gameObject.SetActive(true);

        Level.GetComponent<CanvasGroup>().alpha = 1;
    }
    void Update()
    {
        // The R key reloads the current scene, which runs Start again.
        if (Input.GetKeyDown(KeyCode.R))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }

        // Polls every frame so tokens added elsewhere, such as by purchases, appear on the label
        // without a direct callback.
        if(TokenManager.Instance != null && TokensCount != TokenManager.Instance.GetTotTokens())
        {
            TokensCount = TokenManager.Instance.GetTotTokens();
            TokensCountText.text = TokensCount.ToString();
        }

        if (CheckRemoveAds != PlayerPrefs.GetInt("Ads"))
        {
            UpdateStoreCost();
            CheckRemoveAds = PlayerPrefs.GetInt("Ads");
        }
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (InPage == PageStatus.LevelSelection)
            {
                Menu();
            }
            else if (InPage == PageStatus.OutOfEnergy)
            {
                ShowOutOfEnergyPanel(false);
            }
            else if (InPage == PageStatus.OutOfTokens)
            {
                ShowOutOfTokensPanel(false);
            }
        }
    }
    /// <summary>
    /// Leaves for the main page only when the first child of the root has local x scale exactly 1.
    /// SelectLevel uses the same check.
    /// </summary>
    public void Menu()
    {
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);
        }
        if (this.transform.root.GetChild(0).localScale.x == 1)
            StartCoroutine(LoadScenes("_MainPage04"));
    }

    /// <summary>
    /// These load fixed scene names directly, with no fade, energy check or "CurrLvl" update.
    /// </summary>
    public void LevelOne()
    {
        SceneManager.LoadScene("_Level01");
    }
    public void LevelTwo()
    {
        SceneManager.LoadScene("_Level02_00");
    }
    public void LevelThree()
    {
        SceneManager.LoadScene("_Level03");
    }
    public void LevelFour()
    {
        SceneManager.LoadScene("_Level04");
    }
    public void LevelFive()
    {
        SceneManager.LoadScene("_Level05");
    }
    public void LevelSix()
    {
        SceneManager.LoadScene("_Level06");
    }
    public void LevelSeven()
    {
        SceneManager.LoadScene("_Level07");
    }
    public void LevelEight()
    {
        SceneManager.LoadScene("_Level08");
    }
    public void LevelTweleve()
    {
        SceneManager.LoadScene("_Level12(1)");
    }
    public void LevelThirteen()
    {
        SceneManager.LoadScene("_Level13");
    }
    public void LevelFourteen()
    {
        SceneManager.LoadScene("_Level14");
    }

    /// <summary>
    /// Acts only when LvlNO is below LevelNumber and the root check passes. For example, LvlNO 7
    /// loads "_Level07". Energy is only checked here, not spent. With none left, the energy panel
    /// opens instead.
    /// </summary>
    public void SelectLevel(int LvlNO)
    {
        if (LevelNumber > LvlNO)
        {
            if (this.transform.root.GetChild(0).localScale.x == 1)
            {
                if (SoundManager.SharedInstance != null)
                {
                    SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);
                }

                if (EnergyBarValue > 0)
                {
                    StartCoroutine(LoadScenes("_Level" + LvlNO.ToString("00")));
                    PlayerPrefs.SetInt("CurrLvl", LvlNO);
                }
                else
                {
                    ShowOutOfEnergyPanel(true);
                }




            }
        }
    }
    /// <summary>
    /// The fade starts first, and the scene loads after one second of scaled time, so a time scale
    /// of zero would hold it indefinitely.
    /// </summary>
    IEnumerator LoadScenes(string SceneName)
    {
        if (Fading.F_instance != null)
        {
            Fading.F_instance.FadeFactor = 1f;
            Fading.F_instance.StartFadeInAndOut();
        }
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene(SceneName);
    }
}
