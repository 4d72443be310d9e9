// Builds a level scene in code: a grid of nodes, the characters, guards, props and the level's
// UI, joined as the game's level scenes join them. FirstLevel is the example's "_Level00"; the
// tests build other levels from the same pieces. Grid node (i, j) stands at x = -2i, z = 2j, so an
// UpRight swipe (Vector3.left) goes one node along i and a DownRight swipe (Vector3.forward) one
// node along j.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

/// <summary>
/// Keeps a reference to every piece it builds so that later calls can wire into earlier ones, which
/// fixes the call order. Base must run first, because later calls read Camera, Enemies, Hints and
/// UiManager. Nodes must exist before anything placed on them. AddSydetro must come before the
/// vision guard, bosses, marble and pistol boss, which dereference Sydetro. Finish must run last.
/// </summary>
public class LevelBuilder
{
    /// <summary>
    /// Both layers are looked up by name on every access. The project's layer settings must define
    /// "TapRaycast" and "Triggers", or Unity's NameToLayer returns -1.
    /// </summary>
    public static int TapRaycastLayer => LayerMask.NameToLayer("TapRaycast");
    public static int TriggerLayer => LayerMask.NameToLayer("Triggers");

    /// <summary>
    /// Keyed by grid cell (i, j). Node writes through the indexer, so building the same cell twice
    /// points the key at the newer object while the older one stays in the scene.
    /// </summary>
    public readonly Dictionary<(int, int), GameObject> Nodes = new Dictionary<(int, int), GameObject>();
    public Camera Camera;
    public GamePlayUIManager UiManager;
    public UIHintMgr Hints;
    public EnemyMovInterface Enemies;
    public SydetroMovement Sydetro;
    public YamiMovement Yami;
    /// <summary>
    /// Guards.Count names each new guard (Guard0, Guard1, ...). Finish copies the list into the
    /// enemy registry, so guards added after Finish are not registered unless Finish runs again.
    /// </summary>
    public readonly List<DynamicEnemy> Guards = new List<DynamicEnemy>();
    public readonly List<VisionGaurdAI> VisionGuards = new List<VisionGaurdAI>();
    public LC_Detector Exit;
    /// <summary>
    /// Levers.Count == 0 is what makes AddLever create the lever manager, and Finish only hands
    /// levers over when this list is non-empty.
    /// </summary>
    public readonly List<Lever> Levers = new List<Lever>();
    /// <summary>
    /// Created lazily by the first AddLever and null before that. Finish checks Levers.Count before
    /// touching it.
    /// </summary>
    LeverManager leverManager;

    /// <summary>The example's first level: a row of four nodes to the exit, a guard patrolling a
    /// second row and a hidden coin.</summary>
    public void FirstLevel()
    {
        // The camera goes 4 units above the given point, at (6, 13, 6). Every level slot counts
        // one token.
        Base(new Vector3(6, 9, 6), 1);
        // Nodes (0,0) to (3,0) stand at x = 0, -2, -4, -6 on z = 0. This is the row Sydetro walks
        // to the exit.
        for (int i = 0; i < 4; i++)
            Node(i, 0);
        // (1,1) at x = -2, z = 2 and (2,1) at x = -4, z = 2 form the guard's patrol row, beside
        // nodes (1,0) and (2,0).
        Node(1, 1);
        Node(2, 1);
        // Sydetro is added before the guard because AddGuard copies the Sydetro reference at build
        // time, and would store null otherwise.
        AddSydetro(Nodes[(0, 0)]);
        // The guard starts on (2,1). With two waypoints, 1 % 2 picks the second, so it turns to
        // face (1,1).
        AddGuard(true, Nodes[(2, 1)], Nodes[(1, 1)]);
        AddExit(Nodes[(3, 0)]);
        // z = -2 matches j = -1, where no node exists, and x = -3 falls between columns 1 and 2,
        // so the coin sits off the walkable grid.
        AddCoin(new Vector3(-3, 0.5f, -2), 0);
        // Each UpRight swipe moves one step along i: (0,0)→(1,0)→(2,0)→(3,0). Three swipes need
        // four path nodes, and AddHint appends a fifth tap entry.
        AddHint(new[] { Swipe.UpRight, Swipe.UpRight, Swipe.UpRight }, Nodes[(0, 0)], Nodes[(1, 0)], Nodes[(2, 0)], Nodes[(3, 0)]);
        // Finish runs last so that the registry's guard array includes the guard built above.
        Finish();
    }

    public GameObject Node(int i, int j)
    {
        // Worked example: Node(3, 1) is placed at (-6, 0, 2).
        GameObject node = Obj("Node_" + i + "_" + j, null, new Vector3(-2 * i, 0, 2 * j));
        node.tag = "Node";
        // Nodes are the only objects built here on the TapRaycast layer. Bodies, zones and
        // triggers use other layers.
        node.layer = TapRaycastLayer;
        // The box is centred on the node's origin, so it spans y -0.1 to 0.1. At 1.8 wide on a
        // 2-unit grid, it leaves a 0.2 gap between neighbouring nodes.
        node.AddComponent<BoxCollider>().size = new Vector3(1.8f, 0.2f, 1.8f);
        node.AddComponent<NodeClicker>();
        // Registers the node under its grid key, replacing any earlier node with the same (i, j).
        Nodes[(i, j)] = node;
        return node;
    }

    /// <summary>A character's body: a solid box standing on its node, moved by a kinematic
    /// Rigidbody. It reaches down to 0.3, so the enemies' lowest rays (0.5) meet it, and stays
    /// clear of the node-level rays.</summary>
    static void Body(GameObject go, string tag)
    {
        go.tag = tag;
        BoxCollider body = go.AddComponent<BoxCollider>();
        // With centre 1.1 and height 1.6, the box spans y 0.3 to 1.9 above the node. At 0.8 wide,
        // it stays well inside the node's 1.8.
        body.center = new Vector3(0, 1.1f, 0);
        body.size = new Vector3(0.8f, 1.6f, 0.8f);
        // Unity reports trigger contacts only when one side has a Rigidbody. Being kinematic, this
        // body is moved by scripts and is not pushed by gravity or collisions.
        go.AddComponent<Rigidbody>().isKinematic = true;
    }

