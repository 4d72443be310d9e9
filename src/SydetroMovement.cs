/*
 * Moves the player character across a grid of nodes. Diagonal swipes, or a node passed to
 * MoveDirectToNode, are mapped to one of four world axes. A short raycast then looks for a
 * Node-tagged collider in that direction, and InitToWalk either starts a walk or, when
 * DetectForOpponents finds something ahead, runs an attack or reaction chosen by the hit
 * collider's tag. Update moves the transform toward TargetObj each frame; on arrival it resets the
 * movement flags, records OldNode and raises the static SydetroJustReachd event. The camera is
 * tweened by CamMovVal in the walking direction unless a CamStopper blocks it, and the same
 * component aims and throws marbles, swaps animator controllers for the carried prop, and exposes
 * death, collision and lever animations to other scripts. Input is gated by shared public flags
 * such as IsMoving, IsAttacking, IsMarbleEquipped, IsMarbleTravelling, IsTwoFinger and
 * IsGameStarted, and other scripts reach the character through the static Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SydetroMovement : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the component that woke last; other scripts reach the player through it.
    /// </summary>
    public static SydetroMovement Instance;

    public delegate void SydetroMoved();

    /// <summary>
    /// Raised when the character reaches its node, both at the end of a walk in Update and from
    /// SendCallBack. Each raise site null-checks it because an event with no subscribers is null.
    /// </summary>
    static public event SydetroMoved SydetroJustReachd;

    public delegate void SydetroMovedStartDel();

    /// <summary>
    /// Raised just before InitToWalk is called from AccessibilityCheck or MoveDirectToNode. It
    /// therefore fires even when InitToWalk then declines to walk because of a busy flag or a
    /// detected opponent.
    /// </summary>
    static public event SydetroMovedStartDel SydetroJustStarted;

    void Awake()
    {
        // Assigned in Awake so it is ready before any Start method that reads it.
        Instance = this;
    }

    public GameObject[] Nodes;
    /// <summary>
    /// Filled in Start with the four walk directions. Index i here matches MarbleParticles[i] in
    /// MarbleCheck: 0 is -x, 1 is -z, 2 is +z and 3 is +x.
    /// </summary>
    public Vector3[] AllDirections;
    /// <summary>
    /// Set true every frame by Movement while walking and false on arrival in Update.
    /// AccessibilityCheck, InitToWalk and OnSwipeDetected return early while it is true.
    /// </summary>
    public bool IsMoving;
    /// <summary>
    /// Drives the per-frame walk in Update. InitToWalk sets it; arrival, the collision and attack
    /// responses, and the pit fall clear it.
    /// </summary>
    public bool ShouldMove;
    public bool ShouldCamMov;
    /// <summary>
    /// Latch for SwipeRecorder: once true, later swipes made while enemies move are not recorded
    /// until it is set false.
    /// </summary>
    public bool OneTimeRecord;
    /// <summary>
    /// Node the character is walking toward. Update reads its position every frame while ShouldMove
    /// is true, so it must be set before ShouldMove is.
    /// </summary>
    public GameObject TargetObj;

    public GameObject Player_Highlight;

    public Animator animator;
    public Animator LeverAnimator;

    /// <summary>
    /// Per-swipe camera offset. InitCam uses only its x for UpRight and DownLeft, and only its z
    /// for UpLeft and DownRight.
    /// </summary>
    public Vector3 CamMovVal;

    public float CamMovTimeAdjust = 1.5f;
    /// <summary>
    /// Seconds CamMoveTrigger waits before starting the camera tween.
    /// </summary>
    public float CamMovDelayTim = 0.5f;

    /// <summary>
    /// Intro camera destination. Start tweens to it only when all three components are non-zero.
    /// </summary>
    public Vector3 CamInitPos;
    public Vector3 CamInitRot;
    public GameObject MainCamera;
    public Vector3 RecordedDir;
    public Vector3 TatgetToChange;
    /// <summary>
    /// Camera destination that InitCam computes from the camera's current position.
    /// CamMoveTrigger's tween and UpdateCamPos both move toward it.
    /// </summary>
    Vector3 TargetCamPos;
    public float CamSpeed;
    public float CharSpeed;
    public Swipe RecordedSwipe;
    public float StepTime;
    public bool TrigStepTime;

    /// <summary>
    /// OnSwipeDetected ignores swipes until this is true. ShowObjective sets it only in its second
    /// branch.
    /// </summary>
    public bool IsGameStarted;

    public GameObject HighLightParticle;

    public GameObject EnemyDetectorOrigin;
    public GameObject MarblePositionParticle;

    public GameObject HeadPoint;

    public GameObject Stick;
    public GameObject Rod;

    public GameObject OldNode;

    public GameObject MarbleTarget;
    public GameObject[] MarbleParticles;

    public bool IsMarbleEquipped;
    public bool IsAttacking;
    public bool IsMarbleTravelling;

    public SydetroAbility SydetroAbilities;
    /// <summary>
    /// LayerMaskk holds only the TestLayer layer and is used for the short invalid-move probe.
    /// LayerMaskk1 covers every layer except 12 and is used for node and opponent rays. Both are
    /// set in Start.
    /// </summary>
    int LayerMaskk, LayerMaskk1;
    /// <summary>
    /// TapRaycast layer mask, used by DetectForCurrNode to find the node under the character.
    /// </summary>
    int TapRayCastLayerMask;

    public iTween.EaseType CamEaseType;
    public iTween.EaseType CamInitMove;
    public float CamAnimTime;
    public float CamAnimDelay;

    /// <summary>
    /// Update sets this while two touches are down and clears it only when all touches lift, so
    /// lifting one finger of a two-finger gesture keeps swipes blocked.
    /// </summary>
    public bool IsTwoFinger;

    /// <summary>
    /// Set by ChangeOverRideController. The next arrival plays StumbleIdle instead of Idle and
    /// clears the flag.
    /// </summary>
    public bool IsOnBreakbleTile;
    public AnimatorOverrideController Stumble;

    /// <summary>
    /// Swipe that decides the camera shift for the current walk. It comes from the swipe itself or,
    /// for direct moves, from GetDirection.
    /// </summary>
    public Swipe RecDirForCamBack;

    /// <summary>
    /// Previous TargetCamPos, saved by InitCam before each overwrite.
    /// </summary>
    public Vector3 CamLastlyMovedPos;

    /// <summary>
    /// Yaw stored by DetectForOpponents whenever its ray hits something. DetectForCurrNode restores
    /// it when snapping onto a node.
    /// </summary>
    public float CurrRot_Y;
    public float Sydetro_CurrRot_Y; //idhar Sydetro ka y angle hoga

    /// <summary>
    /// Loads the animator controller for the current prop from Resources by name: the plain one for
    /// None and the stick one for WithStick. Any other prop type keeps the controller already
    /// assigned. The rod is hidden in both handled cases; RodEquip is what shows it.
    /// </summary>
    void InitChar()
    {
        if (SydetroAbilities.PropHolder == SydetroAbility.PropType.None)
        {
            animator.runtimeAnimatorController = Resources.Load("SydetroV3Animator_Plain") as RuntimeAnimatorController;
            Rod.SetActive(false);
        }
        else if (SydetroAbilities.PropHolder == SydetroAbility.PropType.WithStick)
        {
            animator.runtimeAnimatorController = Resources.Load("SydetroV3Animator_Stick") as RuntimeAnimatorController;
            Rod.SetActive(false);
        }
    }

    /// <summary>
    /// Ends an attack. It clears IsAttacking, tells the hint manager movement stopped, snaps onto
    /// the node under the character, then raises SydetroJustReachd so listeners react as they do
    /// after a normal arrival.
    /// </summary>
    public void SendCallBack()
    {
        IsAttacking = false;
        UIHintMgr.instance.PlayerMoving(false);
        DetectForCurrNode();
        if (SydetroJustReachd != null)
            SydetroJustReachd();
    }

    /// <summary>
    /// Snaps back onto the current node after an invalid attack, without raising SydetroJustReachd.
    /// </summary>
    public void OnInvalidAttackFinish()
    {
        DetectForCurrNode();
    }

    /// <summary>
    /// Returns the node last reached by a walk (set on arrival in Update), not the node currently
    /// being walked to; compare GetCurrNode_VG.
    /// </summary>
    public GameObject GetCurrNode()
    {
        return OldNode;
    }

    /// <summary>
    /// Shows the stick and plays its sound only when the prop is WithStick; other props do nothing
    /// here.
    /// </summary>
    public void OnUnfoldStart()
    {
        if (SydetroAbilities.PropHolder == SydetroAbility.PropType.WithStick)
        {
            Stick.SetActive(true);

            //SOUND
            if (SoundManager.SharedInstance != null)
            {
                SoundManager.SharedInstance.PlayClip("StickOpenClose_Sfx");
            }
            //SOUND
        }
    }

    // Use this for initialization
    void Start()
    {
        // Sends the level-start analytics event with the current level number appended; for
        // example, level 4 gives LevelStart_4.
        FlurryInterface.SendGenericEvent("LevelStart_" + GamePlayUIManager.Instance.CurrentLevel.ToString());

        // Range for DetectForOpponents: 3.75 - 1.5 = 2.25 units, shorter than the 2.5 unit node
        // probe.
        SydetroAbilities.OpponentDetect_Distance = 3.75f-1.5f;
        IsGameStarted = false;
        LayerMaskk = LayerMask.GetMask("TestLayer");
        // Bit 12 is cleared and all other bits are set, so rays using this mask see every layer
        // except layer 12.
        LayerMaskk1 = ~(1 << 12);
        TapRayCastLayerMask = LayerMask.GetMask("TapRaycast");
        // Subscribes to enemy arrival events. These static events outlive this object, so
        // OnDisable removes the handlers. These subscriptions are made once in Start, while the
        // swipe handler is added in OnEnable.
        DynamicEnemy.DEJustReached += NPCJustReached;
        RunnerBossAI.RunnerBossJustReached += RunnerBossJustReached;
        VisionGaurdAI.VGJustReached += NPCJustReached;
        PistolBossAI.PistolBossJustReached += PistolBossJustReached;
        BottleBossAI.BottleBossJustReached += BottleBossJustReached;

        AllDirections = new Vector3[4];
        AllDirections[0] = Vector3.left;
        AllDirections[1] = -Vector3.forward;
        AllDirections[2] = Vector3.forward;
        AllDirections[3] = Vector3.right;

        InitChar();



        // The intro tween runs only if no component of CamInitPos is zero; for example, (5, 0, 3)
        // skips it and ShowObjective is called at once. When the tween runs, iTween calls
        // ShowObjective on this GameObject after CamAnimDelay plus CamAnimTime.
        if (CamInitPos.x != 0 && CamInitPos.y != 0 && CamInitPos.z != 0)
        {
            iTween.MoveTo(MainCamera, iTween.Hash(
                "x", CamInitPos.x,
                "y", CamInitPos.y,
                "z", CamInitPos.z,
                "delay", CamAnimDelay,
                "time", CamAnimTime,
                "easetype", CamEaseType,
                "oncomplete", "ShowObjective",
                "oncompletetarget", gameObject,
                "ignoretimescale", false));
        }
        else
        {
            ShowObjective();
        }
        // Cleared at level start; InitToWalk sets it to 1 on the first walk that starts.
        PlayerPrefs.SetInt("IsWalked", 0);
    }


    public void DisableGlitch()
    {
        MainCamera.GetComponent<AnalogGlitch>().enabled = false;
    }

    /// <summary>
    /// On the first run (ShowObjective pref 0) this shows the objective panel and stores 1 so it is
    /// not shown again; IsGameStarted is not set in that branch. Otherwise it shows the gameplay
    /// panel and enables swipes through IsGameStarted. Either way the hint manager is told the game
    /// started.
    /// </summary>
    public void ShowObjective()
    {
        if (GamePlayUIManager.Instance != null && PlayerPrefs.GetInt("ShowObjective") == 0)
        {
            GamePlayUIManager.Instance.ShowObjective();
            PlayerPrefs.SetInt("ShowObjective", 1);
        }
        else
        {
            GamePlayUIManager.Instance.GamePlayPanel.SetActive(true);
            IsGameStarted = true;
        }

        UIHintMgr.instance.GameStarted(true);
    }

    void NPCJustReached()
    {
    }
    void RunnerBossJustReached()
    {
    }

    void PistolBossJustReached()
    {
    }

    void BottleBossJustReached()
    {
    }

    /// <summary>
    /// Removes the swipe and enemy-event handlers and hides the highlight.
    /// </summary>
    void OnDisable()
    {
        SwipeManager.OnSwipeDetected -= OnSwipeDetected;
        DynamicEnemy.DEJustReached -= NPCJustReached;
        RunnerBossAI.RunnerBossJustReached -= RunnerBossJustReached;
        VisionGaurdAI.VGJustReached -= NPCJustReached;

        PistolBossAI.PistolBossJustReached -= PistolBossJustReached;
        BottleBossAI.BottleBossJustReached -= BottleBossJustReached;
        Player_Highlight.SetActive(false);
    }

    /// <summary>
    /// Subscribes to swipes on every enable. This pairs with the removal in OnDisable, so
    /// re-enabling does not add the handler twice.
    /// </summary>
    void OnEnable()
    {
        SwipeManager.OnSwipeDetected += OnSwipeDetected;
        Player_Highlight.SetActive(false);
    }

    /// <summary>
    /// Moves the camera part of the way toward TargetCamPos with Vector3.Slerp using t = deltaTime
    /// * CamSpeed. Each frame covers a share of the remaining distance, so the motion slows near
    /// the end; Update stops calling this within 0.09 units.
    /// </summary>
    public void UpdateCamPos()
    {
        MainCamera.transform.position = Vector3.Slerp(MainCamera.transform.position, TargetCamPos, Time.deltaTime * CamSpeed);
    }

    /// <summary>
    /// Marks a marble as equipped and, for each of the four directions, places or hides the aim
    /// particle with the same index. A 2.5 unit ray from the body looks for a Node; if one is
    /// found, a second ray from EnemyDetectorOrigin checks what lies before it. A hit not tagged
    /// NPC, VG or Front puts the particle on that hit object, and no hit puts it on the node. An
    /// NPC, VG or Front hit hides the particle and marks the node not selectable. A first ray that
    /// hits a non-Node leaves that particle as it was.
    /// </summary>
    public void MarbleCheck()
    {
        IsMarbleEquipped = true;

        RaycastHit HitDir, HitEnemyDetection;
        for (int i = 0; i < 4; i++)
        {
            if (Physics.Raycast(transform.position, AllDirections[i], out HitDir, 2.5f, LayerMaskk1))
            {
                if (HitDir.collider.tag == "Node")
                {
                    if (Physics.Raycast(EnemyDetectorOrigin.transform.position, AllDirections[i], out HitEnemyDetection, 2.5f, LayerMaskk1))
                    {
                        if (HitEnemyDetection.collider.tag != "NPC" && HitEnemyDetection.collider.tag != "VG" && HitEnemyDetection.collider.tag != "Front")
                        {
                            MarbleParticles[i].SetActive(true);
                            MarbleParticles[i].transform.position = HitEnemyDetection.collider.transform.position;
                        }
                        else
                        {
                            MarbleParticles[i].SetActive(false);
                            HitDir.collider.gameObject.GetComponent<NodeClicker>().IsSelectable = false;
                        }
                    }
                    else
                    {
                        MarbleParticles[i].SetActive(true);
                        MarbleParticles[i].transform.position = HitDir.collider.transform.position;
                    }
                }
            }
            else
            {
                MarbleParticles[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Unequips the marble, hides all four aim particles and asks NodeSelector to raycast all
    /// directions again, since MarbleCheck may have marked nodes not selectable.
    /// </summary>
    public void MarbleUncheck()
    {
        IsMarbleEquipped = false;

        for (int i = 0; i < 4; i++)
        {
            MarbleParticles[i].SetActive(false);
        }

        GetComponent<NodeSelector>().RayCastAllDir();

    }

    /// <summary>
    /// Handles a swipe once enemies are idle. It returns while two fingers are down, a marble is
    /// equipped or travelling, or a walk is in progress. A Node hit within 2.5 units becomes
    /// TargetObj and starts a walk. Otherwise a 1.5 unit probe on TestLayer turns the character
    /// toward what it hit and plays InvalidMove; if neither ray hits, nothing happens.
    /// </summary>
    void AccessibilityCheck(Vector3 Dir, Swipe Direction)
    {
        if (IsTwoFinger)
            return;

        if (IsMarbleEquipped)
            return;

        if (IsMoving)
            return;

        if (IsMarbleTravelling)
            return;

        // The hint system validates the swipe even when no walk follows.
        if (HintGeneration.instance != null && HintGeneration.instance.enabled)
        {
            HintGeneration.instance.ValidateHintStep(Direction);
        }

        RaycastHit HitDir, HitEnemyDetction;

        if (Physics.Raycast(transform.position, Dir, out HitDir, 2.5f, LayerMaskk1))
        {
            if (HitDir.collider.tag == "Node")
            {
                if (SydetroJustStarted != null)
                    SydetroJustStarted();

                TargetObj = HitDir.collider.gameObject;

                // Saved so InitToWalk can shift the camera to match this swipe.
                RecDirForCamBack = Direction;

                InitToWalk();

            }

            else if (Physics.Raycast(transform.position, Dir, out HitEnemyDetction, 1.5f, LayerMaskk))
            {
                Vector3 LookDir = HitEnemyDetction.collider.gameObject.transform.position - transform.position;
                transform.rotation = Quaternion.LookRotation(LookDir);
                animator.SetTrigger("InvalidMove");
            }
        }
        else if (Physics.Raycast(transform.position, Dir, out HitEnemyDetction, 1.5f, LayerMaskk))
        {
            Vector3 LookDir = HitEnemyDetction.collider.gameObject.transform.position - transform.position;
            transform.rotation = Quaternion.LookRotation(LookDir);
            animator.SetTrigger("InvalidMove");
        }
    }

    /// <summary>
    /// Walks straight to a given node. It refuses while enemies or Yami are moving and leaves its
    /// own busy checks to InitToWalk. The swipe used for the camera shift is derived by
    /// GetDirection from the node's position relative to the character.
    /// </summary>
    public void MoveDirectToNode(GameObject TargetNode)
    {

        if (EnemyMovInterface.Instance.GetEnemiesIsMoving())
            return;

        else if (YamiMovement.Instance != null && YamiMovement.Instance.IsMoving)
            return;

        if (SydetroJustStarted != null)
            SydetroJustStarted();

        TargetObj = TargetNode;

        RecDirForCamBack = GetDirection(TargetObj);

        InitToWalk();


    }

    /// <summary>
    /// Waits CamMovDelayTim seconds, then tweens the camera to TargetCamPos over CamMovTimeAdjust
    /// seconds. Both yaw values lie in 0 to 360, so their sum is zero only when the yaw stored on a
    /// blocked move and the current yaw are both 0; in that case no tween runs.
    /// </summary>
    IEnumerator CamMoveTrigger()
    {
        yield return new WaitForSeconds(CamMovDelayTim);
        if (Sydetro_CurrRot_Y + transform.eulerAngles.y == 0)
        { }
        else
        {
            iTween.MoveTo(MainCamera, iTween.Hash(
               "x", TargetCamPos.x,
               "y", TargetCamPos.y,
               "z", TargetCamPos.z,
               "time", CamMovTimeAdjust,
               "delay", 0.05f,
               "easetype", CamEaseType));
        }

    }

    /// <summary>
    /// Computes the next camera position from the current one, shifted by CamMovVal in the same
    /// world direction the swipe walks: UpRight -x, UpLeft -z, DownRight +z, DownLeft +x. For
    /// example, with the camera at x = 10 and CamMovVal.x = 2, UpRight targets x = 8. Other swipe
    /// values leave TargetCamPos unchanged.
    /// </summary>
    void InitCam(Swipe Direction)
    {

        if (Direction == Swipe.None)
            return;

        Vector3 CurrCamPos = MainCamera.transform.position;

        switch (Direction)
        {
            case Swipe.UpRight:
                CamLastlyMovedPos = TargetCamPos;
                TargetCamPos = (new Vector3(CurrCamPos.x - CamMovVal.x, CurrCamPos.y, CurrCamPos.z));
                // When a CamStopper exists and forbids movement, no tween starts and the current
                // yaw is stored for CamMoveTrigger's later check. Otherwise the coroutine is
                // started by name, so StopCoroutine with the same name can halt it; the other
                // three cases repeat this pattern.
                if (CamStopper.Instance != null)
                {
                    if (CamStopper.Instance.CanMove == false)
                    {
                        Sydetro_CurrRot_Y = transform.eulerAngles.y;
                        break;
                    }
                    else
                    {
                        StartCoroutine("CamMoveTrigger");
                        break;
                    }

                }
                else
                {
                    StartCoroutine("CamMoveTrigger");
                    break;
                }

            case Swipe.UpLeft:
                CamLastlyMovedPos = TargetCamPos;
                TargetCamPos = (new Vector3(CurrCamPos.x, CurrCamPos.y, CurrCamPos.z - CamMovVal.z));

                if (CamStopper.Instance != null)
                {
                    if (CamStopper.Instance.CanMove == false)
                    {
                        Sydetro_CurrRot_Y = transform.eulerAngles.y;
                        break;
                    }
                    else
                    {
                        StartCoroutine("CamMoveTrigger");
                        break;
                    }

                }
                else
                {
                    StartCoroutine("CamMoveTrigger");
                    break;
                }

            case Swipe.DownRight:
                CamLastlyMovedPos = TargetCamPos;
                TargetCamPos = (new Vector3(CurrCamPos.x, CurrCamPos.y, CurrCamPos.z + CamMovVal.z));
                if (CamStopper.Instance != null)
                {
                    if (CamStopper.Instance.CanMove == false)
                    {
                        Sydetro_CurrRot_Y = transform.eulerAngles.y;
                        break;
                    }

                    else
                    {
                        StartCoroutine("CamMoveTrigger");
                        break;
                    }
                }
                else
                {
                    StartCoroutine("CamMoveTrigger");
                    break;
                }

            case Swipe.DownLeft:
                CamLastlyMovedPos = TargetCamPos;
                TargetCamPos = (new Vector3(CurrCamPos.x + CamMovVal.x, CurrCamPos.y, CurrCamPos.z));

                if (CamStopper.Instance != null)
                {
                    if (CamStopper.Instance.CanMove == false)
                    {
                        Sydetro_CurrRot_Y = transform.eulerAngles.y;
                        break;
                    }
                    else
                    {
                        StartCoroutine("CamMoveTrigger");
                        break;
                    }
                }
                else
                {
                    StartCoroutine("CamMoveTrigger");
                    break;
                }
        }
    }

    /// <summary>
    /// Single entry point for starting a walk; callers must set TargetObj first. It returns while
    /// attacking, moving or while a marble is travelling.
    /// </summary>
    void InitToWalk()
    {
        if (IsAttacking || IsMoving || IsMarbleTravelling)
            return;

        Vector3 Direction = TargetObj.transform.position - transform.position;
        // Facing is set before DetectForOpponents, which casts along EnemyDetectorOrigin's forward
        // axis.
        transform.rotation = Quaternion.LookRotation(Direction);

        // Something detected ahead means an attack or reaction runs instead and no walk starts.
        // Otherwise the camera shift, the walk animation and the flags that Update reads are set.
        if (DetectForOpponents() == false)
        {
            InitCam(RecDirForCamBack);
            animator.SetTrigger("Walk");
            ShouldMove = true;
            TrigStepTime = true;

            PlayerPrefs.SetInt("IsWalked", 1);


            // The walk sound depends on the level: levels below 11 use the stick clip, and 11 and
            // above use the clip without the stick.
            if (GamePlayUIManager.Instance.CurrentLevel < 11)
            {
                //SOUND
                if (SoundManager.SharedInstance != null)
                {
                    SoundManager.SharedInstance.PlayClip("WalkWithStick_Sfx");
                }
                //SOUND
            }
            else
            {
                //SOUND
                if (SoundManager.SharedInstance != null)
                {
                    SoundManager.SharedInstance.PlayClip("WalkWithoutStick_Sfx");
                }
                //SOUND
            }
        }

    }

    /// <summary>
    /// Accepts swipes only while the base layer animation is Idle or Walk and none of the gates
    /// below are active. Only the four diagonal swipes act, each mapped to one world direction.
    /// While enemies move, the swipe is stored through SwipeRecorder instead of acted on.
    /// </summary>
    void OnSwipeDetected(Swipe direction)
    {
        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        if (stateInfo.IsName("Idle") || stateInfo.IsName("Walk"))
        {


            // A tap on a node that is in progress takes priority over the swipe.
            if (MainCamera.GetComponent<TapRaycast>().IsTappingOnNode)
                return;

            if (IsTwoFinger)
                return;
            if (!IsGameStarted)
                return;

            if (IsAttacking)
                return;

            if (IsMarbleTravelling)
                return;

            if (RodBossAI.Instance != null && RodBossAI.Instance.ShouldAttackSydetro)
                return;

            // A paused game (timeScale 0) also blocks swipes.
            if (IsMoving || Time.timeScale == 0)
                return;
            else if (YamiMovement.Instance != null && YamiMovement.Instance.IsMoving)
                return;

            switch (direction)
            {
                case Swipe.Down:
                    break;
                case Swipe.Up:
                    break;
                case Swipe.Left:
                    break;
                case Swipe.Right:
                    break;
                case Swipe.UpRight:
                    if (EnemyMovInterface.Instance.GetEnemiesIsMoving())
                    {
                        SwipeRecorder(Vector3.left, direction);
                    }
                    else
                    {
                        AccessibilityCheck(Vector3.left, direction);
                    }
                    break;
                case Swipe.UpLeft:
                    if (EnemyMovInterface.Instance.GetEnemiesIsMoving())
                    {
                        SwipeRecorder(-Vector3.forward, direction);
                    }
                    else
                    {
                        AccessibilityCheck(-Vector3.forward, direction);
                    }

                    break;
                case Swipe.DownRight:
                    if (EnemyMovInterface.Instance.GetEnemiesIsMoving())
                    {
                        SwipeRecorder(Vector3.forward, direction);
                    }
                    else
                    {
                        AccessibilityCheck(Vector3.forward, direction);
                    }
                    break;
                case Swipe.DownLeft:
                    if (EnemyMovInterface.Instance.GetEnemiesIsMoving())
                    {
                        SwipeRecorder(Vector3.right, direction);
                    }
                    else
                    {
                        AccessibilityCheck(Vector3.right, direction);
                    }

                    break;
            }
        }


    }

    /// <summary>
    /// Keeps the first swipe made while enemies are moving; later ones are dropped while
    /// OneTimeRecord is true.
    /// </summary>
    void SwipeRecorder(Vector3 Dir, Swipe Direction)
    {
        if (!OneTimeRecord)
        {
            RecordedDir = Dir;
            RecordedSwipe = Direction;
            OneTimeRecord = true;
        }
    }

    void CamDistance()
    {
        float distX, distY, distZ;
        distX = MainCamera.transform.position.x - transform.position.x;
        distY = MainCamera.transform.position.y - transform.position.y;
        distZ = MainCamera.transform.position.z - transform.position.z;
    }


    /// <summary>
    /// Each frame this tracks two-finger input, eases the camera, advances the walk, then checks
    /// whether the camera and the walk have arrived. The arrival check runs after Movement in the
    /// same frame.
    /// </summary>
    void Update()
    {
        if (Input.touchCount == 2)
        {
            IsTwoFinger = true;
        }
        else if (Input.touchCount == 0)
        {
            IsTwoFinger = false;
        }

        if (ShouldCamMov)
        {
            UpdateCamPos();
        }

        if (ShouldMove)
        {
            // Accumulates walking time in seconds.
            StepTime += Time.deltaTime;
            Movement(TargetObj.transform.position);
        }

        if (ShouldCamMov)
        {
            if (Vector3.Distance(MainCamera.transform.position, TargetCamPos) < 0.09f)
            {
                ShouldCamMov = false;
            }
        }

        if (ShouldMove)
        {
            // Within 0.1 units of the target the walk ends. The animation returns to idle (stumble
            // idle on a breakable tile), the flags clear, NodeSelector rescans from the new spot,
            // OldNode becomes the reached node and listeners are notified. The position is not
            // snapped here; DetectForCurrNode does that on other paths.
            if (Vector3.Distance(transform.position, TargetObj.transform.position) < 0.1f)
            {
                if (IsOnBreakbleTile)
                {
                    animator.SetTrigger("StumbleIdle");
                    IsOnBreakbleTile = false;
                }
                else
                {
                    animator.SetTrigger("Idle");
                }
                ShouldMove = false;
                IsMoving = false;
                UIHintMgr.instance.PlayerMoving(false);
                ShouldCamMov = false;
                GetComponent<NodeSelector>().RayCastAllDir();
                OldNode = TargetObj;

                if (SydetroJustReachd != null)
                    SydetroJustReachd();
            }
        }

    }

    /// <summary>
    /// Flags the current walk so its arrival plays StumbleIdle.
    /// </summary>
    public void ChangeOverRideController()
    {
        IsOnBreakbleTile = true;
    }

    /// <summary>
    /// Steps toward TargetPos by at most CharSpeed * deltaTime without overshooting; for example,
    /// CharSpeed 3 at 60 frames per second moves 0.05 per frame. IsMoving and the hint manager's
    /// moving state are set again every frame.
    /// </summary>
    void Movement(Vector3 TargetPos)
    {
        transform.position = Vector3.MoveTowards(transform.position, TargetPos, Time.deltaTime * CharSpeed);
        IsMoving = true;
        UIHintMgr.instance.PlayerMoving(true);
    }

    /// <summary>
    /// Switches the prop to the rod: it loads the override controller by name, shows the rod and
    /// hides the stick. After this, AttackRodBoss can land its attack.
    /// </summary>
    public void RodEquip()
    {
        //SOUND
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("HiddenObject_Sfx");
        }
        //SOUND
        SydetroAbilities.PropHolder = SydetroAbility.PropType.WithRod;
        animator.runtimeAnimatorController = Resources.Load("Sydetro_Plain_Override") as RuntimeAnimatorController;
        Rod.SetActive(true);
        Stick.SetActive(false);
    }

    /// <summary>
    /// Reaction to a Front-tagged collider, with IsAttacking set first. If Sydetro can attack, this
    /// plays InvalidRodAttack. If it cannot, and the opponent cannot attack either, both sides play
    /// collision responses and the walk stops with CharSpeed set to 0.
    /// </summary>
    void FrontInvalidAttack(GameObject Opp)
    {
        IsAttacking = true;
        if (SydetroAbilities.CanAttack == true)
        {
            animator.SetTrigger("InvalidRodAttack");
        }
        else
        {
            if (!Opp.GetComponent<DEIdentifier>().DE.Abilities.CanAttack)
            {
                //Mock
                Opp.GetComponent<DEIdentifier>().DE.CollResponse();
                CharSpeed = 0;
                ShouldMove = false;
                animator.SetTrigger("ColliResponse");
            }
        }
    }

    /// <summary>
    /// Reaction to an NPC. If Sydetro can attack and the collider has a DEIdentifier, an opponent
    /// that cannot attack gets a mutual collision response, while one that can attack is killed
    /// with a punch; both cases leave IsAttacking set and the hint manager in its moving state. A
    /// collider without DEIdentifier only gets InvalidRodAttack. If Sydetro cannot attack, both
    /// sides play collision responses and CharSpeed drops to 0.
    /// </summary>
    void Attackopponent(GameObject Opponent)
    {
        if (SydetroAbilities.CanAttack == true)
        {
            if (Opponent.GetComponent<DEIdentifier>())
            {
                if (!Opponent.GetComponent<DEIdentifier>().DE.Abilities.CanAttack)
                {
                    Opponent.GetComponent<DEIdentifier>().DE.CollResponse();
                    CharSpeed = 0;
                    ShouldMove = false;

                    IsAttacking = true;
                    animator.SetTrigger("ColliResponse");


                }
                else
                {
                    ShouldMove = false;
                    if (Opponent.GetComponent<DEIdentifier>())
                    {
                        Opponent.GetComponent<DEIdentifier>().DE.Death();
                    }
                    animator.SetTrigger("AttackPunch");
                    IsAttacking = true;
                }
                UIHintMgr.instance.PlayerMoving(true);
            }
            else
            {
                animator.SetTrigger("InvalidRodAttack");
            }
        }
        else
        {
            Opponent.GetComponent<DEIdentifier>().DE.CollResponse();//Mock you
            CharSpeed = 0;
            ShouldMove = false;
            animator.SetTrigger("ColliResponse");
        }
    }

    /// <summary>
    /// Used for both the VG and VG_LRB tags, and does nothing when Sydetro cannot attack. Police
    /// guards and activated guards cause InvalidRodAttack; any other guard is punched and killed.
    /// </summary>
    void AttackVisionGuard(GameObject VisionGuardEnemy)
    {
        if (SydetroAbilities.CanAttack == true)
        {
            if (VisionGuardEnemy.GetComponent<VGIdentifier>().VGAI.IsPoliceGuard)
            {
                animator.SetTrigger("InvalidRodAttack");
                return;
            }

            if (VisionGuardEnemy.GetComponent<VGIdentifier>())
            {
                if (VisionGuardEnemy.GetComponent<VGIdentifier>().VGAI.IsVG_Activated)
                {
                    animator.SetTrigger("InvalidRodAttack");
                }
                else
                {
                    animator.SetTrigger("AttackPunch");
                    IsAttacking = true;
                    VisionGuardEnemy.GetComponent<VGIdentifier>().VGAI.Death();
                    UIHintMgr.instance.PlayerMoving(true);
                }
            }
        }
       
    }

    /// <summary>
    /// Reached through the RodBossBack tag. Only the rod prop lands the attack, killing the rod
    /// boss through its singleton; otherwise InvalidAttack plays. IsAttacking is not set here.
    /// </summary>
    void AttackRodBoss(GameObject RodBoss)
    {
        if (SydetroAbilities.PropHolder == SydetroAbility.PropType.WithRod)
        {
            animator.SetTrigger("AttackPunch");
            RodBossAI.Instance.PlayDeathAnim();
        }
        else
        {
            animator.SetTrigger("InvalidAttack");
        }

    }

    public void PlayDeathRodBossAnim()
    {
        //SOUND
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("Metal Rod1 Hit short_sfx");
        }
        //SOUND
    }

    void AttackBottleBoss(GameObject BottleBoss)
    {
        // Accepts the hit if BottleBossAI sits on the collider's object or on its root, then kills
        // the boss through BottleBossAI.Instance.
        if (BottleBoss.transform.root.GetComponent<BottleBossAI>() || BottleBoss.gameObject.GetComponent<BottleBossAI>())
        {
            animator.SetTrigger("AttackPunch");
            IsAttacking = true;
            BottleBossAI.Instance.Death();
            UIHintMgr.instance.PlayerMoving(true);
        }
    }

    /// <summary>
    /// Walking into the runner is fatal: the runner attacks and the character plays
    /// WalkToRunnerAndDie. Nothing happens when no runner instance exists.
    /// </summary>
    void AttackedByRunner()
    {
        if (RunnerBossAI.Instance != null)
        {
            RunnerBossAI.Instance.AttackSydetro();
            animator.SetTrigger("WalkToRunnerAndDie");
        }
    }

    /// <summary>
    /// Plays a scream clip, then shows the level-fail screen.
    /// </summary>
    public void WalkToRunnerDeathAnim()
    {
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("Man Scream2_sfx",0.5f);
        }
        ShowLevelFailAfterColl();
    }

    /// <summary>
    /// Same sequence as WalkToRunnerDeathAnim.
    /// </summary>
    public void PunchDeathAnim()
    {
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("Man Scream2_sfx",0.5f);
        }

        ShowLevelFailAfterColl();
    }

    /// <summary>
    /// Clears IsAttacking and snaps onto the node under the character. An overlap sphere of radius
    /// 0.5 on the TapRaycast layer collects up to three colliders, and the first one returned is
    /// used. The yaw is set to CurrRot_Y, stored when the opponent was detected, then the position
    /// is set to the node's and NodeSelector rescans. With no collider found, only IsAttacking
    /// changes.
    /// </summary>
    void DetectForCurrNode()
    {
        IsAttacking = false;
        Collider[] hitCols = new Collider[3];
        int numHits = Physics.OverlapSphereNonAlloc(transform.position, 0.5f, hitCols, TapRayCastLayerMask);

        if (numHits > 0)
        {
            Vector3 Direction = hitCols[0].transform.position - transform.position;
            transform.rotation = Quaternion.LookRotation(Direction);
            transform.eulerAngles = new Vector3(0, CurrRot_Y, 0);
            transform.position = hitCols[0].gameObject.transform.position;
            GetComponent<NodeSelector>().RayCastAllDir();
        }
    }

    void DetectForCurrNodeForCam()
    {
        Collider[] hitCols = new Collider[3];
        int numHits = Physics.OverlapSphereNonAlloc(transform.position, 0.5f, hitCols, TapRayCastLayerMask);

        if (numHits > 0)
        {

        }
    }

    /// <summary>
    /// Casts from EnemyDetectorOrigin along its forward axis up to OpponentDetect_Distance (2.25
    /// after Start), skipping layer 12. A listed tag runs its handler and returns true, which keeps
    /// InitToWalk from walking; no hit or an unlisted tag returns false. CurrRot_Y is stored on any
    /// hit, before dispatch.
    /// </summary>
    bool DetectForOpponents()
    {
        RaycastHit HitEnemyDetction;
        if (Physics.Raycast(EnemyDetectorOrigin.transform.position, EnemyDetectorOrigin.transform.forward, out HitEnemyDetction, SydetroAbilities.OpponentDetect_Distance, LayerMaskk1))
        {
            CurrRot_Y = transform.eulerAngles.y;
            switch (HitEnemyDetction.collider.tag)
            {
                // Tags are matched with case-sensitive string equality.
                case string tag when tag.Equals("Front"):
                    FrontInvalidAttack(HitEnemyDetction.collider.gameObject);
                    return true;
                case string tag when tag.Equals("NPC"):
                    Attackopponent(HitEnemyDetction.collider.gameObject);
                    return true;
                case string tag when tag.Equals("VG"):
                    AttackVisionGuard(HitEnemyDetction.collider.gameObject);
                    return true;
                case string tag when tag.Equals("VG_LRB"):
                    AttackVisionGuard(HitEnemyDetction.collider.gameObject);
                    return true;
                case string tag when tag.Equals("RodBossBack"):
                    AttackRodBoss(HitEnemyDetction.collider.gameObject);
                    return true;
                case string tag when tag.Equals("BottleBoss"):
                    AttackBottleBoss(HitEnemyDetction.collider.gameObject);
                    return true;
                case string tag when tag.Equals("Runner"):
                    AttackedByRunner();
                    return true;
            }

        }
        return false;
    }

    /// <summary>
    /// Hides the landing marker 1.9 seconds after the throw starts and plays the fall sound.
    /// </summary>
    IEnumerator MarbleParticleDestroy()
    {
        yield return new WaitForSeconds(1.9f);
        MarblePositionParticle.SetActive(false);

        //SOUND
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("MarbleFall_Sfx");
        }
        //SOUND
    }

    /// <summary>
    /// Turns toward the destination, starts the throw animation and marks the landing spot.
    /// MarbleTarget is stored here because OnMarbleThrowAnimFinish reads it to simulate the flight.
    /// </summary>
    public void MarbleThrow(GameObject MarbleDesti)
    {
        Vector3 Direction = MarbleDesti.transform.position - transform.position;
        transform.rotation = Quaternion.LookRotation(Direction);
        animator.SetTrigger("ThrowMarble");

        MarbleTarget = MarbleDesti;
        MarblePositionParticle.transform.position = MarbleTarget.gameObject.transform.position;
        MarblePositionParticle.SetActive(true);

        StartCoroutine(MarbleParticleDestroy());
    }

    
    /// <summary>
    /// Returns the node being walked to, or the last one targeted, unlike GetCurrNode, which
    /// returns the last node reached.
    /// </summary>
    public GameObject GetCurrNode_VG()
    {
        return TargetObj;
    }

    /// <summary>
    /// This method and the three CollResponse methods below each turn the character toward the
    /// given enemy and differ only in the animator trigger they fire.
    /// </summary>
    public void TurnTowardsEnemy_Die(GameObject Enemy)
    {
        Vector3 Direction = Enemy.transform.position - transform.position;
        transform.rotation = Quaternion.LookRotation(Direction);
        animator.SetTrigger("PunchDeath");
    }

    public void CollResponse(GameObject Enemy)
    {
        Vector3 Direction = Enemy.transform.position - transform.position;
        transform.rotation = Quaternion.LookRotation(Direction);
        animator.SetTrigger("StaticColliResp");
    }

    public void CollResponse_PunchDeath(GameObject Enemy)
    {
        Vector3 Direction = Enemy.transform.position - transform.position;
        transform.rotation = Quaternion.LookRotation(Direction);
        animator.SetTrigger("PunchDeath");
    }

    public void CollResponse_Push(GameObject Enemy)
    {
        Vector3 Direction = Enemy.transform.position - transform.position;
        transform.rotation = Quaternion.LookRotation(Direction);
        animator.SetTrigger("ColliRespBoss");
    }

    /// <summary>
    /// Shared level-fail step used by both death animations and by the pit fall.
    /// </summary>
    public void ShowLevelFailAfterColl()
    {
        GamePlayUIManager.Instance.ShowLevelFail();
    }

    public void Death()
    {
        animator.SetTrigger("Death");
    }

    public void DeathByBullet()
    {
        animator.SetTrigger("PistolDeath");
    }

    public void HandsUp(GameObject Enemy)
    {
        Vector3 Direction = Enemy.transform.position - transform.position;
        transform.rotation = Quaternion.LookRotation(Direction);
        animator.SetTrigger("HandsUp");
    }

    /// <summary>
    /// Lever use from the current spot: snaps onto the node, restoring the CurrRot_Y yaw, before
    /// the animation. The overload below takes the yaw from the caller instead.
    /// </summary>
    public void DoLeverAnim(GameObject LeverObj)
    {
        DetectForCurrNode();
        animator.SetTrigger("Lever");
    }

    public void DoLeverAnim(GameObject LeverObj, float SydetroAngleToLever)
    {
        transform.eulerAngles = new Vector3(0, SydetroAngleToLever, 0);
        animator.SetTrigger("Lever");
    }

    public void PitFall()
    {
        // Ignored while attacking; otherwise the fall starts after 0.1 seconds.
        if (!IsAttacking)
        {
            StartCoroutine("WaitAndFall");
        }
    }

    /// <summary>
    /// Triggers the fall and shows level fail, then clears ShouldMove and sets CharSpeed to 0 so
    /// Update no longer moves the character.
    /// </summary>
    IEnumerator WaitAndFall()
    {

        yield return new WaitForSeconds(.1f);
        animator.SetTrigger("PitFall");
        ShowLevelFailAfterColl();
        ShouldMove = false;
        CharSpeed = 0;
    }

    /// <summary>
    /// Sets the yaw to the given angle in degrees before the Switch animation.
    /// </summary>
    public void Switch(float SydetroAngleToLever)
    {
        transform.eulerAngles = new Vector3(0, SydetroAngleToLever, 0);
        animator.SetTrigger("Switch");
    }

    /// <summary>
    /// Hands the stored target to Trajectory to simulate the marble, then unequips it.
    /// </summary>
    void OnMarbleThrowAnimFinish()
    {
        Trajectory.instance.SimulateMarble(MarbleTarget);
        IsMarbleEquipped = false;
    }

    /// <summary>
    /// Hides every marble particle, looping over the array length, and clears the hint manager's
    /// otheractivity flag.
    /// </summary>
    public void DeactiveMArbleParticles()
    {
        UIHintMgr.instance.otheractivity = false;
        for (int i = 0; i < MarbleParticles.Length; i++)
        {
            MarbleParticles[i].SetActive(false);
        }
    }

    /// <summary>
    /// Inverse of the swipe-to-direction map in OnSwipeDetected: the unit vector from target to
    /// character is rounded per axis, with x checked first. For a target at (-2.5, 0, 0) from the
    /// origin, Reverse is (1, 0, 0), which gives UpRight, the swipe that walks along -x. A target
    /// at (0, 0, 2.5) gives (0, 0, -1) and DownRight. Equal x and z offsets round x to ±1, so x
    /// decides.
    /// </summary>
    Swipe GetDirection(GameObject Target)
    {
        Vector3 Reverse = transform.position - Target.transform.position;
        Reverse.Normalize();

        if (Mathf.Round(Reverse.x) > 0)
        {
            return Swipe.UpRight;
        }
        else if (Mathf.Round(Reverse.x) < 0)
        {
            return Swipe.DownLeft;
        }
        else if (Mathf.Round(Reverse.z) < 0)
        {
            return Swipe.DownRight;
        }
        else
        {
            return Swipe.UpLeft;
        }
    }


    /// <summary>
    /// Public entry point for other scripts to make NodeSelector raycast all directions again.
    /// </summary>
    public void DetectValidNodes()
    {
        GetComponent<NodeSelector>().RayCastAllDir();
    }
}
