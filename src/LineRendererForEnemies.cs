/*
 * Draws enemy lines as spokes from the origin. Even positions stay at zero, and each odd position
 * moves toward LRDirections[i / 2] * LineLength at LineSpeed units per second. Because a
 * LineRenderer joins all positions in order, the line returns to the origin between tips.
 */
using UnityEngine;

public class LineRendererForEnemies : MonoBehaviour
{
    public int LineRenderesCnt;

    public Vector3[] LRDirections;

    public float LineLength;

    public float LineSpeed;

    public LineRenderer LineRenderers;

    void Start()
    {
        LineRenderers = GetComponent<LineRenderer>();
        // Example: LineRenderesCnt 3 gives 6 positions, so LRDirections needs at least 3 entries.
        LineRenderers.numPositions = LineRenderesCnt * 2;

        for (int i = 0; i < LineRenderesCnt*2; i++)
        {
            LineRenderers.SetPosition(i, Vector3.zero * 0.5f);
        }
    }

    void Update()
    {
        // Only position 1's x is tested. With LRDirections[0] = (-1, 0, 0) and LineLength 5, the
        // script disables itself once that point reaches x = -5.
        if(LineRenderers.GetPosition(1).x != -LineLength )
        {
            for(int i = 0; i < LineRenderesCnt*2; i++)
            {
                if (i % 2 != 0)
                    LineRenderers.SetPosition(i, Vector3.MoveTowards(LineRenderers.GetPosition(i), LRDirections[i/2] * LineLength, LineSpeed * Time.deltaTime));
            }           
            
        }
        else
        {
            enabled = false;
        }
    }
}
