/*
 * Handles cars that enter this trigger. A car whose DirectMove flag is set while CarsGroup shows a
 * green light is deactivated. Any other car has the flag cleared and is sent back to startpoint.
 * Every object tagged Car must carry a DirectMove component.
 */
using UnityEngine;

public class CollisionCheck : MonoBehaviour {

    public Transform startpoint;
    public CarMove CarsGroup;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider col) {
        if (col.gameObject.tag == "Car")
        {
            if (col.gameObject.GetComponent<DirectMove>().IsDirectMov == true && CarsGroup.IsGreenlight == true)
            {
                col.gameObject.SetActive(false);
            }
            else
            {
                col.gameObject.GetComponent<DirectMove>().IsDirectMov = false;
                col.gameObject.transform.position = startpoint.position;
            }
        }
    }
}
