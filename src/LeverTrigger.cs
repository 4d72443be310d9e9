/*
 * Makes a lever usable only while something is inside this trigger. Entry enables the lever's
 * collider and LeverRayCaster, and exit disables them. No tag is checked, so any collider counts.
 */
using UnityEngine;

public class LeverTrigger : MonoBehaviour
{
    public BoxCollider LeverCollider;

    public LeverRayCaster LevrRay;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    {
        print("Col:   " + col);
        LeverCollider.enabled = true;
        LevrRay.enabled = true;
    }

    void OnTriggerExit(Collider col)
    {
        print("Col:Exit   " + col);
        LeverCollider.enabled = false;
        LevrRay.enabled = false;
    }
}
