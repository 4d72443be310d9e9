// The host's scenes. Scene files are not part of the project, so each scene the game loads is
// built here in plain code with the objects, components and links its scripts read, and the
// animators get the clips (lengths and animation events) their controllers would hold. Build
// order: 0 loading, 1 menu "_MainPage04", 2 level selection, 3 the first level "_Level00".
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code. Register starts one TriviaServer, whose URLs the loading and
/// menu scenes read, and hands Host a builder per scene name, so it must run before any scene is
/// built. Loading, Menu and LevelSelection each make a camera and a canvas from Obj, Ui, Label,
/// Picture and Btn, fill the scripts' public fields and wire each button's click to a script
/// method; _Level00 goes to a LevelBuilder. Child order is kept wherever scripts read children by
/// index, and store buttons take their iOS or Android purchase call from IOS at build time.
/// </summary>
public static class Scenes
{
    /// <summary>The trivia server stand-in the contest talks to, on this machine.</summary>
    public static TriviaServer Server;
    /// <summary>How "_Level00" is built: the example's first level unless a test gives another.</summary>
    public static Action<LevelBuilder> Level;
    /// <summary>The level built last, with its pieces.</summary>
    public static LevelBuilder Built;
    /// <summary>The iOS build: scene 0 also holds the iOS store and iCloud, and the store buttons buy through them.</summary>
    public static bool IOS;

    public static void Register()
    {
        // Only the first call creates and starts the server; later calls reuse it and only
        // register the scenes again.
        if (Server == null)
        {
            Server = new TriviaServer(0);
            Server.Start();
        }
        // The builders are handed over as delegates and not called here, in the same order as the
        // build order listed above.
        Host.AddScene("_Loading", Loading);
        Host.AddScene("_MainPage04", Menu);
        Host.AddScene("_LevelSelection", LevelSelection);
        Host.AddScene("_Level00", () =>
        {
            // A new LevelBuilder is made on every load of _Level00, so Built always holds the
            // latest level. Level is read at load time, so a builder set after Register still
            // applies, and a null Level falls back to FirstLevel.
            Built = new LevelBuilder();
            (Level ?? (b => b.FirstLevel()))(Built);
        });
    }

    // ---- building blocks ----

