/*
 * Sends a bullet from its spawn point to TargetPos with iTween. If it touches the "Sydetro"
 * character, the bullet kills it, shows the level-fail screen and hides itself.
 */
using UnityEngine;

public class BulletColl : MonoBehaviour {
	public iTween.EaseType CamEaseType;
    public GameObject TargetPos;
    public float CamMovTimeAdjust = 0.5f;



	void OnEnable(){
    // Detached so the tween moves it in world space, landing on the target's x and z at a fixed
    // height of 0.956 after a 0.05-second delay.
    transform.parent=null;
     Vector3 pos=TargetPos.transform.position;
    iTween.MoveTo(gameObject, iTween.Hash("x",pos.x, "y",0.956f,"z",pos.z, "time", CamMovTimeAdjust, "delay", 0.05f, "easetype", CamEaseType));
	}

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag=="Sydetro")
        {
        SydetroMovement.Instance.DeathByBullet();
        GamePlayUIManager.Instance.ShowLevelFail();
		if (SoundManager.SharedInstance != null) {
			SoundManager.SharedInstance.PlayClip ("Bullet Hit2_sfx");
			SoundManager.SharedInstance.PlayClip ("Man Scream2_sfx",0.5f);
		}
        gameObject.SetActive(false);  
        }
    }
}
