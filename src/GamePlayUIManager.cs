/*
 * Runs the in-level interface: Start restores sound state, level number and energy from
 * PlayerPrefs, starts the intro and background music, fills the objective popup and the
 * hidden-coin count, and draws the energy bar. Button handlers then pause, open the settings tray,
 * toggle sound, and leave the level through retry, reload, level selection, home or next level.
 * Each exit goes through the LoadScenes coroutine, and several of them first lower the stored
 * energy value. When energy reaches zero, the current time is saved and a timer flag is set. Other
 * scripts reach the component through the static Instance.
 */
using UnityEngine;
using AdvanceAudioSys;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;



public class GamePlayUIManager : MonoBehaviour
{
	// Level number
	public int CurrentLevel;

	/// <summary>
	/// Assigned in Awake. If several of these components exist, the last one to wake wins. Other
	/// scripts and this class's own analytics calls read CurrentLevel through it.
	/// </summary>
	public static GamePlayUIManager Instance;

	// UI panels
	public GameObject PausePopUp;
	public GameObject GamneOverPopUp;
	public GameObject ObjectivePopup;
	public GameObject Sound_GP;
	public GameObject Settings_GP;
	public GameObject Retry_GP;
	public GameObject LvlSelctn_GP;
	public GameObject UseHints_GP;
	public GameObject UseMarbles_GP;
	public GameObject CharacterSwitch_GP;
	public GameObject TokensCount_GP;
	public GameObject GamePlayPanel;
	public GameObject LvlFailPanel;
	public GameObject LvlCmpltePanel;
	public GameObject HiddenCoinText;

	/// <summary>
	/// Tracks whether sound is on. Start sets it from the IsSound preference, and ToggleSound flips
	/// it alongside that preference.
	/// </summary>
	public bool SoundValue;
	public bool LevelCompleted;

	// Tokens count
	public int[] LevelTokensCount;

	public Sprite Sound_On;
	public Sprite Sound_Off;

	public string[] ObjectiveText;
	public string[] CharText;
    public bool MarbleCheck;
    public bool GameBgLoop;
    /// <summary>
    /// Chooses which of two background loops ChangeBgMusic plays next. It flips on every call.
    /// </summary>
    public bool BgCheck;
    /// <summary>
    /// Becomes true only after the settings tray has finished sliding open, through the
    /// ChangeSpriteColor callback. ShowSettings closes the tray only while it is true.
    /// </summary>
    public bool InSettings;


	public GameObject SydetroObjective;
	public GameObject YamiObjective;

    public int MarbleClick;
	#region Variables

    /// <summary>
    /// Number of lit segments, from 0 to 5, shown by UpdateEnergyBar. Retry, reload, fail and
    /// level-selection paths lower it and write it back to EnergyBarVal, so it can go below zero.
    /// </summary>
    public int EnergyBarValue;
    public int RemaingTokens;
    public int TokensHaving;
    public Sprite Yami_Spr;
    public GameObject EnergyBar;
    public Color EmptyEnerBar;
    public Color FullEnerBar;
    /// <summary>
    /// Guards ShowLevelFail so that it acts once per scene. Start resets it.
    /// </summary>
    public bool Once;
    public Text TokenCounter;
	#endregion


	/// <summary>
	/// Runs before any Start, so other components can use Instance from their own Start.
	/// </summary>
	private void Awake()
	{
		//singlton class
		Instance = this;
	}
	#region main_methods

