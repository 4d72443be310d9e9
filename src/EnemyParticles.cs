/*
 * Plays an enemy's hit particle and sound, and can dissolve the enemy. ChangeMaterial swaps in a
 * dissolve material; Update then eases its _DissolvePower toward ShaderEndValue each frame and
 * disables the object once the value gets within 0.1 of the end. ChangeOutlineShader fills every
 * material slot with either the normal or the activated material.
 */
using UnityEngine;

public class EnemyParticles : MonoBehaviour
{
    public ParticleSystem ParticleToPlay;
    public GameObject MaterialChangeObj;
    public GameObject ParticlePos;
    public Material MaterialToChange;
    public bool MaterialChanged;
    public SkinnedMeshRenderer ObjToChange;  
    public float ShaderChangingVal;
    public float TimeFactor;
    public float ShaderStartValue;
    public float ShaderEndValue;
    public string SoundToPlay;
    public Material NormalMat;
    public Material ActivatedMat;
    string EnemySnd;
    void Start()
    {
        // Integer Random.Range excludes its maximum, so the number in the name is 3 to 6.
        EnemySnd = "Man Scream" + Random.Range(3, 7) + "_sfx";
    }
    void Update()
    {
        if (MaterialChanged)
        {
            ShaderStartValue = ObjToChange.material.GetFloat("_DissolvePower");
            // Lerping from the current value each frame eases the change: starting at 5 with end 0
            // and Time.deltaTime * TimeFactor = 0.1, the value goes 4.5, then 4.05, each frame
            // closing 10% of the remaining gap.
            ShaderChangingVal = Mathf.Lerp(ShaderStartValue, ShaderEndValue, Time.deltaTime * TimeFactor);
            ObjToChange.material.SetFloat("_DissolvePower", ShaderChangingVal);
            // The 0.1 margin is needed because the eased value only approaches ShaderEndValue. The
            // <= test expects the end value to lie below the start.
            if (ShaderChangingVal <= ShaderEndValue + 0.1f)
            {
                gameObject.SetActive(false);
            }
        }
    }
    public void ChangeMaterial()
    {
        if (ObjToChange != null)
        {
            ObjToChange.material = MaterialToChange;
            MaterialChanged = true;             
        }              
	 SoundToPlay=SoundToPlay;
        // An empty name skips the sound. A null name still reaches PlayEnemySound, which then
        // skips playback through its null check.
        if (SoundToPlay != string.Empty)
        {
            PlayEnemySound(SoundToPlay);
        }
    }
    public void PlayAttackPartWthSound(string SoundName)
    {
        if (ParticleToPlay != null)
        {
            ParticleToPlay.gameObject.SetActive(true);
            ParticleToPlay.Play();
            ParticleToPlay.transform.position = ParticlePos.transform.position;
        }
        if (SoundName != string.Empty)
        {
            PlayEnemySound(SoundName); 
        }
    }
    public void PlayEnemyAttackParticle()
    {
        if (ParticleToPlay != null)
        {
            ParticleToPlay.gameObject.SetActive(true);
            ParticleToPlay.Play();
            ParticleToPlay.transform.position = ParticlePos.transform.position;
        }
    }
    public void PlayEnemySound(string SoundName)
    {       
        // An empty name falls back to SoundToPlay.
        if (SoundName == string.Empty)
        {
            SoundName = SoundToPlay;
        }
        if (SoundManager.SharedInstance != null && SoundName != null)
        {
            SoundManager.SharedInstance.PlayClip(SoundName,0.5f);
        }        
    }
    public void ChangeOutlineShader(bool Status)
    {
        // A new array is built and assigned as a whole, because materials returns a copy, and
        // editing its elements would not change the renderer.
        Material[] NewMat = new Material[ObjToChange.materials.Length];
        if (Status)
        {
            for (int i = 0; i < NewMat.Length; i++)
            {
                NewMat[i] = ActivatedMat;
            }
            ObjToChange.materials = NewMat;           
        }
        else
        {
            for (int i = 0; i < NewMat.Length; i++)
            {
                NewMat[i] = NormalMat;
            }
            ObjToChange.materials = NewMat;           
        }
    }
}
