using UnityEngine;

public class CarWheelRotate : MonoBehaviour {
    public int rotateamount;

    // Use this for initialization
    void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
        if (CarMove.WheelsRotate)
        {
            // Turns about local X at 3 × rotateamount degrees per second.
            transform.Rotate(new Vector3(1, 0, 0), 3 * rotateamount * Time.deltaTime);
        }
	}
}