	// Initializes Start
	private void Start()
	{
        // Resets the time scale in case the previous scene was left while paused.
        Time.timeScale = 1;

        Once = false;
		// checking sound fuctionaly
		if (PlayerPrefs.GetInt("IsSound") == 0)
		{
			Sound_GP.transform.GetChild(1).GetComponent<Image>().sprite = Sound_Off;

			AudioListener.volume = 0;
            SoundValue = false;
		}
		else
		{
			Sound_GP.transform.GetChild(1).GetComponent<Image>().sprite = Sound_On;
            AudioListener.volume = 1;
            SoundValue = true;
		}
        // Setting current level number
        CurrentLevel = PlayerPrefs.GetInt("CurrLvl");
        // CurrLvl is stored zero-based, so it is shifted to the 1-based level. For example, a
        // stored 2 gives level 3. LoadNextLevel writes it back as CurrentLevel - 1.
        CurrentLevel++;
        EnergyBarValue = PlayerPrefs.GetInt("EnergyBarVal");
        // This is stored before the zero check below, so a stored -1 is saved here as 0 even
        // though play continues as level 1.
        PlayerPrefs.SetInt("PrevoiusPlayedLvl", CurrentLevel);

        RemaingTokens = 0;
        TokensHaving = 0;

        if (CurrentLevel == 0)
        {
            CurrentLevel = 1;
        }

        if (SoundManager.SharedInstance != null)
        {
           // Fades out whatever is playing and then starts the level's background loop. See
           // SwitchingAudio.
           SwitchingAudio();
        }

		if (SceneManager.GetActiveScene().name != "_Level10")
		{
			GamePlayPanel.SetActive(false);
		}


		ObjectiveText = new string[30];
		CharText = new string[30];

        // Setting up background music with respect to scenes
        GameBgLoop = false;

		// Playing intro tune
        if (SoundManager.SharedInstance != null)
        {
            // Levels 1 to 10 use one intro tune and levels 11 and above use another. PlayAudio
            // splits at the same boundary for the background loop.
            if (CurrentLevel < 11)
            {
                SoundManager.SharedInstance.PlayClip("SydetroIntroTune_Sfx", 0.7f);
            }
            else
            {
                SoundManager.SharedInstance.PlayClip("SydetroIntro From11lvl_Sfx", 0.7f);
            }
        }

		if(CurrentLevel == 4)
		{
			SydetroObjective.transform.GetChild(0).GetComponent<Image>().sprite = Yami_Spr;
		}

		// The character switch button is shown only on levels 6, 7, 9 and 10.
		if(CurrentLevel == 6 || CurrentLevel == 7 || CurrentLevel == 9 || CurrentLevel == 10)
		{
			CharacterSwitch_GP.SetActive(true);
		}
		else
		{
			CharacterSwitch_GP.SetActive(false);
		}

        // The character line is looked up at CurrentLevel - 1, so level 1 reads entry 0. Levels
        // above 30 would index past the 30-entry array.
        ObjectivePopup.transform.GetChild(0).GetChild(2).GetComponent<Text>().text = TextForCharacter(CurrentLevel - 1);

        UpdateTokensCount();
        // Draws the bar from the stored value read above, before any decrement in this scene.
        UpdateEnergyBar(EnergyBarValue);
	}

