/*
 * Drives a chasing boss that, once enabled, walks to FirstNode and then follows Sydetro node by
 * node. AssignTarget takes Sydetro's current node when his move starts, and InitToWalk starts the
 * walk when his move ends. Update moves the boss and, within 0.2 units, stops it and raises
 * RunnerBossJustReached. PitFallDeath stops movement and disables the component, and
 * PitFallCallBack hides the object.
 */
using UnityEngine;

public class RunnerBossAI : MonoBehaviour {
#region DECLARATION

#region MOVEMENT_DECLARATION
	public delegate void RunnerBossJustReachedDel ();
	public static event RunnerBossJustReachedDel RunnerBossJustReached;
	public static RunnerBossAI Instance;
	public GameObject TargetObj;
	public bool ShouldMove;
	public bool Ismoving;
	public float Speed;
	public Animator RunnerBossAnimator;
#endregion MOVEMENT_DECLARATION

	public GameObject Sydetro;
	public GameObject FirstNode;
    /// <summary>
    /// Set only by AttackSydetro.
    /// </summary>
    public bool DidSydetroCaught;
	/// <summary>
	/// Stays false until the first walk ends; it gates both retargeting and the SydetroJustReachd
	/// subscription.
	/// </summary>
	bool DidFirstMovCompletd;
	public EnemyParticles EnemyPartcle;

#endregion DECLARATION

	void Awake ()
	{
		Instance = this;
	}

	void OnEnable ()
	{
		SydetroMovement.SydetroJustStarted += new SydetroMovement.SydetroMovedStartDel (AssignTarget);
		// Enabling starts the opening walk at once, so the walk begins when the component is
		// enabled.
		GoToFirstNode ();
		EnemyPartcle.ChangeOutlineShader(true);
	}

	void OnDisable ()
	{
		SydetroMovement.SydetroJustStarted -= new SydetroMovement.SydetroMovedStartDel (AssignTarget);
		// Removes the handler that Update adds after the first arrival.
		SydetroMovement.SydetroJustReachd -= new SydetroMovement.SydetroMoved (InitToWalk);
	}
    
 
	public void PitFallDeath ()
	{
		Speed = 0;
		ShouldMove = false;
		RunnerBossAnimator.SetTrigger ("PitFall");
		LC_Detector.Instance.IsEnemyDead = true;
		// Disabling the component stops Update, so no later move or arrival check runs.
		this.enabled = false;
	}

	public void PitFallCallBack ()
	{
		this.gameObject.SetActive (false);

	}

#region MOVEMENT_IMPLEMENTATIONS
	void GoToFirstNode ()
	{

		TargetObj = FirstNode;
		InitToWalk ();

	}

	/// <summary>
	/// Runs at the start of a hero move, so the target is set before SydetroJustReachd calls
	/// InitToWalk.
	/// </summary>
	void AssignTarget ()
	{
		// The opening walk to FirstNode is not retargeted.
		if (DidFirstMovCompletd)
			TargetObj = SydetroMovement.Instance.GetCurrNode ();
	}
#endregion MOVEMENT_IMLEMENTATIONS
    
#region MAIN MONOBEHAVIOUR
	void Update ()
	{
		if (ShouldMove) {
			NPCMove ();
		}
		if (ShouldMove && Vector3.Distance (this.transform.position, TargetObj.transform.position) < 0.2f) 
		{
			ShouldMove = false;
			Ismoving = false;

			if (!DidFirstMovCompletd) {
				// Subscribed here rather than in OnEnable so that Sydetro's moves cannot restart
				// the boss during its opening walk; the flag makes this happen once.
				SydetroMovement.SydetroJustReachd += new SydetroMovement.SydetroMoved (InitToWalk);
				DidFirstMovCompletd = true;
			}

			if (RunnerBossJustReached != null) {
				RunnerBossJustReached ();
			}
			RunnerBossAnimator.SetTrigger ("Idle");
			
		}
		
	}
#endregion

	void InitToWalk ()
	{
		// Skips the walk when no target is set.
		if(TargetObj==null)
        {
			return;
        }
		Vector3 tempDir = TargetObj.transform.position - this.transform.position;
		this.transform.rotation = Quaternion.LookRotation (tempDir);

		RunnerBossAnimator.SetTrigger ("Walk");
		ShouldMove = true;
	}

	void NPCMove ()
	{
		this.gameObject.transform.position = Vector3.MoveTowards (this.gameObject.transform.position, TargetObj.transform.position, Time.deltaTime * Speed);
		Ismoving = true;
	}
    
	void TurnTowardsSydetroAndAttack ()
	{
		Vector3 tempDir = Sydetro.transform.position - this.transform.position;
		this.transform.rotation = Quaternion.LookRotation (tempDir);


	}

	public void AttackSydetro ()
	{
        DidSydetroCaught = true;
		Vector3 tempDir = Sydetro.transform.position - this.transform.position;
		this.transform.rotation = Quaternion.LookRotation (tempDir);
        RunnerBossAnimator.SetTrigger ("AttackNode1");
	}
}
