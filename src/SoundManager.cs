using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds. One instance lives across scene loads; each clip plays on its own
/// child object named after the clip, kept in m_ptrSounds (the music first, as the scenes switch
/// it). A one-shot sound leaves the list when it ends; a looping one stays until
/// StopSoundsWhileSceneChange.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager SharedInstance;
    public List<GameObject> m_ptrSounds = new List<GameObject>();

    void Awake()
    {
        if (SharedInstance == null)
        {
            SharedInstance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    public void PlayClip(string ClipName)
    {
        PlayClip(ClipName, 1f, false);
    }

    public void PlayClip(string ClipName, float Volume)
    {
        PlayClip(ClipName, Volume, false);
    }

    public void PlayClip(string ClipName, float Volume, bool Loop)
    {
        // The clips are looked up by name; where the audio file is missing a silent second stands
        // in for it.
        AudioClip Clip = Resources.Load<AudioClip>(ClipName);
        if (Clip == null)
            Clip = AudioClip.Create(ClipName, 44100, 1, 44100, false);

        GameObject Sound = new GameObject(ClipName);
        Sound.transform.parent = transform;
        AudioSource Source = Sound.AddComponent<AudioSource>();
        Source.clip = Clip;
        Source.volume = Volume;
        Source.loop = Loop;
        Source.Play();
        m_ptrSounds.Add(Sound);
    }

    void Update()
    {
        for (int i = m_ptrSounds.Count - 1; i >= 0; i--)
        {
            if (!m_ptrSounds[i].GetComponent<AudioSource>().isPlaying)
            {
                Destroy(m_ptrSounds[i]);
                m_ptrSounds.RemoveAt(i);
            }
        }
    }

    public void StopSoundsWhileSceneChange()
    {
        for (int i = 0; i < m_ptrSounds.Count; i++)
        {
            m_ptrSounds[i].GetComponent<AudioSource>().Stop();
            Destroy(m_ptrSounds[i]);
        }
        m_ptrSounds.Clear();
    }
}
