using UnityEngine;

/// <summary>
/// On every node. TapRaycast calls NodeTapped when the node is tapped; only a node next to the
/// character in control is selectable.
/// </summary>
public class NodeClicker : MonoBehaviour
{
    public bool IsSelectable;
    // The node a running hint expects to be tapped next.
    public bool isready;

    public void NodeTapped()
    {
        if (!IsSelectable)
            return;

        if (HintGeneration.instance != null && HintGeneration.instance.isActiveAndEnabled)
        {
            if (isready)
                HintGeneration.instance.ValidateTap();
            else
                HintGeneration.instance.TappedOnWrongNode();
        }

        if (SydetroMovement.Instance != null && SydetroMovement.Instance.enabled)
        {
            if (SydetroMovement.Instance.IsMarbleEquipped)
                SydetroMovement.Instance.MarbleThrow(gameObject);
            else
                SydetroMovement.Instance.MoveDirectToNode(gameObject);
        }
        else if (YamiMovement.Instance != null && YamiMovement.Instance.enabled)
        {
            YamiMovement.Instance.MoveDirectToNode(gameObject);
        }
    }
}
