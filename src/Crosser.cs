using UnityEngine;

public class Crosser : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            // Marks the car as going straight. CollisionCheck reads this flag.
            col.gameObject.GetComponent<DirectMove>().IsDirectMov = true;
        }
    }
}
