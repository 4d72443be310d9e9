/*
 * Tracks a set of levers. Once every one is pulled, it waits 1.6 s, opens each lever's pit and
 * drops the boss into it.
 */
using UnityEngine;

public class LeverManager : MonoBehaviour
{
    public static LeverManager Instance = null;

    public Lever[] Levers;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.H))
        {
            CheckAllLevers();

        }
    }

    public void CheckAllLevers()
    {
        // Starting at -1 makes Index reach Length - 1 only when every lever is pulled. Example: 3
        // levers all pulled gives 2. An empty array also gives -1 == -1, so the boss sequence is
        // scheduled at once.
        int Index = -1;

        for (int i = 0; i < Levers.Length; i++)
        {
            if (Levers[i].IsLeverPulled)
            {
                Index++;
            }
        }

        if (Index == Levers.Length - 1)
        {
            Invoke("BossDeathDelay", 1.6f);
        }
    }

    public void BossDeathDelay()
    {
        for (int i = 0; i < Levers.Length; i++)
        {
            Levers[i].MakePit();
        }

        PistolBossAI.Instance.PitFall();
    }

}
