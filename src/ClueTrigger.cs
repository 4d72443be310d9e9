using UnityEngine;

public class ClueTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

    /// <summary>
    /// The parent's collider is on only while the player is inside this trigger.
    /// </summary>
    public void OnTriggerEnter(Collider col) {
        if (col.gameObject.tag == "Sydetro") {
			transform.parent.GetComponent<BoxCollider>().enabled = true;
        }
    }

	public void OnTriggerExit(Collider col) {
		if (col.gameObject.tag == "Sydetro") {
			transform.parent.GetComponent<BoxCollider>().enabled = false;
		}
	}
}