    public static GameObject Obj(string name, Transform parent = null, Vector3 position = default)
    {
        // SetParent with worldPositionStays false, followed by localPosition, makes position
        // relative to the parent, or a world position when there is no parent.
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    public static GameObject Ui(string name, Transform parent = null, bool active = true)
    {
        // The RectTransform is created with the object, so callers such as Pages can cast
        // transform to RectTransform. The active flag is set after parenting.
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static Text Label(string name, Transform parent) => Ui(name, parent).AddComponent<Text>();

    public static Image Picture(string name, Transform parent, string sprite = null)
    {
        Image image = Ui(name, parent).AddComponent<Image>();
        // The sprite is a Sprite that has only a name; a null name leaves the image without a
        // sprite.
        image.sprite = sprite == null ? null : new Sprite { name = sprite };
        return image;
    }

    public static Button Btn(string name, Transform parent, UnityAction click, bool active = true)
    {
        // The Image is added beside the Button on the same object, not as a child, so child
        // indexes stay free for TwoImages and labels.
        GameObject go = Ui(name, parent, active);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        b.onClick.AddListener(click);
        return b;
    }

    /// <summary>A store button: BuyFromStore on the Android build, IOSInapp_Scipt's Buy_* on the iOS build.</summary>
    static Button StoreBtn(string name, Transform parent, UnityAction android, Action<IOSInapp_Scipt> ios) =>
        Btn(name, parent, IOS ? () => ios(IOSInapp_Scipt.Instance) : android);

    /// <summary>A UI object whose children 0 and 1 are images, as the buttons the scripts recolour.</summary>
    public static GameObject TwoImages(GameObject go)
    {
        // Called straight after Btn, which adds no children, so Back becomes child 0 and Icon
        // child 1.
        Picture("Back", go.transform);
        Picture("Icon", go.transform);
        return go;
    }

    public static Camera MainCamera(Vector3 position, Vector3 lookAt)
    {
        GameObject go = Obj("Main Camera", null, position);
        // The MainCamera tag is what Camera.main finds, and Program.ScreenPoint uses that camera
        // to turn an object's position into pixels; each scene builder makes one camera.
        go.tag = "MainCamera";
        go.transform.LookAt(lookAt);
        go.AddComponent<AudioListener>();
        return go.AddComponent<Camera>();
    }

    static Texture[] Textures(string prefix, int count)
    {
        // Each texture is 4 by 4 and named by its index; for example, Textures("Goggle", 3) gives
        // Goggle0, Goggle1 and Goggle2.
        var t = new Texture[count];
        for (int i = 0; i < count; i++)
            t[i] = new Texture2D(4, 4) { name = prefix + i };
        return t;
    }

    static Sprite[] Sprites(string prefix, int count)
    {
        var s = new Sprite[count];
        for (int i = 0; i < count; i++)
            s[i] = new Sprite { name = prefix + i };
        return s;
    }

    // ---- 0: loading ----

    static void Loading()
    {
        MainCamera(new Vector3(0, 1, -10), Vector3.zero);
        GameObject canvas = Ui("LoadingCanvas");
        LoadingScript loading = canvas.AddComponent<LoadingScript>();
        // LoadingScript and Galnozalogosetup share the one canvas, and each gets it through its
        // own field.
        loading.LoadingCanvas = canvas;
        loading.WaitTimer = 3;
        Galnozalogosetup logo = canvas.AddComponent<Galnozalogosetup>();
        logo.LoadingCanvas = canvas;
        logo.GalnoZaLogo = Picture("Logo", canvas.transform).gameObject;

        GameObject fade = Ui("FadeCanvas");
        Fading fading = fade.AddComponent<Fading>();
        fading.FadeCanvas = fade.AddComponent<CanvasGroup>();
        // The fade starts fully transparent, at alpha 0, with a fade factor of 1.
        fading.FadeCanvas.alpha = 0;
        fading.FadeFactor = 1;

        // Each manager gets its own root object. AchievementManager's Awake keeps its object
        // across scene loads and destroys later duplicates.
        Obj("SoundManager").AddComponent<SoundManager>();
        Obj("TokenManager").AddComponent<TokenManager>();
        Obj("SuperSonicADS").AddComponent<SuperSonicADS>();
        GameObject services = Obj("PlayServices");
        services.AddComponent<PlayServices_Kaabil>();
        services.AddComponent<CloudSave_Kaabil>();
        services.AddComponent<GameBillingManager_Kaabil>();
        services.AddComponent<NotificationsManager_Kaabil>();
        services.AddComponent<FlurryInterface>();
        // The iOS store and cloud components are added only on the iOS build. StoreBtn's iOS
        // branch reaches the store through IOSInapp_Scipt.Instance when it is clicked.
        if (IOS)
        {
            services.AddComponent<IOSInapp_Scipt>();
            services.AddComponent<Ios_CloudManagerScipt>();
        }
        Obj("AchievementManager").AddComponent<AchievementManager>();
        Obj("FB_Kaabil").AddComponent<FB_Kaabil>();
        // The checker reads its XML address from the server, so Server must exist before this
        // scene is built, which Register ensures.
        Obj("ContestChecker").AddComponent<ContestChecker>().ContestCheckerXML = Server.ContestXmlUrl;
    }

    // ---- 1: menu ----

    static void Menu()
    {
        // The menu camera sits 10 units back at height 1 and looks level at (0, 1, 0).
        MainCamera(new Vector3(0, 1, -10), new Vector3(0, 1, 0));
        GameObject canvas = Ui("MenuCanvas");
        Menu menu = canvas.AddComponent<Menu>();
        canvas.AddComponent<Animator>();
        // Background is added first, so the button panel becomes the canvas's child 1.
        Picture("Background", canvas.transform);

        // Child 1: the button panel; every button after the first has an animator.
        GameObject panel = Ui("ButtonPanel", canvas.transform);
        panel.AddComponent<CanvasGroup>();
        menu.ButtonPanel_M = panel;
        Label("Title", panel.transform);
        // Each panel button gets a disabled Animator and zero scale, so it starts invisible, and
        // then gets its Back and Icon children.
        Button PanelBtn(string name, UnityAction click, bool active = true)
        {
            Button b = Btn(name, panel.transform, click, active);
            b.gameObject.AddComponent<Animator>().enabled = false;
            b.transform.localScale = new Vector3(0, 0, 0);
            TwoImages(b.gameObject);
            return b;
        }
        PanelBtn("Play", menu.Play);
        menu.Sound_Menu = PanelBtn("Sound", menu.ToggleSound).gameObject;
        menu.Info_Menu = PanelBtn("Info", () => menu.ShowInfo(true)).gameObject;
        menu.Moregames_Menu = PanelBtn("MoreGames", () => menu.ShowMoreGames(true)).gameObject;
        menu.Customisation_Menu = PanelBtn("Customisation", menu.GoToCustomisation).gameObject;
        menu.Contest_Menu = PanelBtn("Contest", () => menu.CheckForContest(true)).gameObject;
        menu.Achievmnts_Menu = PanelBtn("Achievements", menu.ShowAchievements).gameObject;
        PanelBtn("ResetAchievements", menu.ClearAllAchievements);
        menu.Cart_Menu = PanelBtn("Cart", () => menu.ShowOutOfTokensPanel(true)).gameObject;
        // Share's lambda reads menu.Share_Menu at click time, after the assignment on this line
        // has finished.
        menu.Share_Menu = PanelBtn("Share", () => menu.ShowShare(menu.Share_Menu)).gameObject;
        // The share tray's buttons start hidden; opening shows them one after another.
        menu.Fb_Menu = PanelBtn("Facebook", () => menu.OpenShareLinks("https://www.facebook.com/"), false).gameObject;
        menu.Youtube_Menu = PanelBtn("Youtube", () => menu.OpenShareLinks("https://www.youtube.com/"), false).gameObject;
        menu.Twitter_Menu = PanelBtn("Twitter", () => menu.OpenShareLinks("https://twitter.com/"), false).gameObject;
        menu.Sound_On = new Sprite { name = "Sound_On" };
        menu.Sound_Off = new Sprite { name = "Sound_Off" };

        GameObject exit = Ui("ExitPanel", canvas.transform);
        // Zero scale hides the exit panel while it stays active.
        exit.transform.localScale = Vector3.zero;
        menu.ExitPanel_Menu = exit;
        Btn("ExitYes", exit.transform, () => menu.ShowExit(true));
        Btn("ExitNo", exit.transform, () => menu.ShowExit(false));

        menu.InfoPanel_M = Ui("InfoPanel", canvas.transform);
        // The info panel is placed through position, not localPosition, 1200 units down in world
        // space.
        menu.InfoPanel_M.transform.position = new Vector3(0, -1200, 0);
        Btn("InfoBack", menu.InfoPanel_M.transform, () => menu.ShowInfo(false));
        menu.MoreGames_Panel = Ui("MoreGamesPanel", canvas.transform, false);
        // The more-games panel starts inactive and 2000 units to the right.
        menu.MoreGames_Panel.transform.position = new Vector3(2000, 0, 0);
        // There are three pages after page 0, four in all, scrolling sideways, with no outfit
        // screen to select.
        Pages("MoreGamesPages", menu.MoreGames_Panel.transform, true, 3, null);
        Btn("MoreGame", menu.MoreGames_Panel.transform, () => menu.MoreGamesGotOLink("com.example.game"));
        Btn("MoreGamesBack", menu.MoreGames_Panel.transform, () => menu.ShowMoreGames(false));

        GameObject tokens = Ui("InsufficientTokens", canvas.transform);
        tokens.transform.localScale = Vector3.zero;
        menu.InsufficientTokens_M = tokens;
        Btn("CloseTokens", tokens.transform, () => menu.ShowOutOfTokensPanel(false));
        Btn("WatchVideo", tokens.transform, menu.WatchVideoForTokens);
        // The purchase path is fixed when the button is built, so changing IOS later leaves
        // existing buttons as they are. The Android product ids are the strings given here.
        StoreBtn("BuyStackOfTokens", tokens.transform, () => menu.BuyFromStore("stack_of_tokens"), s => s.Buy_StackOfCoins());
        StoreBtn("BuyHeapOfTokens", tokens.transform, () => menu.BuyFromStore("heap_tokens"), s => s.Buy_HeapOfTocken());
        StoreBtn("RemoveAds", tokens.transform, () => menu.BuyFromStore("remove_ads"), s => s.Buy_RemoveAds());
        // The cost Text is a child of a label, and Menu gets the inner one; for example,
        // CostOfStackCoins is StackLabel's child named Cost.
        menu.CostOfStackCoins = Label("Cost", Label("StackLabel", tokens.transform).transform);
        menu.CostOfHeapCoins = Label("Cost", Label("HeapLabel", tokens.transform).transform);
        menu.CostOfRemoveAds = Label("Cost", Label("AdsLabel", tokens.transform).transform);
        menu.Restore_M = Btn("Restore", tokens.transform, menu.RstoreBut).gameObject;

        // The outfit shop: its panel, the two characters and the two screens.
        menu.SydetroCharacter = Obj("SydetroModel");
        // Yami starts hidden. The chained assignment below turns both models 90 degrees about the
        // vertical axis.
        menu.YamiCharacter = Obj("YamiModel");
        menu.YamiCharacter.SetActive(false);
        menu.YamiCharacter.transform.eulerAngles = menu.SydetroCharacter.transform.eulerAngles = new Vector3(0, 90, 0);
        GameObject shop = Ui("CustomisationPanel", canvas.transform, false);
        shop.AddComponent<CanvasGroup>();
        menu.CustomisationPanel_M = shop;
        // The same panel serves as both the customisation panel and the store panel.
        menu.StorePanel_M = shop;
        Btn("CustomisationBack", shop.transform, menu.CustomisToMenu);
        // Sydetro's screen is built first and Yami's is hidden once built, so only Sydetro's
        // screen stays active inside the shop.
        Customisation sydetro = OutfitScreen("SydetroCustom", shop.transform, false, menu);
        Customisation yami = OutfitScreen("YamiCustom", shop.transform, true, menu);
        yami.gameObject.SetActive(false);
        // Both screens get the same two references, so either screen can reach itself and the
        // other.
        foreach (Customisation c in new[] { sydetro, yami })
        {
            c.SydetroCustom = sydetro.gameObject;
            c.YamiCustom = yami.gameObject;
        }
        menu.SydetroCustomScreen = sydetro;
        menu.YamiCustomScreen = yami;

        // The trivia contest.
        menu.ContestBuy = StoreBtn("BuyContest", canvas.transform, () => menu.BuyFromStore("contest"), s => s.Buy_Contest()).gameObject;
        menu.StartContest = Btn("StartContest", canvas.transform, menu.OpenContest).gameObject;
        menu.StartContestAFterGame = Ui("StartContestAfterGame", canvas.transform);
        GameObject help = Ui("ContestHelp", canvas.transform);
        help.transform.localScale = Vector3.zero;
        menu.ContestHelp = help;
        menu.ContestHelpText = Label("ContestHelpText", help.transform);
        menu.CostOfContest = Label("CostOfContest", help.transform);
        Btn("ContestHelpClose", help.transform, () => menu.CheckForContest(false));
        menu.ContestDisplay = Ui("ContestDisplay", canvas.transform);
        Contest(canvas.transform, menu);
    }

    /// <summary>A snapping list of pages (SnapVerical on a ScrollRect) with `count` pages after page 0.</summary>
    static SnapVerical Pages(string name, Transform parent, bool horizontal, int count, Customisation select)
    {
        GameObject go = Ui(name, parent);
        ScrollRect scroll = go.AddComponent<ScrollRect>();
        scroll.horizontal = horizontal;
        scroll.vertical = !horizontal;
        // The cast holds because Ui always adds a RectTransform. Pages are parented to this
        // content object.
        scroll.content = (RectTransform)Ui("Content", go.transform).transform;
        SnapVerical snap = go.AddComponent<SnapVerical>();
        // Both arrays hold count + 1 entries, one per page, including page 0.
        snap.Positions = new Vector2[count + 1];
        snap.Objects = new GameObject[count + 1];
        for (int i = 0; i <= count; i++)
        {
            // Pages 0 and 1 share offset 0, and each later page adds 100; with count 3 the offsets
            // are 0, 0, 100 and 200.
            float offset = Math.Max(0, i - 1) * 100f;
            // Horizontal lists move left, which gives (0,0), (0,0), (-100,0) and (-200,0) for
            // count 3. Vertical lists move up along y.
            snap.Positions[i] = horizontal ? new Vector2(-offset, 0) : new Vector2(0, offset);
            GameObject page = Ui("Page" + i, scroll.content);
            page.AddComponent<Image>();
            // Each page is an Image and a Button, with a Circle picture as its child 0.
            page.AddComponent<Button>();
            Picture("Circle", page.transform);
            snap.Objects[i] = page;
        }
        // MovingMaxObj is count, which is the last page index.
        snap.MovingMaxObj = count;
        snap.MaxScale = 1f;
        snap.MinScale = 0.7f;
        snap.DotsVisible = new Image[0];
        // select is null for the more-games list and is the owning outfit screen for slot pickers.
        snap.SelectCustomObj = select;
        return snap;
    }

    /// <summary>One character's outfit screen: its item buttons (child 0) and slot picker (child 1).</summary>
    static Customisation OutfitScreen(string name, Transform parent, bool isYami, Menu menu)
    {
        GameObject go = Ui(name, parent);
        Customisation c = go.AddComponent<Customisation>();
        // Items is child 0; the slot picker below becomes child 1 and the toggle child 2.
        GameObject items = Ui("Items", go.transform);
        c.TextureButtons = new Button[3];
        for (int i = 0; i < 3; i++)
        {
            // A for loop's variable is shared by all its iterations, so each listener captures its
            // own copy; Item2's click calls ChangeMaterial(2).
            int item = i;
            Button b = Btn("Item" + i, items.transform, () => c.ChangeMaterial(item));
            Picture("Icon", b.transform);
            // Each item button holds Icon, then a Badge with a Tag whose child Text shows the
            // price.
            Image badge = Picture("Badge", b.transform);
            Label("Price", Ui("Tag", badge.transform).transform);
            c.TextureButtons[i] = b;
        }
        // There are five pages after page 0, six in all, scrolling vertically and tied to this
        // screen.
        Pages("SlotPicker", go.transform, false, 5, c);
        Image toggle = Picture("ToggleCharacter", go.transform, isYami ? "Toggle_rohan" : "Toggle_yami");
        // The toggle's Button is added to the picture itself, and the click passes that object to
        // ToggleCharacter.
        toggle.gameObject.AddComponent<Button>().onClick.AddListener(() => c.ToggleCharacter(toggle.gameObject));
        c.NumbrOfTokens = Label("Tokens", go.transform);
        c.IsYami = isYami;
        c.PrefsSaveCharc = isYami ? "Yami_" : "Sydetro_";
        c.SydetroCha = menu.SydetroCharacter;
        c.YamiChar = menu.YamiCharacter;
        c.JacketObj = Obj("Jacket", menu.SydetroCharacter.transform);
        c.ShirtObj = Obj("Shirt", menu.SydetroCharacter.transform);
        c.HatObj = Obj("Hat", menu.SydetroCharacter.transform);
        // An Animator already on the model is reused, otherwise one is added. Yami's screen takes
        // the Yami model's animator, and Sydetro's screen takes the Sydetro model's.
        c.SydetroAnimator = (isYami ? menu.YamiCharacter : menu.SydetroCharacter).GetComponent<Animator>()
            ?? (isYami ? menu.YamiCharacter : menu.SydetroCharacter).AddComponent<Animator>();
        c.EqippedSpr = new Sprite { name = "Equipped" };
        c.BuySpr = new Sprite { name = "Buy" };
        c.UnlockedSpr = new Sprite { name = "Unlocked" };
        // Materials are named after the screen, for example SydetroCustom_Goggle, so the two
        // screens get separate materials.
        c.Goggle = new Material { name = name + "_Goggle" };
        c.Watch = new Material { name = name + "_Watch" };
        c.Shirt = new Material { name = name + "_Shirt" };
        c.pant = new Material { name = name + "_Pant" };
        c.Shoe = new Material { name = name + "_Shoe" };
        c.Hat = new Material { name = name + "_Hat" };
        // There are three textures per kind, one for each of the three item buttons.
        c.GoggleTex = Textures("Goggle", 3);
        c.WatchTex = Textures("Watch", 3);
        c.ShirtTex = Textures("Shirt", 3);
        c.PantTex = Textures("Pant", 3);
        c.ShoeTex = Textures("Shoe", 3);
        c.HatTex = Textures("Hat", 3);
        // There are six defaults, one for each material above, from Goggle to Hat.
        c.DefaultTextures = Textures("Default", 6);
        // The sprites cover seven kinds: the six materials plus Jacket.
        c.GoggleSpr = Sprites("Goggle", 3);
        c.WatchSpr = Sprites("Watch", 3);
        c.ShirtSpr = Sprites("Shirt", 3);
        c.PantSpr = Sprites("Pant", 3);
        c.ShoeSpr = Sprites("Shoe", 3);
        c.HatSpr = Sprites("Hat", 3);
        c.JacketSpr = Sprites("Jacket", 3);
        // There are seven counts of 3, one per sprite kind, matching the seven cost arrays below.
        c.MatIndividualCnt = new[] { 3, 3, 3, 3, 3, 3, 3 };
        // Each cost array holds three prices, for indexes 0 to 2; for example, CostOfGoggle[1] is
        // 40.
        c.CostOfGoggle = new[] { 20, 40, 60 };
        c.CostOfWatches = new[] { 20, 40, 60 };
        c.CostOfShirt = new[] { 30, 50, 70 };
        c.CostOfJean = new[] { 30, 50, 70 };
        c.CostOfShoe = new[] { 25, 45, 65 };
        c.CostOfHats = new[] { 20, 40, 60 };
        c.CostOfJacket = new[] { 40, 60, 80 };
        return c;
    }

    /// <summary>The contest panel: the profile form (DBComm) and the ten questions (TriviaManager).</summary>
    static void Contest(Transform parent, Menu menu)
    {
        // The contest starts inactive, and both of its scripts start disabled.
        GameObject contest = Ui("Contest", parent, false);
        menu.Contest = contest;
        DBComm db = contest.AddComponent<DBComm>();
        TriviaManager trivia = contest.AddComponent<TriviaManager>();
        db.enabled = false;
        trivia.enabled = false;
        // The profile form posts to the server's profile address.
        db.PostJsonUrl_Profile = Server.ProfileUrl;
        menu.DbCommunication = db;
        menu.TriviaMan = trivia;
        Btn("BackFromTrivia", contest.transform, menu.BackFromTrivia);

        GameObject form = Ui("UserInfoPanel", contest.transform);
        db.UserInfoPanel = form;
        db.Name = Ui("Name", form.transform).AddComponent<InputField>();
        db.Mail = Ui("Mail", form.transform).AddComponent<InputField>();
        db.Mobile = Ui("Mobile", form.transform).AddComponent<InputField>();
        Btn("EnterIntoTrivia", form.transform, db.EnterIntoTrivia);

        // The questions panel starts hidden, so only the form is active inside the contest.
        GameObject questions = Ui("QuestionsPanel", contest.transform, false);
        db.QuestionsPanel = questions;
        GameObject tab = Ui("QuestionsTab", questions.transform);
        trivia.QuestionsTab = tab;
        trivia.UI_Questions = Label("Question", tab.transform);
        trivia.NumOfQuestions = Label("Number", tab.transform);
        // Each option is a button holding a Text. TriviaManager gets the Text, and the click calls
        // the matching Option_0 to Option_3.
        trivia.UI_Options_0 = Label("Option0", Btn("Option0", tab.transform, trivia.Option_0).transform);
        trivia.UI_Options_1 = Label("Option1", Btn("Option1", tab.transform, trivia.Option_1).transform);
        trivia.UI_Options_2 = Label("Option2", Btn("Option2", tab.transform, trivia.Option_2).transform);
        trivia.UI_Options_3 = Label("Option3", Btn("Option3", tab.transform, trivia.Option_3).transform);
        // There are four highlights, one per option, all inactive at first.
        trivia.HighLighting = new GameObject[4];
        for (int i = 0; i < 4; i++)
            trivia.HighLighting[i] = Ui("HighLight" + i, tab.transform, false);
        Btn("NextQuestion", tab.transform, trivia.Butt_ValidateAnswer);
        trivia.NxtButtHighLight = Ui("NextHighLight", tab.transform, false);
        // The submit and thanks popups start inactive; submitting calls SendDataToDB.
        trivia.SubmitTriviaPopup = Ui("SubmitTriviaPopup", questions.transform, false);
        Btn("SubmitTrivia", trivia.SubmitTriviaPopup.transform, trivia.SendDataToDB);
        trivia.ThanksPopup = Ui("ThanksPopup", questions.transform, false);
        // Ten questions of the contest; the answer of question i is option i % 4.
        for (int i = 0; i < 10; i++)
            trivia.TriviaQue.Add(new Question
            {
                Que = "Question " + (i + 1),
                Option_0 = "A",
                Option_1 = "B",
                Option_2 = "C",
                Option_3 = "D",
                Answr = i % 4
            });
    }

    // ---- 2: level selection ----

    static void LevelSelection()
    {
        MainCamera(new Vector3(0, 1, -10), new Vector3(0, 1, 0));
        GameObject canvas = Ui("LevelSelectionCanvas");
        SelectionScript select = canvas.AddComponent<SelectionScript>();
        GameObject panel = Ui("Panel", canvas.transform);

        GameObject levels = Ui("Levels", panel.transform);
        select.LevelSelParent = levels;
        // Level0 is a plain placeholder, so button Level i stays at child index i of Levels.
        Ui("Level0", levels.transform);
        for (int i = 1; i < 30; i++)
        {
            // Button Level i selects level i - 1, so Level1 calls SelectLevel(0) and Level29 calls
            // SelectLevel(28). The copy gives each listener its own value.
            int level = i - 1;
            Button b = Btn("Level" + i, levels.transform, () => select.SelectLevel(level));
            b.gameObject.AddComponent<Animator>().enabled = false;
            b.gameObject.AddComponent<Animation>();
            b.gameObject.AddComponent<CanvasGroup>();
            // The button's children come in this order: LevelTokens, Highlight, Glow, Number,
            // Lock, Done. Highlight, Glow and Done start inactive.
            Label("Tokens", Ui("LevelTokens", b.transform).transform);
            Ui("Highlight", b.transform, false);
            Ui("Glow", b.transform, false);
            Picture("Number", b.transform);
            Picture("Lock", b.transform);
            Ui("Done", b.transform, false);
        }
        // There are thirty counts, one per child of Levels, including Level0, and each is set to
        // 1.
        select.LevelTokensCount = new int[30];
        for (int i = 0; i < 30; i++)
            select.LevelTokensCount[i] = 1;
        select.LevelNmbSpr = new Sprite { name = "LevelNumber" };
        // The energy regen time is 300, and the bar is grey when empty and green when full.
        select.EnergyRegenTime = 300;
        select.EmptyEnerBar = Color.grey;
        select.FullEnerBar = Color.green;
        select.EnergyBar = EnergyBar(panel.transform);
        select.TokensCountText = Label("TokensCount", panel.transform);
        select.EnergyTimeDisplay = Label("EnergyTime", panel.transform);
        select.EnergyTimeDisplay.gameObject.SetActive(false);
        select.InsufficientButton = Btn("EnergyCart", panel.transform, () => select.ShowOutOfEnergyPanel(true)).gameObject;
        Btn("AddTokens", panel.transform, () => select.ShowOutOfTokensPanel(true));
        Btn("Menu", panel.transform, select.Menu);
        Btn("FBShare", panel.transform, select.FBShare);
        Btn("ShareText", panel.transform, select.ShareText);

        // The tokens panel is built the same way as the menu's: hidden by zero scale, with the
        // same store buttons and product ids.
        GameObject tokens = Ui("InsufficientTokens", panel.transform);
        tokens.transform.localScale = Vector3.zero;
        select.InsufficientTokens = tokens;
        Btn("CloseTokens", tokens.transform, () => select.ShowOutOfTokensPanel(false));
        Btn("VideoForTokens", tokens.transform, select.WatchVideoForTokens);
        StoreBtn("BuyStackOfTokens", tokens.transform, () => select.BuyFromStore("stack_of_tokens"), s => s.Buy_StackOfCoins());
        StoreBtn("BuyHeapOfTokens", tokens.transform, () => select.BuyFromStore("heap_tokens"), s => s.Buy_HeapOfTocken());
        StoreBtn("RemoveAds", tokens.transform, () => select.BuyFromStore("remove_ads"), s => s.Buy_RemoveAds());
        select.CostOfStackCoins = Label("Cost", Label("StackLabel", tokens.transform).transform);
        select.CostOfHeapCoins = Label("Cost", Label("HeapLabel", tokens.transform).transform);
        select.CostOfRemoveAds = Label("Cost", Label("AdsLabel", tokens.transform).transform);

        // The energy panel is hidden the same way, and its only offer is a video.
        GameObject energy = Ui("InsufficientEnergy", panel.transform);
        energy.transform.localScale = Vector3.zero;
        select.InsufficientEnergy = energy;
        Btn("CloseEnergy", energy.transform, () => select.ShowOutOfEnergyPanel(false));
        Btn("VideoForEnergy", energy.transform, select.WatchVideoForEnergy);
    }

    /// <summary>An energy bar: child 0 is the frame, children 1 to 5 the cells.</summary>
    public static GameObject EnergyBar(Transform parent)
    {
        GameObject bar = Ui("EnergyBar", parent);
        // When i is 0 the picture is Frame; after that come Cell1 to Cell5, so each cell's number
        // equals its child index.
        for (int i = 0; i < 6; i++)
            Picture(i == 0 ? "Frame" : "Cell" + i, bar.transform);
        return bar;
    }
}
