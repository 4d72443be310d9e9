/*
 * One boss-fight lever. LeverMechanics marks it pulled, plays its animation and sound, and starts
 * the break tile's first step. It swaps the normal tile for the break tile after 0.6 s and
 * disables its own collider so it can be pulled only once. It then asks LeverManager whether every
 * lever is done, and LeverManager later calls MakePit.
 */
using UnityEngine;

public class Lever : MonoBehaviour
{
    public bool IsLeverPulled;

    public GameObject BreakTile;

    public GameObject LeverIdentifier;

    public Animator LeverAnimator;

    public bool CanBeSwitched;

    public GameObject ForNormalTile;

    public float SydetroAngleToLever;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The P key plays the animation and turns Sydetro but skips LeverMechanics, so
        // IsLeverPulled stays false.
        if (Input.GetKeyDown(KeyCode.P))
        {
            LeverAnimator.SetTrigger("Pull");
            SydetroMovement.Instance.DoLeverAnim(gameObject);
        }
    }

    public void MakePit()
    {
        print("Break Name: " + gameObject.name);

        // The break tile's first child must carry BreakTileNew.
        BreakTile.transform.GetChild(0).GetComponent<BreakTileNew>().SecondStep();
    }

    public void LeverMechanics()
    {
        IsLeverPulled = true;

        LeverAnimator.SetTrigger("Pull");

        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("LeverMove_Sfx", 1.0f);
        }

        Invoke("BreakTileInvoke", 0.6f);

        BreakTile.transform.GetChild(0).GetComponent<BreakTileNew>().FirstStepLever();

        // Removes the ray target, so LeverRayCaster cannot pull this lever again.
        GetComponent<BoxCollider>().enabled = false;

        SydetroMovement.Instance.DoLeverAnim(gameObject, SydetroAngleToLever);

        // Must come after IsLeverPulled is set, or this lever would not be counted.
        LeverManager.Instance.CheckAllLevers();

        LeverIdentifier.SetActive(false);

        if(HintGeneration.instance != null)
        {
            HintGeneration.instance.TurnOffTheStuff();
        }
    }

    public void BreakTileInvoke()
    {
        ForNormalTile.SetActive(false);
        BreakTile.SetActive(true);
    }
}
