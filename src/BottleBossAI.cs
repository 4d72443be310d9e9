/*
 * Runs a waypoint-walking boss that takes one step each time either player character reaches a
 * node, and attacks the character tagged "Sydetro" when a raycast finds it. InitToMoveNext
 * advances CurrIndex and first checks a short forward ray. If that ray finds nothing, InitToWalk
 * turns the boss toward the new waypoint, and Update moves it there through NPCMove. On arrival,
 * Update either faces the next waypoint or starts a look animation, and RayCastAllDir then scans
 * and feeds points to the vision line that Update grows. The fields ShouldMove,
 * ShouldAttackSydetro and IsDead gate these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Boss enemy. It advances one waypoint each time a player character reaches a node, scans along
/// directions, and attacks on a raycast hit tagged "Sydetro".
/// </summary>
public class BottleBossAI : MonoBehaviour {

    public static BottleBossAI Instance;
    /// <summary>
    /// Raised after every arrival at a waypoint, once the scan or turn for that arrival has been
    /// started.
    /// </summary>
    public delegate void BottleBossJustReachedDel();
    public static event BottleBossJustReachedDel BottleBossJustReached;
    public enum BossType { WithBottle, NoBottle};
    public BossType BottleBossType;
    public GameObject[] WayPoints;
    public GameObject TargetObj;
    public GameObject PlayerDetectionOrigin;
    public GameObject RaycastOrigin;
    public int CurrIndex;
    public bool ShouldMove;
    public bool Ismoving;
    public bool IsBossAttacking;
    public bool IsScanning;
    public float Speed;
    public float LineSpeed;
    public Animator BottleBossAnimator;
    public Vector3[] AllDirections;
    public Vector3 FwdDir, LeftDir, RightDir;
    public LineRenderer VisionLine;
    public RaycastHit Hitt;
    public List<GameObject> DetectedNodes;
    public List<Vector3> DetectedNodesPOS;
    public int PosReachedCnt;
    public GameObject Sydetro;
    public GameObject EndPoint_1, EndPoint_2;
    public bool ShouldAttackSydetro;
    public bool BottleShouldMov;
    public bool DrawVisionLine;
    public GameObject Bottle;
    public GameObject AnimaterBottle;
    public ParticleSystem[] VisionLinePar;
    public AnimationClip NormalWalk;
    public bool IsDead;
    /// <summary>
    /// Set in Awake to every layer except layer 12, so all raycasts here pass through objects on
    /// that layer.
    /// </summary>
    private int LayerMaskk1;
    void Awake()
    {
    Instance=this;
    LayerMaskk1 = ~(1 << 12);
      // Unparenting lets the origin be placed explicitly at height 0.8 over the boss or its
      // target, without following the boss's rotation.
      PlayerDetectionOrigin.transform.parent=null;       
    }
	void OnEnable()
	{
		// Each node either character reaches moves the boss one waypoint; this handler is removed
		// again in OnDisable.
		SydetroMovement.SydetroJustReachd += InitToMoveNext;
		YamiMovement.YamiJustReachd += InitToMoveNext;
	}
	void OnDisable()
	{
		SydetroMovement.SydetroJustReachd -= InitToMoveNext;
		YamiMovement.YamiJustReachd -= InitToMoveNext;
	}
    // Use this for initialization
    void Start () {
        DetectedNodes = new List<GameObject>();
        DetectedNodesPOS = new List<Vector3>();
        RightDir = Vector3.left;
        LeftDir = Vector3.right;
        FwdDir = -Vector3.forward;
        AllDirections = new Vector3[3];
        AllDirections[0] = Vector3.left; AllDirections[1] = -Vector3.forward; AllDirections[2] = Vector3.right;
        // Both types hide the thrown Bottle at start, and only WithBottle shows the held
        // AnimaterBottle; OnBottleRelease later swaps the two.
        if(BottleBossType==BossType.NoBottle)
        {
        Bottle.SetActive(false);
        AnimaterBottle.SetActive(false);
        }else if(BottleBossType==BossType.WithBottle)
        {
        Bottle.SetActive(false);
        AnimaterBottle.SetActive(true);
        }
    }
    void AttackSydetro()
    {
        Vector3 RelativePos=Sydetro.transform.position - transform.position;
        transform.rotation=Quaternion.LookRotation(RelativePos);
        // Within 2.3 units the near attack trigger fires; at any greater distance the far one
        // fires.
        if(Vector3.Distance(Sydetro.transform.position,transform.position) < 2.3f )
        {
        BottleBossAnimator.SetTrigger("AttackNode1");
        }
        else
        {
        BottleBossAnimator.SetTrigger("AttackNode2");
        }

    }
    void DrawVision()
    {
        // Every point starts at DetectedNodesPOS[0], so Update can grow the line outward from
        // there; with zero points the line is simply emptied.
        VisionLine.numPositions=DetectedNodesPOS.Count;
		if (SoundManager.SharedInstance != null) {
			SoundManager.SharedInstance.PlayClip ("WayLineAppear_Sfx");
		}
        for(int i=0; i< DetectedNodesPOS.Count; i++)
            {
            VisionLine.SetPosition(i,DetectedNodesPOS[0]);
             }
            for(int i=0; i< VisionLinePar.Length; i++)
                {
            // Parks each particle at (20,0,0) until Update moves it onto a growing segment end.
            VisionLinePar[i].transform.position= new Vector3(20,0,0);
                }
        DrawVisionLine=true;PosReachedCnt=0;
    }    
    IEnumerator RayCastAllDir(Vector3 Dir, float waittime)
    {
        // The scan starts from above the current target waypoint at height 0.8, not from the
        // boss's own position.
        PlayerDetectionOrigin.transform.position= new Vector3(TargetObj.transform.position.x,0.8f,TargetObj.transform.position.z);
        yield return new WaitForSeconds(waittime);
        DetectedNodesPOS.Clear();
        VisionLine.numPositions=0;
        // Casts with unlimited range along Dir; DrawVision runs whether or not anything is hit.
        if(Physics.Raycast(PlayerDetectionOrigin.transform.position,Dir,out Hitt,Mathf.Infinity,LayerMaskk1))
        {
                // A hit on "BottleEndPoint" gives a two-point segment, from the target waypoint to
                // the hit object's first child.
                if(Hitt.collider.gameObject.name=="BottleEndPoint")
                {           
                    DetectedNodesPOS.Add(TargetObj.transform.position);                   
                    DetectedNodesPOS.Add(Hitt.collider.gameObject.transform.GetChild(0).transform.position);
                }else if(Hitt.collider.gameObject.tag=="Sydetro")
                {
                    ShouldAttackSydetro=true;
                    TurnTowardsSydetroAndAttack();
                }
        }
        DrawVision();
    }
    #region Obsolete
    void InitDirections()
    {
    AllDirections[0]=transform.forward;
    AllDirections[1]=transform.right;
    AllDirections[2]=-transform.right;
    }

    void RayCastFwd()
    {
     if(Physics.Raycast(PlayerDetectionOrigin.transform.position,PlayerDetectionOrigin.transform.forward,out Hitt,2.2f,LayerMaskk1))
        {
            if(Hitt.collider.gameObject.tag=="Sydetro")
            {
                Vector3 RelativePos=Sydetro.transform.position - transform.position;
                transform.rotation=Quaternion.LookRotation(RelativePos);
                ShouldAttackSydetro=true;
                BottleBossAnimator.SetTrigger("AttackPunch");
            }
        }else
        {
        BottleBossAnimator.SetTrigger("Idle");
        }
        if(ShouldAttackSydetro)
        return; 
        BottleBossAnimator.SetTrigger("Idle");
    }
    bool RayCastFwd2()
    {
        if(TargetObj!=null)
        PlayerDetectionOrigin.transform.position= new Vector3(TargetObj.transform.position.x,0.8f,TargetObj.transform.position.z);
     if(Physics.Raycast(PlayerDetectionOrigin.transform.position,PlayerDetectionOrigin.transform.forward,out Hitt,2.2f,LayerMaskk1))
        {
            if(BottleBossType==BossType.WithBottle &&(Hitt.collider.gameObject.tag=="Sydetro"))
            {
                ShouldAttackSydetro=true;
                BottleBossAnimator.SetTrigger("BottleThrow");
				if (SoundManager.SharedInstance != null) {
					SoundManager.SharedInstance.PlayClip ("BottleThrow_sfx");
				}
                return true;
            }else if(BottleBossType==BossType.NoBottle &&(Hitt.collider.gameObject.tag=="Sydetro"))
            {
                ShouldAttackSydetro=true;              
                SydetroMovement.Instance.CollResponse_Push(this.gameObject);              
                BottleBossAnimator.SetTrigger("AttackPunch");
                return true;
            }
        }        
       return false;
    }
    #endregion
    /// <summary>
    /// Keys A and B trigger one step or one throw directly from the keyboard.
    /// </summary>
    void Update () {
        if(Input.GetKeyDown(KeyCode.A))
        {
            InitToMoveNext();
        }
         if(Input.GetKeyDown(KeyCode.B))
        {
            ThrowObjectWithForce();
        }
        if(ShouldMove)
        {
            NPCMove();
        }
        if(DrawVisionLine)
        {
            for(int i=0; i< DetectedNodesPOS.Count; i++)
            {                       
            // Only odd points move: point 1 drives particle 0 and point 3 drives particle 1 (i/2),
            // each particle held at height -0.27.
            if(i%2!=0)
                {                                                             
                VisionLine.SetPosition(i,Vector3.MoveTowards(VisionLine.GetPosition(i),DetectedNodesPOS[i],LineSpeed*Time.deltaTime));
                VisionLinePar[(i/2)].transform.position=new Vector3(VisionLine.GetPosition(i).x,-0.27f,VisionLine.GetPosition(i).z);
                }
                if(VisionLine.GetPosition(i)==DetectedNodesPOS[i])
                {                    
                   // The count grows only when point i equals it, so points finish in order. With
                   // two points, point 0 already sits on its target (count becomes 1), and drawing
                   // stops once point 1 arrives (count becomes 2).
                   if(i==PosReachedCnt)
                    PosReachedCnt++;
                    if(PosReachedCnt==DetectedNodesPOS.Count)
                        DrawVisionLine=false;
                }
            }       
        }
        // Arrival means being within 0.2 units of the target; ShouldMove is cleared first so this
        // block runs once per arrival.
        if(ShouldMove  && (Vector3.Distance(transform.position,TargetObj.transform.position) < 0.2f) )
        {
        ShouldMove=false;
        Ismoving=false;
        UIHintMgr.instance.Flag(false);
        PlayerDetectionOrigin.transform.position= new Vector3(TargetObj.transform.position.x,0.8f,TargetObj.transform.position.z);
        if(BottleBossType==BossType.WithBottle) //Indicates Throw BossType
        {                    
        // For the throwing type, CurrIndex picks the scan. For example, index 2 looks right, 4 or
        // 9 faces the next waypoint and scans forward at once, and 6 looks left.
        if(CurrIndex<4)
        {
            TriggerRightAnim();
        }
        else if((CurrIndex==4)  || (CurrIndex==9))
        {
        ChangeDirToNextPoint();        
        StartCoroutine(RayCastAllDir(transform.forward,.0f));  
        BottleBossAnimator.SetTrigger("Idle");
        }else
        {
            TriggerLeftAnim();
        }}else//If its typ NoBottle Boss Type; Just Move around
        {
        ChangeDirToNextPoint();     
        BottleBossAnimator.SetTrigger("Idle");
        }
        //Only Trigger Actual Movements WayPoints Crossings
        if(BottleBossJustReached!=null)
        {
        BottleBossJustReached();
        }
    }
    }

    #region Animation Logics
    public void TriggerLeftAnim()
    {
        // The side ray fires after 0.5 seconds; IsScanning stays true until OnLookLeftComplete
        // clears it.
        IsScanning = true;
        BottleBossAnimator.SetTrigger("LookLeft");
        StartCoroutine(RayCastAllDir(LeftDir,0.5f));
        
    }
    public void TriggerRightAnim()
    {
        IsScanning = true;
        BottleBossAnimator.SetTrigger("LookRight");
        StartCoroutine(RayCastAllDir(RightDir, 0.5f));
       
    }
    /// <summary>
    /// Clears the scan flag and casts along the boss's current forward with no delay.
    /// </summary>
    public void OnLookLeftComplete()
    {
        IsScanning = false;
        StartCoroutine(RayCastAllDir(transform.forward,0.0f));
    }
    public void OnLookRightComplete()
    {
        IsScanning = false;
        StartCoroutine(RayCastAllDir(transform.forward, 0.0f));
    }
    public void OnBottleRelease()
    {
        ShouldAttackSydetro=true;
        AnimaterBottle.SetActive(false);
        Bottle.SetActive(true);
        ThrowObjectWithForce();
    }
    #endregion
    #region Character Actual Movements Before restructure    
  
    void InitToWalk()
    {
        // A pending attack blocks walking, so a boss that has spotted Sydetro stays put.
        if(ShouldAttackSydetro)
        return;
        Vector3 RelativePos=TargetObj.transform.position - transform.position;
        transform.rotation=Quaternion.LookRotation(RelativePos);
        BottleBossAnimator.SetTrigger("Walk");
        ShouldMove=true;
    }

    public void ChangeDirToNextPoint()
    {
        // Past the last waypoint it faces WayPoints[0]. The detection origin is rotated too,
        // because RayCastFwd2 casts along that origin's forward.
        if((CurrIndex+1) >= WayPoints.Length)
        {   //if last Index reached.Its the last index
            Vector3 RelativePos=WayPoints[0].transform.position - transform.position;
            transform.rotation=Quaternion.LookRotation(RelativePos);
            PlayerDetectionOrigin.transform.rotation=Quaternion.LookRotation(RelativePos);
        }else
        {   //If not last index
            Vector3 RelativePos=WayPoints[CurrIndex+1].transform.position - transform.position;
            transform.rotation=Quaternion.LookRotation(RelativePos);
             PlayerDetectionOrigin.transform.rotation=Quaternion.LookRotation(RelativePos);
        }

    }

    /// <summary>
    /// The throwing type always advances, and the other type advances only when no target is in
    /// front of it.
    /// </summary>
    void CheckAndMove()
    {
        if(BottleBossType==BossType.WithBottle)
        {
        InitToMoveNext();
        }else if(!RayCastFwd2())
        {
            InitToMoveNext();
        }else
        {
            RayCastFwd();
        }
    }

  public void InitToMoveNext()
    {
        if(IsDead)
            return;
       // Wraps around: with 5 waypoints, index 4 becomes 0. The index moves on even when the
       // forward check below then attacks instead of walking.
       if((CurrIndex+1) >= WayPoints.Length)
        {
            CurrIndex=0;
        }else
        {
            CurrIndex++;
        }
        // The check runs from the old target's spot, before TargetObj is replaced, so only a
        // character within 2.2 units ahead of the boss interrupts the walk.
        if(!RayCastFwd2())
        {
        TargetObj=WayPoints[CurrIndex];
        InitToWalk();
        }
    }

    void NPCMove()
    {
        // Moves at most Speed units per second and never overshoots the target. The detection
        // origin follows at height 0.8.
        gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position ,TargetObj.transform.position, Time.deltaTime * Speed);
        PlayerDetectionOrigin.transform.position= new Vector3(transform.position.x,0.8f,transform.position.z);
        Ismoving=true;
        UIHintMgr.instance.Flag(true);
       
    }
    #endregion
    void BottleMove()
    {
        Bottle.transform.position = Vector3.MoveTowards(Bottle.transform.position ,new Vector3(Sydetro.transform.position.x,Sydetro.transform.position.y+1,Sydetro.transform.position.z), Time.deltaTime * 4.0f);
    }
    void ThrowObjectWithForce()
    {
        // The direction is not normalised, so the force grows with distance; a 3-unit gap gives a
        // force of magnitude 1500. The target is looked up by the name "HeadTar" on every throw.
        Vector3 direction = GameObject.Find("HeadTar").transform.position - Bottle.transform.position;
        Bottle.SetActive(true);
        Bottle.AddComponent<Rigidbody>();
        Bottle.GetComponent<Rigidbody>().AddForce(direction * 500.0f);
    }
    void TurnTowardsSydetroAndAttack()
    {
        Vector3 RelativePos=Sydetro.transform.position - transform.position;
        transform.rotation=Quaternion.LookRotation(RelativePos);
		if (SoundManager.SharedInstance != null) {
			SoundManager.SharedInstance.PlayClip ("BottleThrow_sfx");
		}
        BottleBossAnimator.SetTrigger("BottleThrow");
    }
    public void SydetroDeath()
    {
    SydetroMovement.Instance.Death();
    }
    public void Death()
    {
        // IsDead makes InitToMoveNext return at once, so later node events no longer move the
        // boss.
        BottleBossAnimator.SetTrigger("Death");
        LC_Detector.Instance.IsEnemyDead=true;
        IsDead=true;
    }
}
