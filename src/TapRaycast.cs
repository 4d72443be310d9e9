/*
 * Turns a click or first touch into a node tap. It casts a ray from the main camera against the
 * TapRaycast layer and, when the hit is tagged Node and no character or enemy is moving, calls
 * that node's NodeTapped.
 */
using UnityEngine;

public class TapRaycast : MonoBehaviour
{
    int LayerMaskk;
    RaycastHit hit;
    public bool IsTappingOnNode;

	void Start()
	{
        LayerMaskk = LayerMask.GetMask("TapRaycast");
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
			// Since && binds tighter than ||, this passes when either character exists and is not
			// in two-finger mode.
			if (SydetroMovement.Instance != null && !SydetroMovement.Instance.IsTwoFinger || YamiMovement.Instance != null && !YamiMovement.Instance.IsTwoFinger)
			{
				if(SydetroMovement.Instance != null && (SydetroMovement.Instance.IsMoving || SydetroMovement.Instance.IsAttacking) || YamiMovement.Instance != null && YamiMovement.Instance.IsMoving)
				{
					return;
				}
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray, out hit,Mathf.Infinity, LayerMaskk) && hit.collider.tag == "Node" && !EnemyMovInterface.Instance.GetEnemiesIsMoving())
				{
	                if (SydetroMovement.Instance != null && (!SydetroMovement.Instance.IsMoving && !SydetroMovement.Instance.IsMarbleTravelling) || YamiMovement.Instance != null && !YamiMovement.Instance.IsMoving)
					{
						IsTappingOnNode = true;
						hit.collider.gameObject.GetComponent<NodeClicker>().NodeTapped();
					}
				}
			}
        }
        // Reset every frame, so IsTappingOnNode reads true only while NodeTapped runs in that
        // Update.
        IsTappingOnNode = false;
    }
}
