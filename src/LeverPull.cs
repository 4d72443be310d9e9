/*
 * Raises a tile when Sydetro taps this lever while in range. The child collider must be enabled,
 * Sydetro must be the active character, and no enemy may be moving. A hit turns Sydetro to the
 * lever and plays the pull. After one second the coroutine plays a sound, lifts Tile and disables
 * this script.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeverPull : MonoBehaviour
{
    int LayerMaskk;

    RaycastHit hit;

    public GameObject Tile;

    public Animator anim;
    public float SydetroAngle;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && SydetroMovement.Instance != null && !SydetroMovement.Instance.IsTwoFinger)
        {
            // The child collider is turned on by LevelCollisionTrigger only while Sydetro is in
            // range.
            if (transform.GetChild(0).GetComponent<BoxCollider>().enabled == true)
	            if (PlayerSwitch.instance != null && PlayerSwitch.instance.IsSydetroOn)
	            {
	                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
	                // The raycast has no layer mask, so the nearest collider of any layer is the
	                // one that must carry the Respawn tag.
	                if (Physics.Raycast(ray, out hit) && hit.collider.tag == "Respawn" && !EnemyMovInterface.Instance.GetEnemiesIsMoving())
	                {
	                    print("hit.collider: " + hit.collider.name);
	                    SydetroMovement.Instance.DoLeverAnim(gameObject, SydetroAngle);
	
	                    anim.SetTrigger("Pull");
	
	                    StartCoroutine(TileUp());
	                    // Disabling the child collider right away blocks a second tap during the
	                    // one-second wait before TileUp acts.
	                    transform.GetChild(0).GetComponent<BoxCollider>().enabled = false;
	                }
	            }
        }
    }

    IEnumerator TileUp()
    {
        yield return new WaitForSeconds(1.0f);

        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("LeverMove_Sfx", 1.0f);
        }

        // Example: a tile at y = 0 rises linearly to y = 3.979 over one second in world space,
        // unaffected by time scale.
        iTween.MoveTo(Tile.gameObject, iTween.Hash("x", Tile.gameObject.transform.position.x, "y", Tile.gameObject.transform.position.y +3.979f, "time", 1, "islocal", false, "easetype", iTween.EaseType.linear, "oncomplete", "", "oncompletetarget", gameObject, "oncompleteparams", "", "ignoretimescale", true));
        gameObject.GetComponent<LeverPull>().enabled = false;

        if (HintGeneration.instance != null)
        {
            HintGeneration.instance.TurnOffTheStuff();
        }
    }
}
