/*
 * Plays character effects. ChangePlayerMaterial swaps the skinned mesh's material and sets a flag;
 * from then on, Update eases the shader's _DissolvePower toward ShaderEndValue every frame.
 * PlayPlayerAttackParticle shows the particle at ParticlePos and plays it, then plays a sound
 * through SoundManager, using a default clip when the name is empty.
 */
using UnityEngine;

public class PlayerParticles : MonoBehaviour {
    
    public ParticleSystem ParticleToPlay;
    public GameObject MaterialChangeObj, ParticlePos;
    public Material MaterialToChange;
    public bool MaterialChanged;
    public SkinnedMeshRenderer ObjToChange;
    public float ShaderChangingVal, TimeFactor, ShaderStartValue, ShaderEndValue;
    public string SoundToPlay;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (MaterialChanged)
        {
            // Reading the value back each frame makes the previous result the start of the next
            // step. For example, easing from 0 toward 1 with deltaTime 0.02 and TimeFactor 5 gives
            // 0.1, then 0.19.
            float val = ObjToChange.material.GetFloat("_DissolvePower");
            // Lerping from the current value by a per-frame fraction eases toward the end value.
            ShaderChangingVal = Mathf.Lerp(val, ShaderEndValue, Time.deltaTime * TimeFactor);
            ObjToChange.material.SetFloat("_DissolvePower", ShaderChangingVal);
        }
	}

    public void ChangePlayerMaterial()
    {
        ObjToChange.material = MaterialToChange;
        MaterialChanged = true;
    }

    public void PlayPlayerAttackParticle(string SoundName)
    {
        if (ParticleToPlay != null)
        {
            ParticleToPlay.gameObject.SetActive(true);
            ParticleToPlay.transform.position = ParticlePos.transform.position;
            ParticleToPlay.Play();
        }
        // An empty name falls back to the default scream clip, so a caller can pass an empty
        // string to get it.
        if (SoundName == string.Empty)
        {
            SoundToPlay = "Man Scream2_sfx";

        }
        else
        {
            SoundToPlay = SoundName;

        }
        if (SoundToPlay != string.Empty)
        {
            PlayPlayerSound();
        }
    }

    public void PlayPlayerSound()
    {
       
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip(SoundToPlay);
        }
    }

    /// <summary>
    /// Plays the given name directly and leaves SoundToPlay unchanged.
    /// </summary>
    public void PlayPlayerSwitchSound(string SoundName)
    {
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip(SoundName);
        }
    }

}
