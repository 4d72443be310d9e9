/*
 * Drives a patrolling boss that steps to its next waypoint each time Sydetro or Yami finishes a
 * move, and looks for Sydetro when it arrives. InitToMoveNext picks the next waypoint only after a
 * detection pass finds nothing. Update then walks the boss there; on arrival it turns the boss,
 * casts for Sydetro and raises RodBossJustReached. The WithRod type also traces up to three node
 * rays and animates a LineRenderer and particles along them, while the NoRod type only looks
 * straight ahead. PlayerDetectionOrigin is a detached probe placed on the current waypoint and
 * turned with the boss.
 */
using UnityEngine;
using System.Collections.Generic;
public class RodBossAI : MonoBehaviour {
#region DECLARATION
	public delegate void RodBossJustReachedDel ();
	public static event RodBossJustReachedDel RodBossJustReached;

	public enum BossType
	{
		WithRod,
		NoRod
	}

	public static RodBossAI Instance;
	public BossType RodBossType;
	public GameObject[] WayPoints;
	public GameObject TargetObj;
	public GameObject PlayerDetectionOrigin;
	/// <summary>
	/// CurrIndex is the waypoint the boss is heading for or standing on. PosReachedCnt counts how
	/// many vision-line points, in order from index 0, have reached their targets.
	/// </summary>
	public int CurrIndex,PosReachedCnt;
	public bool ShouldMove;
	public bool Ismoving;
	public float Speed;
	public float LineSpeed;
	public Animator RodBossAnimator;
	/// <summary>
	/// Start fills this with world axes, but InitDirection overwrites entries 0 to 2 with the
	/// boss's own axes before each use; entry 3 keeps world right.
	/// </summary>
	public Vector3[] AllDirections;
	public LineRenderer VisionLine;
	public RaycastHit Hitt;
	public List<GameObject> DetectedNodes;
	/// <summary>
	/// Each recorded node adds two entries: the start at the standing waypoint (y -0.55), then the
	/// node end (y -0.5). Even indices are segment starts and odd indices are segment ends.
	/// </summary>
	public List<Vector3> DetectedNodesPOS;
	public GameObject Sydetro;
	public bool ShouldAttackSydetro,DrawVisionLine;
	int LayerMaskk1 ;
	public ParticleSystem[] VisionLinePar;
	#endregion DECLARATION
   
	void Awake ()
	{
		Instance = this;
		// Masks in every layer except 12, so raycasts pass through objects on layer 12.
		LayerMaskk1 = ~(1 << 12);
		// Unparented so the probe keeps its own position and rotation; the detection methods move
		// it and ChangeDir turns it explicitly.
		PlayerDetectionOrigin.transform.parent = null;
	}

	void OnEnable ()
	{
		// Both arrival events advance the patrol, so the boss takes one step per move of either
		// character.
		SydetroMovement.SydetroJustReachd += new SydetroMovement.SydetroMoved (InitToMoveNext);
		YamiMovement.YamiJustReachd += new YamiMovement.YamiMoved (InitToMoveNext);

	}

	void OnDisable ()
	{
		// Removing with a new delegate works because delegates compare equal when their target and
		// method match.
		SydetroMovement.SydetroJustReachd -= new SydetroMovement.SydetroMoved (InitToMoveNext);
		YamiMovement.YamiJustReachd -= new YamiMovement.YamiMoved (InitToMoveNext);
	}

	void Start ()
	{
		DetectedNodes = new List<GameObject> ();
		DetectedNodesPOS = new List<Vector3> ();
		AllDirections = new Vector3[4];
		AllDirections [0] = Vector3.left;
		AllDirections [1] = -Vector3.forward;
		AllDirections [2] = Vector3.forward;
		AllDirections [3] = Vector3.right;
	}  

