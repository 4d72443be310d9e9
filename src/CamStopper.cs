/*
 * Reports whether anything on the "CamStopper" layer lies straight above this object. The check
 * reruns each time either player character reaches a node, and the result is left in CanMove for
 * other code to read.
 */
using UnityEngine;

public class CamStopper : MonoBehaviour {
public static CamStopper Instance;
public int CamStopperLayerMask;
public RaycastHit OppoHit;
public Vector3 HeadPoint;
public bool CanMove;
	// Use this for initialization
	void Start () {
	Instance=this;
    CamStopperLayerMask=LayerMask.GetMask(new string[]{"CamStopper"});   
    HeadPoint=this.transform.position; 
    HeadPoint=new Vector3(HeadPoint.x,HeadPoint.y+2,HeadPoint.z);
	}

    void OnEnable()
    {
        SydetroMovement.SydetroJustReachd+=CheckForStopper;
        YamiMovement.YamiJustReachd+=CheckForStopper;
    }
    void OnDisable()
    {
        SydetroMovement.SydetroJustReachd-=CheckForStopper;
        YamiMovement.YamiJustReachd-=CheckForStopper;
    }
	// Update is called once per frame
	void Update () {
     Debug.DrawRay(HeadPoint,transform.up*20,Color.cyan);
	}

   void CheckForStopper()
   {
   HeadPoint=this.transform.position;
    HeadPoint=new Vector3(HeadPoint.x,HeadPoint.y+2,HeadPoint.z);
    // The ray starts 2 units above the object and has no length limit. Any CamStopper collider
    // anywhere overhead sets CanMove to false, and none sets it to true.
    if(Physics.Raycast(HeadPoint,transform.up,out OppoHit,Mathf.Infinity,CamStopperLayerMask))
        {
         CanMove=false;
        }else
        {
         CanMove=true;
        }
   }
}
