/*
 * Drives a boss that moves one waypoint forward each time the hero's movement raises
 * SydetroJustReachd. On arrival it casts rays in the four axis directions from its waypoint. It
 * collects the points where they meet objects named PistolEndPoint and animates a line renderer
 * and particles out along them. A ray that meets the object tagged Sydetro turns the boss and
 * starts its attack animation instead. After each arrival scan it raises PistolBossJustReached,
 * and PitFall plays a fall animation and shows level complete half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PistolBossAI : MonoBehaviour
{
    public static PistolBossAI Instance;

    public delegate void PistolBossJustReachedDel();
    /// <summary>
    /// Raised at the end of each arrival in Update, after the vision scan.
    /// </summary>
    public static event PistolBossJustReachedDel PistolBossJustReached;

    public GameObject[] WayPoints;
    public GameObject TargetObj;

    /// <summary>
    /// Detached from the boss in Awake, so placing it on a waypoint is not affected by the boss's
    /// own movement or rotation.
    /// </summary>
    public GameObject PlayerDetectionOrigin;
    public GameObject RaycastOrigin;
    /// <summary>
    /// Index into WayPoints of the current target; wrapping returns to 1, so index 0 is only used
    /// as the starting target.
    /// </summary>
    public int CurrIndex;
    
    
    
    public bool ShouldMove;
    public bool Ismoving;
    public bool IsBossScanning;
    public float Speed;
    public float LineSpeed;
    public Animator PistolBossAnimator;

    /// <summary>
    /// Filled in Start with the four horizontal axis directions that both scans cast along.
    /// </summary>
    public Vector3[] AllDirections;
    public Vector3 FwdDir;
    public Vector3 LeftDir;
    public Vector3 RightDir;
    public LineRenderer VisionLine;
    public RaycastHit Hitt;

    public List<GameObject> DetectedNodes;
    /// <summary>
    /// Filled in pairs by RayCastAllDir: even entries are the waypoint position, and odd entries
    /// are the end point the line grows toward.
    /// </summary>
    public List<Vector3> DetectedNodesPOS;

    public GameObject Sydetro;
    public GameObject FireParticle;
    public bool ShouldAttackSydetro;
    public bool DrawVisionLine;
    public GameObject bullet;
    int LayerMaskk1;

    public ParticleSystem[] VisionLinePar;
    private void Awake()
    {
        Instance = this;

        // Rays hit every layer except layer 12.
        LayerMaskk1 = (~((1 << 12)));
        PlayerDetectionOrigin.transform.parent = null;
    }

    private void OnEnable()
    {
        SydetroMovement.SydetroJustReachd += InitToMoveNext;
    }

    private void OnDisable()
    {
        SydetroMovement.SydetroJustReachd -= InitToMoveNext;
    }

    // Start is called before the first frame update
    void Start()
    {
        bullet.gameObject.SetActive(false);
        DetectedNodes = new List<GameObject>();
        DetectedNodesPOS = new List<Vector3>();

        RightDir       = Vector3.left;
        LeftDir        = Vector3.right;
        FwdDir         = -Vector3.forward;

        AllDirections    = new Vector3[4];
        AllDirections[0] = Vector3.left;
        AllDirections[1] = -Vector3.forward;
        AllDirections[2] = Vector3.right;
        AllDirections[3] = Vector3.forward;
        TargetObj = WayPoints[CurrIndex];
    }

    void DrawVision()
    {
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("WayLineAppear_Sfx", 1.0f);
        }
        // Every point starts at the first entry, which is the waypoint position, and Update moves
        // the odd points outward so the line appears to grow.
        VisionLine.numPositions = DetectedNodesPOS.Count;
        for(int index=0;index< DetectedNodesPOS.Count;index++)
        {
            VisionLine.SetPosition(index, DetectedNodesPOS[0]);
        }
        
        for(int index=0;index< VisionLinePar.Length; index++)
        {
            // Particles are parked away from the play area until Update moves each one onto its
            // line end.
            VisionLinePar[index].transform.position = new Vector3(20.0f, 0.0f, 0.0f);
        }
        
        DrawVisionLine =  true;
    }

    void Fire()
    {
        FireParticle.SetActive(true);
        bullet.SetActive(true);

        Vector3 lookDir = this.transform.position - Sydetro.transform.position;
        // Turns the hero to face the boss.
        Sydetro.transform.rotation = Quaternion.LookRotation(lookDir);
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("Bullet Hit_sfx", 1.0f);
        }
        
    }
bool CheckIfSydetro()
    {
        // Scans from the waypoint the boss stands on at a fixed height of 0.8, so it checks what
        // the boss sees after the hero's move.
        PlayerDetectionOrigin.transform.position = new Vector3(TargetObj.transform.position.x, 0.8f, TargetObj.transform.position.z);
        for (int index = 0; index < 4; index++)
        {
            
            if (Physics.Raycast(PlayerDetectionOrigin.transform.position, AllDirections[index], out Hitt, Mathf.Infinity, LayerMaskk1))
            {
                if (Hitt.collider.gameObject.tag == "Sydetro")
                {
                    return true;
                    
                }
            }
        }

        return false;
    }

    void RayCastAllDir()
    {

        IsBossScanning = true;
        PlayerDetectionOrigin.transform.position = new Vector3(TargetObj.transform.position.x, 0.8f, TargetObj.transform.position.z);
        DetectedNodesPOS.Clear();
        VisionLine.numPositions = 0;
        for (int index = 0; index < 4; index++)
        {
            
            // The ray stops at the nearest hit outside layer 12, so an object in front of an end
            // point blocks it.
            if (Physics.Raycast(PlayerDetectionOrigin.transform.position, AllDirections[index], out Hitt, Mathf.Infinity, LayerMaskk1))
            {
                if (Hitt.collider.gameObject.name == "PistolEndPoint")
                {
                    DetectedNodesPOS.Add(TargetObj.transform.position);
                    // Uses the first child of the end point as the line target, so each
                    // PistolEndPoint needs at least one child.
                    DetectedNodesPOS.Add(Hitt.collider.gameObject.transform.GetChild(0).transform.position);
                    
                }
                else if (Hitt.collider.gameObject.tag == "Sydetro")
                {
                    Vector3 lookDir = Sydetro.transform.position - this.transform.position;
                    transform.rotation = Quaternion.LookRotation(lookDir);
                    ShouldAttackSydetro = true;
                    PistolBossAnimator.SetTrigger("AttackFwd");
                    // Stops scanning the remaining directions, but points found before the hero
                    // was seen are still drawn.
                    break;
                    
                }
            }

        }
        DrawVision();
        IsBossScanning = false;
        if(ShouldAttackSydetro)
        {
            return;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (ShouldMove)
        {
            NPCMove();
        }

        // Arrival means being within 0.15 units; the check runs after this frame's move.
        if (ShouldMove && Vector3.Distance(this.transform.position, TargetObj.transform.position) < 0.15f)
        {
            ShouldMove = false;
            Ismoving = false;
            // At waypoints 4 and 8 the boss also turns to face its next waypoint.
            if (CurrIndex == 4 || CurrIndex == 8)
            {
                ChangeDirToNextPoint();
            }
            PistolBossAnimator.SetTrigger("Idle");
            RayCastAllDir();
            if (PistolBossJustReached != null)
            {
                PistolBossJustReached();
            }
        }

        if (DrawVisionLine)
        {
            for(int index = 0; index<DetectedNodesPOS.Count; index++)
            {
                // Only the odd, outer point of each pair moves, at LineSpeed units per second.
                // Point 1 drives particle 0 and point 3 drives particle 1, so VisionLinePar needs
                // one entry per end point found.
                if(index % 2 != 0)
                {
                    VisionLine.SetPosition(index, Vector3.MoveTowards(VisionLine.GetPosition(index), DetectedNodesPOS[index], LineSpeed *  Time.deltaTime));
                    // The particle follows the growing line end but sits at a fixed height of
                    // -0.27.
                    VisionLinePar[index/2].transform.position = new Vector3(VisionLine.GetPosition(index).x, -0.27f, VisionLine.GetPosition(index).z);
                }
                
                
            }
        }
    }

    void InitToWalk()
    {
        // Faces the target before walking; NPCMove then moves in a straight line.
        Vector3 Dir = TargetObj.transform.position - this.transform.position;

        transform.rotation = Quaternion.LookRotation(Dir);
        PistolBossAnimator.SetTrigger("Walk");
        ShouldMove = true;
    }

    public void ChangeDirToNextPoint()
    {
        // Waypoint 8 faces waypoint 1, which matches the wrap in InitToMoveNext when WayPoints has
        // nine entries.
        if (CurrIndex == 8)
        {
            Vector3 Dir = WayPoints[1].transform.position - this.transform.position;

            transform.rotation = Quaternion.LookRotation(Dir);
            PlayerDetectionOrigin.transform.rotation= Quaternion.LookRotation(Dir); ;
        }
        else
        {
            Vector3 Dir = WayPoints[(CurrIndex + 1)].transform.position - this.transform.position;

            transform.rotation = Quaternion.LookRotation(Dir);
            PlayerDetectionOrigin.transform.rotation = Quaternion.LookRotation(Dir); ;
        }
    }
    public void InitToMoveNext()
    {
        IsBossScanning = true;
        // Wraps to 1, not 0. For example, with nine waypoints, CurrIndex 8 gives 9 >= 9, so the
        // next index is 1.
        if ((CurrIndex + 1) >= WayPoints.Length)
        {
            CurrIndex = 1;
        }
        else
        {
            CurrIndex++;
        }

        // If the hero is already visible from the waypoint the boss stands on, the boss stays and
        // rescans here instead of walking.
        if (CheckIfSydetro() == false)
        {

            // TargetObj changes only here, after CheckIfSydetro has scanned from the old waypoint.
            TargetObj = WayPoints[CurrIndex];
            InitToWalk();
        }
        else
        {
            RayCastAllDir();
        }

    }

    void NPCMove()
    {
        // MoveTowards never overshoots, so the boss stops exactly on the target once the distance
        // left is under one step.
        this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position, TargetObj.transform.position, Time.deltaTime * Speed);
        Ismoving = true;
    }

    void TurnTowardsSydetro()
    {
        Vector3 Dir = Sydetro.transform.position - this.transform.position;

        transform.rotation = Quaternion.LookRotation(Dir);
    }

    IEnumerator LevelComplete()
    {
        yield return new WaitForSeconds(0.5f);
        GamePlayUIManager.Instance.ShowLevelComplete();
    }
    public void PitFall()
    {
        PistolBossAnimator.SetTrigger("PitFall");
        // Hides the vision line on this object before the level-complete delay starts.
        this.gameObject.GetComponent<LineRenderer>().enabled = false;
        StartCoroutine(LevelComplete());
    }
    public void PitFallCallback()
    {
      
    }
    public void SydetroDeath()
    {
        SydetroMovement.Instance.Death();
    }
}
