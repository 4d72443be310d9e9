/*
 * Drives a guard that moves along the WayPoints array one step at a time. Each step starts in
 * CheckAndMove, which runs when SydetroMovement raises SydetroJustReachd or when V is pressed.
 * DetectSydetro casts a ray forward: a hit within 2.4 units ends in an attack or a hands-up.
 * Otherwise, an idle guard's unlimited ray that hits the player activates it and stores the
 * player's waypoint in FirstSeenIndex. InitToMoveNext then walks CurrIndex up to FirstSeenIndex
 * and back to 0, while Update moves the guard, handles arrival, raises VGJustReached and animates
 * the path line.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class VisionGaurdAI : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it holds the most recently awakened guard.
	/// </summary>
	public static VisionGaurdAI Instance;
	public delegate void VisionGaurdJustReachedDel();
	private static VisionGaurdJustReachedDel vgJustReachedHandlers;
	public static event  VisionGaurdJustReachedDel VGJustReached
	{
		add
		{
			// Lock-free add: combine with the value just read, and retry if another thread changed
			// the field between that read and the CompareExchange.
			VisionGaurdJustReachedDel current = VisionGaurdAI.vgJustReachedHandlers;
			VisionGaurdJustReachedDel before;
			do
			{
				before = current;
				current = System.Threading.Interlocked.CompareExchange<VisionGaurdJustReachedDel>(ref VisionGaurdAI.vgJustReachedHandlers, (VisionGaurdJustReachedDel)System.Delegate.Combine(before, value), current);
			}
			while (current != before);
		}
		remove
		{
			VisionGaurdJustReachedDel current = VisionGaurdAI.vgJustReachedHandlers;
			VisionGaurdJustReachedDel before;
			do
			{
				before =current;			
				current = System.Threading.Interlocked.CompareExchange<VisionGaurdJustReachedDel>(ref VisionGaurdAI.vgJustReachedHandlers, (VisionGaurdJustReachedDel)System.Delegate.Remove(before, value), current);
			}
			while (current != before);
		}
	}

	public GameObject[] WayPoints;

	public GameObject TargetObj;
	public GameObject PlayerDetectionOrigin;
	public int CurrIndex = 0;
	public int FirstSeenIndex=0;
	public int PosReachedCnt=0;

	public bool ShouldMove = false;
	public bool Ismoving = false;
	public bool IsVG_Activated = false;
	public bool OnReturn = false;
	public bool DrawVisionLine = false;
	public float Height = 1.24f;
	public float Speed = 0;
	public float LineSpeed = 0;

	public Animator VGAnimator;

	public RaycastHit Hitt;
	public GameObject Sydetro;
	private int LayerMaskk1; 

	public bool IsPoliceGuard;
	public bool IsPoliceGuardStatic;

	public List<Vector3> DetectedNodesPOS;
	public LineRenderer VisionLine;
	public ParticleSystem[] VisionLinePar;

	public bool IsDistracted = false;

	public bool SoundOnce = false;

	public EnemyParticles EnemyPartcle;

	void Awake ()
	{
		Instance = this;
		// Every raycast below uses this mask, so colliders on layer 12 are ignored.
		LayerMaskk1 = ~(1 << 12);
	}
	void OnEnable()
	{
		// Paired with OnDisable so a disabled guard stops taking steps when the player reaches a
		// node.
		SydetroMovement.SydetroJustReachd += CheckAndMove;
	}
	void OnDisable()
	{
		SydetroMovement.SydetroJustReachd -= CheckAndMove;
	}
	void Start () 
	{
		// Once it is unparented, the origin no longer follows the guard, so each method that
		// raycasts or moves first puts it back at the guard's x/z at Height.
		PlayerDetectionOrigin.transform.parent = null;
		SoundOnce = false;
	}

	public void PitFallDeath()
	{
		gameObject.GetComponent<LineRenderer>().enabled = false;
		ShouldMove = false;
		Speed = 0;
		PlayerDetectionOrigin.SetActive(false);
		VGAnimator.SetTrigger("PitFall");

		#region Achievement for VisionGuardInPit_12

		// The achievement is recorded only when the stored level number is 11.
		if(PlayerPrefs.GetInt("CurrLvl") == 11)
		{
			PlayerPrefs.SetInt("VisionGuardInPit_12", 1);
			AchievementManager.Instance.CheckForAchievemnts();
		}
		
		#endregion

		// The one-second delay gives the PitFall animation time before the object is deactivated.
		StartCoroutine("WaitAndDisappear");
	}
	IEnumerator WaitAndDisappear()
	{
		yield return new WaitForSeconds(1f);
		this.enabled = false;
		gameObject.SetActive(false);
	}
	public void Death()
	{
		VGAnimator.SetTrigger("Death");
		PlayerDetectionOrigin.SetActive(false);
		Speed = 0;
		ShouldMove = false;
		// Disabling the component stops Update, but the guard stays visible, unlike PitFallDeath.
		this.enabled = false;	
	}

	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.V)) CheckAndMove();
		if(ShouldMove)
		{
			VGMove();
			UpdateVisionLinePos();
		}
		if(DrawVisionLine)
		{
			for(int i=0;i<DetectedNodesPOS.Count;i++)
			{
				// Only odd indices are eased toward their targets at LineSpeed; index 0 is kept on
				// the guard by UpdateVisionLinePos.
				if(i % 2 !=0)
				VisionLine.SetPosition(i,Vector3.MoveTowards(VisionLine.GetPosition(i),DetectedNodesPOS[i],LineSpeed * Time.deltaTime));
				if(VisionLine.GetPosition(i) == DetectedNodesPOS[i]){
					// PosReachedCnt counts points in index order: with two points, index 0
					// matching makes it 1, then index 1 matching makes it 2, which equals Count
					// and stops the animation.
					if(i == PosReachedCnt)
					{
						PosReachedCnt ++;
					}
					if(PosReachedCnt == DetectedNodesPOS.Count)
					DrawVisionLine = false;
				}
			}
		}
		// The 0.2-unit threshold catches arrival, since VGMove can leave the guard near but not
		// exactly on the target.
		if(ShouldMove && Vector3.Distance(transform.position,TargetObj.transform.position) < 0.2f)
		{
			PlayerDetectionOrigin.transform.position = new Vector3(transform.position.x,Height,transform.position.z);
			ShouldMove = false;
			Ismoving = false;
			if(IsDistracted)
			{
				VGAnimator.SetTrigger("Distraction");
				return;
			}
			// At the start node the chase state is cleared; after 0.18 s the guard faces
			// WayPoints[1] and rescans, so at least two waypoints are needed.
			if(CurrIndex == 0)
			{
				OnReturn = false;
				IsVG_Activated = false;
				EnemyPartcle.ChangeOutlineShader(false);
				VGAnimator.SetTrigger("Idle");
				SoundOnce = false;

				Invoke("ChangeDirToNextPoint",0.18f);
			}
			else if(CurrIndex == FirstSeenIndex)
			{
				Invoke("ChangeDirToNextPoint2",0.18f);
			}

			if(vgJustReachedHandlers != null) vgJustReachedHandlers();

			if(IsVG_Activated)
				VGAnimator.SetTrigger("VGActiveIdle");
			else
				VGAnimator.SetTrigger("Idle");
			// Arriving at the node where the player was seen flips OnReturn, so the next
			// InitToMoveNext steps back toward index 0.
			if(CurrIndex == FirstSeenIndex && IsVG_Activated)
			{
				OnReturn = !OnReturn;
				SoundOnce = false;;
			}
			if(OnReturn)
			{
				if(IsVG_Activated)
				DrawVision();					
			}
			else
			{
				if(IsVG_Activated==false && DrawVisionLine)
				{
					DrawVisionLine = false;
					VisionLine.numPositions = 0;
				}
			}
					
		}

	}
	void UpdateVisionLinePos()
	{
		// While moving, this keeps the line's first point on the guard, but only for an active,
		// undistracted guard with a visible line.
		if(!IsDistracted)
		if(VisionLine.numPositions > 0 && IsVG_Activated)
		VisionLine.SetPosition(0,transform.position);
	}
	/// <summary>
	/// Ignored while chasing. This path sets IsDistracted, so arrival plays Distraction and the
	/// next CheckAndMove sends the guard back to WayPoints[0].
	/// </summary>
	public void MoveDirectToNode(GameObject targobj)
	{
		if(IsVG_Activated)
			return;
		TargetObj = targobj;
		VisionLine.numPositions = 0;
		IsDistracted = true;
		InitToWalkOnMarble();
	}
	public void MoveDirectToNode2(GameObject targobj)
	{
		if(IsVG_Activated)
			return;
		TargetObj = targobj;
		VisionLine.numPositions = 0;
		IsDistracted = false;
		InitToWalkOnMarble();
	}
	/// <summary>
	/// Differs from InitToWalk only in the animation trigger.
	/// </summary>
	void InitToWalkOnMarble()
	{

		Vector3 dirdetetcion = (TargetObj.transform.position - transform.position);
		transform.rotation = Quaternion.LookRotation(dirdetetcion);
		PlayerDetectionOrigin.transform.rotation = Quaternion.LookRotation(dirdetetcion);
		VGAnimator.SetTrigger("NormalWalk");
		ShouldMove = true;
	}
	void InitToWalk()
	{
		Vector3 dirdetetcion = (TargetObj.transform.position - transform.position);
		transform.rotation = Quaternion.LookRotation(dirdetetcion);
		PlayerDetectionOrigin.transform.rotation = Quaternion.LookRotation(dirdetetcion);
		VGAnimator.SetTrigger("Walk");
		ShouldMove = true;
	}
	public void DetectSydetro()
	{
		PlayerDetectionOrigin.transform.position = new Vector3(transform.position.x,Height,transform.position.z);
		// The short 2.4-unit ray takes priority; a hit there ends the step without moving the
		// guard.
		if(Physics.Raycast (PlayerDetectionOrigin.transform.position, PlayerDetectionOrigin.transform.forward, out Hitt, 2.4f, LayerMaskk1))
		{
			if(Hitt.collider.tag == "Sydetro")
			{
				if(!IsPoliceGuard)
				{
					Ismoving =true;
					VGAnimator.SetTrigger("AttackPunch");
					SydetroMovement.Instance.TurnTowardsEnemy_Die(this.gameObject);
				}
				else
				{
					Ismoving =true;
					VGAnimator.SetTrigger("ShowGun");
					if(SoundManager.SharedInstance != null)
					{
						SoundManager.SharedInstance.PlayClip("GunSound_Sfx",1);
					}
					SydetroMovement.Instance.HandsUp(this.gameObject);					
				}
				return;
			}
		}
		// An active or returning guard just takes its next path step instead of looking for the
		// player again.
		if(IsVG_Activated || OnReturn)
		{
			InitToMoveNext();
			if(IsVG_Activated)
			DrawVision();
			return;
		}
		
		if(IsPoliceGuardStatic)
			return;
		// An unlimited ray activates the guard when the first hit is the player and starts the
		// chase from the player's current node.
		if(Physics.Raycast (PlayerDetectionOrigin.transform.position, PlayerDetectionOrigin.transform.forward, out Hitt, Mathf.Infinity,LayerMaskk1))
		{
			if(Hitt.collider.tag == "Sydetro")
			{
				IsVG_Activated = true;
				EnemyPartcle.ChangeOutlineShader(true);
				OnReturn = false;
				
				FirstSeenIndex = GetFirstSeenIndex(SydetroMovement.Instance.GetCurrNode_VG());
				InitToMoveNext();
				DrawVision();
				
				return;
			}
		}

	}

	void DrawVision()
	{
		DetectedNodesPOS.Clear();
		// Outbound, the line runs from the guard to the first-seen waypoint, or to the guard alone
		// when FirstSeenIndex is -1; on return it runs to WayPoints[0].
		if(!OnReturn)
		{
			DetectedNodesPOS.Add(transform.position);
			if(FirstSeenIndex >= 0)
			{
				DetectedNodesPOS.Add(WayPoints[FirstSeenIndex].transform.position);
			}
		}
		else
		{
			DetectedNodesPOS.Add(transform.position);
			DetectedNodesPOS.Add(WayPoints[0].transform.position);				
		}

		VisionLine.numPositions = DetectedNodesPOS.Count ;

		// SoundOnce keeps the sound to once per chase; it is reset when the guard returns to index
		// 0 or turns back at FirstSeenIndex.
		if(SoundManager.SharedInstance != null && !SoundOnce)
		{
			SoundManager.SharedInstance.PlayClip("WayLineAppear_Sfx",1);
			SoundOnce = true;
		}
		for(int i=0;i<DetectedNodesPOS.Count;i++)
		{
			VisionLine.SetPosition(i,DetectedNodesPOS[i]);
		}
		for(int j=0;j < VisionLinePar.Length;j++)
		{
			VisionLinePar[j].transform.position = new Vector3(20,0,0);
		}
		DrawVisionLine = true;
		PosReachedCnt = 0;
	}
	void OnReachingScan()
	{
		PlayerDetectionOrigin.transform.position = new Vector3(transform.position.x,Height,transform.position.z);
		// Uses transform.forward, which ChangeDirToNextPoint has just turned toward WayPoints[1];
		// activation here only redraws the line and plays idle, without moving.
		if(Physics.Raycast (PlayerDetectionOrigin.transform.position, transform.forward, out Hitt,Mathf.Infinity,LayerMaskk1)){
			if(Hitt.collider.tag == "Sydetro")
			{
				IsVG_Activated = true;
				EnemyPartcle.ChangeOutlineShader(true);
				OnReturn = false;

				FirstSeenIndex = GetFirstSeenIndex(SydetroMovement.Instance.GetCurrNode_VG());
				VGAnimator.SetTrigger("VGActiveIdle");
				DrawVision();
			}					
		}

	}
	void ChangeDirToNextPoint()
	{
		
		Vector3 dirdetetcion = (WayPoints[1].transform.position - transform.position);
		transform.rotation = Quaternion.LookRotation(dirdetetcion);
		PlayerDetectionOrigin.transform.rotation = Quaternion.LookRotation(dirdetetcion);
		OnReachingScan();
	}
	public void TurnToSydetroAttack()
	{
		Vector3 dirdetetcion = (Sydetro.transform.position - transform.position);
		transform.rotation = Quaternion.LookRotation(dirdetetcion);
		PlayerDetectionOrigin.transform.rotation = Quaternion.LookRotation(dirdetetcion);
		VGAnimator.SetTrigger("AttackPunch");
		SydetroMovement.Instance.animator.SetTrigger("PunchDeath");

	}
	void ChangeDirToNextPoint2()
	{
		if((FirstSeenIndex - 1) >= WayPoints.Length)
			return;
		Vector3 dirdetetcion = (WayPoints[FirstSeenIndex -1].transform.position - transform.position);
		transform.rotation = Quaternion.LookRotation(dirdetetcion);
		PlayerDetectionOrigin.transform.rotation = Quaternion.LookRotation(dirdetetcion);		
	}
	public void CheckAndMove()
	{
		if(IsDistracted)
		{
			MoveDirectToNode2(WayPoints[0]);
			VisionLine.numPositions = 0;
			IsDistracted = false;
		}
		else
		{
			DetectSydetro();
		}
	}
	public void InitToMoveNext()
	{
		ShouldMove = false;
		// Example with FirstSeenIndex 2: calls move CurrIndex 0→1→2; once arrival at 2 flips
		// OnReturn to true, calls move 2→1→0.
		if((IsVG_Activated && !OnReturn) && (CurrIndex+1 <= FirstSeenIndex))
		{
			CurrIndex ++;
			
		}	
		else if((CurrIndex - 1) >= 0)
		{
			CurrIndex--;
			OnReturn = true;
			
		}
		else if(CurrIndex == 0)
		{
			IsVG_Activated = false;
			OnReturn = false;
			SoundOnce = false;;
		}
		else if(CurrIndex < 0)
		{
			// A negative index returns before TargetObj is changed, so no walk starts.
			OnReturn = false;
			return;
		}
		TargetObj = WayPoints[CurrIndex];
		InitToWalk();
	}

	/// <summary>
	/// Compares instance IDs and returns the first matching index, or -1 when the node is not among
	/// WayPoints.
	/// </summary>
	int GetFirstSeenIndex(GameObject FirstSeenNode)
	{
		for(int i=0;i<WayPoints.Length;i++)
		{
			if(FirstSeenNode.GetInstanceID() == WayPoints[i].GetInstanceID())
			{
				return i;
			}
		}
		return -1;
	}
	void VGMove()
	{
		// MoveTowards caps each frame's step at Speed times deltaTime and does not overshoot; with
		// Speed 0 the guard stays put.
		gameObject.transform.position =Vector3.MoveTowards(gameObject.transform.position , TargetObj.transform.position , Time.deltaTime*Speed*1);
		PlayerDetectionOrigin.transform.position = new Vector3(transform.position.x,Height,transform.position.z);
		Ismoving = true;

	}

}