	/// <summary>
	/// Casts 4.3 units at height 0.5 along forward, right, left and world right. The first
	/// "Sydetro" hit attacks and returns true, so later rays are skipped.
	/// </summary>
	bool DetectForSydetro ()
	{
		if (TargetObj != null) {
			PlayerDetectionOrigin.transform.position = new Vector3 (TargetObj.transform.position.x, 0.5f, TargetObj.transform.position.z);
		}


		InitDirection ();
		RaycastHit detectHit;
		for (int i = 0; i < 4; i++) {
			Debug.DrawRay (PlayerDetectionOrigin.transform.position, AllDirections [i], Color.red);
			if (Physics.Raycast (PlayerDetectionOrigin.transform.position, AllDirections [i], out detectHit, 4.3f,LayerMaskk1)) {
				if (detectHit.collider.tag == "Sydetro") {
					ShouldAttackSydetro = true;
					AttackSydetro ();
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Checks only the origin's forward, 2.2 units, and only sets the flag. Unlike
	/// DetectForSydetro, it starts no attack.
	/// </summary>
	bool DetectForSydetroNoRod ()
	{
		if (TargetObj != null) {
			PlayerDetectionOrigin.transform.position = new Vector3 (TargetObj.transform.position.x, 0.5f, TargetObj.transform.position.z);
		}
		Debug.DrawRay (PlayerDetectionOrigin.transform.position, PlayerDetectionOrigin.transform.forward, Color.red);
		RaycastHit detectHit;
		if (Physics.Raycast (PlayerDetectionOrigin.transform.position, PlayerDetectionOrigin.transform.forward, out detectHit, 2.2f,LayerMaskk1)) {
			if (detectHit.collider.tag == "Sydetro") {
				ShouldAttackSydetro = true;
				return true;
			}
		}
		return false;
	}

	void AttackSydetro ()
	{
		// Within 2.3 units the close attack plays. Farther hits, up to the 4.3 ray range, lead to
		// an attack only for the WithRod type, so a NoRod boss just turns here.
		Vector3 tempDir = Sydetro.transform.position - this.transform.position;
		this.transform.rotation = Quaternion.LookRotation (tempDir);
		if (Vector3.Distance (Sydetro.transform.position, transform.position) < 2.3f) {
			RodBossAnimator.SetTrigger ("AttackNode1");
			SydetroMovement.Instance.TurnTowardsEnemy_Die (gameObject);
		}
		else if (RodBossType==BossType.WithRod) 
		{
			RodBossAnimator.SetTrigger ("AttackNode2");
			SydetroMovement.Instance.TurnTowardsEnemy_Die (gameObject);
		}

	}

	public void PlayDeathAnim ()
	{
		// Faces Sydetro before the death trigger, then shows the level-complete screen at once.
		Vector3 tempDir = Sydetro.transform.position - this.transform.position;
		this.transform.rotation = Quaternion.LookRotation (tempDir);		
		RodBossAnimator.SetTrigger ("Death");
		GamePlayUIManager.Instance.ShowLevelComplete();
	}

	void InitDirection ()
	{
		AllDirections [0] = transform.forward;
		AllDirections [1] = transform.right;
		AllDirections [2] = -transform.right;
	}

	public void RayCastAllDir ()
	{
		InitDirection ();

		DetectedNodesPOS.Clear ();
		DetectedNodes.Clear ();
		// Reset before the casts so that a pass finding no node leaves an empty line.
		VisionLine.numPositions = 0;
		for (int i = 0; i < 3; i++) {

			// Casts from the waypoint the boss stands on. A Node hit within 2.2 units gets a
			// second cast from that node in the same direction; if that also hits a Node the
			// farther node is kept, otherwise the nearer one.
			if (Physics.Raycast (TargetObj.transform.position, AllDirections [i], out Hitt,2.2f,LayerMaskk1)) {

				if (Hitt.collider.gameObject.tag == "Node") {
					RaycastHit nextHit;
					if (Physics.Raycast (Hitt.collider.gameObject.transform.position, AllDirections [i], out nextHit,2.2f,LayerMaskk1)) {

						if (nextHit.collider.gameObject.tag == "Node") {
							DetectedNodes.Add (nextHit.collider.gameObject);
							DetectedNodesPOS.Add (new Vector3 (TargetObj.transform.position.x, -0.55f, TargetObj.transform.position.z));
							DetectedNodesPOS.Add (new Vector3 (nextHit.collider.gameObject.transform.position.x, -0.5f, nextHit.collider.gameObject.transform.position.z));

						} else {
							DetectedNodesPOS.Add (new Vector3 (TargetObj.transform.position.x, -0.55f, TargetObj.transform.position.z));
							DetectedNodes.Add (Hitt.collider.gameObject);
							DetectedNodesPOS.Add (new Vector3 (Hitt.collider.gameObject.transform.position.x, -0.5f, Hitt.collider.gameObject.transform.position.z));

						}

					} else {
						DetectedNodesPOS.Add (new Vector3 (TargetObj.transform.position.x, -0.55f, TargetObj.transform.position.z));
						DetectedNodes.Add (Hitt.collider.gameObject);
						DetectedNodesPOS.Add (new Vector3 (Hitt.collider.gameObject.transform.position.x, -0.5f, Hitt.collider.gameObject.transform.position.z));

					}
				}
			}
		}
		DrawVision ();
	}

	void DrawVision ()
	{
		VisionLine.numPositions = DetectedNodesPOS.Count;

		for (int i = 0; i < DetectedNodesPOS.Count; i++) {

			// Every point starts collapsed onto the first start position. All even entries equal
			// it, so only the odd end points have to travel in Update.
			VisionLine.SetPosition (i, DetectedNodesPOS [0]);
		}

		for (int i = 0; i < VisionLinePar.Length; i++) {
			// Parks the particles at x = 20 until Update moves each one along its segment.
			VisionLinePar [i].transform.position = new Vector3(20f,0f,0f) ;
		}

		DrawVisionLine = true;
		PosReachedCnt = 0;

	}

    #region MAIN MONOBEHAVIOUR
	void Update ()
	{
		
		if (TargetObj != null) {
			Debug.DrawRay (TargetObj.transform.position, this.transform.forward * 2.2f, Color.cyan);
			Debug.DrawRay (TargetObj.transform.position, this.transform.right * 2.2f, Color.cyan);
			Debug.DrawRay (TargetObj.transform.position, -this.transform.right * 2.2f, Color.cyan);
		}

		// Debug key: A advances the patrol by hand.
		if (Input.GetKeyDown (KeyCode.A)) {
			InitToMoveNext ();
		}

		if (ShouldMove) {
			NPCMove ();
		}

		if (DrawVisionLine) {
			for (int i = 0; i < DetectedNodesPOS.Count; i++) {
				// Only odd entries move, and particle i / 2 follows the end of segment i / 2; for
				// example, index 3 drives particle 1.
				if (i % 2 != 0) {
					VisionLine.SetPosition (i, Vector3.MoveTowards (VisionLine.GetPosition (i), DetectedNodesPOS [i], LineSpeed * Time.deltaTime));

					VisionLinePar [i / 2].transform.position = new Vector3 (VisionLine.GetPosition (i).x, -0.53f, VisionLine.GetPosition (i).z);
				}
				if (VisionLine.GetPosition (i) == DetectedNodesPOS [i]) {
					// Counts points in order only: point i counts once all before it have, and
					// because the loop runs upward one frame can count several. Drawing stops when
					// every point is counted, which is 4 for 2 nodes.
					if (i == PosReachedCnt) {
						PosReachedCnt++;
					}
					if (PosReachedCnt == DetectedNodesPOS.Count) {
						DrawVisionLine = false;
					}
				}
			}
		}

		if (ShouldMove && Vector3.Distance (this.transform.position, TargetObj.transform.position) < 0.15f) {
			ShouldMove = false;
			Ismoving = false;
			RodBossAnimator.SetTrigger ("Idle");
			// Facing after arrival depends on the waypoint: indices 0 to 18, 29 and 31 face yaw
			// 90, and any other (for example 20) faces yaw -90.
			if (CurrIndex >= 0 && CurrIndex <= 18) {
				ChangeDir (0);
			} else if (CurrIndex == 29) {
				ChangeDir (0);
			} else if (CurrIndex == 31) {
				ChangeDir (0);
			} else {
				ChangeDir (1);
			}
			if (RodBossType == BossType.WithRod) {
				RayCastAllDir ();
				DetectForSydetro ();
			} else {
				DetectForSydetroNoRod ();
			}
			// Raised after detection, so listeners already see ShouldAttackSydetro set.
			if (RodBossJustReached != null) {
				RodBossJustReached ();
			}
		}

	}
    #endregion

	void InitToWalk ()
	{
		// Nothing in this class clears ShouldAttackSydetro, so once it is set the boss starts no
		// new walks.
		if (ShouldAttackSydetro) {
			return;
		}
		Vector3 tempDir = TargetObj.transform.position - this.transform.position;
		this.transform.rotation = Quaternion.LookRotation (tempDir);
        
		RodBossAnimator.SetTrigger ("Walk");
		ShouldMove = true;
	}

	public void ChangeDir (int Dir)
	{
		if (Dir == 0) {

			transform.eulerAngles = new Vector3 (0f, 90f, 0f);


		} else {

			transform.eulerAngles = new Vector3 (0f, -90f, 0f);
		}
		// The detached probe needs the angles copied so that DetectForSydetroNoRod looks where the
		// boss faces.
		PlayerDetectionOrigin.transform.eulerAngles = transform.eulerAngles;
	}

	public void InitToMoveNext ()
	{
		// Wraps to 0 past the last waypoint; with 5 waypoints, index 4 goes to 0.
		if (CurrIndex + 1 >= WayPoints.Length) {
			CurrIndex = 0;
		} else {
			CurrIndex++;
		}
		if (RodBossType == BossType.WithRod) {
			// Detection runs from the previous TargetObj, the waypoint the boss still stands on.
			// If Sydetro is seen, TargetObj stays unchanged and no walk starts, though CurrIndex
			// has already advanced.
			if (!DetectForSydetro ()) {
				TargetObj = WayPoints [CurrIndex];
				InitToWalk ();
			}
		}
		else{
			if (!DetectForSydetroNoRod ()) {
				TargetObj = WayPoints [CurrIndex];
				InitToWalk ();
			}
		}

	}
        
	void NPCMove ()
	{
		// Moves at most Speed × deltaTime per frame, so the boss never overshoots the target.
		this.gameObject.transform.position = Vector3.MoveTowards (this.gameObject.transform.position, TargetObj.transform.position, Time.deltaTime * Speed);
		Ismoving = true;
	}
}