    /// <summary>
    /// Colours bar children 1 to 5, leaving child 0 untouched. A child is full when its index is at
    /// most Value. For example, Value 3 fills children 1 to 3 and empties 4 and 5. A value of 0 or
    /// below leaves all five empty, and 5 or more fills them all.
    /// </summary>
    public void UpdateEnergyBar(int Value)
    {
        for(int i = 1; i < 6; i++)
        {
            if(i <= Value)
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
    /// LevelTokensCount is indexed by the 1-based level, so it needs at least CurrentLevel + 1
    /// entries. For example, level 3 with three tokens, two of whose HidObj_3_i keys equal 1,
    /// counts 2. That leaves 1, shown as "Collect 1 Hidden  Coin".
    /// </summary>
    public void UpdateTokensCount()
    {

        RemaingTokens = 0;
        for (int i = 0; i < LevelTokensCount[CurrentLevel]; i++)
        {

            if (PlayerPrefs.GetInt("HidObj_" + CurrentLevel + "_" + i) == 1)
            {
                RemaingTokens++;
            }
        }
        // Counter text and wording use the level total minus the keys found set to 1.
        TokensHaving = LevelTokensCount[CurrentLevel] - RemaingTokens;
        TokenCounter.text = TokensHaving.ToString();

        // The plural wording is used only above 1. Both 1 and 0 take the singular text.
        if (TokensHaving > 1)
        {
            HiddenCoinText.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Collect " + TokensHaving + " Hidden  Coins";
        }
        else
        {
             HiddenCoinText.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Collect " + TokensHaving + " Hidden  Coin";
        }

        // With nothing left to show, the coin text and the token counter are both hidden. Later
        // calls never reactivate them.
        if(TokensHaving == 0)
        {
            HiddenCoinText.SetActive(false);
            TokensCount_GP.SetActive(false);
        }
    }

	/// <summary>
	/// When hiding, the toggle is switched off first, so the marble button does not come back
	/// already on.
	/// </summary>
	public void MarbleButActivDeactiv(bool Status)
	{
		if(!Status)
		{
			UseMarbles_GP.GetComponent<Toggle>().isOn = Status;
		}

		UseMarbles_GP.SetActive(Status);
	}
	#endregion



	#region Boolean_Properties
	// switching to back ground

	public void SwitchingAudio()
	{
		// If a sound is tracked, the first one fades to silence over 1.5 seconds and then
		// PlayAudio is called on this object. The fade ignores the time scale, so it also
		// completes while paused. With nothing tracked, PlayAudio runs at once.
		if (SoundManager.SharedInstance.m_ptrSounds.Count != 0)
		{
			iTween.AudioTo(SoundManager.SharedInstance.m_ptrSounds[0], iTween.Hash("audiosource", SoundManager.SharedInstance.m_ptrSounds[0].GetComponent<AudioSource>(), "volume", 0f, "time", 1.5f, "easetype", iTween.EaseType.linear, "oncomplete", "PlayAudio", "oncompletetarget", this.gameObject, "ignoretimescale", true));
		}
		else
		{
			PlayAudio();
		}
	}

	/// <summary>
	/// Stops all sounds and starts a looping background clip at volume 0. It then fades the first
	/// tracked source up to 1 over 1.5 seconds. Levels below 11 get one loop and level 11 onward
	/// another.
	/// </summary>
	public void PlayAudio()
	{
        if (CurrentLevel < 11)
        {
            SoundManager.SharedInstance.StopSoundsWhileSceneChange();
            SoundManager.SharedInstance.PlayClip("MelodyBeatLoop_InGameBG", 0, true);
            if (SoundManager.SharedInstance.m_ptrSounds.Count > 0)
            {
                iTween.AudioTo(SoundManager.SharedInstance.m_ptrSounds[0], iTween.Hash("audiosource", SoundManager.SharedInstance.m_ptrSounds[0].GetComponent<AudioSource>(), "volume", 1f, "time", 1.5f, "easetype", iTween.EaseType.linear, "oncomplete", string.Empty, "ignoretimescale", true));
            }
        }
        else
        {
            SoundManager.SharedInstance.StopSoundsWhileSceneChange();
            SoundManager.SharedInstance.PlayClip("InenseBG", 0, true);
            if (SoundManager.SharedInstance.m_ptrSounds.Count > 0)
            {
                iTween.AudioTo(SoundManager.SharedInstance.m_ptrSounds[0], iTween.Hash("audiosource", SoundManager.SharedInstance.m_ptrSounds[0].GetComponent<AudioSource>(), "volume", 1f, "time", 1.5f, "easetype", iTween.EaseType.linear, "oncomplete", string.Empty, "oncompletetarget", this.gameObject, "ignoretimescale", true));
            }
        }
	}

	// changing to back ground
	public void ChangeBgMusic()
	{
		// Stops everything, then starts one of two loops at full volume. The choice alternates
		// with each call through BgCheck.
		SoundManager.SharedInstance.StopSoundsWhileSceneChange();
		if (BgCheck)
		{
			SoundManager.SharedInstance.PlayClip("MelodyBeatLoop_InGameBG", 1, true);
			BgCheck = false;
		}
		else
		{
			SoundManager.SharedInstance.PlayClip("Melody BG New", 1, true);
			BgCheck = true;
		}
	}


    /// <summary>
    /// Refills all 30 entries on each call and returns the one at Lvl. Entries 27 to 29 are empty,
    /// and Lvl must be between 0 and 29.
    /// </summary>
    public string TextForObjective(int Lvl)
    {

        ObjectiveText[0] = "Guide Rohan to home without bumping into civilians";
        ObjectiveText[1] = "Guide Rohan to Reach Studio without bumping into civilians";
        ObjectiveText[2] = "Guide supriya to cross a busy traffic road";
        ObjectiveText[3] = "Guide Rohan to collect bouquet and reach the main road";
        ObjectiveText[4] = "Guide Rohan and Supriya to cross the busy city road while avoiding cars";
        ObjectiveText[5] = "Guide Rohan and Supriya for meetup at Coffee shop";
        ObjectiveText[6] = "Guide Rohan to get out of the dance studio";
        ObjectiveText[7] = "Guide Rohan and Supriya to reach construction site without bumping into workers";
        ObjectiveText[8] = "Rohan and Su are lost.Guide them to meet";
        ObjectiveText[9] = "Rohan and Su are lost.Guide them to meet";
        ObjectiveText[10] = "Rohan and Su are lost.Guide them to meet";
        ObjectiveText[11] = "Help Rohan and Supriya to escape the eve teasers";
        ObjectiveText[12] = "Reach home as fast as possible";
        ObjectiveText[13] = "Reach Police Station.Do not bump into enemy guards";
        ObjectiveText[14] = "Look for any clues in house";
        ObjectiveText[15] = "Reach PCO near railway station";
        ObjectiveText[16] = "Fight the enemy guards and make your way to the old theater";
        ObjectiveText[17] = "Kill the boss and exit the place";
        ObjectiveText[18] = "Police are on a lookout for Rohan. Assist Rohan and escape home";
        ObjectiveText[19] = "Reach PCO near the railway station";
        ObjectiveText[20] = "Make your way to the outhouse";
        ObjectiveText[21] = "Kill Rohit Roy";
        ObjectiveText[22] = "  Revenge is On ! I must escape the place without alerting cops and reach home.";
        ObjectiveText[23] = "Reach the PCO near railway station";
        ObjectiveText[24] = "Take down goons and Reach the Construction Site";
        ObjectiveText[25] = "Take down Ronit’s bodyguard";
        ObjectiveText[26] = "Take down Ronit Roy to complete your revenge and get justice";
        ObjectiveText[27] = string.Empty;
        ObjectiveText[28] = string.Empty;
        ObjectiveText[29] = string.Empty;


        return ObjectiveText[Lvl];
    }

    /// <summary>
    /// Works like TextForObjective. All 30 entries are refilled on each call and entry Lvl is
    /// returned, with entry 29 empty.
    /// </summary>
    public string TextForCharacter(int Lvl)
    {

        CharText[0] = "Hi ! I'm Rohan Bhatnagar. I can’t see but I can walk to the sound source. You just tap on the path to make sound.";
        CharText[1] = "Guide Me To Reach home without banging people on the way.";
        CharText[2] = "I'm Getting late to work ! Guide Me to reach the Studio.";
        CharText[3] = "Hi ! I’m Supriya. I can’t see but I can walk to the sound source. You just tap on the path to make sound.";
        CharText[4] = " My first Date with Supriya !  I should gift her a flower Bouquet.";
        CharText[6] = "A man's confidence in himself is his true strength. We are not weak. We have to just help each other.";
        CharText[5] = "Supriya and Me are meeting at Coffee Shop. Our First Date !Guide us to reach The coffee Shop.";
        CharText[7] = " Supriya plays the Piano for students who come for Dance Class ! I should surprize her. I think, We like each other.";
        CharText[8] = "I have booked new apartment for us. We would be  shifting there very soon. Would you like to see the building ? ";
        CharText[9] = "We had lot of  fun at amusement park. We should reach home safe. It’s Late !.";
        CharText[10] = "What happened Su ! Let's go to Police Station. We must file complaint against them.";
        CharText[11] = "We should reach hospital.That's the only way to get help from Police !";
        CharText[12] = "Su !What happened ? Why are you not picking phone ? I must reach home.";
        CharText[13] = "She wrote something for me. What's in that letter ? ";
        CharText[14] = "I lost her forever ! They destroyed my world. If the law had helped me,I wouldn't have to do anything. Now I will have to…";
        CharText[15] = "Wasim is responsible for Supriya's Death. He must Die ! I have to reach PCO.";
        CharText[16] = "Wasim will come to Old Theatre. This would be his last day. I have to reach there before him .";
        CharText[17] = "Wasim ! You killed Supriya. You have to Die ! ";
        CharText[18] = "I should not get caught by Police. I must escape from this theatre.";
        CharText[19] = "I have take down all the threats. I am Worthy of her love !";
        CharText[20] = "Amit Rao ! It's your turn now. I need to reach PCO.";
        CharText[21] = " Amit Rao Shelar ! You will come to Outhouse. That's the right place for you to Die ! I should reach there before him.";
        CharText[22] = "Amit! You have destroyed my world. You must Die now.";
        CharText[23] = "  Revenge is On ! I must escape the place without alerting cops and reach home.";
        CharText[24] = "Madhav Rao Shellar ! You would get to know who killed your brother Amit ! Guide me to reach PCO.";
        CharText[25] = " Madhav Rao Shelar ! I  killed your brother ! I am waiting for you. You will come , won't you ? I hope you won't run away.";
        CharText[26] = "I have take down all the threats. I am Worthy of her love ! ";
        CharText[27] = "Revenge is justice ! You must Die Madhav Rao.";
        CharText[28] = "  Revenge is justice ! You must Die Madhav Rao.";
        CharText[29] = string.Empty;

        return CharText[Lvl];
    }

	//----------------------------------------
	// Show pause
	public void PausePopup()
	{
		// Toggles between paused and running. The popup's active state decides which, and the time
		// scale follows it: 0 while the popup is shown and 1 when it is hidden.
		if (!PausePopUp.activeInHierarchy)
		{
			Time.timeScale = 0;
			PausePopUp.SetActive(true);
		}
		else
		{
			Time.timeScale = 1;
			PausePopUp.SetActive(false);
		}
    }


	#endregion
	#region ui_img_changes
	// Change sprite color when pressed

	public void ChangeSpriteColor(GameObject ObjToChange)
	{
		// Also used as the iTween completion callback of the settings tray. When the opening tween
		// ends with Settings_GP as its argument, InSettings flips to true. After the closing
		// tweens, each tray button is deactivated. Any other object swaps black and white between
		// its first two children.
		if(ObjToChange == Settings_GP)
		{
			InSettings = !InSettings;
			return;
		}
		if (ObjToChange == Retry_GP)
		{
			Retry_GP.SetActive(false);
			return;
		}
		if(ObjToChange == LvlSelctn_GP)
		{
			LvlSelctn_GP.SetActive(false);
			return;
		}
		if(ObjToChange == Sound_GP)
		{
			Sound_GP.SetActive(false);
			return;
		}


		// The colour of the first child decides the swap. If it is black, the first child becomes
		// white and the second black; otherwise the reverse.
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

	#region Objective
	// Show Objective
	public void ShowObjective()
	{

		// Enables this object's Animator and moves the popup to the root canvas position over 0.35
		// seconds, ignoring the time scale.
		GetComponent<Animator>().enabled = true;

		iTween.MoveTo(ObjectivePopup, iTween.Hash("x", ObjectivePopup.transform.root.position.x, "y", ObjectivePopup.transform.root.position.y, "time", 0.35f, "islocal", false, "easetype", iTween.EaseType.linear, "oncomplete", string.Empty, "oncompletetarget", this.gameObject, "oncompleteparams", string.Empty, "ignoretimescale", true));
	}
	// Hide Objective
	public void HideObjective()
	{
 
		// Slides the popup 1500 world units below the root while the animator fades it out.
		// Movement is enabled one second later.
		GetComponent<Animator>().SetTrigger("FadeOut");

		iTween.MoveTo(ObjectivePopup, iTween.Hash("x", ObjectivePopup.transform.root.position.x, "y", ObjectivePopup.transform.root.position.y - 1500, "time", 0.35f, "islocal", false, "easetype", iTween.EaseType.linear, "oncomplete", string.Empty, "oncompletetarget", this.gameObject, "oncompleteparams", string.Empty, "ignoretimescale", true));

        // Invoke uses scaled time, so the start is delayed further while the game is paused.
        Invoke("IsGameStartDelay", 1.0f);

		transform.GetChild(0).gameObject.SetActive(true);

        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1);
        }

        // After the objective closes, the hidden-coin banner opens. It does so only if the
        // banner's x scale is currently 0.
        OpenHiddenCoinsText(true);
	}
	#endregion

    // Start game after hiding objective
    public void IsGameStartDelay()
    {
        // Only one movement component gets the flag. The first character is checked first, and the
        // second only if the first has no instance.
        if (SydetroMovement.Instance != null)
        {
            SydetroMovement.Instance.IsGameStarted = true;
        }
        else if(YamiMovement.Instance != null)
        {
            YamiMovement.Instance.IsGameStarted = true;
        }
    }

	// Show Settings
	public void ShowSettings(GameObject ObjToChangeSpr)
	{
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1);
        }

