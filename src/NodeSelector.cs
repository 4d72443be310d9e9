using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On both characters: marks the nodes one step away in the four grid directions as selectable,
/// so a tap on one of them moves the character there. Each move's end runs RayCastAllDir again,
/// which is also where a running hint checks the finished move.
/// </summary>
public class NodeSelector : MonoBehaviour
{
    public float StepDistance = 2.5f;

    List<NodeClicker> SelectableNodes = new List<NodeClicker>();
    Vector3[] AllDirections = { Vector3.left, -Vector3.forward, Vector3.forward, Vector3.right };
    int LayerMaskk1;

    void Awake()
    {
        // Every layer except 12, as the characters' own movement rays use.
        LayerMaskk1 = ~(1 << 12);
    }

    void Start()
    {
        RayCastAllDir();
    }

    public void RayCastAllDir()
    {
        ClearAndMakeUnSelectable();
        RaycastHit HitDir;
        for (int i = 0; i < AllDirections.Length; i++)
        {
            if (Physics.Raycast(transform.position, AllDirections[i], out HitDir, StepDistance, LayerMaskk1) && HitDir.collider.tag == "Node")
            {
                NodeClicker Node = HitDir.collider.GetComponent<NodeClicker>();
                Node.IsSelectable = true;
                SelectableNodes.Add(Node);
            }
        }

        if (HintGeneration.instance != null && HintGeneration.instance.isActiveAndEnabled)
        {
            HintGeneration.instance.Validation();
        }
    }

    public void ClearAndMakeUnSelectable()
    {
        for (int i = 0; i < SelectableNodes.Count; i++)
        {
            if (SelectableNodes[i] != null)
                SelectableNodes[i].IsSelectable = false;
        }
        SelectableNodes.Clear();
    }
}
