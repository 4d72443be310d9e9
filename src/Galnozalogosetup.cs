/*
 * Hides the logo, shows the loading canvas and disables itself in Start, so its Update is not
 * called after that.
 */
using UnityEngine;

public class Galnozalogosetup : MonoBehaviour {
    public GameObject LoadingCanvas;
    public GameObject GalnoZaLogo;
    void Start()
    {
        GalnoZaLogo.SetActive(false);
        LoadingCanvas.SetActive(true);
        enabled = false;
    }
    void WaitAndLoad()
    {
        LoadingCanvas.SetActive(true);
    }
    void Update()
    {
    }
}