		// An inactive Sound_GP means the tray is closed. The three buttons are switched on and
		// slid up by fractions of the parent's y position: 1/2, 1/4 and about 3/4.
		if (!Sound_GP.activeInHierarchy)
		{
			Retry_GP.SetActive(true);
			LvlSelctn_GP.SetActive(true);
			Sound_GP.SetActive(true);

			iTween.MoveAdd(Retry_GP, iTween.Hash("y", GamePlayPanel.transform.parent.GetComponent<RectTransform>().position.y / 2, "time", 0.4f, "islocal", false, "easetype", iTween.EaseType.spring, "oncomplete", string.Empty, "oncompletetarget", this.gameObject, "oncompleteparams", Retry_GP, "ignoretimescale", true));
			iTween.MoveAdd(LvlSelctn_GP, iTween.Hash("y", GamePlayPanel.transform.parent.GetComponent<RectTransform>().position.y / 4, "time", 0.4f, "islocal", false, "easetype", iTween.EaseType.spring, "oncomplete", string.Empty, "oncompletetarget", this.gameObject, "oncompleteparams", LvlSelctn_GP, "ignoretimescale", true));
			// Only this tween carries a completion callback. It passes Settings_GP to
			// ChangeSpriteColor, which sets InSettings after the 0.4-second spring.
			iTween.MoveAdd(Sound_GP, iTween.Hash("y", GamePlayPanel.transform.parent.GetComponent<RectTransform>().position.y / 1.33f, "time", 0.4f, "islocal", false, "easetype", iTween.EaseType.spring, "oncomplete", "ChangeSpriteColor", "oncompletetarget", this.gameObject, "oncompleteparams", Settings_GP, "ignoretimescale", true));

		}
		else if(InSettings)
		{
			// Cleared before the buttons move back, so a second press during the closing slide
			// does nothing. If the tray is visible but still opening, InSettings is false and the
			// call does nothing, so tweens never overlap.
			InSettings = !InSettings;
			// Each button slides back by the same amount it rose. On completion it passes itself
			// to ChangeSpriteColor, which deactivates it.
			iTween.MoveAdd(Retry_GP, iTween.Hash("y", -GamePlayPanel.transform.parent.GetComponent<RectTransform>().position.y / 2, "time", 0.4f, "islocal", false, "easetype", iTween.EaseType.linear, "oncomplete", "ChangeSpriteColor", "oncompletetarget", this.gameObject, "oncompleteparams", Retry_GP, "ignoretimescale", true));
			iTween.MoveAdd(LvlSelctn_GP, iTween.Hash("y", -GamePlayPanel.transform.parent.GetComponent<RectTransform>().position.y / 4, "time", 0.4f, "islocal", false, "easetype", iTween.EaseType.linear, "oncomplete", "ChangeSpriteColor", "oncompletetarget", this.gameObject, "oncompleteparams", LvlSelctn_GP, "ignoretimescale", true));
			iTween.MoveAdd(Sound_GP, iTween.Hash("y", -GamePlayPanel.transform.parent.GetComponent<RectTransform>().position.y / 1.33f, "time", 0.4f, "islocal", false, "easetype", iTween.EaseType.linear, "oncomplete", "ChangeSpriteColor", "oncompletetarget", this.gameObject, "oncompleteparams", Sound_GP, "ignoretimescale", true));
		}


