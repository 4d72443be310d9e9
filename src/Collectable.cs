/*
 * When an object tagged Sydetro enters the trigger, this pickup shows the Marble object, plays a
 * collection sound if a SoundManager exists, hides itself, and tells GamePlayUIManager to turn on
 * the marble button.
 */
using UnityEngine;

public class Collectable : MonoBehaviour {
    public GameObject Marble;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider colli)
    {
        if(colli.gameObject.tag=="Sydetro")
        {
            print("Marble");
            Marble.SetActive(true);
            if (SoundManager.SharedInstance != null)
            {
                SoundManager.SharedInstance.PlayClip("MarbleCollection_Sfx", 1f);
            }
            gameObject.SetActive(false);
            GamePlayUIManager.Instance.MarbleButActivDeactiv(true);
        }
    }
}
