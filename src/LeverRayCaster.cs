/*
 * Turns a screen tap into a lever pull. It raycasts only against the Lever layer and calls
 * LeverMechanics on the hit object when that object is tagged Respawn and no enemy is moving.
 * LeverTrigger switches this component on and off.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LeverRayCaster : MonoBehaviour
{
    int LayerMaskk;

    RaycastHit hit;
    // Use this for initialization
    void Start()
    {
        // Restricts the ray to the Lever layer, so other colliders in front do not block the
        // lever.
        LayerMaskk = LayerMask.GetMask("Lever");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && SydetroMovement.Instance != null && !SydetroMovement.Instance.IsTwoFinger)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, LayerMaskk) && hit.collider.tag == "Respawn" && !EnemyMovInterface.Instance.GetEnemiesIsMoving())
            {
                // The hit object must have a Lever component, or this throws.
                hit.collider.gameObject.GetComponent<Lever>().LeverMechanics();
            }
        }
    }
}
