/*
 * Clicking the clue hides it and its particle effect, plays a sound if a SoundManager exists, sets
 * LC_Detector's IsEnemyDead flag, and calls TurnOffTheStuff on HintGeneration when an instance
 * exists.
 */
using UnityEngine;

public class CluePick : MonoBehaviour {
    public GameObject ClueParticle;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnMouseDown() {
        gameObject.SetActive(false);
        ClueParticle.SetActive(false);
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("HiddenObject_Sfx", 1);
        }
        LC_Detector.Instance.IsEnemyDead = true;
        if (HintGeneration.instance != null)
        {
            HintGeneration.instance.TurnOffTheStuff();
        }
    }
}
