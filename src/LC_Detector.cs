/*
 * Level-exit trigger. When Sydetro or Yami enters, it chooses by scene name and by which character
 * singletons exist whether the level is complete. On completion it stops movement, plays the final
 * particles and a sound, then shows the level-complete UI after a delay. In two-character levels
 * Count tracks how many characters are inside: each entry raises it and each exit lowers it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LC_Detector : MonoBehaviour
{
    #region Fiedls

    public static LC_Detector Instance = null;

    public int NextLevelNo;

    public int Count;

    public int CurrentLevel;

    public bool IsEnemyDead;

    public GameObject HeartPa = null;

    public ParticleSystem FinalParticle;
    public ParticleSystem FinalParticleChild;
    public ParticleSystem FinalReachingTimePlayPar;
    #endregion


    #region MonoBehaviour Methods
    void Awake()
    {
        Instance = this;

        // The pref holds a zero-based level number. Example: a stored 9 gives CurrentLevel 10,
        // which selects the first finish clip.
        CurrentLevel = PlayerPrefs.GetInt("CurrLvl") + 1;
    }
    #endregion


    #region Class Methods
    void LoadNextLevel()
    {
        SceneManager.LoadScene(NextLevelNo);
    }
    private void OnTriggerEnter(Collider Col)
    {
        if (Col.tag == "Sydetro" || Col.tag == "Yami")
        {
            // In these two scenes completion needs IsEnemyDead. When it is false a lone character
            // falls through to nothing, because the next block excludes these names.
            if (Application.loadedLevelName == "_Level04" || Application.loadedLevelName == "_Level13")
            {
                if (IsEnemyDead)
                {
                    UIHintMgr.instance.HintActDeact(false);
                    SydetroMovement.Instance.animator.SetTrigger("zzz");
                    SydetroMovement.Instance.IsGameStarted = false;
                    StartCoroutine(ShowLevelComplete(1.7f));
                    return;
                }
            }

            // True when exactly one of the two character singletons exists.
            if((SydetroMovement.Instance != null && YamiMovement.Instance == null) || (SydetroMovement.Instance == null && YamiMovement.Instance != null))
            {
                // Scenes 26 and 17 are handled by the IsEnemyDead branch further down, and 04 and
                // 13 by the branch above.
                if (Application.loadedLevelName != "_Level26" && Application.loadedLevelName != "_Level17" &&
                    Application.loadedLevelName != "_Level04" && Application.loadedLevelName != "_Level13")
                {

                    if (SydetroMovement.Instance != null)
                    {
                        SydetroMovement.Instance.IsGameStarted = false;
                        SydetroMovement.Instance.animator.SetTrigger("zzz");
                        StartCoroutine(ShowLevelComplete(1.7f));
                    }
                    else
                    {
                        YamiMovement.Instance.animator.SetTrigger("zzz");
                        YamiMovement.Instance.IsGameStarted = false;
                        StartCoroutine(ShowLevelComplete(1.7f));
                    }


                    return;
                }
            }

            if ((SydetroMovement.Instance != null && YamiMovement.Instance != null))
            { 
                Count++;
                // Completion fires only on the exact count of 2. A third entry without an exit
                // does not fire it again.
                if (Count == 2)
                {
                    if(HeartPa != null)
                    {
                        HeartPa.SetActive(true);
                    }

                    SydetroMovement.Instance.IsGameStarted = false;
                    YamiMovement.Instance.IsGameStarted = false;
                    StartCoroutine(ShowLevelComplete(1.7f));
                }
            }
            else if (Application.loadedLevelName == "_Level26" || Application.loadedLevelName == "_Level17")
            {
                // In these scenes only SydetroMovement is used, so it must exist when this runs.
                if(IsEnemyDead)
                {
                    SydetroMovement.Instance.IsGameStarted = false;
                    SydetroMovement.Instance.animator.SetTrigger("zzz");
                    StartCoroutine(ShowLevelComplete(1.7f));
                }                
            }

        }
    }

    IEnumerator ShowLevelComplete(float WaitTime)
    {
        // The hint UI is hidden right away, before the wait, so it cannot be used while the finish
        // sequence plays.
        UIHintMgr.instance.HintActDeact(false);
        PlayFinalParticle();

        if (SoundManager.SharedInstance != null)
        {
            // Levels 1 to 10 use one finish clip, and level 11 and above use the other.
            if (CurrentLevel < 11)
            {
                SoundManager.SharedInstance.PlayClip("LevelFinish1to10_Sfx1", 1.0f);
            }
            else
            {
                SoundManager.SharedInstance.PlayClip("SydetroOutroTune1_Sfx", 1.0f);
            }
        }

        yield return new WaitForSeconds(WaitTime);

        GamePlayUIManager.Instance.ShowLevelComplete();
    }

    private void OnTriggerExit(Collider Col)
    {
        if (Col.tag == "Sydetro" || Col.tag == "Yami")
        {
            // Lets a character leave and come back without counting twice toward the two-character
            // completion.
            Count--;
        }
    }

    /// <summary>
    /// Only acts when the character carries SydetroEnteringAnimation in cinematic mode. It sets an
    /// end target 50 units along negative x, moves the camera to the level-end pose, disables the
    /// matching movement script, and triggers Idle unless ShouldMoveAtEnd is set.
    /// </summary>
    void AfterReachngDest(GameObject HittedCharacter)
    {
        if (HittedCharacter.GetComponent<SydetroEnteringAnimation>() != null)
        {
            SydetroEnteringAnimation HEA = HittedCharacter.GetComponent<SydetroEnteringAnimation>();

            if (HEA.IsCinematicView)
            {
                HEA.enabled = true;
                HEA.MoveAtEnd = true;
                HEA.MoveAtEndPos = new Vector3(HEA.transform.position.x - 50, HEA.transform.position.y, HEA.transform.position.z);

                HEA.MoveGO(Camera.main.gameObject, Camera.main.transform.position, HEA.CamEndPos_LvlEnd,
                Camera.main.transform.localEulerAngles, HEA.CamEndRot_LvlEnd);

                if (HEA.IsYami)
                {
                    YamiMovement.Instance.enabled = false;
                    if (!HEA.ShouldMoveAtEnd)
                        YamiMovement.Instance.animator.SetTrigger("Idle");
                }
                else
                {
                    SydetroMovement.Instance.enabled = false;
                    if (!HEA.ShouldMoveAtEnd)
                        SydetroMovement.Instance.animator.SetTrigger("Idle");
                }
            }
        }
    }

    void PlayFinalParticle()
    {
        // Runs only when all three systems are assigned. The looping final particles are shrunk to
        // size 0 and stopped, and the arrival burst is played.
        if (FinalParticleChild != null && FinalParticle != null && FinalReachingTimePlayPar != null)
        {
            FinalParticleChild.startSize = 0;
            FinalParticle.startSize = 0;

            FinalParticleChild.Stop();
            FinalParticle.Stop();

            FinalReachingTimePlayPar.Play();

        }

    }

    #endregion

}
