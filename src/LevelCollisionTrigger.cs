/*
 * Besides enabling the lever, Sydetro's exit disables both root components again. Yami's prompt
 * hides itself two seconds after each entry.
 */
using UnityEngine;

/// <summary>
/// Lets the lever be used only while Sydetro stands inside this trigger; Yami gets a text prompt
/// instead.
/// </summary>
public class LevelCollisionTrigger : MonoBehaviour
{
    public GameObject TextDisplayObj;

    void Start()
    {
        TextDisplayObj.SetActive(false);
    }

    void OnTriggerEnter(Collider co)
    {
        if (co.gameObject.tag == "Sydetro")
        {
            // The root object must hold both a BoxCollider and a LeverPull, or these calls throw.
            gameObject.transform.root.gameObject.GetComponent<BoxCollider>().enabled = true;
            gameObject.transform.root.gameObject.GetComponent<LeverPull>().enabled = true;
        }
        if (co.gameObject.tag == "Yami")
        {
            TextDisplayObj.SetActive(true);
            // Each entry schedules its own hide, so a second entry within two seconds can have its
            // text hidden early by the first call.
            Invoke("YamiTextOff", 2.0f);
        }
    }

    void OnTriggerExit(Collider co)
    {
        if (co.gameObject.tag == "Sydetro")
        {
            gameObject.transform.root.gameObject.GetComponent<BoxCollider>().enabled = false;
            gameObject.transform.root.gameObject.GetComponent<LeverPull>().enabled = false;
        }
    }

    void YamiTextOff()
    {
        TextDisplayObj.SetActive(false);
    }
}
