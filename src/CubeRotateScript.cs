using UnityEngine;

public class CubeRotateScript : MonoBehaviour
{
    public float RotateAmount;
    public float known;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Angle is RotateAmount degrees per second scaled by frame time; 90 at 0.02s gives 1.8.
        transform.Rotate(
            Vector3.up * 8, RotateAmount * Time.deltaTime);
    }
}
