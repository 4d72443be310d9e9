/*
 * Patrols an enemy between waypoints one step at a time. Each time Sydetro or Yami finishes a
 * move, their reach events call CheckAndMove, which raycasts ahead and either catches that
 * character or walks on to the next waypoint. Update drives the walk; on arrival it turns the
 * enemy toward the following point, sets the idle or distraction animation and raises
 * DEJustReached. PlayerDetectOrigin is unparented in Start and then kept at the enemy's position
 * and Height by hand, and its facing gives the ray direction. Distraction, static enemies and
 * catches change which of these steps run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DynamicEnemy : MonoBehaviour
{
    /// <summary>
    /// Overwritten by each enemy's Awake, so with several enemies it points at the last one to
    /// wake.
    /// </summary>
    public static DynamicEnemy Instance;
    public GameObject[] WayPoints;
    public GameObject TargetObj;
    public GameObject PlayerDetectOrigin;
    /// <summary>
    /// Index into WayPoints of the current target; InitToMoveNext turns -1 into 0 before using it.
    /// </summary>
    public int CurrIndex;
    /// <summary>
    /// True while Update should step toward TargetObj; it is cleared on arrival or when a character
    /// is caught.
    /// </summary>
    public bool ShouldMove;
    /// <summary>
    /// Read by EnemyMovInterface as "still busy"; it stays true through a walk and the turn that
    /// follows it.
    /// </summary>
    public bool Ismoving;
    public float Speed;
    public Animator CharAnimator;
    /// <summary>
    /// Set by MoveDirectToNode. The next InitToMoveNext then skips advancing the index, so the
    /// enemy walks back to its current waypoint.
    /// </summary>
    public bool IsDistracted;
    public GameObject Sydetro;
    public GameObject Yami;
    public RaycastHit hit;
    public EnemyAbilities Abilities;     
    public float Height = 1.2f;
    int LayerMaskk1;
    public bool IsStatic;
    /// <summary>
    /// Once a collision response sets this, ChangeDirToNextPoint stops turning the enemy.
    /// </summary>
    private bool DidCaught;
    public delegate void DEJustReachedDel();
    /// <summary>
    /// Raised from Update each time the enemy arrives at a target.
    /// </summary>
    public static event DEJustReachedDel DEJustReached;
    public GameObject OppoCatcher;
    /// <summary>
    /// 0 when the last ray hit Sydetro and 1 for Yami; AttackSydetro picks its response from this.
    /// </summary>
    public int CaughtChar;
    void Awake()
    {
        Instance = this;
        LayerMaskk1 = ~(1 << 12); //ignoring 13th layer
    }
    // Use this for initialization
    void Start()
    {
        // OppoCatcher is the ray origin for both detection casts.
        if (PlayerDetectOrigin.transform.childCount != 0)
        {
            OppoCatcher = PlayerDetectOrigin.transform.FindChild("OppoCatcher").gameObject;
        }
        // Once detached, the origin no longer follows the enemy's transform; the code moves it to
        // the enemy by hand at each step.
        PlayerDetectOrigin.transform.parent = null;
    }
    void OnEnable()
    {
        // One-node enemies don't react to player moves; they are started through OneNodeInit
        // instead.
        if (!Abilities.IsOneNode)
        {
            SydetroMovement.SydetroJustReachd += CheckAndMove;
            YamiMovement.YamiJustReachd += CheckAndMove;
        }
       
    }
    public void OneNodeInit()
    {
        InitToMoveNext();
    }
    void CheckAndMove()
    {
        // Nothing happens while a move is still running. Because && binds tighter than ||, the
        // first test needs Sydetro to be moving and attacking at the same time.
        if (SydetroMovement.Instance != null && SydetroMovement.Instance.IsMoving && SydetroMovement.Instance.IsAttacking || YamiMovement.Instance != null && YamiMovement.Instance.IsMoving)
        {
            return;
        }
        // A detected character is handled instead of moving on; otherwise static enemies never
        // advance from here.
        if (DetectSydetro())
        {
            AttackSydetro();
        }
        else 
        {
            if (!IsStatic)
                InitToMoveNext();
        }       
    }
    /// <summary>
    /// Casts 2.2 units forward from OppoCatcher. CaughtChar is set to 0 for Sydetro and 1 for Yami.
    /// OppoCatcher is assigned only when the origin has children.
    /// </summary>
    bool DetectSydetro()
    {
        // Levels the origin with the enemy at Height before the cast, because it is no longer
        // parented.
        PlayerDetectOrigin.transform.position = new Vector3(transform.position.x, Height, transform.position.z);      
        if (Physics.Raycast(OppoCatcher.transform.position, PlayerDetectOrigin.transform.forward, out hit, 2.2f, LayerMaskk1) )  
        { 
            // Both CanAttack branches set CaughtChar and return true for the same two tags, so the
            // result doesn't depend on CanAttack; CanAttack only matters in AttackSydetro.
            if(Abilities.CanAttack)
            {
                if (hit.collider.tag == "Sydetro" || hit.collider.tag == "Yami")
                {
                    if (hit.collider.tag == "Sydetro")
                    {
                        CaughtChar = 0;
                    }
                    else
                    {
                        CaughtChar = 1;
                    }
                    return true;
                }
            }
            
            if(!Abilities.CanAttack)
            {
                if (hit.collider.tag == "Sydetro" || hit.collider.tag == "Yami")
                {
                    if (hit.collider.tag == "Sydetro")
                    {
                        CaughtChar = 0;
                    }
                    else
                    {
                        CaughtChar = 1;
                    }
                    return true;
                }
            }
        }        
        return false;
    }
    /// <summary>
    /// Stops the walk. Attackers punch and send the punch death to Sydetro. Non-attackers make the
    /// caught character respond and play a progressive collision, unless the enemy is static.
    /// </summary>
    void AttackSydetro()
    {
        ShouldMove = false;
        if (Abilities.CanAttack)
        {  
            CharAnimator.SetTrigger("AttackPunch");
            if (CaughtChar == 0)
            {
                SydetroMovement.Instance.CollResponse_PunchDeath(gameObject);            
                SydetroMovement.Instance.IsMoving = true; // doing this to restrict sydetromovement
            }
            else
            {
                YamiMovement.Instance.CollResponse(gameObject);
            }
        }
        else
        {
            // A static non-attacker does nothing more, not even the animation, though ShouldMove
            // was already cleared above.
            if (IsStatic)
                return;
            if (CaughtChar == 0)
            {
                SydetroMovement.Instance.CollResponse(gameObject);
                SydetroMovement.Instance.IsMoving = true; // doing this to restrict sydetromovement
            }
            else
            {
                YamiMovement.Instance.CollResponse(gameObject);
            }
            CharAnimator.SetTrigger("ProgressiveColli");
        }
    }
    /// <summary>
    /// Walks to any given node, even one outside the waypoint list; see IsDistracted for how the
    /// patrol resumes.
    /// </summary>
    public void MoveDirectToNode(GameObject targobj)
    {
        TargetObj = targobj;
        InitToWalk();
        IsDistracted = true;
    }
    void OnDisable()
    {
        // Removing both handlers is harmless even when OnEnable skipped subscribing, because
        // removing an absent delegate does nothing.
        SydetroMovement.SydetroJustReachd -= CheckAndMove;
        YamiMovement.YamiJustReachd -= CheckAndMove;
    }
    public void InitChar()
    {
        // NormalEnemy has no case, so no child is touched for it; each other case expects a child
        // with exactly that name.
        switch (Abilities.EnemyHolder)        
        {
            case EnemyAbilities.EnemyHolderType.WithBottle:
                gameObject.transform.FindChild("Bottle").gameObject.SetActive(true);
                break;
            case EnemyAbilities.EnemyHolderType.WithOutBottle:
                gameObject.transform.FindChild("Bottle").gameObject.SetActive(false);
                break;
            case EnemyAbilities.EnemyHolderType.WithGun:
                gameObject.transform.FindChild("Pistol").gameObject.SetActive(true);
                break;
            case EnemyAbilities.EnemyHolderType.WithOutGun:
                gameObject.transform.FindChild("Pistol").gameObject.SetActive(false);
                break;
            case EnemyAbilities.EnemyHolderType.WithRod:
                gameObject.transform.FindChild("Rod").gameObject.SetActive(true);
                break;
            case EnemyAbilities.EnemyHolderType.WithoutRod:
                gameObject.transform.FindChild("Rod").gameObject.SetActive(false);
                break;

        }
    }
    // Update is called once per frame
    void Update()
    {
        // The Q and A keys call the same entry points as the one-node start and the player reach
        // events.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            OneNodeInit();
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            CheckAndMove();
        }
       
        if (ShouldMove)
        {
            NPCMove();
        }        
        // Checked right after NPCMove, so arrival is handled in the same frame the enemy comes
        // within 0.18 units.
        if (ShouldMove && Vector3.Distance(transform.position, TargetObj.transform.position) < 0.18f)
        {
            PlayerDetectOrigin.transform.position = new Vector3(transform.position.x, Height, transform.position.z);
            ShouldMove = false;
            if (IsDistracted)
            {
                CharAnimator.SetTrigger("Distraction");
            }
            else
            {
                CharAnimator.SetTrigger("Idle");
            }           
            // Patrolling enemies turn toward the next point after 0.1 s and keep Ismoving true
            // until then; static or distracted ones are marked idle at once.
            if (!IsStatic && !IsDistracted)
            {
                Invoke("ChangeDirToNextPoint",0.1f);
            }
            else
            {
                Ismoving = false;
            }
            // Listeners run after the flags are updated, so they already see ShouldMove false.
            if (DEJustReached != null)
                DEJustReached.Invoke();  
        }   
    }
    IEnumerator LateAndTurn()
    {
        yield return new WaitForSeconds(0.1f);
        ChangeDirToNextPoint();
    }
    void InitToWalk()
    {
        Ismoving = true;
        // Both the body and the detached ray origin face the target, so the next cast points along
        // the walk.
        Vector3 newLook = TargetObj.transform.position - transform.position;
        transform.rotation = Quaternion.LookRotation(newLook);
        PlayerDetectOrigin.transform.rotation = Quaternion.LookRotation(newLook);
        CharAnimator.SetTrigger("Walk");
        ShouldMove = true;
    }
    public void ChangeDirToNextPoint()
    {
        if (DidCaught || IsStatic)
            return;
        // At the last waypoint it faces WayPoints[0], matching InitToMoveNext, which wraps the
        // index to 0. With 4 points and CurrIndex 3, 3 + 1 >= 4, so it looks at point 0.
        if (CurrIndex + 1 >= WayPoints.Length)
        {
            Vector3 newLook = WayPoints[0].transform.position - transform.position;
            transform.rotation = Quaternion.LookRotation(newLook);
            PlayerDetectOrigin.transform.rotation = Quaternion.LookRotation(newLook);
            Ismoving = false;
            return;
        }
        else
        {
            Vector3 newLook = WayPoints[CurrIndex + 1].transform.position - transform.position;
            transform.rotation = Quaternion.LookRotation(newLook);
            PlayerDetectOrigin.transform.rotation = Quaternion.LookRotation(newLook);

            Ismoving = false;
        }
		UIHintMgr.instance.Flag (false);
    }
    public void InitToMoveNext()
    {
        // A static enemy moves only if it is distractable.
        if (IsStatic && !Abilities.IsDistractable)
        { 
            return;
       }
        // Advances the index with wrap-around: with 3 waypoints, CurrIndex 2 becomes 0 and 0
        // becomes 1.
        if (!IsDistracted)
        {

            if (CurrIndex + 1 >= WayPoints.Length)
            {
                CurrIndex = 0;
            }
            else
            {
                CurrIndex++;
            }         
        }
        IsDistracted = false;
        if (CurrIndex == -1)
        {
            CurrIndex = 0;
        }
        TargetObj = WayPoints[CurrIndex];
        InitToWalk();        
    }       
    void NPCMove()
    {
        gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, TargetObj.transform.position, Time.deltaTime * Speed);
        PlayerDetectOrigin.transform.position = new Vector3(transform.position.x, Height, transform.position.z);
        Ismoving = true;
		UIHintMgr.instance.Flag (true);

    }   
    /// <summary>
    /// Short 1.2-unit catch check. Sydetro also sets off the delayed level fail, Yami doesn't.
    /// </summary>
    void DetectForSydetro()
    {
        RaycastHit hit;
        if (Physics.Raycast(OppoCatcher.transform.position, PlayerDetectOrigin.transform.forward, out hit, 1.2f, LayerMaskk1))
        {
            if (hit.collider.tag == "Sydetro")
            {
                ShouldMove = false;
                SydetroMovement.Instance.CollResponse(gameObject);
                CharAnimator.SetTrigger("ColliResponse");
                StartCoroutine("ShowLevelFail");
            }
            else if (hit.collider.tag == "Yami")
            {
                ShouldMove = false;
                YamiMovement.Instance.CollResponse(gameObject);
                CharAnimator.SetTrigger("ColliResponse");
            }
        }
    }
    /// <summary>
    /// A caught enemy faces Sydetro, plays the collision animation and starts, by name, the
    /// coroutine that shows the level fail screen one second later.
    /// </summary>
    public void CollResponse()
    {
        DidCaught = true;
        Vector3 newLook = Sydetro.transform.position - transform.position;
        transform.rotation = Quaternion.LookRotation(newLook);
        CharAnimator.SetTrigger("ColliResponse");
        StartCoroutine("ShowLevelFail");
    }
    public void CollResponse_Yami()
    {
        DidCaught = true;
        Vector3 newLook = Yami.transform.position - transform.position;
        transform.rotation = Quaternion.LookRotation(newLook);
        CharAnimator.SetTrigger("ColliResponse");
        StartCoroutine("ShowLevelFail");
    }
    public void Death()
    {      
        // On level index 10, a kill flag is stored and the achievement manager is asked to check
        // again.
        if (PlayerPrefs.GetInt("CurrLvl") == 10)
        {
            PlayerPrefs.SetInt("EnemyKilled_11",1);
            if (AchievementManager.Instance != null)
            {
                AchievementManager.Instance.CheckForAchievemnts();
            }
        }        
        // The death animation starts 0.5 s later, through WaitAndDie.
        PlayerDetectOrigin.SetActive(false);     
        StartCoroutine("WaitAndDie");
    }
    IEnumerator WaitAndDie()
    {
        yield return new WaitForSeconds(0.5f);
        CharAnimator.SetTrigger("Death");
    }
    public void PitFallDeath()
    {
        PlayerDetectOrigin.SetActive(false);
        CharAnimator.SetTrigger("PitFall");
    }
    IEnumerator ShowLevelFail()
    {
        yield return new WaitForSeconds(1f);
        GamePlayUIManager.Instance.ShowLevelFail();
    }
    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Sydetro")
        {
        }
        else if (other.gameObject.tag == "Yami")
        {
        }
    }
}
