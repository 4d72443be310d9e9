/*
 * Records each entered Node-tagged object as MarbleCollision's current node.
 */
using UnityEngine;

public class Collli : MonoBehaviour {
	void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Node")
        {
            MarbleCollision.Instance.CurrNod = col.gameObject;
        }
    }
}
