/*
 * Drives the main menu scene: it seeds first-run saved data, restores sound and outfit state,
 * fills store prices, and moves between menu pages by tweening panels and fading CanvasGroups.
 * InPage records the current page; Escape handling in Update and the choice of background clip in
 * PlayAudio both read it, so every page transition sets it. Panel fades share one set of fields:
 * SwitchAlphaDecre sets FadeObj, FadeFactor and DoFade, and Update applies the alpha change each
 * frame until the coroutine clears DoFade. Music changes go through SwitchingAudio or
 * PlayContestAudio, which fade the current clip out and then call PlayAudio through an iTween
 * callback. The contest page is reached only through CheckForContest(bool), and it needs a network
 * route and more than five unlocked levels.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ADS_AD_ID;
using SA.Common.Pattern;
using SA.Android.App;
using ALSPromotion;
using Facebook.Unity;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Menu controller that also receives drag events, which turn the two preview characters.
/// </summary>
public class Menu : MonoBehaviour, IBeginDragHandler, IDragHandler 
{
    /// <summary>
    /// InPage uses these values to decide what Escape does. GamePlay has no Escape branch, so
    /// Escape does nothing on that page.
    /// </summary>
    public enum PageStatus
    {
        Menu, Info, Contest, Customisation, GamePlay, MoreGames, OutOfTokens,ContestHelp
    }


    /// <summary>
    /// Assigned in Start, not Awake, so other scripts reading Instance before this Start has run
    /// see no value from this scene.
    /// </summary>
    public static Menu  Instance;
    /// <summary>
    /// Degrees added or removed on the Y axis for each OnDrag event.
    /// </summary>
    public float RotSpeed = 2;

    public GameObject Achievmnts_Menu,Cart_Menu,Share_Menu;
    public GameObject Sound_Menu,Info_Menu,Moregames_Menu,Customisation_Menu,Contest_Menu,Fb_Menu,Youtube_Menu,Twitter_Menu;
    public GameObject ButtonPanel_M;
    public GameObject CustomisationPanel_M,StorePanel_M;
    public GameObject FadeObj;
    public GameObject InfoPanel_M;
    public GameObject MoreGames_Panel;
    public GameObject InsufficientTokens_M;
    public GameObject ExitPanel_Menu;
    /// <summary>
    /// SoundValue mirrors the saved IsSound flag. InSettings is true while the share buttons are
    /// expanded, and ShowShare checks it before collapsing them.
    /// </summary>
    public bool SoundValue, InSettings;
    /// <summary>
    /// DoFade and FadeFactor are written by SwitchAlphaDecre and read every frame in Update.
    /// DeactiveSydetro asks the next fade-out to hide its panel and the character.
    /// </summary>
    public bool DoFade,DeactiveSydetro;
    public Sprite Sound_On, Sound_Off;

    /// <summary>
    /// Current page. It must be kept up to date because Escape and PlayAudio both branch on it.
    /// </summary>
    public PageStatus InPage;


    public float MusicVol;
    public float FadeFactor;
    
    public GameObject MenuBGMusic;
    public GameObject SydetroCharacter,YamiCharacter;

    
    //For Contest
    public GameObject Contest, ContestDisplay,ContestHelp,Restore_M;
    public GameObject ContestBuy, StartContest, StartContestAFterGame;
    public Customisation SydetroCustomScreen, YamiCustomScreen;

    public Text CostOfRemoveAds, CostOfStackCoins, CostOfHeapCoins, CostOfContest, ContestHelpText;
    public DBComm DbCommunication;
    public TriviaManager TriviaMan;



    // Use this for initialization
    void Start ()
    {
        // A GetInt on a missing key returns 0, which counts as sound off, so on a first run the
        // listener starts muted until ToggleSound is used.
        Instance = this;
        
        InPage = PageStatus.Menu;

        if (!PlayerPrefs.HasKey("LevelNumber"))
        {
            PlayerPrefs.SetInt("LevelNumber", 1);
        }

        
        if (PlayerPrefs.GetInt("IsSound") == 0)
        {

            Sound_Menu .transform.GetChild(1).GetComponent<Image>().sprite = Sound_Off;
            AudioListener.volume = 0;
            SoundValue = false;
        }
        else
        {
            Sound_Menu.transform.GetChild(1).GetComponent<Image>().sprite = Sound_On;
            AudioListener.volume = 1;
            SoundValue = true;
        }


        // WithWatchYami_ serves as the first-run marker. Its absence means none of the outfit keys
        // exist yet, so all of them are seeded here.
        if (!PlayerPrefs.HasKey("WithWatchYami_"))
        {
            // Three slots per clothing type per character. A value of -1 means nothing is assigned
            // to that slot.
            for (int i = 0; i < 3; i++)
            {
                PlayerPrefs.SetInt("WatchesNum_Sydetro_" + i, -1);
                PlayerPrefs.SetInt("ShirtNum_Sydetro_" + i, -1);
                PlayerPrefs.SetInt("JeansNum_Sydetro_" + i, -1);
                PlayerPrefs.SetInt("ShoeNum_Sydetro_" + i, -1);
                PlayerPrefs.SetInt("GoggleNum_Sydetro_" + i, -1);

                PlayerPrefs.SetInt("WatchesNum_Yami_" + i, -1);
                PlayerPrefs.SetInt("ShirtNum_Yami_" + i, -1);
                PlayerPrefs.SetInt("JeansNum_Yami_" + i, -1);
                PlayerPrefs.SetInt("ShoeNum_Yami_" + i, -1);
                PlayerPrefs.SetInt("GoggleNum_Yami_" + i, -1);

            }

            PlayerPrefs.SetInt("WithWatchSydetro_", -1);
            PlayerPrefs.SetInt("WithJeanSydetro_", -1);
            PlayerPrefs.SetInt("WithShirtSydetro_", -1);
            PlayerPrefs.SetInt("WithShoeSydetro_", -1);
            PlayerPrefs.SetInt("WithGoggleSydetro_", -1);


            PlayerPrefs.SetInt("WithWatchYami_", -1);
            PlayerPrefs.SetInt("WithJeanYami_", -1);
            PlayerPrefs.SetInt("WithShirtYami_", -1);
            PlayerPrefs.SetInt("WithShoeYami_", -1);
            PlayerPrefs.SetInt("WithGoggleYami_", -1);

            PlayerPrefs.SetInt("EnergyBarVal", 5);

            // DefaultTextures is indexed as 0 goggle, 5 watch, 2 shirt, 3 pant, 4 shoe. Index 1 is
            // not used here.
            SydetroCustomScreen.Goggle.mainTexture = SydetroCustomScreen.DefaultTextures[0];
            SydetroCustomScreen.Watch.mainTexture = SydetroCustomScreen.DefaultTextures[5];
            SydetroCustomScreen.Shirt.mainTexture = SydetroCustomScreen.DefaultTextures[2];
            SydetroCustomScreen.pant.mainTexture = SydetroCustomScreen.DefaultTextures[3];
            SydetroCustomScreen.Shoe.mainTexture = SydetroCustomScreen.DefaultTextures[4];

            YamiCustomScreen.Goggle.mainTexture = YamiCustomScreen.DefaultTextures[0];
            YamiCustomScreen.Watch.mainTexture = YamiCustomScreen.DefaultTextures[5];
            YamiCustomScreen.Shirt.mainTexture = YamiCustomScreen.DefaultTextures[2];
            YamiCustomScreen.pant.mainTexture = YamiCustomScreen.DefaultTextures[3];
            YamiCustomScreen.Shoe.mainTexture = YamiCustomScreen.DefaultTextures[4];

            print("Playerprefs not having key.........");
        }
        else
        {
            
            // On later runs each customisation screen restores its own textures, presumably from
            // the keys seeded above.
            SydetroCustomScreen.SetDafaultTexturtes();
            YamiCustomScreen.SetDafaultTexturtes();
        }        


        if (SoundManager.SharedInstance != null)
        {
            SwitchingAudio();
        }
        // Starts at 1, so child 0 of the second child is never scaled. Any button that starts at
        // zero X scale grows to full size over 0.5 s.
        for (int i = 1; i < transform.GetChild(1).transform.childCount; i++)
        {
            if (transform.GetChild(1).GetChild(i).transform.localScale.x == 0)
            {
                iTween.ScaleTo(transform.GetChild(1).GetChild(i).gameObject, iTween.Hash("x", 1, "y", 1, "delay", 0.0f, "time",
                                       0.5f, "easetype", iTween.EaseType.linear, "oncompleteparams", transform.GetChild(1).GetChild(i).gameObject, "ignoretimescale", false));
            }
        }


        UpdateStoreCost();
        Restore_M.SetActive(false);


       
        // Sets which contest buttons are shown from the saved level and PlayContest flag. The
        // overload that takes a bool is a separate page transition.
        CheckForContest();
        // The contest menu entry is hidden unless the stored flag is "1", the contest is available.
        if (PlayerPrefs.GetString("IsContestAvail") != "1")
        {
            Contest_Menu.SetActive(false);
        }



        // The delay matches the 0.5 s scale-in above, so the animators are enabled on the same
        // children once they have grown.
        Invoke("ActiveAnimator", 0.5f);

    }

    /// <summary>
    /// At level 29 or above only StartContest shows. Below that, a zero PlayContest flag shows the
    /// buy and after-game buttons instead of the start button.
    /// </summary>
    public void CheckForContest()
    {
        if (PlayerPrefs.GetInt("LevelNumber") < 29)
        {
            if (PlayerPrefs.GetInt("PlayContest") == 0)
            {
                ContestBuy.SetActive(true);
                StartContestAFterGame.SetActive(true);
                StartContest.SetActive(false);
            }
            else
            {
                StartContest.SetActive(true);
                ContestBuy.SetActive(false);
                StartContestAFterGame.SetActive(false);
            }
        }
        else
        {
            ContestBuy.SetActive(false);
            StartContest.SetActive(true);
            StartContestAFterGame.SetActive(false);
        }
    }



    public void ActiveAnimator()
    {
        for (int i = 1; i < transform.GetChild(1).transform.childCount; i++)
        {
            transform.GetChild(1).GetChild(i).GetComponent<Animator>().enabled = true;
        }
    }

    /// <summary>
    /// Returns to the menu loop. If no sounds are tracked, it plays at once. If the first tracked
    /// sound is already MelodyBeatLoop_BG, nothing happens. Otherwise that sound fades to silence
    /// over 1.5 s, and iTween then calls PlayAudio on this object.
    /// </summary>
    public void SwitchingAudio()
    {

        if (SoundManager.SharedInstance != null)
        {

            if (SoundManager.SharedInstance.m_ptrSounds.Count != 0)
            {

                if (SoundManager.SharedInstance.m_ptrSounds[0].name != "MelodyBeatLoop_BG")
                {
                    iTween.AudioTo(SoundManager.SharedInstance.m_ptrSounds[0], iTween.Hash("audiosource", SoundManager.SharedInstance.m_ptrSounds[0].GetComponent<AudioSource>(), "volume", 0.0f, "time", 1.5f
                              , "easetype", iTween.EaseType.linear, "oncomplete", "PlayAudio", "oncompletetarget", gameObject, "ignoretimescale", true));
                }

        }
        else
        {
                PlayAudio();

        }

    }
    }


    /// <summary>
    /// Price strings come from saved keys, presumably written when store prices are fetched. An
    /// empty remove_ads key falls back to fixed literal prices, and in that case the contest label
    /// is left untouched.
    /// </summary>
    public void UpdateStoreCost()
    {
        Debug.Log("remove_ads......." + PlayerPrefs.GetString("remove_ads") + ".....heap_tokens...." + PlayerPrefs.GetString("heap_tokens") + "........stack_of_tokens........." + PlayerPrefs.GetString("stack_of_tokens"));
        if (PlayerPrefs.GetString("remove_ads") != string.Empty)
        {
            // Ads equal to 0 means remove-ads has not been bought yet, so its price is shown
            // instead of Purchased.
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
            CostOfContest.text = "Play Trivia Now-" + PlayerPrefs.GetString("contest");
        }
        else
        {
            CostOfRemoveAds.text = "@ $0.99";
            CostOfStackCoins.text = "@ $0.99";
            CostOfHeapCoins.text = "@ $1.99";
        }

        // The coin counts are fixed labels on the price texts' parents, separate from the prices.
        CostOfStackCoins.transform.parent.GetComponent<Text>().text = "30 Coins";
        CostOfHeapCoins.transform.parent.GetComponent<Text>().text = "90 Coins";
    }


    /// <summary>
    /// Any value other than stack_of_tokens or remove_ads, including contest, sends the heap-tokens
    /// analytics event.
    /// </summary>
    public void BuyFromStore(string ToBuy)
    {
        if(ToBuy == "stack_of_tokens")
            FlurryInterface.SendGenericEvent("Click_StackTokens");
        else if(ToBuy == "remove_ads")
            FlurryInterface.SendGenericEvent("Click_RemoveAds");
        else
            FlurryInterface.SendGenericEvent("Click_Heaptokens");

        if (ToBuy != "contest")
        {
        	GameBillingManager_Kaabil.purchase(ToBuy);

        }
        else
        {
            // A contest purchase starts only when the form fields pass validation. Otherwise a
            // two-second toast asks for them.
            if (DbCommunication.ValidateFields())
            {
                GameBillingManager_Kaabil.purchase(ToBuy);
            }
            else
                AndroidNotificationManager.Instance.ShowToastNotification("Enter All Fields...", 2);
        }
    }


    /// <summary>
    /// Stops all sounds, then picks the contest or menu loop from InPage, so callers must set
    /// InPage before this runs. The new first tracked sound then fades from its start volume up to
    /// 1 over 2 s.
    /// </summary>
    public void PlayAudio()
    {
        SoundManager.SharedInstance.StopSoundsWhileSceneChange();
        if (InPage == PageStatus.Contest)
            SoundManager.SharedInstance.PlayClip("Contest_BG1", 0f, true);
        else
            SoundManager.SharedInstance.PlayClip("MelodyBeatLoop_BG", 0f, true);

        if (SoundManager.SharedInstance.m_ptrSounds.Count > 0)
        {
            iTween.AudioTo(SoundManager.SharedInstance.m_ptrSounds[0], iTween.Hash("audiosource", SoundManager.SharedInstance.m_ptrSounds[0].GetComponent<AudioSource>(), "volume",
                                                                               1f, "time", 2f
                                                                             , "easetype", iTween.EaseType.linear, "oncomplete", "", "ignoretimescale", true));

        }
    }

    /// <summary>
    /// Unlike SwitchingAudio, this does nothing when no sounds are tracked. It calls PlayAudio
    /// directly when the contest clip is already first, and PlayAudio then restarts that clip.
    /// </summary>
    public void PlayContestAudio()
    {
       
            if (SoundManager.SharedInstance != null)
            {

                if (SoundManager.SharedInstance.m_ptrSounds.Count != 0)
                {

                    if (SoundManager.SharedInstance.m_ptrSounds[0].name != "Contest_BG1")
                    {
                        iTween.AudioTo(SoundManager.SharedInstance.m_ptrSounds[0], iTween.Hash("audiosource", SoundManager.SharedInstance.m_ptrSounds[0].GetComponent<AudioSource>(), "volume", 0.0f, "time", 1.5f
                                  , "easetype", iTween.EaseType.linear, "oncomplete", "PlayAudio", "oncompletetarget", gameObject, "ignoretimescale", true));
                    }
                    else
                    {
                        PlayAudio();
                    }

                }
            }
    }
    // Update is called once per frame
    void Update ()
    {
        // Alpha changes by FadeFactor per second. For example, -1.5 over the 1 s fade-out takes a
        // fully opaque panel to zero.
        if (DoFade)
            FadeObj.GetComponent<CanvasGroup>().alpha += Time.deltaTime * FadeFactor;

        // Any mouse release while the share buttons are out collapses them through ShowShare.
        if (Input.GetMouseButtonUp(0) && Youtube_Menu.activeInHierarchy)
            ShowShare(Share_Menu);

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (InPage == PageStatus.Info)
                ShowInfo(false);
            else  if (InPage == PageStatus.MoreGames)
                ShowMoreGames(false);
            else if (InPage == PageStatus.OutOfTokens)
                ShowOutOfTokensPanel(false);
            else if (InPage == PageStatus.Customisation)
                CustomisToMenu();
            else if (InPage == PageStatus.Menu)
            {
                // The exit panel's X scale acts as its open state: 1 means shown, so Escape
                // toggles it.
                if (ExitPanel_Menu.transform.localScale.x != 1)
                {
                    iTween.ScaleTo(ExitPanel_Menu, new Vector3(1, 1, 1), 0.5f);
                    if (SoundManager.SharedInstance != null)
                    {
                        SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);

                    }
                }
                else
                {
                    iTween.ScaleTo(ExitPanel_Menu, new Vector3(0, 0, 0), 0.5f);
                    if (SoundManager.SharedInstance != null)
                    {
                        SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);

                    }
                }
            }
            else if (InPage == PageStatus.Contest)
                BackFromTrivia();
            else if (InPage == PageStatus.ContestHelp)
                CheckForContest(false);

        }

    }

    public void OnBeginDrag(PointerEventData EventData)
    {

    }
    public void OnDrag(PointerEventData EventData)
    {
        // A rightward drag turns the models by -RotSpeed. A zero or leftward delta turns them the
        // other way.
        if (EventData.delta.x > 0)
        {
            SydetroCharacter.transform.Rotate(0, -RotSpeed, 0);
            YamiCharacter.transform.Rotate(0, -RotSpeed, 0);
        }
        else
        {
            SydetroCharacter.transform.Rotate(0, RotSpeed, 0);
            YamiCharacter.transform.Rotate(0, RotSpeed, 0);
        }
        // The eulerAngles Y value reads between 0 and 360, so the clamp keeps the angle between 5
        // and 180. For example, with RotSpeed 2 at 5°, a right drag gives 3°, which is clamped
        // back to 5°.
        SydetroCharacter.transform.eulerAngles = new Vector3(0, Mathf.Clamp(SydetroCharacter.transform.eulerAngles.y, 5, 180), 0);
        // Yami's angle is copied from Sydetro's clamped angle, so both models always end a drag
        // facing the same way.
        YamiCharacter.transform.eulerAngles = new Vector3(0, Mathf.Clamp(SydetroCharacter.transform.eulerAngles.y, 5, 180), 0);
    }

    /// <summary>
    /// Status true quits the application. Both paths shrink the exit panel to zero scale.
    /// </summary>
    public void ShowExit(bool Status)
    {
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);

        }
        if (Status)
        {
            Application.Quit();
            iTween.ScaleTo(ExitPanel_Menu, new Vector3(0, 0, 0), 0.5f);
        }
        else
        {
            iTween.ScaleTo(ExitPanel_Menu, new Vector3(0, 0, 0), 0.5f);
        }
    }

    public void Play()
    {
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);

        }

        // Waits for the fade inside LoadScenes, then loads build index 2. GoToLvlSelection below
        // does the same.
        StartCoroutine(LoadScenes(2));

        InPage = PageStatus.GamePlay;
    }
    public void GoToLvlSelection()
    {
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);

        }
        StartCoroutine(LoadScenes(2));

        InPage = PageStatus.GamePlay;
    }


    /// <summary>
    /// Opening sets DeactiveSydetro so the 1 s fade-out also hides the button panel and character,
    /// then slides the info panel to the root position after that second. Closing re-enables both,
    /// fades the buttons back in (2 s at 0.5 per second raises alpha by exactly 1), and drops the
    /// panel 1200 units below the root.
    /// </summary>
    public void ShowInfo(bool Status)
    {
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);

        }
        if (Status)
        {
            FlurryInterface.SendGenericEvent("Info");


            GetComponent<Animator>().SetTrigger("FadeIn");

            StartCoroutine(SwitchAlphaDecre(ButtonPanel_M, 1.0f, -1.5f, null));
            DeactiveSydetro = true;
            iTween.MoveTo(InfoPanel_M, iTween.Hash("x", InfoPanel_M.transform.root.position.x, "y", InfoPanel_M.transform.root.position.y, "delay", 1.0f, "time", 1.5f));
            InPage = PageStatus.Info;
        }
        else
        {
            GetComponent<Animator>().SetTrigger("FadeOut");

            ButtonPanel_M.SetActive(true);

            SydetroCharacter.SetActive(true);
            StartCoroutine(SwitchAlphaDecre(ButtonPanel_M, 2.0f, 0.5f, null));
            iTween.MoveTo(InfoPanel_M, iTween.Hash("x", InfoPanel_M.transform.root.position.x, "y", InfoPanel_M.transform.root.position.y - 1200, "delay", 0.1f, "time", 0.7f));
            InPage = PageStatus.Menu;
        }
    }

    public void ShowMoreGames(bool Status)
    {
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);

        }
        if (Status)
        {
            // The page opens only if CheckForInternet reports a network route. Otherwise a native
            // dialog is shown and InPage stays unchanged.
            if (CheckForInternet())
            {
                FlurryInterface.SendGenericEvent("MoreGames");
                GetComponent<Animator>().SetTrigger("FadeIn");
                StartCoroutine(SwitchAlphaDecre(ButtonPanel_M, 1.0f, -1.5f, null));
                MoreGames_Panel.SetActive(true);
                DeactiveSydetro = true;

                InPage = PageStatus.MoreGames;
                // Targets use InfoPanel_M's root position. Closing moves the panel 2000 units to
                // the right of it.
                iTween.MoveTo(MoreGames_Panel, iTween.Hash("x", InfoPanel_M.transform.root.position.x, "y", InfoPanel_M.transform.root.position.y, "delay", 1.0f, "time", 1.5f));
                // The child scroller is reset on both open and close, so the list always starts
                // from its initial position.
                MoreGames_Panel.transform.GetChild(0).GetComponent<SnapVerical>().ResetOnStart();
            }
            else
            {
                AndroidMessage.Create("Sorry", "No Internet");
            }
        }
        else
        {
            GetComponent<Animator>().SetTrigger("FadeOut");

            ButtonPanel_M.SetActive(true);

            StartCoroutine(SwitchAlphaDecre(ButtonPanel_M, 2.0f, 0.5f, null));
            SydetroCharacter.SetActive(true);
            iTween.MoveTo(MoreGames_Panel, iTween.Hash("x", InfoPanel_M.transform.root.position.x + 2000, "y", InfoPanel_M.transform.root.position.y, "delay", 0.1f, "time", 0.7f));
            MoreGames_Panel.transform.GetChild(0).GetComponent<SnapVerical>().ResetOnStart();
            InPage = PageStatus.Menu;
        }
    }

    /// <summary>
    /// Closing returns InPage to Customisation rather than Menu, so the next Escape goes back to
    /// the menu.
    /// </summary>
    public void ShowOutOfTokensPanel(bool Status)
    {
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);

        }
        if (Status)
        {
            iTween.ScaleTo(InsufficientTokens_M, iTween.Hash("x", 1, "y", 1, "time", 0.5f));
            InPage = PageStatus.OutOfTokens;
        }
        else
        {
            iTween.ScaleTo(InsufficientTokens_M, iTween.Hash("x", 0, "y", 0, "delay", 0.1f, "time", 0.5f));
            InPage = PageStatus.Customisation;
        }
    }

    public void MoreGamesGotOLink(string Game)
    {
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);

        }
        FlurryInterface.SendGenericEvent("Click_" + Game);
        // Game is appended as the store listing's id query value.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Game);
    }

    /// <summary>
    /// Sets the fade helper's factor to 1 and starts it if one exists. The fixed 1 s wait gives the
    /// fade time before the scene changes, whether or not a helper was found.
    /// </summary>
    IEnumerator LoadScenes(int SceneNo)
    {
        if (Fading.F_instance != null)
        {
            Fading.F_instance.FadeFactor = 1;
            Fading.F_instance.StartFadeInAndOut();
        }

        yield return new WaitForSeconds(1);
        SceneManager.LoadScene(SceneNo);
    }

    public void WatchVideoForTokens()
    {
        SuperSonicADS.Instance.RewardForTokens();
        Debug.Log("WAtcVideo");
    }

    public void OpenDorrotecWebsite(string Link)
    {
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);

        }
       
        // Link is appended to a fixed base address.
        Application.OpenURL("http://games.example/" + Link);
    }

    public void OpenShareLinks(string Link)
    {
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);

        }
        Debug.Log("Links..." + Link);
        // The link opens, and the analytics event is sent, only when a network route is reported.
        if (CheckForInternet())
        { 
        Application.OpenURL(Link);
            FlurryInterface.SendGenericEvent ("Share " + Link);
        }
        else
        {
            AndroidMessage.Create("Sorry", "No Internet");


        }

    }



    /// <summary>
    /// Expands or collapses the three share buttons. The offset is a quarter of the canvas Y
    /// position, negated; for example, a canvas at y 540 moves each button by -135 along X.
    /// </summary>
    public void ShowShare(GameObject ObjToChangeSpr)
    {
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);

        }
       
        float ObjectPos;

        Vector3 CanvasPosition = ButtonPanel_M.transform.parent.GetComponent<RectTransform>().position;

        ObjectPos = -(CanvasPosition.y) / 4;

        float Fb_MenuPosX = Fb_Menu.GetComponent<RectTransform>().transform.position.x;
        // On expand, the tween that ends with Share_Menu as its parameter flips InSettings to
        // true. Until that happens a second tap falls through both branches and does nothing.
        if (!Youtube_Menu.activeInHierarchy)
        {
            Youtube_Menu.SetActive(true);
            iTween.MoveAdd(Twitter_Menu, iTween.Hash("x", ObjectPos, "time", 0.5f, "delay", 0f, "islocal", false, "easetype", iTween.EaseType.spring,
                           "oncomplete", "ChangeGameObjState", "oncompletetarget", gameObject, "oncompleteparams", Fb_Menu, "ignoretimescale", true));
            iTween.MoveAdd(Youtube_Menu, iTween.Hash("x", ObjectPos, "time", 0.5f, "delay", 0f, "islocal", false, "easetype", iTween.EaseType.spring,
                           "oncomplete", "ChangeGameObjState", "oncompletetarget", gameObject, "oncompleteparams", Twitter_Menu, "ignoretimescale", true));
            iTween.MoveAdd(Fb_Menu, iTween.Hash("x", ObjectPos, "time", 0.5f, "delay", 0f, "islocal", false, "easetype", iTween.EaseType.spring,
                           "oncomplete", "ChangeGameObjState", "oncompletetarget", gameObject, "oncompleteparams", Share_Menu, "ignoretimescale", true));
        }
        else if (InSettings)
        {
            // On collapse, InSettings is cleared at once, and each button deactivates itself when
            // its own delayed tween ends.
            InSettings = !InSettings;
            iTween.MoveAdd(Twitter_Menu, iTween.Hash("x", -ObjectPos, "time", 0.4f, "delay", 0.25f, "islocal", false, "easetype", iTween.EaseType.linear,
                           "oncomplete", "ChangeGameObjState", "oncompletetarget", gameObject, "oncompleteparams", Twitter_Menu, "ignoretimescale", true));
            iTween.MoveAdd(Youtube_Menu, iTween.Hash("x", -ObjectPos, "time", 0.65f, "delay", 0.5f, "islocal", false, "easetype", iTween.EaseType.linear,
                           "oncomplete", "ChangeGameObjState", "oncompletetarget", gameObject, "oncompleteparams", Youtube_Menu, "ignoretimescale", true));
            iTween.MoveAdd(Fb_Menu, iTween.Hash("x", -ObjectPos, "time", 0.2f, "delay", 0f, "islocal", false, "easetype", iTween.EaseType.linear,
                           "oncomplete", "ChangeGameObjState", "oncompletetarget", gameObject, "oncompleteparams", Fb_Menu, "ignoretimescale", true));

        }
    }

    /// <summary>
    /// Share_Menu is only a signal to flip InSettings. Any other object toggles its active state,
    /// and its scale is reset to one when it is re-activated.
    /// </summary>
    public void ChangeGameObjState(GameObject Obj)
    {
        if (Obj == Share_Menu)
        {
            InSettings = !InSettings;
            return;
        }

        if (Obj.activeInHierarchy)
            Obj.SetActive(false);
        else
        {
            Obj.transform.localScale = Vector3.one;
            Obj.SetActive(true);
        }
    }
    public void ShowAchievements()
    {
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);

        }
        // Delegates entirely to the achievement manager, which shows the achievements UI.
        AchievementManager.Instance.ShowAchievements();
    }

    public void ClearAllAchievements()
    {
        PlayServices_Kaabil.Instance.ResetAllAchievements();
    }

    public void ReceiveFromCloud()
    {

    }

    public void ClearCloud()
    {
    }
    public void CartScreen()
    {

        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);

        }
    }

    public void GoToCustomisation()
    {


        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);

        }
        // Fades the button panel out over 1 s and then fades the customisation panel in, with only
        // the Sydetro customisation screen active.
        StartCoroutine(SwitchAlphaDecre(ButtonPanel_M, 1, -1.5f, CustomisationPanel_M));

        YamiCustomScreen.gameObject.SetActive(false);
        SydetroCustomScreen.gameObject.SetActive(true);

        InPage = PageStatus.Customisation;
    }

    public void CustomisToMenu()
    {
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);

        }

        // Does nothing unless the customisation page is current, apart from the click sound.
        if (InPage == PageStatus.Customisation)
        {
            StartCoroutine(SwitchAlphaDecre(CustomisationPanel_M, 1, -1.5f, ButtonPanel_M));
            SydetroCharacter.SetActive(true);

            YamiCharacter.SetActive(false);

            // Achievements are checked on every return from customisation.
            AchievementManager.Instance.CheckForAchievemnts();

            InPage = PageStatus.Menu;
        }
    }

    /// <summary>
    /// Only one fade can run at a time, because each call overwrites the shared FadeObj and
    /// FadeFactor used by Update. The panel stays non-interactable for Timer seconds.
    /// </summary>
    IEnumerator SwitchAlphaDecre(GameObject Obj, float Timer, float IncrFact, GameObject ObjToShow)
    {
        FadeObj = Obj;
        DoFade = true;
        FadeFactor = IncrFact;
        Obj.GetComponent<CanvasGroup>().interactable = false;
        yield return new WaitForSeconds(Timer);
        Obj.GetComponent<CanvasGroup>().interactable = true;
        DoFade = false;

        // Mathf.Sign returns 1 for zero, so only a negative IncrFact (a fade-out) can hide the
        // panel and the character. DeactiveSydetro is cleared here, so it acts once per fade-out.
        if (Mathf.Sign(IncrFact) == -1 && DeactiveSydetro)
        {
            Obj.SetActive(false);
            SydetroCharacter.SetActive(false);
            DeactiveSydetro = false;
        }

        // Chains a second fade: the next panel starts at alpha 0 and rises by 0.8 per second for 2
        // s, which reaches full opacity after about 1.25 s.
        if (ObjToShow != null)
        {
            Obj.SetActive(false);
            ObjToShow.SetActive(true);
            ObjToShow.GetComponent<CanvasGroup>().alpha = 0;
            StartCoroutine(SwitchAlphaDecre(ObjToShow, 2, 0.8f, null));
        }
    }

    /// <summary>
    /// True opens the contest, or a help panel explaining why it can't open, and needs a network
    /// route. False closes the help panel and restores menu music.
    /// </summary>
    public void CheckForContest(bool Status)
    {
        if (Status)
        {
            if (CheckForInternet())
            {
                FlurryInterface.SendGenericEvent("ContestClick");
                if (SoundManager.SharedInstance != null)
                {
                    SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);

                }
                // More than five levels are needed. A score already submitted to the database
                // shows the submitted message instead of the trivia.
                if (PlayerPrefs.GetInt("LevelNumber") > 5)
                {
                    if (PlayerPrefs.GetInt("SubmittedToDB") == 0)
                    {
                        // OpenContest sets InPage to Contest before PlayContestAudio runs, so
                        // PlayAudio then picks the contest clip.
                        OpenContest();
                        PlayContestAudio();
                        InPage = PageStatus.Contest;
                    }
                    else
                    {
                        iTween.ScaleTo(ContestHelp, new Vector3(1, 1, 1), 0.5f);
                        ContestHelpText.text = "Your trivia score has been submitted.\nYou May be the lucky winner...!";
                        InPage = PageStatus.ContestHelp;
                    }
                }
                else
                {
                    InPage = PageStatus.ContestHelp;
                    if (PlayerPrefs.GetInt("SubmittedToDB") == 0)
                    {
                        iTween.ScaleTo(ContestHelp, new Vector3(1, 1, 1), 0.5f);
                        ContestHelpText.text = "Unlock 5 Levels to play contest";
                    }
                    else
                    {
                        iTween.ScaleTo(ContestHelp, new Vector3(1, 1, 1), 0.5f);
                        ContestHelpText.text = "Your trivia score has been submitted.\nYou May be the lucky winner...!";
                    }
                }
            }
            else
            {
                AndroidMessage.Create("Sorry", "No Internet");
            }


        }
        else
        {
            iTween.ScaleTo(ContestHelp, new Vector3(0, 0, 0), 0.5f);
            SwitchingAudio();
            InPage = PageStatus.Menu;
        }
    }
    /// <summary>
    /// Enables the database and trivia components together with the contest root. BackFromTrivia
    /// disables the same set.
    /// </summary>
    public void OpenContest()
    {

        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);

        }

        DbCommunication.enabled = true;
        TriviaMan.enabled = true;
        Contest.SetActive(true);
        InPage = PageStatus.Contest;
    }

    public void BackFromTrivia()
    {
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);

        }

        ContestDisplay.SetActive(false);
        DbCommunication.enabled = false;
        TriviaMan.enabled = false;
        Contest.SetActive(false);
        SwitchingAudio();
        InPage = PageStatus.Menu;
    }

    /// <summary>
    /// The saved flag and SoundValue are flipped separately. Start makes them agree, so they stay
    /// paired. The click plays after the volume change, so it is heard only when turning sound on.
    /// </summary>
    public void ToggleSound()
    {
        if (PlayerPrefs.GetInt("IsSound") == 1)
            PlayerPrefs.SetInt("IsSound", 0);
        else
            PlayerPrefs.SetInt("IsSound", 1);

        if (SoundValue)
        {
            Sound_Menu.transform.GetChild(1).GetComponent<Image>().sprite = Sound_Off;
            AudioListener.volume = 0;
        }
        else
        {
            Sound_Menu.transform.GetChild(1).GetComponent<Image>().sprite = Sound_On;
            AudioListener.volume = 1;
        }

        SoundValue = !SoundValue;


        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1.0f);

        }

    }



    public void ChangeSpriteColor(GameObject ObjToChange)
    {
        // While the share buttons are collapsed, a press on any of them just hides it.
        if (ObjToChange == Fb_Menu && !InSettings)
        {
            Fb_Menu.SetActive(false);
            return;
        }

        if (ObjToChange == Youtube_Menu && !InSettings)
        {
            Youtube_Menu.SetActive(false);
            return;
        }

        if (ObjToChange == Twitter_Menu && !InSettings)
        {
            Twitter_Menu.SetActive(false);
            return;
        }

        // Swaps black and white between the first two children. Any colour other than exact black
        // on child 0 counts as the white state.
        if (ObjToChange.transform.GetChild(0).GetComponent<Image>().color == Color.black)
        {

            ObjToChange.transform.GetChild(0).GetComponent<Image>().color = Color.white;
            ObjToChange.transform.GetChild(1).GetComponent<Image>().color = Color.black;
        }
        else
        {
            ObjToChange.transform.GetChild(0).GetComponent<Image>().color = Color.black;
            ObjToChange.transform.GetChild(1).GetComponent<Image>().color = Color.white;
        }
    }

    public void SendFlurry()
    {
        FlurryInterface.SendEvent();
    }
    public void ClickedButton(GameObject Btnname)
    {
        print("clickedButton......." + Btnname);
    }

    public void RstoreBut()
    {
        
        IOSInapp_Scipt.Instance.Restore();
    }

    /// <summary>
    /// Both Wi-Fi and mobile data count as online. Reachability only reports the kind of network
    /// route, so true does not prove that a server will answer.
    /// </summary>
    public bool CheckForInternet()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            // Wi-Fi (LAN)
            return true;
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // No Internet
            return false;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            //3g/4g
            return true;
        }
        return false;
     }
}
