/*
 * Runs a step-by-step tutorial hint that checks each player swipe or tap against the expected
 * sequence in HintDir. An accepted input hides the current arrow sprite, shows the next one after
 * a short delay, and readies the next TapNodes entry. It can also start a switch or particle step.
 * Any off-script input, or a count mismatch found by Validation or Validate, ends the hint and
 * deactivates this object. CurrStepIndex (arrows) moves only after the delayed Invoke chain.
 * CurrStepIndex2 (moves and nodes) moves as soon as an input is accepted.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintGeneration : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start rather than Awake. Lever and LeverPull null-check it before calling
    /// TurnOffTheStuff.
    /// </summary>
    public static HintGeneration instance;

    public Swipe[] HintDir; // (Leave it Manual)

    public Swipe[] MovedDirection;

    public Swipe[] AllDirections; // (Don't Touch it)

    public float[] ArrowRot; // (Don't Touch it)

    /// <summary>
    /// Indexes HintDir, MovedDirection and ArrowSprite. It moves up only in TurningOnTheNext, about
    /// 1.35 s after an accepted input.
    /// </summary>
    public int CurrStepIndex;
    public int Indi = 1;
    /// <summary>
    /// Indexes TapNodes, Swiches, Stuffs_Index and Stuffs. It moves up on each accepted input, and
    /// the node at this index plus one is the one kept ready.
    /// </summary>
    public int CurrStepIndex2;

    public Image ArrowImg;

    public GameObject[] ArrowSprite;

    public GameObject HintObject;

    public bool IsHritik;

    private bool isnohint;

    private float Rotatevalue;

    public int TotalMove;

    public bool IsSwitch;

    public bool Stuff;

    public int No;

    public int NoOfSwitches;

    public int[] Swiches;

    public int[] Stuffs_Index;

    public ParticleSystem[] Stuffs;

    public NodeClicker[] TapNodes;

    public bool IsSwitchDone;

    public bool IsStuffDone;

    /// <summary>
    /// Ival counts accepted inputs, TMoves counts Validation calls that found flag set, and PlrMove
    /// counts MovingDone calls while enabled. The three are compared to detect off-script play.
    /// </summary>
    public int Ival;
    public int TMoves;
    public int PlrMove;
    public bool flag;
    public bool IsMoved;

    void Start()
    {
        instance = this;
    }

    void OnEnable()
    {
        IsMoved = true;
        // Every counter and step index resets on each enable, so re-enabling the object restarts
        // the hint from step zero.
        TMoves = Ival = PlrMove = 0;

        IsSwitchDone = IsStuffDone = false;
        CurrStepIndex = 0;
        CurrStepIndex2 = 0;
        ArrowDirection();
        isnohint = false;
        ArrowSprite[0].SetActive(true);
        // Index 1 is CurrStepIndex2 + 1 at step zero, which matches the pattern kept by later
        // steps.
        TapNodes[1].isready = true;
    }

    public void ValidateHintStep(Swipe CurrentSwipe)
    {
        print("CurrentSwipe....." + CurrentSwipe);

        // A swipe that does not match is simply ignored. A match is accepted only once the
        // previous arrow change has finished (IsMoved) and the game has started.
        if (CurrentSwipe == HintDir[CurrStepIndex] && IsMoved && UIHintMgr.instance.GameStart)
        {
            flag = true;
             
            
            // A switch or stuff step was pending and a swipe came instead of the expected tap, so
            // the hint is abandoned and this swipe goes no further into it.
            if (IsSwitchDone || IsStuffDone)
            {
                TappedOnWrongNode();
                return;
            }
                
            
            Debug.Log("Correct Swipe");

            MovedDirection[CurrStepIndex] = CurrentSwipe;

            // DelayInHint runs after 0.9 s and TurningOnTheNext 0.45 s after that, so the next
            // arrow appears about 1.35 s after the swipe.
            Invoke("DelayInHint", 0.9f);

            if (UIHintMgr.instance.IsHintIsgoingOn)
            {
                // Example: at CurrStepIndex2 = 0, node 0 is unreadied, the index becomes 1 and
                // node 2 is readied. TapNodes therefore needs at least CurrStepIndex2 + 2 entries
                // at every step.
                TapNodes[CurrStepIndex2].isready=false;
                CurrStepIndex2++;
                TapNodes[CurrStepIndex2+1].isready=true;

            }
            

            if (IsSwitch)
            {
                // A value of 1 marks the step just entered as needing a switch. IsSwitchDone is
                // cleared only in OnEnable.
                if (Swiches[CurrStepIndex2] == 1)
                {
                    UIHintMgr.instance.TurnOn();

                    IsSwitchDone = true;
                }
            }

            if (!isnohint)
            {
                //Condition to disable the hint is last move
                if (TotalMove == CurrStepIndex2)
                {
                    Invoke("RemoveLastHint", 0.85f);
                }
            }

            if (Stuff)
            {
                // Marks a particle step. IsStuffDone stays true until TurnOffTheStuff runs after a
                // lever is pulled.
                if (Stuffs_Index[CurrStepIndex2] == 1)
                {
                    Stuffs[CurrStepIndex2].gameObject.SetActive(true);

                    Stuffs[CurrStepIndex2].Play();

                    IsStuffDone = true;
                }
            }

            Ival++;

            // Blocks further swipes until TurningOnTheNext sets this back to true.
            IsMoved = false;
        }
    }

    public void Validation()
    {
        // flag is consumed once per accepted input. TMoves then trails Ival, and Validate compares
        // the two 0.5 s later.
        if (flag)
        {
            flag = false;
            TMoves++;
            Invoke("Validate", .5f);
        }


        // This runs on every call, not just when flag is set. Example: after one accepted swipe
        // Ival is 1, and unless MovingDone has already made PlrMove 1, the hint ends.
        if(Ival != PlrMove)
        {
            TappedOnWrongNode();
        }

    }

    /// <summary>
    /// The tap counterpart of ValidateHintStep, with the same step advance, switch, last-move and
    /// particle checks. A tap while a switch or particle step is pending ends the hint.
    /// </summary>
    public void ValidateTap()
    {
        if (!IsSwitchDone && !IsStuffDone)
        {
            flag = true;

            // Ival is incremented before the node advance here, while the swipe path increments it
            // at the end. In both cases it has gone up by one before the next Validation.
            Ival++;
            Debug.Log("IVAL: " + Ival);

            Invoke("DelayInHint", 0.9f);
            TapNodes[CurrStepIndex2].isready = false;
            CurrStepIndex2++;
            TapNodes[CurrStepIndex2 + 1].isready = true;

            if (IsSwitch)
            {
                if (Swiches[CurrStepIndex2] == 1)
                {
                    UIHintMgr.instance.TurnOn();

                    IsSwitchDone = true;
                }
            }

            if (!isnohint)
            {
                //Condition to disable the hint is last move
                if (TotalMove == CurrStepIndex2)
                {
                    Invoke("RemoveLastHint", 0.85f);
                }
            }

            if (Stuff)
            {
                if (Stuffs_Index[CurrStepIndex2] == 1)
                {
                    Stuffs[CurrStepIndex2].gameObject.SetActive(true);

                    Stuffs[CurrStepIndex2].Play();

                    IsStuffDone = true;
                }
            }
        }
        else
        {
            TappedOnWrongNode();
        }
    }

    /// <summary>
    /// Setting isnohint stops later inputs from scheduling RemoveLastHint. HintClick is reset to 0,
    /// and UIHintMgr is told the hint has stopped.
    /// </summary>
    public void TappedOnWrongNode()
    {
        HintObject.SetActive(false);
        isnohint = true;
        gameObject.SetActive(false);
        PlayerPrefs.SetInt("HintClick", 0);
        UIHintMgr.instance.IsHintIsgoingOn = false;
        UIHintMgr.instance.HintActDeact(true);
        UIHintMgr.instance.TurnOFF();
    }

    /// <summary>
    /// Scans the first ArrowRot.Length entries of AllDirections for the current expected direction,
    /// so AllDirections must be at least that long. On a match it only runs the last-move check.
    /// </summary>
    public void ArrowDirection()
    {
        for (int i = 0; i < ArrowRot.Length; i++)
        {
            if (AllDirections[i] == HintDir[CurrStepIndex2])
            {
                //Condition to disable the hint is last move
                if (TotalMove == CurrStepIndex2)
                {
                    Invoke("RemoveLastHint", 0.85f);
                }

                break;
            }
        }
    }

    private void DelayInHint()
    {
        ArrowSprite[CurrStepIndex].SetActive(false);

        Invoke("TurningOnTheNext", (0.45f));

        // Clears any further pending DelayInHint calls, so several accepted inputs in quick
        // succession still hide only one arrow per run.
        CancelInvoke("DelayInHint");
    }

    private void TimeDuringRotation()
    {
        // The y angle of 180 is applied together with whatever Rotatevalue currently holds.
        ArrowImg.transform.localEulerAngles = new Vector3(0, 180, Rotatevalue);

        CancelInvoke("TimeDuringRotation");
    }

    private void RemoveLastHint()
    {
        PlayerPrefs.SetInt("HintClick", 0);

        ArrowSprite[CurrStepIndex].SetActive(false);

        CancelInvoke("RemoveLastHint");

        HintObject.SetActive(false);
    }

    /// <summary>
    /// Returns a fixed z angle for each swipe direction. Any value not listed gives 0.
    /// </summary>
    private float RotateValue(Swipe Direction)
    {
        switch (Direction)
        {
            case Swipe.Up:
                return 270;

            case Swipe.Down:
                return 448;

            case Swipe.Left:
                return 538;

            case Swipe.Right:
                return 0;

            case Swipe.UpLeft:
                return 940;

            case Swipe.UpRight:
                return 324;

            case Swipe.DownLeft:
                return 863;

            case Swipe.DownRight:
                return 1125;

            default:
                return 0;
        }
    }

    void OnDisable()
    {
    }

    private void TurningOnTheNext()
    {
        // If the hint has stopped, CurrStepIndex does not advance and IsMoved stays false, so
        // every later swipe is ignored. ArrowSprite needs a CurrStepIndex + 1 entry.
        if(UIHintMgr.instance.IsHintIsgoingOn)
        { 
            ArrowSprite[CurrStepIndex + 1].SetActive(true);

            CurrStepIndex++;

            CancelInvoke("TurningOnTheNext");

            IsMoved = true;
        }
    }

    private void Validate()
    {
        flag = false;

        // Runs the same shutdown as TappedOnWrongNode when fewer or more Validation calls than
        // accepted inputs were counted.
        if(Ival != TMoves)
        {
            print("Incorrect swipe hint count decremented by 1");
            HintObject.SetActive(false);
            isnohint = true;
            gameObject.SetActive(false);
            PlayerPrefs.SetInt("HintClick", 0);
            UIHintMgr.instance.IsHintIsgoingOn = false;
            UIHintMgr.instance.HintActDeact(true);
            UIHintMgr.instance.TurnOFF();
        }
        
        CancelInvoke("Validate");
    }

    /// <summary>
    /// Stops the current step's particles and clears IsStuffDone so that hint input can continue.
    /// Nothing happens if Stuff is off, this component is inactive, or the slot is null.
    /// </summary>
    public void TurnOffTheStuff()
    {
        if (Stuff)
            if (isActiveAndEnabled)
                if (Stuffs[CurrStepIndex2] != null)
                {
                    Stuffs[CurrStepIndex2].Stop();
                    IsStuffDone = false;
                }
    }

    public void MovingDone()
    {
        // PlrMove only counts while this component is active, so moves made after the hint ended
        // are not counted.
        if (isActiveAndEnabled)
        {
            PlrMove++;
        }
    }
}
