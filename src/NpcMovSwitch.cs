/*
 * A trigger that makes Yami switch and then raises Tile1. After WaitTime seconds Tile1 rises 4.8
 * units in world y over one second, and this trigger's collider is turned off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NpcMovSwitch : MonoBehaviour
{
    public GameObject Tile1;

    public bool IsSydetro;

    public bool isyami;

    public float WaitTime;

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
        // With both flags set, any collider starts the tile lift, but only Yami's entry calls
        // Switch. A Sydetro entry does nothing extra.
        if (IsSydetro && isyami)
        {
            if (col.gameObject.tag == "Sydetro")
            { }
            else if (col.gameObject.tag == "Yami")
            {
                YamiMovement.Instance.Switch();
            }
            StartCoroutine("WaitAndInitOneNode");
        }
        else
        {
            // With one flag or neither set, only the two character tags count, and both call
            // Switch.
            if (col.gameObject.tag == "Sydetro" || col.gameObject.tag == "Yami")
            {
                YamiMovement.Instance.Switch();
                StartCoroutine("WaitAndInitOneNode");
            }

        }
    }

    IEnumerator WaitAndInitOneNode()
    {
        yield return new WaitForSeconds(WaitTime);
        iTween.MoveTo(Tile1.gameObject, iTween.Hash("x", Tile1.gameObject.transform.position.x, "y", Tile1.gameObject.transform.position.y + 4.8f, "time", 1, "islocal", false, "easetype", iTween.EaseType.linear, "oncomplete", "", "oncompletetarget", gameObject, "oncompleteparams", "", "ignoretimescale", true));
        // The collider is disabled only after the wait, so entries during WaitTime can each start
        // another lift.
        gameObject.GetComponent<BoxCollider>().enabled = false;
    }
}