    static GameObject Trigger(string name, Transform parent, Vector3 size)
    {
        // Shared by the exit, rod, marble pickup, tile switch, runner activator, NPC trigger,
        // crumbling tile and car crossing.
        GameObject go = Obj(name, parent);
        go.layer = TriggerLayer;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // Raising the centre by half the height makes the box stand on the object's origin,
        // spanning local y 0 to size.y. The usual (1.8, 2, 1.8) covers a node from its surface up
        // to 2.
        box.center = new Vector3(0, size.y / 2, 0);
        box.size = size;
        return go;
    }

    /// <summary>A zone over a node that characters stand in, kept out of the taps' rays (Ignore
    /// Raycast) and above the nodes' rays.</summary>
    static GameObject Zone(string name, Transform parent, GameObject node)
    {
        GameObject zone = Obj(name, parent);
        // The zone is placed in world space at the node even though its parent may be a lever or a
        // clue elsewhere.
        zone.transform.position = node.transform.position + new Vector3(0, 0.5f, 0);
        // Layer 2 is Unity's built-in Ignore Raycast layer.
        zone.layer = 2;
        BoxCollider area = zone.AddComponent<BoxCollider>();
        area.isTrigger = true;
        // Centre 0.75 and height 1.5, on an origin 0.5 above the node, cover node-relative y 0.5
        // to 2.0. That is clear of the node's collider, whose top is at 0.1.
        area.center = new Vector3(0, 0.75f, 0);
        area.size = new Vector3(1.8f, 1.5f, 1.8f);
        return zone;
    }

    /// <summary>Camera, swipes, the level's UI with its hint panel, and the enemy registry.</summary>
    public void Base(Vector3 cameraPosition, int levelTokens)
    {
        // AddSydetro and AddYami later take these 4 units back off the camera position to get
        // CamInitPos.
        Camera = MainCamera(cameraPosition + new Vector3(0, 4, 0), new Vector3(-3, 0, 0));
        Camera.gameObject.AddComponent<TapRaycast>();
        Obj("SwipeManager").AddComponent<SwipeManager>();
        // Must exist before any boss adder, since each boss writes itself into a slot of this
        // registry.
        Enemies = Obj("EnemyMovInterface").AddComponent<EnemyMovInterface>();

        GameObject ui = Ui("GameUI");
        GamePlayUIManager m = ui.AddComponent<GamePlayUIManager>();
        ui.AddComponent<Animator>();
        UiManager = m;
        GameObject panel = Ui("GamePlayPanel", ui.transform);
        m.GamePlayPanel = panel;
        // The gameplay Pause button and the popup's Resume button both call PausePopup.
        Btn("Pause", panel.transform, m.PausePopup);
        // The lambda reads m.Settings_GP when clicked, after this assignment has finished. It
        // therefore passes the Settings button's own object.
        m.Settings_GP = Btn("Settings", panel.transform, () => m.ShowSettings(m.Settings_GP)).gameObject;
        Picture("Gear", m.Settings_GP.transform);
        m.Retry_GP = Btn("Retry_GP", panel.transform, m.Reload, false).gameObject;
        m.LvlSelctn_GP = Btn("LvlSelctn_GP", panel.transform, m.GoToLvlSelection, false).gameObject;
        m.Sound_GP = TwoImages(Btn("Sound_GP", panel.transform, m.ToggleSound, false).gameObject);
        // These sprites carry only a name, with no texture behind them.
        m.Sound_On = new Sprite { name = "Sound_On" };
        m.Sound_Off = new Sprite { name = "Sound_Off" };
        m.UseHints_GP = TwoImages(Ui("UseHints_GP", panel.transform));
        Toggle marble = Ui("UseMarbles_GP", panel.transform, false).AddComponent<Toggle>();
        // The Toggle's onValueChanged passes its new bool state to m.Marble each time the marble
        // toggle flips.
        marble.onValueChanged.AddListener(m.Marble);
        Picture("Marble", marble.transform);
        m.UseMarbles_GP = marble.gameObject;
        m.CharacterSwitch_GP = Ui("CharacterSwitch_GP", panel.transform);
        Btn("SydetroButton", m.CharacterSwitch_GP.transform, m.Sydetro);
        Btn("YamiButton", m.CharacterSwitch_GP.transform, m.Yami);
        // Tapping the token counter calls OpenHiddenCoinsText with true.
        m.TokensCount_GP = Btn("HiddenCoins", panel.transform, () => m.OpenHiddenCoinsText(true)).gameObject;
        m.TokenCounter = Label("TokenCounter", m.TokensCount_GP.transform);
        m.EnergyBar = EnergyBar(panel.transform);
        m.EmptyEnerBar = Color.grey;
        m.FullEnerBar = Color.green;

        m.ObjectivePopup = Ui("ObjectivePopup", ui.transform);
        // The objective popup starts 1500 units down on y, away from its resting position.
        m.ObjectivePopup.transform.position = new Vector3(0, -1500, 0);
        GameObject frame = Ui("Frame", m.ObjectivePopup.transform);
        Picture("Portrait", frame.transform);
        Label("Title", frame.transform);
        Label("Text", frame.transform);
        Btn("CloseObjective", m.ObjectivePopup.transform, m.HideObjective);
        m.SydetroObjective = Ui("SydetroObjective", ui.transform);
        Picture("Portrait", m.SydetroObjective.transform);
        m.YamiObjective = Ui("YamiObjective", ui.transform);
        m.Yami_Spr = new Sprite { name = "Yami" };

        m.PausePopUp = Ui("PausePopUp", ui.transform, false);
        Btn("Resume", m.PausePopUp.transform, m.PausePopup);
        Btn("Home", m.PausePopUp.transform, m.Home);
        Btn("Retry", m.PausePopUp.transform, m.Retry);
        // Field names such as GamneOverPopUp and LvlCmpltePanel are the manager's own spellings.
        m.GamneOverPopUp = Ui("GameOverPopUp", ui.transform, false);
        m.LvlFailPanel = Ui("LvlFailPanel", ui.transform, false);
        m.LvlCmpltePanel = Ui("LvlCmpltePanel", ui.transform, false);
        Btn("NextLevel", m.LvlCmpltePanel.transform, m.LoadNextLevel);
        m.HiddenCoinText = Ui("HiddenCoinText", ui.transform);
        // A zero x scale gives the coin text no width until something raises its scale.
        m.HiddenCoinText.transform.localScale = new Vector3(0, 1, 1);
        Label("Text", Ui("Frame", m.HiddenCoinText.transform).transform);
        // All 30 slots get the same count, so any level index from 0 to 29 the manager reads
        // yields levelTokens.
        m.LevelTokensCount = new int[30];
        for (int i = 0; i < 30; i++)
            m.LevelTokensCount[i] = levelTokens;

        UIHintMgr h = ui.AddComponent<UIHintMgr>();
        Hints = h;
        // The hint button lives on the gameplay panel but is wired to the hint manager's
        // HintClick.
        h.UI_Hint = Btn("UseHints", panel.transform, h.HintClick).gameObject;
        h.TotHintCnt = Label("HintCount", h.UI_Hint.transform);
        h.UISwitch = Ui("UISwitch", ui.transform, false);
        h.UI_NA = Ui("HintNotAvailable", ui.transform, false);
        h.BuyToken_Text = Label("BuyTokenText", h.UI_NA.transform);
        h.TotalTokenCnt = Label("TotalTokens", h.UI_NA.transform);
        Btn("UseTokens", h.UI_NA.transform, h.UseTokens);
        Btn("BuyTokens", h.UI_NA.transform, h.BuyTokens);
        // Closing the not-available panel calls TurnOffHintNA_UI with false.
        Btn("CloseHintNotAvailable", h.UI_NA.transform, () => h.TurnOffHintNA_UI(false));
    }

