/*
 * Lets a thrown marble lure enemies. When the marble reaches a node, rotation is reset and
 * DetectForEnemy runs after 0.5 s. It casts rays along the four horizontal axes to find adjacent
 * nodes, then checks above each node for an enemy. Plain and front-facing enemies, and vision
 * guards not yet activated, are sent to CurrNod. The marble is then parked below the level and
 * Sydetro's travel state is restored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MarbleCollision : MonoBehaviour
{
    public static MarbleCollision Instance = null;

    public RaycastHit hit;

    public float MarbleRange;

    public Vector3[] AllDirections;

    public delegate void MarbleDel(GameObject node);
    public static event MarbleDel OnMarbleReached;

    public GameObject UpperOrigin;
    int LayerMaskk1;

    public GameObject CurrNod;


    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        AllDirections = new Vector3[4];
        // Every layer except 12 is hit.
        LayerMaskk1 = ~(1 << 12);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            DetectForEnemy();
        }
    }

    void InitAllDir()
    {
        // Built from the current transform, which is zeroed before detection, so these are the
        // world forward, back, right and left axes.
        AllDirections[0] = transform.forward;
        AllDirections[1] = -transform.forward;
        AllDirections[2] = transform.right;
        AllDirections[3] = -transform.right;
    }

    void DetectForEnemy()
    {
        InitAllDir();

        for (int i = 0; i < 4; i++)
        {
            // The lower ray only confirms that a node lies within 2.2 units in this direction.
            if (Physics.Raycast(transform.position, AllDirections[i], out hit, 2.2f, LayerMaskk1))
            {
                if (hit.collider.tag == "Node")
                {
                    RaycastHit hitt;

                    // The second ray from UpperOrigin looks for whatever stands on that node,
                    // using the same direction and range.
                    if (Physics.Raycast(UpperOrigin.transform.position, AllDirections[i], out hitt, 2.2f, LayerMaskk1))
                    {
                        if ((hitt.collider.tag == "NPC") || (hitt.collider.tag == "Front"))
                        {
                            // NPC and Front colliders must have a DEIdentifier.
                            hitt.collider.gameObject.GetComponent<DEIdentifier>().DE.MoveDirectToNode(CurrNod);
                        }

                        else if (hitt.collider.tag == "VG")
                        {
                            AttackVisionGuard(hitt.collider.gameObject);
                        }
                    }
                }
            }
        }

        // Moves the marble away to (0, -20, 0) after each detection so it does not stay on the
        // board.
        gameObject.transform.position = new Vector3(0, -20, 0);
    }

    void AttackVisionGuard(GameObject VisionGuardEnemy)
    {
        if (VisionGuardEnemy.GetComponent<VGIdentifier>())
        {
            // A vision guard that is already activated is left alone.
            if (!VisionGuardEnemy.GetComponent<VGIdentifier>().VGAI.IsVG_Activated)
            {
                VisionGuardEnemy.GetComponent<VGIdentifier>().VGAI.MoveDirectToNode(CurrNod);
            }
        }
    }
    IEnumerator ResetRotAndDetect()
    {
        yield return new WaitForSeconds(0.5f);

        transform.eulerAngles = new Vector3(0, 0, 0);

        DetectForEnemy();

        // Sydetro is released and its valid nodes are recomputed only after the enemy detection
        // has run.
        SydetroMovement.Instance.IsMarbleTravelling = false;
        SydetroMovement.Instance.DetectValidNodes();
    }

    public void OnMarbleReachedNode()
    {
        transform.eulerAngles = new Vector3(0, 0, 0);

        // Rotation is zeroed here and again inside the coroutine after its 0.5 s wait.
        StartCoroutine("ResetRotAndDetect");
    }
}
