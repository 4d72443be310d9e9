/*
 * Turns this camera smoothly toward a target: a helper Source object is moved to the camera and
 * aimed at the target, and then each frame the camera eases its rotation toward Source while
 * ShouldRot is set. Aiming starts when SydetroMovement raises SydetroJustReachd or when Backspace
 * is pressed.
 */
using UnityEngine;

public class CameraLookAt : MonoBehaviour {

    public GameObject TargetLookAt;
    public GameObject Source;
    public bool ShouldRot;
    public float Speed;
    public Quaternion NeededRot;
    public Vector3 ToDir;

	// Use this for initialization
	void Start () {

    }

    void OnEnable()
    {
        SydetroMovement.SydetroJustReachd += CheckAndMove;
    }

    void OnDisable()
    {
        SydetroMovement.SydetroJustReachd -= CheckAndMove;
    }

    void CheckAndMove() {
        Source.transform.position = this.transform.position;
        Source.transform.LookAt(TargetLookAt.transform);
        // After the look-at, the yaw is forced to a fixed -140 degrees, so only the pitch and roll
        // come from the target.
        Source.transform.eulerAngles = new Vector3(Source.transform.eulerAngles.x, -140f, Source.transform.eulerAngles.z);
        ShouldRot = true;
    }
	
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            Source.transform.position = this.transform.position;
            Source.transform.LookAt(TargetLookAt.transform);
            ShouldRot = true;
        }
        if (ShouldRot)
        {
            // Eased as rotations, so the camera turns the short way round.
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Source.transform.rotation, Time.deltaTime * Speed);
        }
        // Easing stops once the two Euler angle triples are less than 0.2 apart.
        if (Vector3.Distance(this.transform.eulerAngles, Source.transform.eulerAngles) < 0.2f)
        {
            ShouldRot = false;
        }
    }
}
