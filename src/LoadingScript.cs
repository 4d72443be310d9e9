/*
 * Runs the loading screen. It applies the stored sound setting to the main camera's listener,
 * fades the first tracked sound before starting the title music, then fades the screen and loads
 * scene index 1 four seconds after start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScript : MonoBehaviour {


	public GameObject LoadingCanvas;
	public GameObject MenuCanvas;
	public GameObject LoadingBGMusic;
	public float WaitTimer;


	// Use this for initialization
	void Start () {
		
		// Defaults the setting to on (1) on first run, so the listener is disabled only when 0 was
		// stored.
		if(!PlayerPrefs.HasKey("IsSound"))
		{
			PlayerPrefs.SetInt("IsSound",1);
		}
		if(PlayerPrefs.GetInt("IsSound") == 0)
		{
			Camera.main.GetComponent<AudioListener>().enabled = false;
		}
		else
		{
			Camera.main.GetComponent<AudioListener>().enabled = true;
		}

		if(SoundManager.SharedInstance != null)
		{
			SwitchingAudio();
		}
		
		StartCoroutine(LoadMenu(3f));
	}

	public void SwitchingAudio()
	{
		if(SoundManager.SharedInstance.m_ptrSounds.Count > 0)
		{
			// PlayAudio runs from oncomplete, so the title clip starts only after this one-second
			// fade to zero.
			iTween.AudioTo(SoundManager.SharedInstance.m_ptrSounds[0],iTween.Hash("audiosource",SoundManager.SharedInstance.m_ptrSounds[0].GetComponent<AudioSource>(),
				"volume",0f, "time",1f,"easetype",iTween.EaseType.linear,
				"oncomplete","PlayAudio", "oncompletetarget",gameObject,"ignoretimescale",true));
		}
		else
		{
			PlayAudio();
		}

	}
	public void PlayAudio()
	{
		SoundManager.SharedInstance.StopSoundsWhileSceneChange();
		SoundManager.SharedInstance.PlayClip("Kaabil Title_Bg",1f);
	}

	// Update is called once per frame
	void Update () {
	}


	IEnumerator LoadMenu (float WaitTime)
	{

		yield return new WaitForSeconds (WaitTime);
		Fading.F_instance.StartFadeInAndOut();
		// Gives the fade one second before the scene swaps.
		yield return new WaitForSeconds (1f);
		SceneManager.LoadScene(1);

	}
}
