/*
 * Runs a patrolling guard that moves to its next waypoint each time Sydetro or Yami finishes a
 * move, and fails the level if either one touches it. MoveDirectToNode lets other code pull it to
 * any node; IsDistracted then makes the next step return to the current waypoint instead of
 * advancing. On arrival, Update stops the guard, turns it toward the following waypoint and raises
 * NPCJustReached.
 */
using UnityEngine;

public class StaticNPC : MonoBehaviour {
    #region DECLARATIONS
    public delegate void NpcJustReached();
    public static event NpcJustReached NPCJustReached;
	public static StaticNPC Instance;
	public GameObject[] WayPoints;
	public GameObject TargetObj;
    public int CurrIndex,TurnPointIndex;
	public bool ShouldMove;
	public bool Ismoving;
	public float Speed;
    public bool IsDistracted;
	public Animator NPCAnimator;

	#endregion
	void Awake()
	{
		Instance=this;
	}  
	void OnEnable(){
        // The marble callback only logs the object's name.
        MarbleCollision.OnMarbleReached+=new MarbleCollision.MarbleDel(LogMarbleReached);

        SydetroMovement.SydetroJustReachd+=new SydetroMovement.SydetroMoved(InitToMoveNext);
		YamiMovement.YamiJustReachd+=new YamiMovement.YamiMoved(InitToMoveNext);
	}


    void LogMarbleReached(GameObject obj)
    {
        print("CAll back obj name: "+obj.name);
    }



    public void MoveDirectToNode(GameObject targobj)
    {
        print("targa :   "+targobj.name);
        TargetObj = targobj;
        InitToWalk();

        // Set after the walk starts; it only affects the next InitToMoveNext.
        IsDistracted = true;
    }

	void OnDisable(){
         MarbleCollision.OnMarbleReached-=new MarbleCollision.MarbleDel(LogMarbleReached);
        SydetroMovement.SydetroJustReachd-=new SydetroMovement.SydetroMoved(InitToMoveNext);
		YamiMovement.YamiJustReachd-=new YamiMovement.YamiMoved(InitToMoveNext);
	}
    
   #region MAIN_MONOBEHAVIOUR
	void Start () {
	   
	}

	void Update () {

   // Debug key: A forces the next step.
   if(Input.GetKeyDown(KeyCode.A))
   {
	   InitToMoveNext();
   }

		if(ShouldMove)
        {
			NPCMove();
		}

		if(ShouldMove&&Vector3.Distance(this.transform.position,TargetObj.transform.position)<0.2f)
        {
			ShouldMove=false;
			Ismoving=false;
			NPCAnimator.SetTrigger("Idle");
			ChangeDirToNextPoint();
            if(NPCJustReached!=null)
            {
                NPCJustReached();
            }
        }

	}
    #endregion    
   
	void  InitToWalk()
	{
		Vector3 tempDir=	TargetObj.transform.position-this.transform.position;
		this.transform.rotation=Quaternion.LookRotation(tempDir);

		NPCAnimator.SetTrigger("Walk");
		ShouldMove=true;
	}

	public void ChangeDirToNextPoint()
	{
		// At the last waypoint the guard keeps its current facing; unlike InitToMoveNext, this
		// does not wrap.
		if(CurrIndex+1>=WayPoints.Length)
        {
            return;
        }
		Vector3 tempDir=	WayPoints[CurrIndex+1].transform.position-this.transform.position;
		this.transform.rotation=Quaternion.LookRotation(tempDir);
	}

	public void InitToMoveNext()
	{
        if(!IsDistracted)
        {
        if(CurrIndex+1>=WayPoints.Length)
        {
            CurrIndex=0;
        }
        else
        {
            CurrIndex++;
        }
        }
        // Cleared on every call. For example, if the guard was distracted at CurrIndex 2, the next
        // call walks back to WayPoints[2] and the one after goes to WayPoints[3].
        IsDistracted = false;

        TargetObj=WayPoints[CurrIndex];
        
		InitToWalk();
	}
        
	void NPCMove ()
	{
		this.gameObject.transform.position=Vector3.MoveTowards(this.gameObject.transform.position,TargetObj.transform.position,Time.deltaTime*Speed);
		Ismoving=true;
	}

    public void OnTriggerEnter(Collider other)
    {
        // Unity raises this only when one of the two colliders is a trigger; contact with either
        // Sydetro or Yami fails the level.
        if(other.gameObject.tag=="Sydetro"||other.gameObject.tag=="Yami")
        {
            GamePlayUIManager.Instance.ShowLevelFail();
        }

    }
}
