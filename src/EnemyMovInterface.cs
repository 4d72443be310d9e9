/*
 * Answers one question for the rest of the game: whether any active enemy is still busy.
 * GetEnemiesIsMoving checks the patrol enemies, the vision guards and up to four bosses in turn.
 * It stops at the first one that is active and is moving, attacking, scanning or holding a catch.
 */
using UnityEngine;

public class EnemyMovInterface : MonoBehaviour
{
    public static EnemyMovInterface Instance;
    public DynamicEnemy[] DEs;
    public VisionGaurdAI[] VGs;
    public BottleBossAI BottleBoss;
    public RodBossAI RodBoss;
    public PistolBossAI PistolBoss;
    public RunnerBossAI RunnerBoss;
	// Use this for initialization
    void Awake()
    {
        Instance = this;
    }
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Inactive enemies never count. Both arrays must be assigned, even if empty, because their
    /// Length is read; a null boss is skipped.
    /// </summary>
    public bool GetEnemiesIsMoving()
    {
        for (int i = 0; i < DEs.Length; i++)
        {
            if (DEs[i].Ismoving && DEs[i].gameObject.activeInHierarchy)
            {
                return true;
            }
        }
        for (int i = 0; i < VGs.Length; i++)
        {
            if (VGs[i].Ismoving && VGs[i].gameObject.activeInHierarchy)
            { 
                return true;
            }
        }
        // Each boss type has its own set of busy flags, and a boss counts only when its GameObject
        // is active in the hierarchy.
        if(BottleBoss != null)
            if (BottleBoss.Ismoving || BottleBoss.ShouldAttackSydetro || BottleBoss.IsScanning)
            {
                if (BottleBoss.gameObject.activeInHierarchy)
                {
                    return true;
                } 
            }
        if (RodBoss != null)
            if (RodBoss.Ismoving || RodBoss.ShouldAttackSydetro )
            {
                if (RodBoss.gameObject.activeInHierarchy)
                {
                    return true;
                }
            }
        if (PistolBoss != null)
            if (PistolBoss.Ismoving || PistolBoss.ShouldAttackSydetro || PistolBoss.IsBossScanning)
            {
                if (PistolBoss.gameObject.activeInHierarchy)
                {
                    return true;
                }
            }
        if (RunnerBoss != null)
            if (RunnerBoss.Ismoving || RunnerBoss.DidSydetroCaught)
            {
                if (RunnerBoss.gameObject.activeInHierarchy)
                {
                    return true;
                }
            }
        return false;
    }
}