    /// <summary>The hint of this level: the swipes to make, and the nodes they go through.</summary>
    public HintGeneration AddHint(Swipe[] swipes, params GameObject[] path)
    {
        GameObject manager = Obj("HintManager");
        // The hint manager starts inactive.
        manager.SetActive(false);
        HintGeneration hint = manager.AddComponent<HintGeneration>();
        // Requires Base to have run, since Hints is only set there.
        Hints.HintManager = manager;
        hint.HintObject = Obj("HintArrows", manager.transform);
        hint.HintDir = swipes;
        hint.TotalMove = swipes.Length;
        // One entry longer than the swipes. For the example's three swipes, that is four entries.
        hint.MovedDirection = new Swipe[swipes.Length + 1];
        // Eight directions, with ArrowRot holding one float per direction. These are left at 0.
        hint.AllDirections = new[] { Swipe.Up, Swipe.Down, Swipe.Left, Swipe.Right, Swipe.UpLeft, Swipe.UpRight, Swipe.DownLeft, Swipe.DownRight };
        hint.ArrowRot = new float[hint.AllDirections.Length];
        hint.ArrowImg = Picture("Arrow", hint.HintObject.transform);
        // One arrow object per swipe plus one: Arrow0 to Arrow3 for three swipes, all starting
        // inactive.
        hint.ArrowSprite = new GameObject[swipes.Length + 1];
        for (int i = 0; i <= swipes.Length; i++)
        {
            hint.ArrowSprite[i] = Obj("Arrow" + i, hint.HintObject.transform);
            hint.ArrowSprite[i].SetActive(false);
        }
        // The ready node runs one ahead of the step, so the path gets one more entry.
        var taps = new List<NodeClicker>();
        foreach (GameObject node in path)
            taps.Add(node.GetComponent<NodeClicker>());
        // The path must hold at least one node. With none, the index is -1 and List throws
        // ArgumentOutOfRangeException. In the example, four path nodes give five taps, and the
        // last two are both (3,0).
        taps.Add(taps[taps.Count - 1]);
        hint.TapNodes = taps.ToArray();
        return hint;
    }

    static Animator Animated(GameObject go)
    {
        Animator a = go.AddComponent<Animator>();
        // Every animated piece, characters and bosses alike, gets this 0.5 s InvalidMove clip
        // before its own clips are added.
        a.AddClip("InvalidMove", 0.5f);
        return a;
    }

