/*
 * Keeps one fade overlay that persists across scene loads and animates its CanvasGroup alpha in
 * Update. StartFadingIn ramps the alpha from 0 to 1 and StartFadingOut from 1 to 0.
 * StartFadeInAndOut chains the two by setting IsFade, which the end of the fade-in turns into a
 * fade-out.
 */
using UnityEngine;

public class Fading : MonoBehaviour
{
    public static Fading F_instance;
    public bool IsFade;
    public bool FadeIn;
    public bool FadeOut;
    public CanvasGroup FadeCanvas;
    public float FadeFactor;
    public void Awake()
    {
        // The first instance wins and survives scene loads; any later copy destroys its own
        // GameObject.
        if (F_instance == null)
        {
            F_instance = this;
        }
        else if (F_instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (FadeOut)
        {
            // The alpha changes by FadeFactor per second, so at FadeFactor 2 a full fade takes
            // about half a second.
            FadeCanvas.alpha -= Time.deltaTime * FadeFactor;
            if (FadeCanvas.alpha <= 0.0f)
            {
                FadeCanvas.alpha = 0.0f;
                FadeCanvas.blocksRaycasts = false;
                FadeOut = false;
                IsFade = false;
            }
        }
        if (FadeIn)
        {
            FadeCanvas.alpha += Time.deltaTime * FadeFactor;
            if (FadeCanvas.alpha >= 1.0f)
            {
                FadeCanvas.alpha = 1.0f;
                // Raycasts are released here even when a fade-out follows; StartFadingOut is what
                // blocks them again.
                FadeCanvas.blocksRaycasts = false;
                FadeIn = false;
                if (IsFade)
                {
                    FadeOut = true;
                    IsFade = false;
                }
            }
        }
	}
    public void StartFadeInAndOut()
    {
		IsFade = true;
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("Fading_Sfx", 0.4f);
        }
        StartFadingIn();
    }
    public void StartFadingOut()
    {
        FadeOut = true;
        FadeCanvas.blocksRaycasts = true;
        FadeCanvas.alpha = 1.0f;
    }
    public void StartFadingIn()
    {
        if (SoundManager.SharedInstance != null)
        {
            SoundManager.SharedInstance.PlayClip("Fading_Sfx", 0.4f);
        }
        FadeIn = true;
        FadeCanvas.blocksRaycasts = true;
        FadeCanvas.alpha = 0.0f;
    }
}
