using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A crumbling tile, on a trigger over its node. The first step on it cracks it (a lever's pull
/// does the same through FirstStepLever); the next step breaks it (SecondStep), and whoever
/// stands on it then falls.
/// </summary>
public class BreakTileNew : MonoBehaviour
{
    public bool IsCracked;
    public bool IsBroken;

    List<GameObject> StandingOn = new List<GameObject>();

    public void FirstStepLever()
    {
        IsCracked = true;
    }

    public void SecondStep()
    {
        IsBroken = true;
        foreach (GameObject Faller in StandingOn.ToArray())
        {
            Fall(Faller);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        GameObject Faller = GetFaller(col);
        if (Faller == null || StandingOn.Contains(Faller))
            return;
        StandingOn.Add(Faller);

        if (IsBroken)
        {
            Fall(Faller);
        }
        else if (IsCracked)
        {
            SecondStep();
        }
        else
        {
            IsCracked = true;
            if (Faller.GetComponent<SydetroMovement>() != null)
                SydetroMovement.Instance.ChangeOverRideController();
        }
    }

    void OnTriggerExit(Collider col)
    {
        StandingOn.Remove(GetFaller(col));
    }

    /// <summary>
    /// The object whose fall a collider stands for: Sydetro, a guard, a vision guard or the runner
    /// boss; null for anything else.
    /// </summary>
    GameObject GetFaller(Collider col)
    {
        if (col.tag == "Sydetro")
            return SydetroMovement.Instance.gameObject;
        if (col.GetComponent<DEIdentifier>() != null)
            return col.GetComponent<DEIdentifier>().DE.gameObject;
        if (col.GetComponent<VGIdentifier>() != null)
            return col.GetComponent<VGIdentifier>().VGAI.gameObject;
        if (col.GetComponentInParent<DynamicEnemy>() != null)
            return col.GetComponentInParent<DynamicEnemy>().gameObject;
        if (col.GetComponentInParent<VisionGaurdAI>() != null)
            return col.GetComponentInParent<VisionGaurdAI>().gameObject;
        if (col.GetComponentInParent<RunnerBossAI>() != null)
            return col.GetComponentInParent<RunnerBossAI>().gameObject;
        return null;
    }

    void Fall(GameObject Faller)
    {
        if (Faller.GetComponent<SydetroMovement>() != null)
            SydetroMovement.Instance.PitFall();
        else if (Faller.GetComponent<DynamicEnemy>() != null)
            Faller.GetComponent<DynamicEnemy>().PitFallDeath();
        else if (Faller.GetComponent<VisionGaurdAI>() != null)
            Faller.GetComponent<VisionGaurdAI>().PitFallDeath();
        else if (Faller.GetComponent<RunnerBossAI>() != null)
            Faller.GetComponent<RunnerBossAI>().PitFallDeath();
    }
}