    public SydetroMovement AddSydetro(GameObject node)
    {
        GameObject go = Obj("Sydetro", null, node.transform.position);
        Body(go, "Sydetro");
        // A yaw of 270 turns the forward axis to -x, so Sydetro starts facing increasing i, the
        // UpRight direction.
        go.transform.eulerAngles = new Vector3(0, 270, 0);
        SydetroMovement s = go.AddComponent<SydetroMovement>();
        go.AddComponent<NodeSelector>();
        Sydetro = s;
        s.animator = Animated(go);
        // The clips' animation events, as the character's controller sends them.
        s.animator.AddClip("AttackPunch", 1f, "Idle", new AnimationEvent(1f, "SendCallBack"));
        s.animator.AddClip("ColliResponse", 1f);
        s.animator.AddClip("InvalidRodAttack", 0.8f, "Idle", new AnimationEvent(0.8f, "OnInvalidAttackFinish"));
        s.animator.AddClip("InvalidAttack", 0.8f, "Idle", new AnimationEvent(0.8f, "OnInvalidAttackFinish"));
        s.animator.AddClip("ThrowMarble", 0.8f, "Idle", new AnimationEvent(0.8f, "OnMarbleThrowAnimFinish"));
        // PunchDeath and the other death clips run 1.2 s and end in the Dead state. Their events
        // fire at 1 s, before the clip ends.
        s.animator.AddClip("PunchDeath", 1.2f, "Dead", new AnimationEvent(1f, "PunchDeathAnim"));
        s.animator.AddClip("StaticColliResp", 1.2f, "Dead", new AnimationEvent(1f, "ShowLevelFailAfterColl"));
        s.animator.AddClip("HandsUp", 1.2f, "Dead", new AnimationEvent(1f, "ShowLevelFailAfterColl"));
        s.animator.AddClip("WalkToRunnerAndDie", 1.2f, "Dead", new AnimationEvent(1f, "WalkToRunnerDeathAnim"));
        s.animator.AddClip("Lever", 1f);
        s.animator.AddClip("Switch", 1f);
        s.animator.AddClip("StumbleIdle", 0.5f);
        s.animator.AddClip("Death", 1.2f, "Dead", new AnimationEvent(1f, "ShowLevelFailAfterColl"));
        // Needs Base first, since Camera is only set there.
        s.MainCamera = Camera.gameObject;
        s.EnemyDetectorOrigin = Obj("EnemyDetectorOrigin", go.transform, new Vector3(0, 1.2f, 0));
        s.HeadPoint = Obj("HeadTar", go.transform, new Vector3(0, 2, 0));
        s.Player_Highlight = Obj("Highlight", go.transform);
        s.HighLightParticle = Obj("HighLightParticle", go.transform);
        s.Stick = Obj("Stick", go.transform);
        s.Rod = Obj("Rod", go.transform);
        // Unlike the highlight, stick and rod, the marble position particle and the four marble
        // particles are top-level objects, not children of Sydetro.
        s.MarblePositionParticle = Obj("MarblePosition");
        s.MarblePositionParticle.SetActive(false);
        s.MarbleParticles = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            s.MarbleParticles[i] = Obj("MarbleParticle" + i);
            s.MarbleParticles[i].SetActive(false);
        }
        s.SydetroAbilities = new SydetroAbility { PropHolder = SydetroAbility.PropType.WithStick };
        s.CharSpeed = 4;
        s.CamSpeed = 2;
        // (2, 0, 2) matches the 2-unit node spacing along x and z.
        s.CamMovVal = new Vector3(2, 0, 2);
        // In the example, the camera stands at (6, 13, 6), so CamInitPos becomes (6, 9, 6), the
        // point passed to Base.
        s.CamInitPos = Camera.transform.position - new Vector3(0, 4, 0);
        s.CamAnimTime = 1;
        s.CamAnimDelay = 0.5f;
        s.CamEaseType = iTween.EaseType.linear;
        return s;
    }

    /// <summary>Sydetro walks in from a point to the start node (SydetroEnteringAnimation) while
    /// the camera moves in; play starts when both are done.</summary>
    public SydetroEnteringAnimation EnterWalking(Vector3 from)
    {
        // Requires AddSydetro to have run and node (0,0) to exist.
        GameObject start = Sydetro.gameObject;
        SydetroEnteringAnimation e = start.AddComponent<SydetroEnteringAnimation>();
        e.TargetObj = Nodes[(0, 0)];
        e.animator = Sydetro.animator;
        e.ShouldMove = e.IsMoving = true;
        e.CharSpeed = 4;
        e.RotSpeed = 6;
        e.StartRotAngle = 270;
        e.CamEndPos = Sydetro.CamInitPos;
        e.CamEndRot = Camera.transform.eulerAngles;
        // Sydetro is moved from its start node to the walk-in point, and the animation brings it
        // back to node (0,0).
        start.transform.position = from;
        Sydetro.CamInitPos = Vector3.zero;
        // Sydetro's movement stays off during the walk-in.
        Sydetro.enabled = false;
        return e;
    }

    public YamiMovement AddYami(GameObject node)
    {
        GameObject go = Obj("Yami", null, node.transform.position);
        Body(go, "Yami");
        go.transform.eulerAngles = new Vector3(0, 270, 0);
        YamiMovement y = go.AddComponent<YamiMovement>();
        go.AddComponent<NodeSelector>();
        Yami = y;
        y.animator = Animated(go);
        // Yami gets only this death clip besides InvalidMove.
        y.animator.AddClip("StaticColliResp", 1.2f, "Dead", new AnimationEvent(1f, "ShowLevelFailAfterColl"));
        y.MainCamera = Camera.gameObject;
        y.EnemyDetectorOrigin = Obj("EnemyDetectorOrigin", go.transform, new Vector3(0, 1.2f, 0));
        y.Player_Highlight = Obj("Highlight", go.transform);
        y.TouchParticle = Obj("TouchParticle", go.transform);
        y.RayCaster = Obj("RayCaster", go.transform);
        y.CharSpeed = 4;
        y.CamMovVal = new Vector3(2, 0, 2);
        y.CamInitPos = Camera.transform.position - new Vector3(0, 4, 0);
        y.CamAnimTime = 1;
        y.CamAnimDelay = 0.5f;
        // Yami's field is named CamInitMove where Sydetro's is CamEaseType.
        y.CamInitMove = iTween.EaseType.linear;
        return y;
    }

    /// <summary>Both characters with the switch between them; Sydetro starts in control.</summary>
    public PlayerSwitch AddSwitch()
    {
        GameObject go = Obj("PlayerSwitch");
        PlayerSwitch p = go.AddComponent<PlayerSwitch>();
        // Both characters must already be built; either one missing makes these lines throw.
        p.sydetro = Sydetro.gameObject;
        p.yami = Yami.gameObject;
        p.IsSydetroOn = true;
        p.IsYamiOn = true;
        // The character picture is parented under the GameUI object.
        p.Character = Picture("Character", UiManager.transform);
        p.Sydetro_Spr = new Sprite { name = "Sydetro" };
        p.Yami_Spr = new Sprite { name = "Yami" };
        // Yami's movement is disabled, so only Sydetro's responds at the start.
        Yami.enabled = false;
        return p;
    }

    /// <summary>A guard patrolling its waypoints; it catches a character it sees in front.</summary>
    public DynamicEnemy AddGuard(bool canAttack, params GameObject[] waypoints)
    {
        // The name uses the count before this guard is added, so the first is Guard0. The guard is
        // placed on its first waypoint.
        GameObject go = Obj("Guard" + Guards.Count, null, waypoints[0].transform.position);
        Body(go, "NPC");
        DynamicEnemy d = go.AddComponent<DynamicEnemy>();
        // DEIdentifier points back from the object to its DynamicEnemy.
        go.AddComponent<DEIdentifier>().DE = d;
        Guards.Add(d);
        d.WayPoints = waypoints;
        // Every guard built here is distractable; only its ability to attack varies.
        d.Abilities = new EnemyAbilities { CanAttack = canAttack, IsDistractable = true };
        d.CharAnimator = Animated(go);
        // The EnemyParticles returned here is not stored on the guard, while vision guards and the
        // runner keep theirs.
        Dissolving(go);
        // The material-change event fires 0.1 s into both death clips.
        d.CharAnimator.AddClip("Death", 1f, "Dead", new AnimationEvent(0.1f, "ChangeMaterial"));
        d.CharAnimator.AddClip("PitFall", 1f, "Dead", new AnimationEvent(0.1f, "ChangeMaterial"));
        d.Speed = 3;
        // Null is allowed, so a guard can come before Sydetro or Yami. A character added after the
        // guard is never linked to it, though.
        d.Sydetro = Sydetro != null ? Sydetro.gameObject : null;
        d.Yami = Yami != null ? Yami.gameObject : null;
        d.PlayerDetectOrigin = Obj("PlayerDetectOrigin", go.transform, new Vector3(0, 1.2f, 0));
        Obj("OppoCatcher", d.PlayerDetectOrigin.transform);
        // With one waypoint, 1 % 1 is 0, so the guard looks at the point it stands on. With two or
        // more waypoints, it faces the second.
        go.transform.LookAt(waypoints[1 % waypoints.Length].transform.position);
        return d;
    }

    /// <summary>An enemy's look: dissolved away by its death clip, outlined while it chases.</summary>
    static EnemyParticles Dissolving(GameObject go)
    {
        EnemyParticles p = go.AddComponent<EnemyParticles>();
        p.ObjToChange = go.AddComponent<SkinnedMeshRenderer>();
        p.MaterialToChange = new Material { name = "Dissolve" };
        p.NormalMat = new Material { name = "Normal" };
        p.ActivatedMat = new Material { name = "Outline" };
        p.ShaderEndValue = -1;
        p.TimeFactor = 10;
        return p;
    }

    /// <summary>A vision guard on its route, or a police guard that holds Sydetro up.</summary>
    public VisionGaurdAI AddVisionGuard(bool police, params GameObject[] waypoints)
    {
        GameObject go = Obj("VisionGuard" + VisionGuards.Count, null, waypoints[0].transform.position);
        Body(go, "VG");
        VisionGaurdAI v = go.AddComponent<VisionGaurdAI>();
        // VGIdentifier links the object back to its VisionGaurdAI.
        go.AddComponent<VGIdentifier>().VGAI = v;
        VisionGuards.Add(v);
        v.WayPoints = waypoints;
        v.IsPoliceGuard = police;
        v.VGAnimator = Animated(go);
        v.VGAnimator.AddClip("Death", 1f, "Dead", new AnimationEvent(0.1f, "ChangeMaterial"));
        v.EnemyPartcle = Dissolving(go);
        v.VisionLine = go.AddComponent<LineRenderer>();
        // The vision particle object is top-level, not a child of the guard.
        v.VisionLinePar = new[] { Obj("VisionParticle").AddComponent<ParticleSystem>() };
        v.PlayerDetectionOrigin = Obj("PlayerDetectionOrigin", go.transform, new Vector3(0, 1.24f, 0));
        // Requires AddSydetro first; here Sydetro is dereferenced without a null check.
        v.Sydetro = Sydetro.gameObject;
        v.Speed = 3;
        v.LineSpeed = 6;
        go.transform.LookAt(waypoints[1 % waypoints.Length].transform.position);
        return v;
    }

    /// <summary>The rod boss on a node, facing +x; only its back (towards -x) can be hit.</summary>
    public RodBossAI AddRodBoss(GameObject node)
    {
        GameObject go = Obj("RodBoss", null, node.transform.position);
        // A yaw of 90 turns forward to +x.
        go.transform.eulerAngles = new Vector3(0, 90, 0);
        // The boss gets no Body. The Back child's box is its only collider.
        go.AddComponent<Rigidbody>().isKinematic = true;
        // Local (0, 1.2, -0.3) under a yaw of 90 lands at world offset (-0.3, 1.2, 0), behind the
        // boss on the -x side.
        GameObject back = Obj("Back", go.transform, new Vector3(0, 1.2f, -0.3f));
        back.tag = "RodBossBack";
        back.AddComponent<BoxCollider>().size = new Vector3(0.8f, 1.4f, 0.2f);
        RodBossAI r = go.AddComponent<RodBossAI>();
        r.RodBossType = RodBossAI.BossType.WithRod;
        // The single waypoint is its own node, so the boss holds its place.
        r.WayPoints = new[] { node };
        r.RodBossAnimator = Animated(go);
        r.VisionLine = go.AddComponent<LineRenderer>();
        r.VisionLinePar = new[] { Obj("RodParticle0").AddComponent<ParticleSystem>(), Obj("RodParticle1").AddComponent<ParticleSystem>(), Obj("RodParticle2").AddComponent<ParticleSystem>() };
        r.PlayerDetectionOrigin = Obj("PlayerDetectionOrigin", go.transform, new Vector3(0, 0.5f, 0));
        r.Sydetro = Sydetro.gameObject;
        r.Speed = 3;
        r.LineSpeed = 6;
        // The registry has one rod boss slot, so a second rod boss replaces the first.
        Enemies.RodBoss = r;
        return r;
    }

    /// <summary>The rod lying on a node: Sydetro takes it up on the move that ends there.</summary>
    public RodTrigger AddRod(GameObject node) => Trigger("Rod", node.transform, new Vector3(1.8f, 2, 1.8f)).AddComponent<RodTrigger>();

    /// <summary>The bottle boss on a node, looking at another, with its bottle in hand.</summary>
    public BottleBossAI AddBottleBoss(GameObject node, GameObject lookAt)
    {
        GameObject go = Obj("BottleBoss", null, node.transform.position);
        Body(go, "BottleBoss");
        // The boss faces the lookAt node.
        go.transform.LookAt(lookAt.transform.position);
        BottleBossAI b = go.AddComponent<BottleBossAI>();
        b.BottleBossType = BottleBossAI.BossType.WithBottle;
        b.WayPoints = new[] { node };
        b.BottleBossAnimator = Animated(go);
        b.BottleBossAnimator.AddClip("LookRight", 1f, "Idle", new AnimationEvent(1f, "OnLookRightComplete"));
        b.BottleBossAnimator.AddClip("LookLeft", 1f, "Idle", new AnimationEvent(1f, "OnLookLeftComplete"));
        // The bottle is released 0.5 s into the 1.5 s throw clip, and the SydetroDeath event
        // follows at 1.2 s.
        b.BottleBossAnimator.AddClip("BottleThrow", 1.5f, "Idle", new AnimationEvent(0.5f, "OnBottleRelease"), new AnimationEvent(1.2f, "SydetroDeath"));
        b.VisionLine = go.AddComponent<LineRenderer>();
        b.VisionLinePar = new[] { Obj("BottleParticle").AddComponent<ParticleSystem>() };
        b.PlayerDetectionOrigin = Obj("PlayerDetectionOrigin", go.transform, new Vector3(0, 0.8f, 0));
        b.RaycastOrigin = Obj("RaycastOrigin", go.transform, new Vector3(0, 0.8f, 0));
        // The in-hand bottle is a child, offset 0.3 to the side and 1.5 up. The thrown Bottle at
        // 419 is a separate top-level object at the same height over the boss.
        b.AnimaterBottle = Obj("BottleInHand", go.transform, new Vector3(0.3f, 1.5f, 0));
        b.Bottle = Obj("Bottle", null, go.transform.position + new Vector3(0, 1.5f, 0));
        b.Sydetro = Sydetro.gameObject;
        b.Speed = 3;
        b.LineSpeed = 6;
        Enemies.BottleBoss = b;
        return b;
    }

    /// <summary>The runner boss, woken when Sydetro enters the activator's node.</summary>
    public RunnerBossAI AddRunner(GameObject start, GameObject firstNode, GameObject activatorNode)
    {
        GameObject go = Obj("RunnerBoss", null, start.transform.position);
        Body(go, "Runner");
        RunnerBossAI r = go.AddComponent<RunnerBossAI>();
        // The runner stays disabled until its activator trigger wakes it.
        r.enabled = false;
        r.FirstNode = firstNode;
        r.Sydetro = Sydetro.gameObject;
        r.RunnerBossAnimator = Animated(go);
        r.RunnerBossAnimator.AddClip("PitFall", 1f, "Dead", new AnimationEvent(1f, "PitFallCallBack"));
        r.EnemyPartcle = Dissolving(go);
        // The runner moves at 4, faster than the guards and vision guards at 3.
        r.Speed = 4;
        // The activator sits on activatorNode and holds the runner it wakes.
        Trigger("RunnerActivater", activatorNode.transform, new Vector3(1.8f, 2, 1.8f)).AddComponent<RunnerActivater>().runnerbos = r;
        Enemies.RunnerBoss = r;
        return r;
    }

    /// <summary>A marble to pick up on a node; Sydetro throws it (Trajectory) to lure guards.</summary>
    public MarbleCollision AddMarble(GameObject node)
    {
        GameObject marble = Obj("Marble");
        // The marble starts inactive; the Collectable on the pickup trigger holds the reference to
        // it.
        marble.SetActive(false);
        marble.AddComponent<SphereCollider>().isTrigger = true;
        marble.AddComponent<Rigidbody>().isKinematic = true;
        marble.AddComponent<Collli>();
        MarbleCollision m = marble.AddComponent<MarbleCollision>();
        m.UpperOrigin = Obj("UpperOrigin", marble.transform, new Vector3(0, 1.2f, 0));
        // The Trajectory lives on Sydetro and uses this marble as its projectile.
        Trajectory t = Sydetro.gameObject.AddComponent<Trajectory>();
        t.Projectile = marble.transform;
        Trigger("MarblePickup", node.transform, new Vector3(1.8f, 2, 1.8f)).AddComponent<Collectable>().Marble = marble;
        return m;
    }

    /// <summary>A lever Sydetro pulls (LeverPull) from a node in its reach, raising a tile.</summary>
    public LeverPull AddLeverPull(Vector3 position, GameObject reachNode, GameObject tile, float sydetroAngle)
    {
        GameObject go = Obj("PullLever", null, position);
        go.tag = "Respawn";
        BoxCollider handle = go.AddComponent<BoxCollider>();
        handle.center = new Vector3(0, 0.75f, 0);
        handle.size = new Vector3(0.6f, 1.5f, 0.6f);
        // Both the handle collider and the LeverPull script start disabled.
        handle.enabled = false;
        LeverPull pull = go.AddComponent<LeverPull>();
        pull.enabled = false;
        pull.Tile = tile;
        pull.anim = go.AddComponent<Animator>();
        pull.SydetroAngle = sydetroAngle;
        // The reach zone is parented to the lever but placed over reachNode. Its
        // LevelCollisionTrigger holds a Prompt object on the lever.
        Zone("Reach", go.transform, reachNode).AddComponent<LevelCollisionTrigger>().TextDisplayObj = Obj("Prompt", go.transform);
        return pull;
    }

    /// <summary>A trigger on a node that hands control to Yami and raises a tile after a wait.</summary>
    public NpcMovSwitch AddTileSwitch(GameObject node, GameObject tile, float wait)
    {
        // The switch covers its node from its surface up to 2.
        NpcMovSwitch s = Trigger("TileSwitch", node.transform, new Vector3(1.8f, 2, 1.8f)).AddComponent<NpcMovSwitch>();
        s.Tile1 = tile;
        s.WaitTime = wait;
        return s;
    }

    /// <summary>A static NPC on its waypoints, woken when a character enters the trigger's node.</summary>
    public StaticNPC AddStaticNpc(GameObject triggerNode, params GameObject[] waypoints)
    {
        GameObject go = Obj("StaticNPC", null, waypoints[0].transform.position);
        go.tag = "NPC";
        // Unlike the Body of characters and guards, the static NPC has a trigger collider on the
        // Triggers layer and no Rigidbody.
        go.layer = TriggerLayer;
        BoxCollider body = go.AddComponent<BoxCollider>();
        body.isTrigger = true;
        body.center = new Vector3(0, 1.2f, 0);
        body.size = new Vector3(0.8f, 1.4f, 0.8f);
        StaticNPC npc = go.AddComponent<StaticNPC>();
        npc.enabled = false;
        npc.WayPoints = waypoints;
        // The NPC starts out targeting the waypoint it stands on.
        npc.TargetObj = waypoints[0];
        npc.NPCAnimator = Animated(go);
        npc.Speed = 3;
        // Each NPC trigger wakes exactly this one NPC.
        Trigger("NPCTrigger", triggerNode.transform, new Vector3(1.8f, 2, 1.8f)).AddComponent<NPCTriggers>().StaticNpcs = new[] { npc };
        return npc;
    }

    /// <summary>A clue on a node: it can be picked (tapped) while Sydetro stands in its zone.</summary>
    public CluePick AddClue(GameObject node)
    {
        // The offset of 1.1 along +z is past the node's 0.9 half-width, so the clue sits just off
        // the node's edge toward j + 1.
        GameObject clue = Obj("Clue", null, node.transform.position + new Vector3(0, 0.3f, 1.1f));
        BoxCollider box = clue.AddComponent<BoxCollider>();
        box.size = new Vector3(0.4f, 0.4f, 0.4f);
        // The clue's box starts disabled, while its zone covers the node itself.
        box.enabled = false;
        CluePick pick = clue.AddComponent<CluePick>();
        pick.ClueParticle = Obj("ClueParticle", clue.transform);
        Zone("ClueZone", clue.transform, node).AddComponent<ClueTrigger>();
        return pick;
    }

    public LC_Detector AddExit(GameObject node)
    {
        // The exit trigger covers its node from its surface up to 2.
        GameObject exit = Trigger("Exit", node.transform, new Vector3(1.8f, 2, 1.8f));
        Exit = exit.AddComponent<LC_Detector>();
        return Exit;
    }

    public HiddenObj AddCoin(Vector3 position, int number)
    {
        GameObject coin = Obj("HiddenCoin" + number, null, position);
        coin.AddComponent<MeshRenderer>();
        // The coin's 0.6 box is solid, not a trigger.
        coin.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.6f);
        HiddenObj h = coin.AddComponent<HiddenObj>();
        h.ObjNo = number;
        h.TokenParticle = Obj("TokenParticle", coin.transform);
        return h;
    }

    /// <summary>
    /// A road crossing the grid: a car group (CarMove, stopped by CarStop) whose car waits on the
    /// crossing (Crosser) and drives to the road's end (CollisionCheck), and the switch that stops
    /// it; the switch's opening clip makes it tappable.
    /// </summary>
    public CarMove AddTraffic(Vector3 carStart, Vector3 roadEnd, Vector3 switchPosition, float sydetroAngle)
    {
        GameObject group = Obj("Cars");
        CarMove cars = group.AddComponent<CarMove>();
        CarStop stop = group.AddComponent<CarStop>();
        stop.CarsGroup = cars;
        // Three separate objects stand at carStart: CrossingStart with its Crosser trigger,
        // CarStart used as the check's start point, and the Car itself.
        Trigger("Crossing", Obj("CrossingStart", null, carStart).transform, new Vector3(2, 2, 2)).AddComponent<Crosser>();
        // The road's end trigger is 2 units on a side, like the crossing's.
        CollisionCheck check = Trigger("RoadEnd", Obj("RoadEndPoint", null, roadEnd).transform, new Vector3(2, 2, 2)).AddComponent<CollisionCheck>();
        check.CarsGroup = cars;
        check.startpoint = Obj("CarStart", null, carStart).transform;

        GameObject car = Obj("Car", group.transform, carStart);
        car.tag = "Car";
        BoxCollider body = car.AddComponent<BoxCollider>();
        // The car's box is a trigger, 2 long along its local z.
        body.isTrigger = true;
        body.center = new Vector3(0, 0.6f, 0);
        body.size = new Vector3(1, 1, 2);
        car.AddComponent<Rigidbody>().isKinematic = true;
        DirectMove move = car.AddComponent<DirectMove>();
        move.carspeed = 4;
        // The car drives toward the RoadEnd trigger object itself.
        move.DirectTarget = check.gameObject;
        move.CarsGroup = cars;
        // The wheel is a child of the car with a rotate amount of 60.
        Obj("Wheel", car.transform).AddComponent<CarWheelRotate>().rotateamount = 60;

        GameObject switchObj = Obj("Switch", null, switchPosition);
        switchObj.AddComponent<BoxCollider>();
        SwitchDown down = switchObj.AddComponent<SwitchDown>();
        down.cs = stop;
        down.SydetroAngle = sydetroAngle;
        down.SignalLevel = true;
        down.SwitchParticle = Obj("SwitchParticle", switchObj.transform);
        down.GreenLight = Obj("GreenLight", switchObj.transform);
        down.RedLight = Obj("RedLight", switchObj.transform);
        // After 0.5 s of Idle, the switch passes to Ready, and the EnableCollider event fires at
        // that moment.
        switchObj.AddComponent<Animator>().AddClip("Idle", 0.5f, "Ready", new AnimationEvent(0.5f, "EnableCollider"));
        return cars;
    }

    /// <summary>A crumbling tile over a node: child 0 of its BreakTile object holds the trigger.</summary>
    public BreakTileNew AddCrumblingTile(GameObject node, bool shown = true)
    {
        GameObject tile = Obj("BreakTile", node.transform);
        // With shown false, the tile object and its trigger child start inactive.
        tile.SetActive(shown);
        return Trigger("Crumble", tile.transform, new Vector3(1.8f, 2, 1.8f)).AddComponent<BreakTileNew>();
    }

    /// <summary>A lever whose pull drops the tile over a node. It is tapped through its
    /// LeverRayCaster, which its reach zone (LeverTrigger) on reachNode turns on, with the lever's
    /// collider, while a character stands there.</summary>
    public Lever AddLever(Vector3 position, GameObject node, GameObject reachNode, float sydetroAngle)
    {
        if (Levers.Count == 0)
            leverManager = Obj("LeverManager").AddComponent<LeverManager>();
        GameObject go = Obj("Lever" + Levers.Count, null, position);
        go.layer = LayerMask.NameToLayer("Lever");
        go.tag = "Respawn";
        BoxCollider handle = go.AddComponent<BoxCollider>();
        handle.center = new Vector3(0, 0.75f, 0);
        handle.size = new Vector3(0.6f, 1.5f, 0.6f);
        handle.enabled = false;
        LeverTrigger reach = Zone("Reach", go.transform, reachNode).AddComponent<LeverTrigger>();
        reach.LeverCollider = handle;
        // Each lever adds its own LeverRayCaster to the camera, disabled at the start.
        reach.LevrRay = Camera.gameObject.AddComponent<LeverRayCaster>();
        reach.LevrRay.enabled = false;
        Lever lever = go.AddComponent<Lever>();
        lever.LeverAnimator = go.AddComponent<Animator>();
        lever.LeverIdentifier = Obj("LeverIdentifier", go.transform);
        lever.ForNormalTile = Obj("NormalTile", node.transform);
        // Climbs from the returned BreakTileNew to its hidden BreakTile parent. The node then
        // holds both the NormalTile object and the inactive BreakTile.
        lever.BreakTile = AddCrumblingTile(node, false).transform.parent.gameObject;
        lever.SydetroAngleToLever = sydetroAngle;
        Levers.Add(lever);
        return lever;
    }

    /// <summary>The pistol boss on its waypoints; it steps on each of Sydetro's moves, and its
    /// AttackFwd clip fires the bullet (BulletColl) at Sydetro.</summary>
    public PistolBossAI AddPistolBoss(params GameObject[] waypoints)
    {
        GameObject go = Obj("PistolBoss", null, waypoints[0].transform.position);
        Body(go, "PistolBoss");
        PistolBossAI boss = go.AddComponent<PistolBossAI>();
        boss.VisionLine = go.AddComponent<LineRenderer>();
        boss.WayPoints = waypoints;
        boss.PistolBossAnimator = Animated(go);
        // The Fire event comes halfway through the 1 s AttackFwd clip.
        boss.PistolBossAnimator.AddClip("AttackFwd", 1f, "Idle", new AnimationEvent(0.5f, "Fire"));
        boss.PlayerDetectionOrigin = Obj("PlayerDetectionOrigin", go.transform, new Vector3(0, 0.8f, 0));
        boss.RaycastOrigin = Obj("RaycastOrigin", go.transform, new Vector3(0, 0.8f, 0));
        boss.Sydetro = Sydetro.gameObject;
        boss.FireParticle = Obj("FireParticle", go.transform);
        // The bullet starts as an inactive child just in front of the boss at 0.956 height. A 0.1
        // trigger sphere with a kinematic body lets it register hits.
        boss.bullet = Obj("Bullet", go.transform, new Vector3(0, 0.956f, 0.5f));
        boss.bullet.SetActive(false);
        SphereCollider shell = boss.bullet.AddComponent<SphereCollider>();
        shell.isTrigger = true;
        shell.radius = 0.1f;
        boss.bullet.AddComponent<Rigidbody>().isKinematic = true;
        BulletColl shot = boss.bullet.AddComponent<BulletColl>();
        // The bullet targets Sydetro, so AddSydetro must come first.
        shot.TargetPos = Sydetro.gameObject;
        shot.CamEaseType = iTween.EaseType.linear;
        boss.VisionLinePar = new[] { Obj("VisionParticle0").AddComponent<ParticleSystem>(), Obj("VisionParticle1").AddComponent<ParticleSystem>() };
        boss.Speed = 3;
        boss.LineSpeed = 5;
        Enemies.PistolBoss = boss;
        return boss;
    }

    /// <summary>Hands the enemies to the registry once the level's pieces are in.</summary>
    public void Finish()
    {
        // ToArray takes a snapshot, so any enemy added afterwards needs Finish to be called again.
        Enemies.DEs = Guards.ToArray();
        Enemies.VGs = VisionGuards.ToArray();
        // Checking the count keeps Finish from touching leverManager while it is still null.
        if (Levers.Count > 0)
            leverManager.Levers = Levers.ToArray();
    }
}
