/*
 * Drives the loading screen, main menu, shop and level selection by clicks, key presses and drags.
 * The tests check PlayerPrefs, sprites and tween end positions after each one. The shop tests
 * share Sydetro and Badge to read the customisation screen's state. Reloading a scene by build
 * index shows which choices come back from stored values. Stored energy is set before entering the
 * level selection, so its display and the energy check on starting a level work from those values.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    static Menu Menu => global::Menu.Instance;

    [Fact]
    public void TheLoadingScreenWaitsThenFadesIntoTheMenu()
    {
        Host.Boot();
        // Just before three seconds, the loading scene is still up and its fade still transparent.
        Host.Run(2.9f);
        Assert.Equal("_Loading", SceneName);
        Assert.Equal(0f, Fading.F_instance.FadeCanvas.alpha);
        Host.Run(0.5f);
        Assert.True(Fading.F_instance.FadeCanvas.alpha > 0f);
        Assert.True(Host.RunUntil(() => SceneName == "_MainPage04", 1));
        // The fade clears after the menu loads.
        Assert.True(Host.RunUntil(() => !Fading.F_instance.IsFade && Fading.F_instance.FadeCanvas.alpha == 0f, 2));
        NoErrors();
    }

    [Fact]
    public void TheMenusSoundInfoExitAndSharePanelsOpenAndClose()
    {
        ToMenu();
        Image soundIcon = Menu.Sound_Menu.transform.GetChild(1).GetComponent<Image>();
        Assert.Same(Menu.Sound_On, soundIcon.sprite);
        Assert.True(Host.Click("Sound"));
        Assert.Equal(0, PlayerPrefs.GetInt("IsSound"));
        Assert.Same(Menu.Sound_Off, soundIcon.sprite);
        Assert.Equal(0f, AudioListener.volume);

        Assert.True(Host.Click("Info"));
        Host.Run(3);
        Assert.Equal(Menu.PageStatus.Info, Menu.InPage);
        Assert.Equal(Menu.transform.position.y, Menu.InfoPanel_M.transform.position.y, 3);
        Assert.False(Menu.SydetroCharacter.activeSelf);
        // Escape closes the info page and brings the character back.
        Host.PressKey(KeyCode.Escape);
        Host.Run(1);
        Assert.Equal(Menu.PageStatus.Menu, Menu.InPage);
        Assert.True(Menu.SydetroCharacter.activeSelf);
        Host.Run(1.5f);
        Assert.Equal(1f, Menu.ButtonPanel_M.GetComponent<CanvasGroup>().alpha, 3);

        // Escape on the menu itself opens the exit panel, and a second Escape closes it.
        Host.PressKey(KeyCode.Escape);
        Host.Run(1);
        Assert.Equal(Vector3.one, Menu.ExitPanel_Menu.transform.localScale);
        Host.PressKey(KeyCode.Escape);
        Host.Run(1);
        Assert.Equal(Vector3.zero, Menu.ExitPanel_Menu.transform.localScale);

        Assert.True(Host.Click("Share"));
        // The share icons appear one after another, not together.
        Host.Run(0.3f);
        Assert.True(Menu.Youtube_Menu.activeSelf);
        Assert.False(Menu.Fb_Menu.activeSelf);
        Host.Run(1.5f);
        Assert.True(Menu.Fb_Menu.activeSelf);
        Assert.True(Menu.Twitter_Menu.activeSelf);
        Assert.True(Menu.InSettings);
        Assert.True(Host.Click("Youtube"));
        Assert.Contains("https://www.youtube.com/", Application.OpenedURLs);
        // A tap in the screen's middle closes the share tray.
        Host.Tap(new Vector2(640, 360));
        Host.Run(1.5f);
        Assert.False(Menu.Youtube_Menu.activeSelf);
        Assert.False(Menu.Fb_Menu.activeSelf);
        Assert.False(Menu.InSettings);
        NoErrors();
    }

    [Fact]
    public void TheMoreGamesPagesSnapToTheNearestPage()
    {
        ToMenu();
        Assert.True(Host.Click("MoreGames"));
        Host.Run(0.1f);
        SnapVerical pages = Menu.MoreGames_Panel.transform.GetChild(0).GetComponent<SnapVerical>();
        // The small leftward drag settles on page 2, exactly at its stored position.
        Host.Drag(pages.gameObject, new Vector2(-60, 0), new Vector2(-50, 0));
        Host.Run(2);
        Assert.Equal(2, pages.CurrentObj);
        Assert.Equal(pages.Positions[2], pages.GetComponent<ScrollRect>().content.anchoredPosition);
        Assert.True(Host.Click("MoreGamesBack"));
        Assert.Equal(Menu.PageStatus.Menu, Menu.InPage);
        NoErrors();
    }

    static Customisation Sydetro => Menu.SydetroCustomScreen;
    static Sprite Badge(int item) => Sydetro.TextureButtons[item].transform.GetChild(1).GetComponent<Image>().sprite;

    [Fact]
    public void TheShopBuysWhatTheTokensCoverThenEquipsAndUnequipsAndTheChoiceSurvivesARestart()
    {
        ToMenu();
        Assert.True(Host.Click("Customisation"));
        Host.Run(1.5f);
        Assert.Equal(0, Sydetro.MatToChange);

        // Item2 costs more than the tokens held, so nothing is spent and its slot stays -1.
        Assert.True(Host.Click("Item2"));
        Assert.Equal(50, PlayerPrefs.GetInt("Tokens"));
        Assert.Equal(-1, PlayerPrefs.GetInt("GoggleNum_Sydetro_2"));
        // Item0 costs 20: 50 tokens fall to 30, and the item is unlocked but not yet worn.
        Assert.True(Host.Click("Item0"));
        Assert.Equal(30, PlayerPrefs.GetInt("Tokens"));
        Assert.Same(Sydetro.UnlockedSpr, Badge(0));
        // A second click equips it at no cost.
        Assert.True(Host.Click("Item0"));
        Assert.Same(Sydetro.EqippedSpr, Badge(0));
        Assert.Equal(0, PlayerPrefs.GetInt("WithGoggleSydetro_"));
        Assert.Same(Sydetro.GoggleTex[0], Sydetro.Goggle.mainTexture);
        Assert.Equal(30, PlayerPrefs.GetInt("Tokens"));

        // Reloading the menu scene shows the equipped texture comes back from the stored choice.
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        Host.Run(0.5f);
        Assert.Equal("Goggle0", Sydetro.Goggle.mainTexture.name);
        Assert.True(Host.Click("Customisation"));
        Host.Run(1.5f);
        Assert.True(Host.Click("Item0"));
        Assert.Same(Sydetro.EqippedSpr, Badge(0));
        // Clicking an equipped item takes it off, stores -1 and restores the default texture.
        Assert.True(Host.Click("Item0"));
        Assert.Equal(-1, PlayerPrefs.GetInt("WithGoggleSydetro_"));
        Assert.Same(Sydetro.DefaultTextures[0], Sydetro.Goggle.mainTexture);
        NoErrors();
    }

    [Fact]
    public void TheShopsSlotPickerCharacterToggleAndDragWork()
    {
        ToMenu();
        Assert.True(Host.Click("Customisation"));
        Host.Run(1.5f);
        SnapVerical picker = Sydetro.transform.GetChild(1).GetComponent<SnapVerical>();
        // An upward drag moves the slot picker to slot 2.
        Host.Drag(picker.gameObject, new Vector2(0, 100));
        Host.Run(1);
        Assert.Equal(2, Sydetro.MatToChange);
        Host.Drag(picker.gameObject, new Vector2(40, 0));
        // A sideways drag leaves the picker's x at 0.
        Assert.Equal(0f, picker.GetComponent<ScrollRect>().content.anchoredPosition.x);
        Assert.Same(Sydetro.WatchSpr[0], Sydetro.TextureButtons[0].transform.GetChild(0).GetComponent<Image>().sprite);

        var right = new Vector2[100];
        for (int i = 0; i < right.Length; i++)
            right[i] = new Vector2(5, 0);
        // A hundred 5-pixel drags turn the menu character to 5 degrees.
        Host.Drag(Menu.gameObject, right);
        Assert.Equal(5f, Menu.SydetroCharacter.transform.eulerAngles.y, 3);
        Host.Drag(Menu.gameObject, Array.ConvertAll(right, d => -d));
        Assert.Equal(180f, Menu.SydetroCharacter.transform.eulerAngles.y, 3);

        Assert.True(Host.Click("ToggleCharacter"));
        Assert.False(Menu.SydetroCharacter.activeSelf);
        Assert.True(Menu.YamiCharacter.activeSelf);
        Assert.True(Menu.YamiCustomScreen.gameObject.activeSelf);
        Assert.False(Sydetro.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void TheLevelSelectionShowsTheUnlockedLevelsAndStartsOneOnlyWithEnergy()
    {
        PlayerPrefs.SetInt("LevelNumber", 3);
        ToMenu();
        // Set after the menu is up, so the selection opens with empty energy.
        PlayerPrefs.SetInt("EnergyBarVal", 0);
        Assert.True(Host.Click("Play"));
        Assert.True(Host.RunUntil(() => SceneName == "_LevelSelection", 5));
        Host.Run(1);
        Transform levels = GameObject.Find("Levels").transform;
        // Level3 is the highest unlocked level, so it's highlighted, and Level4 stays locked.
        Assert.True(levels.Find("Level3/Highlight").gameObject.activeSelf);
        Assert.False(levels.Find("Level3/Lock").gameObject.activeSelf);
        Assert.True(levels.Find("Level4/Lock").gameObject.activeSelf);
        Assert.False(levels.Find("Level4/Number").gameObject.activeSelf);

        // With no energy, Level2 shows the insufficient-energy panel instead of loading.
        Assert.True(Host.Click("Level2"));
        Host.Run(1.5f);
        Assert.Equal("_LevelSelection", SceneName);
        Assert.Equal(1f, GameObject.Find("InsufficientEnergy").transform.localScale.x);
        Assert.True(Host.Click("CloseEnergy"));

        PlayerPrefs.SetInt("EnergyBarVal", 1);
        // Reloading the selection scene picks up the single energy cell.
        UnityEngine.SceneManagement.SceneManager.LoadScene(2);
        Host.Run(0.5f);
        // Level5 is locked, so the click does nothing.
        Assert.True(Host.Click("Level5"));
        Host.Run(1.5f);
        Assert.Equal("_LevelSelection", SceneName);
        Assert.True(Host.Click("Level1"));
        Assert.True(Host.RunUntil(() => SceneName == "_Level00", 2));
        // Level1 loads "_Level00" and stores 0 as the current level.
        Assert.Equal(0, PlayerPrefs.GetInt("CurrLvl"));
        NoErrors();
    }

    [Fact]
    public void EmptyEnergyRefillsOneCellPerRegenTimeFromTheStoredTime()
    {
        ToMenu();
        PlayerPrefs.SetInt("EnergyBarVal", 0);
        PlayerPrefs.SetInt("EnerBarWithTimer", 1);
        // The stored time, written with DateTime.ToBinary, lies 600.1 seconds in the past.
        PlayerPrefs.SetString("sysString", DateTime.Now.AddSeconds(-600.1).ToBinary().ToString());
        Assert.True(Host.Click("Play"));
        Assert.True(Host.RunUntil(() => SceneName == "_LevelSelection", 5));
        Host.Run(3);
        // 600.1 seconds refill two cells from zero, and the timer shows over four minutes left for
        // the third.
        Assert.Equal(2, PlayerPrefs.GetInt("EnergyBarVal"));
        // EnerBarWithTimer advances by the same two cells, from 1 to 3.
        Assert.Equal(3, PlayerPrefs.GetInt("EnerBarWithTimer"));
        Image cells = GameObject.Find("EnergyBar").transform.GetChild(2).GetComponent<Image>();
        Assert.Equal(Color.green, cells.color);
        Assert.Equal(Color.grey, GameObject.Find("EnergyBar").transform.GetChild(3).GetComponent<Image>().color);
        Assert.Matches("^04:[0-5][0-9]$", GameObject.Find("EnergyTime").GetComponent<Text>().text);
        NoErrors();
    }
}
