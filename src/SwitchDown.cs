using UnityEngine;
using DG.Tweening;

/// <summary>
/// Tappable track switch. It sends SydetroAngle to CarStop; on signal levels the light starts green
/// and turns red after a tap.
/// </summary>
public class SwitchDown : MonoBehaviour
{
    public CarStop cs;
    public GameObject SwitchParticle;
    public GameObject GreenLight;
    public GameObject RedLight;
    public bool SignalLevel;
    public float SydetroAngle;

    // Use this for initialization
    void Start()
    {
        if (SignalLevel == true)
        {
            RedLight.SetActive(false);
            GreenLight.SetActive(true);
        }
		// Taps are ignored until EnableCollider is called.
		DisableCollider ();
    }

    public void EnableCollider()
    {
        gameObject.GetComponent<BoxCollider>().enabled = true;
    }

    public void DisableCollider()
    {
        gameObject.GetComponent<BoxCollider>().enabled = false;
    }

	void OnMouseDown()
	{
        if (cs != null)
        {
            cs.Switch(SydetroAngle);
            if (HintGeneration.instance != null)
            {
                HintGeneration.instance.TurnOffTheStuff();
            }
            SwitchParticle.SetActive(false);
            if(SignalLevel)
            {
                // The light turns red 1.4 seconds after the tap, not at once.
                Invoke("SignalSwitch", 1.4f);
            }
		}
	}

    private void SignalSwitch()
    {
        GreenLight.SetActive(false);
        RedLight.SetActive(true);
    }
}
