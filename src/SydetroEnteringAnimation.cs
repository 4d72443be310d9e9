/*
 * Plays a character's entry into a level. Each frame the object walks toward TargetObj; within
 * 0.28 units the animator switches to Idle, the object turns to StartRotAngle, and the main camera
 * glides to CamEndPos and CamEndRot on a legacy Animation clip that MoveGO builds at runtime. Once
 * the rounded yaw equals StartRotAngle and the camera has arrived, it shows the objective, enables
 * the Yami or Sydetro movement singleton and disables itself. StartMovement offers a timed path to
 * the same handoff.
 */
using UnityEngine;
using System.Collections;


public class SydetroEnteringAnimation : MonoBehaviour {

	/// <summary>
	/// While false, Update turns the object to StartRotAngle and tests for the handoff every frame;
	/// it is set true only at the handoff, as the component disables itself.
	/// </summary>
	public bool IsMoving;
	public bool ShouldMove;

	public bool MoveAtEnd;
	public bool ShouldMoveAtEnd;

	public Animator animator;

	public float StepTime;

	public float CharSpeed;

	public float RotSpeed;

	public float CamSpeed;

	public float AnimSpeed;

	public float StartRotAngle;

	public float EndRotAngle;

	public GameObject TargetObj;

	public Vector3 CamEndPos;
	public Vector3 CamEndRot;
	public Vector3 CamInitMovPos;
	public Vector3 CamEndPos_LvlEnd;
	public Vector3 CamEndRot_LvlEnd;

	public Vector3 MoveAtEndPos;


	/// <summary>
	/// Ensures the camera clip is built only once; it is never reset afterwards.
	/// </summary>
	public bool RotCam;

	public bool IsYami;
		
	public bool IsCinematicView;

	// Use this for initialization
	void Start () {

		MoveAtEnd = false;

		if (IsCinematicView) {

			MoveGO (Camera.main.gameObject, Camera.main.transform.position, CamEndPos, Camera.main.transform.eulerAngles, CamEndRot);
		
		}

	}

	// Update is called once per frame
	void Update () {
	
		if (ShouldMove) {
			
			Movement (TargetObj.transform.position);
		

		}
		if (MoveAtEnd&&ShouldMoveAtEnd) {

			// A Slerp fraction of RotSpeed * deltaTime narrows the remaining angle but never
			// closes it exactly, e.g. RotSpeed 5 at 60 fps covers about 8% per frame.
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler(0,EndRotAngle, 0), RotSpeed * Time.deltaTime);

		}
			
		// Arrival is judged by a 0.28-unit tolerance rather than exact equality.
		if (ShouldMove&&(Vector3.Distance (transform.position, TargetObj.transform.position) < 0.28f)) {

			animator.SetTrigger ("Idle");

			ShouldMove = false;
			IsMoving = false;
		}

		if (!IsMoving) {

				
				transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler(0,StartRotAngle, 0), RotSpeed * Time.deltaTime);


				if(!RotCam)
				{
					
					// Set before MoveGO because MoveGO reads AnimSpeed for the clip speed; 0.35
					// stretches the one-second clip to about 2.9 seconds.
					AnimSpeed = 0.35f;
					MoveGO (Camera.main.gameObject, Camera.main.transform.position, CamEndPos,Camera.main.transform.localEulerAngles, CamEndRot);


					RotCam = true;
				}

