/*
 * Hands control between Sydetro and Yami. The new character gets its movement script and
 * NodeSelector enabled; the other has its selection cleared and both disabled, and the HUD
 * portrait changes. Each switch saves the Main Camera's current position as the return point of
 * the character being left. When CamSwitchNeeded is set, Update glides this object toward the
 * saved point of the new character. Switching is refused while either character moves, and
 * ToggleCharacters also refuses while a glide is still running.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class PlayerSwitch : MonoBehaviour {

	public Vector3 SydetroCamTrans;
	public Vector3 YamiCamTrans;
	public GameObject sydetro, yami;

	public static PlayerSwitch instance;

	/// <summary>
	/// Glide flags: RoshanClicked glides toward SydetroCamTrans and SupriyaClicked toward
	/// YamiCamTrans, and each clears on arrival.
	/// </summary>
	bool RoshanClicked, SupriyaClicked;
	public Transform RoshanTarget, SupriyaTarget;
	public Sprite Sydetro_Spr, Yami_Spr;
    public bool IsSydetroOn = false;
    public Image Character;
    public bool IsYamiOn;

	public GameObject MainCam;


	public GameObject SydetroNode;

	public bool OneTime;

	public bool CamSwitchNeeded;

	void Awake()
    {
		instance = this;

		// With both flags set in the inspector, Sydetro takes control and Yami's node selection
		// starts off.
		if (IsYamiOn && IsSydetroOn) { 
			yami.GetComponent<NodeSelector> ().enabled = false;
		}
	}

	// Use this for initialization
	void Start () {
        
		MainCam = GameObject.Find ("Main Camera");
    }
	
	// Update is called once per frame
	void Update () {
	
		if (CamSwitchNeeded) {
			if (RoshanClicked) {
				// Covers a fifth of the remaining distance each frame, so a 10-unit gap falls
				// below the 0.15 stop distance after about 19 frames. The glide's duration
				// therefore depends on frame rate.
				transform.position = Vector3.Lerp (transform.position, SydetroCamTrans, 0.2f);
			}
			if (SupriyaClicked) {
				transform.position = Vector3.Lerp (transform.position, YamiCamTrans, 0.2f);
			}

			if (RoshanClicked && Vector3.Distance (transform.position, SydetroCamTrans) < 0.15f) {
				RoshanClicked = false;
			}

			if (SupriyaClicked && Vector3.Distance (transform.position, YamiCamTrans) < 0.15f) {
				SupriyaClicked = false;
			}
		}
	}


    /// <summary>
    /// IsSydetroOn alone picks which way to switch. The click sound plays once the guards pass.
    /// </summary>
    public void ToggleCharacters()
    {
        if (SydetroMovement.Instance.IsMoving || YamiMovement.Instance.IsMoving)
        {
            return;
        }

        if (RoshanClicked || SupriyaClicked)
            return;

        if (!IsSydetroOn)
        {
            SydetroScript();
        }
        else
        {
            YamiScript();
        }
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("auButtonClick");
        }

    }


    public void SydetroScript()
    {
		if (!SydetroMovement.Instance.IsMoving && !YamiMovement.Instance.IsMoving) {
			// Saves where the camera stands for Yami before leaving her, so a later switch back
			// glides there.
			YamiCamTrans = MainCam.transform.position;
			// Clears Yami's selection while her NodeSelector is still enabled; it is disabled
			// below.
			yami.GetComponent<NodeSelector> ().ClearAndMakeUnSelectable ();

			if (CamSwitchNeeded) {
				RoshanClicked = true;
				SupriyaClicked = false;
			}

			sydetro.GetComponent<SydetroMovement> ().enabled = true;
			sydetro.GetComponent<NodeSelector> ().enabled = true;
			// Recasts from Sydetro's position only after his NodeSelector has been enabled.
			sydetro.GetComponent<NodeSelector> ().RayCastAllDir ();
			yami.GetComponent<YamiMovement> ().enabled = false;
			yami.GetComponent<NodeSelector> ().enabled = false;
			IsSydetroOn = true;
			IsYamiOn = false;
			Character.sprite = Sydetro_Spr;
		}
    }

    public void YamiScript()
    {
		if (!SydetroMovement.Instance.IsMoving && !YamiMovement.Instance.IsMoving) {
			// Saves the current camera spot as Sydetro's return point before handing control to
			// Yami.
			SydetroCamTrans = MainCam.transform.position;
			sydetro.GetComponent<NodeSelector> ().ClearAndMakeUnSelectable ();
			IsSydetroOn = false;
			IsYamiOn = true;

			if (CamSwitchNeeded) {
				SupriyaClicked = true;
				RoshanClicked = false;

			}
			sydetro.GetComponent<SydetroMovement> ().enabled = false;
			sydetro.GetComponent<NodeSelector> ().enabled = false;
			yami.GetComponent<YamiMovement> ().enabled = true;
			yami.GetComponent<NodeSelector> ().enabled = true;
			yami.GetComponent<NodeSelector> ().RayCastAllDir ();
			Character.sprite = Yami_Spr;
		}
    }
}
