/*
 * Holds a VisionGaurdAI reference for other scripts to read.
 */
using UnityEngine;

public class VGIdentifier : MonoBehaviour
{
    public VisionGaurdAI VGAI;
}
