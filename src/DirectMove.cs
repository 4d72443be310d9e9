/*
 * Moves an object straight toward one target each frame while both its own flag and the car
 * group's green light are on. It shows the level fail screen when Sydetro or Yami enters its
 * trigger.
 */
using UnityEngine;

public class DirectMove : MonoBehaviour
{
    public bool IsDirectMov;
    public float carspeed;
    public GameObject DirectTarget;
    public CarMove CarsGroup;
    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (IsDirectMov && CarsGroup.IsGreenlight)
        {
            Movement();
        } 
	}
    void Movement()
    {
        // MoveTowards never passes the target, so the object stops exactly on it.
        transform.position = Vector3.MoveTowards(transform.position, DirectTarget.transform.position, Time.deltaTime * carspeed);     
    }
    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag == "Sydetro" || coll.gameObject.tag == "Yami")
        {
            GamePlayUIManager.Instance.ShowLevelFail();
        }
    }
}