        {
            float Direction = 0.0f;
			if (Mathf.Round(Settings_GP.transform.GetChild(0).transform.eulerAngles.z) == 0.0f)
			{
				Direction = -45.0f;
			}
			else
			{
				Direction = 45.0f;
			}
		}
	}


    // Loading Level Selction
    public void GoToLvlSelection()
	{
        // Clears the hint flag. The energy cost depends only on IsWalked.
        PlayerPrefs.SetInt("HintClick", 0);
		if (SoundManager.SharedInstance != null)
		{
			SoundManager.SharedInstance.PlayClip("auButtonClick", 1);
		}

        if(PlayerPrefs.GetInt("IsWalked") == 1)
        {
            EnergyBarValue--;
            PlayerPrefs.SetInt("EnergyBarVal", EnergyBarValue);
        }
        

        // At zero or below, the current time is stored as a binary DateTime string. The timer flag
        // is also set, for whatever reads them in another scene.
        if (EnergyBarValue <= 0)
        {
            PlayerPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString());
            PlayerPrefs.SetInt("EnerBarWithTimer", 1);
        }
		StartCoroutine(LoadScenes(2));
	}

        // Reload the scene or loading a scene
        public void Reload()
        {
            // The branch below is chosen on the energy value before this reload's decrement. For
            // example, with energy 1 and IsWalked set, the level reloads, then energy drops to 0
            // and the timestamp is recorded. The next reload goes to scene 2.
            FlurryInterface.SendGenericEvent("LevelRestart_" + GamePlayUIManager.Instance.CurrentLevel + "Restart");
        PlayerPrefs.SetInt("HintClick", 0);
            if (SoundManager.SharedInstance != null)
            {
                SoundManager.SharedInstance.PlayClip("auButtonClick", 1);
            }
            // Unlike the later check, this branch overwrites any existing timestamp.
            if (EnergyBarValue <= 0)
            {
                PlayerPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString());
                PlayerPrefs.SetInt("EnerBarWithTimer", 1);
                StartCoroutine(LoadScenes(2));
            }
            else
            {

                StartCoroutine(LoadScenes(SceneManager.GetActiveScene().buildIndex));
            }
        // LoadScenes yields for two seconds before loading, so these preference writes finish
        // before the scene changes. HintClick was set to 0 above, so only IsWalked decides the
        // decrement.
        if(PlayerPrefs.GetInt("HintClick") == 0 && PlayerPrefs.GetInt("IsWalked") == 1)
        {
        EnergyBarValue--;
        PlayerPrefs.SetInt("EnergyBarVal", EnergyBarValue);
        }
        // Records the time only if none is stored yet, so an earlier zero-energy timestamp is
        // kept.
        if (EnergyBarValue <= 0 && !PlayerPrefs.HasKey("sysString"))
        {
            PlayerPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString());
            PlayerPrefs.SetInt("EnerBarWithTimer", 1);
        }
    }

    /// <summary>
    /// Reloads the current scene without touching energy or the hint flag.
    /// </summary>
    public void ReloadForHint()
    {
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1);
        }
        StartCoroutine(LoadScenes(SceneManager.GetActiveScene().buildIndex));
    }


    #region ui_button_methods
    //touching marble in lvl1
    public void Marble(bool Result)
    {

        // Ignored while the character is walking. The toggle's current isOn, not the Result
        // argument, decides whether marbles are turned on or off.
        if (SydetroMovement.Instance.IsMoving)
        {
            return;
        }

        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1);
        }

        // Turning marbles on also marks another activity as running on the hint manager. Turning
        // them off clears it.
        bool Value = UseMarbles_GP.GetComponent<Toggle>().isOn;
        if (Value)
        {
            SydetroMovement.Instance.MarbleCheck();

            UIHintMgr.instance.otheractivity = true;
        }
        else
        {
            SydetroMovement.Instance.MarbleUncheck();

            UIHintMgr.instance.otheractivity = false;
        }
        
    }
    // Open Hidden Coins
    public void OpenHiddenCoinsText(bool Status)
    {
        // Opens only when the x scale is exactly 0, so repeated calls while the banner is showing
        // do not restart the three-second close.
        if (Status)
        {
            if (HiddenCoinText.transform.localScale.x == 0)
            {
                iTween.ScaleTo(HiddenCoinText, new Vector3(1, 1, 1), 0.5f);
                StartCoroutine("CloseHiddenItween");
				if (SoundManager.SharedInstance != null)
				{
					SoundManager.SharedInstance.PlayClip("auButtonClick", 1);
				}
            }
        }
        else
        {
            // Collapses the banner horizontally while keeping y and z at 1. This leaves x at 0,
            // which the open check expects.
            iTween.ScaleTo(HiddenCoinText, new Vector3(0, 1, 1), 0.5f);
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the banner stays open while the game is paused.
    /// </summary>
    IEnumerator CloseHiddenItween()
    {
        
        yield return new WaitForSeconds(3.0f);
        OpenHiddenCoinsText(false);
    }
    // Hints button
    public void UseHints()
    {
        float Direction = 0.0f;

        if (Mathf.Round(UseHints_GP.transform.GetChild(0).transform.eulerAngles.z) == 0.0f)
        {
            Direction = -45.0f;
        }
        else
        {
            Direction = 45.0f;
        }
    }
    //Enter and exit marbles
    public void UseMarbles()
    {
        float Direction = 0.0f;

        if (Mathf.Round(UseMarbles_GP.transform.GetChild(0).transform.eulerAngles.z) == 0.0f)
        {
            Direction = -45.0f;
        }
        else
        {
            Direction = 45.0f;
        }
    }

    // Toggle Sound
    public void ToggleSound()
	{
		if (SoundManager.SharedInstance != null)
		{
			SoundManager.SharedInstance.PlayClip("auButtonClick", 1);
		}
		// checking sound is on or off
		if (PlayerPrefs.GetInt("IsSound") == 1)
		{
			// The stored preference and SoundValue are flipped separately. The sprite and listener
			// volume follow SoundValue, as it was before this toggle.
			PlayerPrefs.SetInt("IsSound", 0);
		}
		else
		{
			PlayerPrefs.SetInt("IsSound", 1);
		}
		// A true SoundValue means sound was on, so it is muted and the off sprite is shown.
		if (SoundValue)
		{
			Sound_GP.transform.GetChild(1).GetComponent<Image>().sprite = Sound_Off;
            AudioListener.volume = 0;
		}
		else
		{
			Sound_GP.transform.GetChild(1).GetComponent<Image>().sprite = Sound_On;
            AudioListener.volume = 1;
		}
		SoundValue = !SoundValue;
		
		float Direction = 0.0f;
		if (Mathf.Round(Sound_GP.transform.GetChild(0).transform.eulerAngles.z) == 0.0f)
		{
			Direction = -45.0f;
		}
		else
		{
			Direction = 45.0f;
		}
	}

    /// <summary>
    /// Routes a game-over request into the level-fail flow.
    /// </summary>
    public void gameOverPopUp()
    {
        ShowLevelFail();
    }

	/// <summary>
	/// Escape acts like the settings button. Any mouse release while the tray's retry button is
	/// visible sends the tray to close, which happens only if it has finished opening.
	/// </summary>
	void Update()
	{
        
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			ShowSettings(Settings_GP);
		}

        if (Input.GetMouseButtonUp(0))
        {
            if (Retry_GP.activeInHierarchy)
            {
                ShowSettings(Retry_GP);
            }
        }
    }
    #endregion

    // Ui Buttons
    public void Retry()
    {
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick", 1);
        }

        // Unpauses before the reload, since this can be pressed from a paused state.
        Time.timeScale = 1;
        // Energy is lowered on every retry with no lower bound, and the scene reloads even at
        // zero.
        EnergyBarValue--;

        PlayerPrefs.SetInt("EnergyBarVal", EnergyBarValue);
        StartCoroutine(LoadScenes(SceneManager.GetActiveScene().buildIndex));
        
    }
	/// <summary>
	/// Unpauses and loads build index 1.
	/// </summary>
	public void Home()
	{
		if (SoundManager.SharedInstance != null)
		{
			SoundManager.SharedInstance.PlayClip("auButtonClick", 1);
		}

		Time.timeScale = 1;
		StartCoroutine(LoadScenes(1));
	}

	/// <summary>
	/// Advances the stored level only when the current level is not the highest unlocked one. For
	/// example, playing level 3 with LevelNumber 5 stores CurrLvl 3, which the next Start reads as
	/// level 4. Loading then always goes to the next build index.
	/// </summary>
	public void LoadNextLevel()
	{
		if (SoundManager.SharedInstance != null)
		{
			SoundManager.SharedInstance.PlayClip("auButtonClick", 1);
		}

		// checking level unlocking system
		if (CurrentLevel != PlayerPrefs.GetInt("LevelNumber"))
		{
			CurrentLevel++;

			PlayerPrefs.SetInt("CurrLvl", CurrentLevel - 1);
		}
        // Set to 0 before loading the next level.
        PlayerPrefs.SetInt("ShowObjective", 0);
		StartCoroutine(LoadScenes(SceneManager.GetActiveScene().buildIndex + 1));
        
    }

	/// <summary>
	/// Asks PlayerSwitch to switch to the first character. The Yami button does the same for the
	/// second.
	/// </summary>
	public void Sydetro()
	{
		 PlayerSwitch.instance.SydetroScript();
		 
		if (SoundManager.SharedInstance != null)
		{
			SoundManager.SharedInstance.PlayClip("auButtonClick", 1);
		}
	}
	public void Yami()
	{
         PlayerSwitch.instance.YamiScript();
		if (SoundManager.SharedInstance != null)
		{
			SoundManager.SharedInstance.PlayClip("auButtonClick", 1);
		}
	}

	#endregion

	#region Custom_Functions
	//custome methodd to load a scene
	IEnumerator LoadScenes(int SceneNo)
	{
		// The two-second wait lets the fade play before the scene changes. Time runs again first,
		// since the settings tray's level selection and retry and the hint can be pressed while paused.
		Time.timeScale = 1;
		// The fade runs only if a fading component exists. Otherwise the scene still changes after
		// the wait.
		if (Fading.F_instance != null)
		{
			Fading.F_instance.FadeFactor = 0.5f;
			Fading.F_instance.StartFadeInAndOut();
		}
        
		yield return new WaitForSeconds(2);
		SceneManager.LoadScene(SceneNo);
	}

	//--------------------------
	//game playUi validation methods to show game over and level compelete
	public void ShowLevelFail()
	{

            
            // Acts only on the first failure in a scene, because LoadScenes keeps this object
            // alive for two more seconds.
            if (!Once)
            {
                FlurryInterface.SendGenericEvent("LevelFail_" + GamePlayUIManager.Instance.CurrentLevel);
                GamePlayPanel.SetActive(false);

                // The branch is chosen on energy before the decrement below. For example, with
                // energy 1 the level restarts and the stored value becomes 0, so the next failure
                // goes to scene 2.
                if (EnergyBarValue > 0)
                {
                    StartCoroutine(LoadScenes(SceneManager.GetActiveScene().buildIndex));
                }
                else
                {
                    // Stores the time of running out only if none is stored yet, so an older
                    // timestamp is not reset.
                    if (!PlayerPrefs.HasKey("sysString"))
                    {
                    PlayerPrefs.SetString("sysString", System.DateTime.Now.ToBinary().ToString());
                    PlayerPrefs.SetInt("EnerBarWithTimer", 1);
                }
                    StartCoroutine(LoadScenes(2));
                }
                


                // Written after the load has started. It still lands before the scene changes,
                // because LoadScenes waits two seconds first.
                EnergyBarValue--;
                PlayerPrefs.SetInt("EnergyBarVal", EnergyBarValue);

            // From level 5 onward, when the Ads preference is 0, the level-fail interstitial is
            // requested 1.5 seconds later. This lands before the two-second scene change.
            if (CurrentLevel > 4 &&  PlayerPrefs.GetInt("Ads") == 0)
            {
                Invoke("ShowLvlFailAddWithDelay",1.5f);
            }

                Once = true;
            }
	}

    /// <summary>
    /// Called by name through Invoke from ShowLevelFail.
    /// </summary>
    public void ShowLvlFailAddWithDelay()
    {
        SuperSonicADS.Instance.LevelFailInterstial();
    }

    /// <summary>
    /// Called by name through Invoke from ShowLevelComplete.
    /// </summary>
    public void ShowLvlCmplteAdd()
    {
        SuperSonicADS.Instance.ShowInterstial();
    }

	/// <summary>
	/// Marks the level done, hides the play panel, and sends a finish event. It then checks
	/// achievements, sends saved progress to the cloud, and returns to scene 2.
	/// </summary>
	public void ShowLevelComplete()
	{
		LevelCompleted = true;

		GamePlayPanel.SetActive(false);


	   // Unlocks the next level only when the highest unlocked level is the one just beaten. For
	   // example, LevelNumber 5 and level 5 gives 6, while replaying level 3 leaves it at 5.
	   if(CurrentLevel == PlayerPrefs.GetInt("LevelNumber"))
		{
			PlayerPrefs.SetInt("LevelNumber" ,PlayerPrefs.GetInt("LevelNumber") + 1);
		}

        // The same ad rule as on failure: level 5 and above, with Ads at 0, after 1.5 seconds.
        if (CurrentLevel > 4 && PlayerPrefs.GetInt("Ads") == 0)
        {
            Invoke("ShowLvlCmplteAdd", 1.5f);
        }

        FlurryInterface.SendGenericEvent("LevelFinish_" + GamePlayUIManager.Instance.CurrentLevel + "Complete");
        AchievementManager.Instance.CheckForAchievemnts();
        CloudSave_Kaabil.Instance.SendToCloud();

        // Unlike LoadNextLevel, completion returns to scene 2 rather than the next build index.
        StartCoroutine(LoadScenes(2));
	}

	#endregion
}
