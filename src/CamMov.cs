/*
 * Follows a target with a camera that is re-placed every frame at a fixed offset from the target.
 * From there it eases toward a point given in the target's local space and turns toward the
 * target's rotation.
 */
using UnityEngine;

public class CamMov : MonoBehaviour {
    public Transform target;
	public float height;
	public float distance;
	public float rotationangle;
	public float smoothtime;
    public float XRot;
    public float YRot;
    public float ZRot;
    public float xoffset=-1.860391f;
    public float yoffset=5.4f;
    public float zoffset=9.988983f;
    void Start () {
	
	}
	
	void Update () {
	
	}
    void LateUpdate()
    {
    // Each frame starts again from this offset, an extra -3 in x and +2 in z, so the lerp never
    // builds up across frames. Its result stays a smoothtime-scaled fraction of the way toward
    // wantedpos.
    transform.position=new Vector3(target.transform.position.x+xoffset-3,target.transform.position.y+yoffset,target.transform.position.z+zoffset+2);
        Vector3 wantedpos=target.TransformPoint(new Vector3(0,height,distance));
        Quaternion wantedrot=target.rotation;
        transform.position=Vector3.Lerp(transform.position,wantedpos,Time.deltaTime*smoothtime);
        transform.rotation=Quaternion.Lerp(transform.rotation,wantedrot,rotationangle*Time.deltaTime);
    }

}
