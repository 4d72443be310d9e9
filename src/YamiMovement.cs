/*
 * Drives Yami along a grid of node objects. A diagonal swipe or a tap picks a neighbouring node,
 * raycasts confirm it, and Update then moves her toward it until she arrives. Swipes come through
 * SwipeManager only while the component is enabled. They are ignored while two fingers are down,
 * before the game starts, or while she, Sydetro or a StaticNPC is moving; a swipe made while
 * enemies move is stored once instead. Before a walk begins, a forward raycast looks for opponents
 * and can turn the move into an attack. Static events announce when a walk starts and when she
 * reaches a node.
 */
using UnityEngine;
using System.Collections;
public class YamiMovement : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; PlayerSwitch and other scripts read IsMoving through it.
    /// </summary>
    public static YamiMovement Instance;

    public delegate void YamiMoved();
    /// <summary>
    /// Raised on arrival at a node in CheckMove, and also by the A key in Update.
    /// </summary>
    public static event YamiMoved YamiJustReachd;

    public delegate void YamiMovedStartDel();
    /// <summary>
    /// Raised just before a swipe or tap walk is attempted, even when InitToWalk then stops it
    /// because she is already moving or an opponent is ahead.
    /// </summary>
    public static event YamiMovedStartDel YamiJustStarted;
    public GameObject[] Nodes;
    public bool[] PossibleDirections;
    public bool[] ShouldCameMov;
    public bool IsMoving, ShouldMove, ShouldCamMov, OneTimeRecord, IsGameStarted;
    public Vector3[] AllDirections;
    public GameObject TargetObj, RayCaster, Player_Highlight;
    public Animator animator;
    public Vector3 CamMovVal, CamInitPos, CamInitRot;
    public GameObject MainCamera;
    public Vector3 TargetCamPos, RecordedDir;
    /// <summary>
    /// Seconds: CamMovDelayTim is the wait before the camera tween, and CamMovTimeAdjust is the
    /// tween's length.
    /// </summary>
    public float CamSpeed, CamMovTimeAdjust = 1.5f, CamMovDelayTim = 0.5f;
    public Swipe RecordedSwipe;
    public GameObject TouchParticle, EnemyDetectorOrigin;

    /// <summary>
    /// Set in Start: LayerMaskk hits only "TestLayer", and LayerMaskk1 hits every layer except
    /// layer 12.
    /// </summary>
    int LayerMaskk, LayerMaskk1;
    public iTween.EaseType CamEaseType, CamInitMove;
    public float CharSpeed, CamAnimTime, CamAnimDelay;

    /// <summary>
    /// Becomes true when two touches are down and false only when no touches remain; swipes are
    /// dropped while it is true.
    /// </summary>
    public bool IsTwoFinger;
    /// <summary>
    /// Swipe direction of the current walk; InitCam uses it to pick the camera offset.
    /// </summary>
    public Swipe RecDirForCamBack;
    int TapRayCastLayerMask;
    /// <summary>
    /// Yaw recorded when a walk starts or an opponent is detected; DetectForCurrNode restores it.
    /// </summary>
    public float CurrRot_Y;

    #region Client Callings
    void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// Runs when the intro camera tween completes. The "ShowObjective" pref makes the objective
    /// panel appear only while it is 0, and the first branch leaves IsGameStarted unchanged. Later
    /// runs open the gameplay panel and start accepting swipes at once.
    /// </summary>
    public void ShowObjective()
    {
        UIHintMgr.instance.GameStarted(true);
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
    }
    void Start()
    {
        #region Array Tings

        // Index order 0 left, 1 back, 2 forward, 3 right.
        AllDirections = new Vector3[4];
        AllDirections[0] = Vector3.left;
        AllDirections[1] = -Vector3.forward;
        AllDirections[2] = Vector3.forward;
        AllDirections[3] = Vector3.right;

        #endregion

        LayerMaskk = LayerMask.GetMask("TestLayer");
        // All bits set except bit 12.
        LayerMaskk1 = ~(1 << 12);
        TapRayCastLayerMask = LayerMask.GetMask("TapRaycast");
        DynamicEnemy.DEJustReached += NPCJustReached;
        // Alone in a level Yami waits for the intro camera move to finish and ShowObjective to
        // start play; alongside Sydetro play starts at once.
        if (SydetroMovement.Instance == null)
        { 
            IsGameStarted = false;
        } 
        else
        {
            IsGameStarted = true;
        }

        if (SydetroMovement.Instance == null)
        {
            // Moves the camera to CamInitPos after CamAnimDelay seconds over CamAnimTime seconds,
            // then iTween calls ShowObjective on this object by name.
            iTween.MoveTo(MainCamera, iTween.Hash("x", CamInitPos.x, "y", CamInitPos.y, "z", CamInitPos.z, "delay",
                  CamAnimDelay, "time", CamAnimTime, "easetype", CamInitMove, "oncomplete", "ShowObjective", "oncompletetarget",
                  this.gameObject, "ignoretimescale", false));
        }

        // Reset at level start; InitToWalk sets it to 1 when a walk actually begins.
        PlayerPrefs.SetInt("IsWalked", 0);

        
    }

    void NPCJustReached()
    {

    }

    /// <summary>
    /// Swipe handling and the highlight follow the enabled state, so when PlayerSwitch disables
    /// this component, her swipe input stops and her highlight hides.
    /// </summary>
    void OnEnable()
    {
        SwipeManager.OnSwipeDetected += OnSwipeDetected;
        Player_Highlight.SetActive(true);
    }
    void OnDisable()
    {
        SwipeManager.OnSwipeDetected -= OnSwipeDetected;
        DynamicEnemy.DEJustReached -= NPCJustReached;
        Player_Highlight.SetActive(false);
    }
    bool CheckCanNotMove()
    {
        if ((VisionGaurdAI.Instance != null && VisionGaurdAI.Instance.Ismoving) &&
            (DynamicEnemy.Instance != null && DynamicEnemy.Instance.Ismoving) ||

            (StaticNPC.Instance != null && StaticNPC.Instance.Ismoving) ||
            (RunnerBossAI.Instance != null && RunnerBossAI.Instance.Ismoving) ||
            (DynamicEnemy.Instance != null && DynamicEnemy.Instance.Ismoving) ||
            (BottleBossAI.Instance != null && BottleBossAI.Instance.Ismoving))
        {
            return true;
        }
        else
            return false;
    }
    void AccessibilityCheck(Vector3 Dir, Swipe Direction)
    {
        if(IsTwoFinger)
        {
            return;
        }
        // The hint system sees the swipe even when the move turns out to be blocked.
        if(HintGeneration.instance!=null && HintGeneration.instance.enabled)
        {
            HintGeneration.instance.ValidateHintStep(Direction);
        }
        RaycastHit hit, hit2;
        // Only a nearest hit within 2.5 units that is tagged Node starts a walk. Any other first
        // hit, or no hit, falls back to the shorter TestLayer check.
        if (Physics.Raycast(transform.position, Dir, out hit, 2.5f, LayerMaskk1))
        {
            if (hit.collider.tag == "Node")
            {
                if (YamiJustStarted != null)
                { 
                    YamiJustStarted();
                }
                TargetObj = hit.collider.gameObject;
                RecDirForCamBack = Direction;
                InitToWalk();
            }
            else if (Physics.Raycast(transform.position, Dir, out hit2, 1.5f, LayerMaskk))
            {
                Vector3 LookDir = hit2.collider.gameObject.transform.position - transform.position;
                transform.rotation = Quaternion.LookRotation(LookDir);
                animator.SetTrigger("InvalidMove");
            }
        }
        else if (Physics.Raycast(transform.position, Dir, out hit2, 1.5f, LayerMaskk))
        {
            Vector3 LookDir = hit2.collider.gameObject.transform.position - transform.position;
            transform.rotation = Quaternion.LookRotation(LookDir);
            animator.SetTrigger("InvalidMove");
        }
    }


    public void MoveDirectToNode(GameObject TargetNode)
    {
        // Tap moves are dropped, not queued, while enemies, Sydetro or Yami herself are moving.
        if (EnemyMovInterface.Instance.GetEnemiesIsMoving())
        {
            return;
        }

        if (SydetroMovement.Instance != null && SydetroMovement.Instance.IsMoving || IsMoving)
        {
                return;
        }
        

        if (YamiJustStarted != null)
        {
            YamiJustStarted();
        }
        
        TargetObj = TargetNode;
        // Taps bypass the raycast check, so the swipe direction is derived from positions to let
        // InitCam move the camera as it would for a swipe.
        RecDirForCamBack = GetDirection(TargetObj);
        InitToWalk();
    }

    /// <summary>
    /// Started by name from InitCam. It waits CamMovDelayTim seconds, then tweens the camera to
    /// TargetCamPos over CamMovTimeAdjust seconds after a further 0.05-second delay.
    /// </summary>
    IEnumerator CamMoveTrigger()
    {
        yield return new WaitForSeconds(CamMovDelayTim);
        iTween.MoveTo(MainCamera, iTween.Hash("x", TargetCamPos.x, "y", TargetCamPos.y, "z", TargetCamPos.z, "time", CamMovTimeAdjust,
            "delay", 0.05f, "easetype", CamEaseType));

    }

    /// <summary>
    /// Snaps her onto the first TapRaycast collider within 0.5 units, keeping at most three hits,
    /// and recasts NodeSelector from there. With no hit nothing changes.
    /// </summary>
    void DetectForCurrNode()
    {
        Collider[] hitCols = new Collider[3];
        int numHits = Physics.OverlapSphereNonAlloc(transform.position, 0.5f, hitCols, TapRayCastLayerMask);

        if (numHits > 0)
        {
            Vector3 Direction = hitCols[0].transform.position - transform.position;
            transform.rotation = Quaternion.LookRotation(Direction);
            // Overrides the LookRotation above, so the final facing is yaw CurrRot_Y only.
            transform.eulerAngles = new Vector3(0, CurrRot_Y, 0);
            transform.position = hitCols[0].gameObject.transform.position;
            GetComponent<NodeSelector>().RayCastAllDir();
        }
    }

    /// <summary>
    /// Re-anchors her on the current node before the switch animation plays.
    /// </summary>
    public void Switch()
    {
        DetectForCurrNode();
        animator.SetTrigger("Switch");
    }
    /// <summary>
    /// Targets a camera position one CamMovVal step along the walk's axis: UpRight subtracts x,
    /// DownLeft adds x, UpLeft subtracts z and DownRight adds z. These match the left, right, back
    /// and forward moves. For example, camera x 10 with CamMovVal.x 2 and UpRight gives target x 8.
    /// The tween starts only when CamStopper exists and CanMove is true; otherwise TargetCamPos is
    /// set but the camera stays put.
    /// </summary>
    void InitCam(Swipe Direction)
    {
        if (Direction == Swipe.None)
        {
            return;
        }
        Vector3 TargetPos = MainCamera.transform.position;
        switch (Direction)
        {
            case Swipe.UpRight:
                TargetCamPos = new Vector3(TargetPos.x - CamMovVal.x, TargetPos.y, TargetPos.z);
                if (CamStopper.Instance != null )
                {
                    if (!CamStopper.Instance.CanMove)
                        return;
                    else
                    {
                        StartCoroutine("CamMoveTrigger");
                    }
                }
                break;
            case Swipe.UpLeft:
                TargetCamPos = new Vector3(TargetPos.x, TargetPos.y, TargetPos.z - CamMovVal.z);
                if (CamStopper.Instance != null)
                {
                    if (!CamStopper.Instance.CanMove)
                        return;
                    else
                    {
                        StartCoroutine("CamMoveTrigger");
                    }
                }
                break;
            case Swipe.DownRight:
                TargetCamPos = new Vector3(TargetPos.x, TargetPos.y, TargetPos.z + CamMovVal.z);
                if (CamStopper.Instance != null)
                {
                    if (!CamStopper.Instance.CanMove)
                        return;
                    else
                    {
                        StartCoroutine("CamMoveTrigger");
                    }
                }
                break;
            case Swipe.DownLeft:
                TargetCamPos = new Vector3(TargetPos.x + CamMovVal.x, TargetPos.y, TargetPos.z);
                if (CamStopper.Instance != null)
                {
                    if (!CamStopper.Instance.CanMove)
                        return;
                    else
                    {
                        StartCoroutine("CamMoveTrigger");
                    }
                }
                break;
        }
    }

    public void ShowLevelFailAfterColl()
    {
        GamePlayUIManager.Instance.ShowLevelFail();
        
    }
    /// <summary>
    /// Faces the target and records its yaw. Unless an opponent is ahead, it then starts the camera
    /// move, the walk animation and the footsteps, and sets ShouldMove; CheckMove does the actual
    /// moving. IsMoving becomes true only when Movement runs in the next Update.
    /// </summary>
    void InitToWalk()
    {
        if (IsMoving)
        {
            return;
        }
        Vector3 Direction = TargetObj.transform.position - transform.position;
        transform.rotation = Quaternion.LookRotation(Direction);
        CurrRot_Y = transform.eulerAngles.y;

        if (DetectForOpponents() == false)
        {
            InitCam(RecDirForCamBack);
            animator.SetTrigger("Walk");

            if (SoundManager.SharedInstance != null)
            {
                SoundManager.SharedInstance.PlayClip("Female Footsteps1_Sfx");
            }
            ShouldMove = true;
            PlayerPrefs.SetInt("IsWalked", 1);
        }
    }

    /// <summary>
    /// Casts 2.5 units from EnemyDetectorOrigin along its forward axis on every layer except 12. A
    /// first hit tagged LRBNPC, Left, Back or NPC returns true, which cancels the walk even when
    /// Attackopponent finds no DEIdentifier. Any other tag, or no hit, returns false.
    /// </summary>
    bool DetectForOpponents()
    {
        RaycastHit hitt;
        if (Physics.Raycast(EnemyDetectorOrigin.transform.position, EnemyDetectorOrigin.transform.forward, out hitt, 2.5f, LayerMaskk1))
        {

            print("Oppo hit: " + hitt.collider.tag);
            CurrRot_Y = transform.eulerAngles.y;
            switch (hitt.collider.tag)
            {
                case "LRBNPC":
                    Attackopponent(hitt.collider.gameObject);
                    return true;
                case "Left":
                    Attackopponent(hitt.collider.gameObject);
                    return true;
                case "Back":
                    Attackopponent(hitt.collider.gameObject);
                    return true;
                case "NPC":                    
                    Attackopponent(hitt.collider.gameObject);
                    return true;
                default:
                    return false;

            }


        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Only targets with a DEIdentifier react: their DE gets the collision callback, CharSpeed
    /// drops to zero, ShouldMove clears and the collision animation plays.
    /// </summary>
    void Attackopponent(GameObject Opponent)
    {
		if(Opponent.GetComponent<DEIdentifier>())
		{
			Opponent.GetComponent<DEIdentifier>().DE.CollResponse_Yami();
			CharSpeed = 0;
			ShouldMove = false;
			animator.SetTrigger("ColliResponse");
		}
    }
    /// <summary>
    /// The guards below drop a swipe silently. Only the four diagonals move her, each mapped to a
    /// world axis: UpRight left, UpLeft back, DownRight forward, DownLeft right. Cardinal swipes
    /// only log and draw debug rays.
    /// </summary>
    void OnSwipeDetected(Swipe direction)
    {
        if(IsTwoFinger)
        {
            return;
        }

        if (!IsGameStarted)
        {
            return;
        }
        // A timeScale of zero, as when the game is paused, also blocks input.
        if (IsMoving || Time.timeScale == 0)
        {
            return;
        }

        if ((StaticNPC.Instance != null && StaticNPC.Instance.Ismoving))
        {
            return;
        }

        if (SydetroMovement.Instance != null && SydetroMovement.Instance.IsMoving)
        {
            return;
        }
        switch (direction)
        {
            case Swipe.Down:
                print("Down");
                break;
            case Swipe.Up:

                Debug.DrawRay(transform.position, -Vector3.forward * 20, Color.green);
                print("Up");
                break;
            case Swipe.Left:
                print("Left");
                Debug.DrawRay(transform.position, Vector3.right * 20, Color.green);
                break;
            case Swipe.Right:
                Debug.DrawRay(transform.position, Vector3.left * 20, Color.green);

                print("Right");
                break;
            case Swipe.UpRight:
                // While enemies move, the swipe is stored by SwipeRecorder instead of acted on.
                if (EnemyMovInterface.Instance.GetEnemiesIsMoving()) {
                    SwipeRecorder(Vector3.left, direction);   
                }
                else
                {
                    AccessibilityCheck(Vector3.left, direction);   
                }
                Debug.DrawRay(transform.position, Vector3.left * 4, Color.green);
               

                print("UpRight");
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
                print("UpLeft");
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
                print("DownRight");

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
                print("DownLeft");
                break;
        }
    }


    void FocusYami()
    {

    }

    /// <summary>
    /// Keeps only the first swipe made while OneTimeRecord is false; later ones are ignored until
    /// the flag is false again.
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
    #endregion
    #region Update Calls

    void Update()
    {
        Debug.DrawRay(EnemyDetectorOrigin.transform.position, EnemyDetectorOrigin.transform.forward * 2.5f);

        // A touch count of 1 leaves the flag unchanged, so lifting one of two fingers still blocks
        // swipes until the last finger lifts.
        if(Input.touchCount ==2 )
        {
            IsTwoFinger = true;
        }
        else if(Input.touchCount==0)
        {
            IsTwoFinger = false;
        }

        // The A key raises the arrival event without moving her.
        if(Input.GetKeyDown(KeyCode.A))
        {
            if(YamiJustReachd!=null)
            {
                YamiJustReachd();
            }
        }

        CheckMove();
    }

    /// <summary>
    /// Steps toward TargetObj each frame while ShouldMove is set. Within 0.1 units it ends the
    /// walk: idle animation, flags cleared, hint UI told and NodeSelector recast from the new spot.
    /// YamiJustReachd is raised last, so listeners see her already stopped.
    /// </summary>
    void CheckMove()
    {
        if (ShouldMove)
        {
            Movement(TargetObj.transform.position);
        }
        if (ShouldMove && Vector3.Distance(transform.position, TargetObj.transform.position) < 0.1f)
        {
            animator.SetTrigger("Idle");
            ShouldMove = false;
            IsMoving = false;
            UIHintMgr.instance.PlayerMoving(false);
            ShouldCamMov = false;
            GetComponent<NodeSelector>().RayCastAllDir();
            if (YamiJustReachd != null)
            {
                YamiJustReachd();
            }
        }
    }

    /// <summary>
    /// MoveTowards never overshoots, so the 0.1 arrival test is eventually met. With CharSpeed 3 at
    /// 0.02 seconds per frame, she covers 0.06 units a frame.
    /// </summary>
    void Movement(Vector3 TargetPos)
    {
        transform.position = Vector3.MoveTowards(transform.position, TargetPos, Time.deltaTime * CharSpeed);
        IsMoving = true;
        UIHintMgr.instance.PlayerMoving(true);
    }

    /// <summary>
    /// Faces the enemy and plays the static collision animation; the walk flags are left as they
    /// are.
    /// </summary>
    public void CollResponse(GameObject Enemy)
    {
        Vector3 Direction = Enemy.transform.position - transform.position;
        transform.rotation = Quaternion.LookRotation(Direction);
        animator.SetTrigger("StaticColliResp");

    }

    public void Death()
    {
        animator.SetTrigger("Death");
    }

    void ShiftTOLongIdeal()
    {
        animator.SetTrigger("Idle2_Long");
    }
    /// <summary>
    /// Maps the node's offset to the swipe that would reach it, testing x before z. A target one
    /// unit to the left gives Direction (1,0,0), so x rounds to 1 and the result is UpRight. A
    /// target one unit forward gives (0,0,-1), so the result is DownRight. Because rounding follows
    /// normalizing, the x test decides once x is more than half the length, as on a diagonal. An
    /// offset with neither component large enough, including a zero offset, returns UpLeft.
    /// </summary>
    Swipe GetDirection(GameObject Target)
    {
        Vector3 Direction = transform.position - Target.transform.position;
        Direction.Normalize();

        if (Mathf.Round(Direction.x) > 0)
        {
            return Swipe.UpRight;
        }
        else if (Mathf.Round(Direction.x) < 0)
        {
            return Swipe.DownLeft;
        }
        else if (Mathf.Round(Direction.z) < 0)
        {
            return Swipe.DownRight;
        }
        else
        {
            return Swipe.UpLeft;
        }
    }

    #endregion


}