				// Rounding absorbs the Slerp remainder. eulerAngles.y lies in [0, 360), so a
				// StartRotAngle of -90 never matches (it reads 270), and a fractional angle never
				// matches either.
				if(Mathf.Round (transform.eulerAngles.y) == StartRotAngle&&Camera.main.transform.position==CamEndPos)
				{
								GamePlayUIManager.Instance.ShowObjective ();
								if (IsYami) {

										// Yami control is enabled only when no SydetroMovement
										// instance exists.
										if (SydetroMovement.Instance == null) {
												YamiMovement.Instance.enabled = true;
										}

								} else {
										SydetroMovement.Instance.enabled = true;

								}

								
									this.enabled = false;
									// Snaps away the remaining rounding error.
									transform.eulerAngles = new Vector3 (0, StartRotAngle, 0);
									
							 	 	IsMoving = true;
							}

		}

	}

	/// <summary>
	/// Waits WaitTime seconds, then performs the same handoff as Update, but enables YamiMovement
	/// without checking SydetroMovement.Instance.
	/// </summary>
	IEnumerator StartMovement(float WaitTime)
	{

		yield return new WaitForSeconds (WaitTime);
		print ("anim over");
		GamePlayUIManager.Instance.ShowObjective ();
		if (IsYami) {

				YamiMovement.Instance.enabled = true;

		} else {
			SydetroMovement.Instance.enabled = true;

		}


		this.enabled = false;

		IsMoving = true;
	}

	/// <summary>
	/// Builds linear curves over one second for localPosition only, so for a parented object the
	/// positions are relative to the parent.
	/// </summary>
	public void MoveGO(GameObject CamMov, Vector3 StartPos, Vector3 EndPos)
	{

		float TotalAnimTime = 1f;
		AnimationCurve CurveMvmntX = null ;
		AnimationCurve CurveMvmntY = null ;
		AnimationCurve CurveMvmntZ = null ;

		AnimationClip NewAnimClip = null ;

		CurveMvmntX = AnimationCurve.Linear (0, StartPos.x, TotalAnimTime, EndPos.x);
		CurveMvmntY = AnimationCurve.Linear (0, StartPos.y, TotalAnimTime, EndPos.y);
		CurveMvmntZ = AnimationCurve.Linear (0, StartPos.z, TotalAnimTime, EndPos.z);


		NewAnimClip = new AnimationClip ();
		NewAnimClip.legacy = true;

		NewAnimClip.SetCurve (string.Empty, typeof(Transform), "localPosition.x", CurveMvmntX);
		NewAnimClip.SetCurve (string.Empty, typeof(Transform), "localPosition.y", CurveMvmntY);
		NewAnimClip.SetCurve (string.Empty, typeof(Transform), "localPosition.z", CurveMvmntZ);


		if (CamMov.GetComponent<Animation> () == null) {
			CamMov.AddComponent<Animation> ();
		} 
		// Sample applies the running clip's current pose before removal, so the new clip can reuse
		// the "CamStartAnim" name.
		if (CamMov.GetComponent<Animation> ().IsPlaying ("CamStartAnim")) {
			
			CamMov.GetComponent<Animation> ().Sample ();
			CamMov.GetComponent<Animation> ().RemoveClip ("CamStartAnim");
		}

		CamMov.GetComponent<Animation> ().AddClip (NewAnimClip, "CamStartAnim");
		CamMov.GetComponent<Animation> () ["CamStartAnim"].speed = AnimSpeed;
		CamMov.GetComponent<Animation> ().Play ("CamStartAnim");
	}
	/// <summary>
	/// Also animates localEulerAngles per axis as plain numbers, so 350 to 10 sweeps 340 degrees
	/// the long way instead of 20.
	/// </summary>
	public void MoveGO(GameObject CamMov, Vector3 StartPos, Vector3 EndPos, Vector3 StartRot, Vector3 EndRot)
	{

		float TotalAnimTime = 1f;
		AnimationCurve CurveMvmntX = null ;
		AnimationCurve CurveMvmntY = null ;
		AnimationCurve CurveMvmntZ = null ;
		AnimationCurve CurveRotX = null ;
		AnimationCurve CurveRotY = null ;
		AnimationCurve CurveRotZ = null ;

		AnimationClip NewAnimClip = null ;

		CurveMvmntX = AnimationCurve.Linear (0, StartPos.x, TotalAnimTime, EndPos.x);
		CurveMvmntY = AnimationCurve.Linear (0, StartPos.y, TotalAnimTime, EndPos.y);
		CurveMvmntZ = AnimationCurve.Linear (0, StartPos.z, TotalAnimTime, EndPos.z);

		CurveRotX = AnimationCurve.Linear (0, StartRot.x, TotalAnimTime, EndRot.x);
		CurveRotY = AnimationCurve.Linear (0, StartRot.y, TotalAnimTime, EndRot.y);
		CurveRotZ = AnimationCurve.Linear (0, StartRot.z, TotalAnimTime, EndRot.z);

		NewAnimClip = new AnimationClip ();
		NewAnimClip.legacy = true;

		NewAnimClip.SetCurve (string.Empty, typeof(Transform), "localPosition.x", CurveMvmntX);
		NewAnimClip.SetCurve (string.Empty, typeof(Transform), "localPosition.y", CurveMvmntY);
		NewAnimClip.SetCurve (string.Empty, typeof(Transform), "localPosition.z", CurveMvmntZ);

		NewAnimClip.SetCurve (string.Empty, typeof(Transform), "localEulerAngles.x", CurveRotX);
		NewAnimClip.SetCurve (string.Empty, typeof(Transform), "localEulerAngles.y", CurveRotY);
		NewAnimClip.SetCurve (string.Empty, typeof(Transform), "localEulerAngles.z", CurveRotZ);

		if (CamMov.GetComponent<Animation> () == null) {
			CamMov.AddComponent<Animation> ();
		} 
		if (CamMov.GetComponent<Animation> ().IsPlaying ("CamStartAnim")) {

			CamMov.GetComponent<Animation> ().Sample ();
			CamMov.GetComponent<Animation> ().RemoveClip ("CamStartAnim");
		}

		CamMov.GetComponent<Animation> ().AddClip (NewAnimClip, "CamStartAnim");
		CamMov.GetComponent<Animation> () ["CamStartAnim"].speed = AnimSpeed;
		CamMov.GetComponent<Animation> ().Play ("CamStartAnim");
	}

	public void Movement(Vector3 TargetPos)
	{
	
		// MoveTowards advances at most CharSpeed * deltaTime units per frame and never overshoots
		// the target.
		transform.position = Vector3.MoveTowards (transform.position, TargetPos, (Time.deltaTime*CharSpeed));
	
	}

}
