using UnityEngine;

/// <summary>
/// Holds a static instance and a ShouldListen flag; Update does nothing with it yet.
/// </summary>
public class PlayerNavigation : MonoBehaviour {

    public static PlayerNavigation Instance;

    public GameObject WaveIdentifier;
    public bool ShouldListen;
    #region Client Callings
    void Awake()
    {
        Instance = this;
    }
	// Use this for initialization
	void Start () {
	
	}

    #endregion


    #region Update Calls
    // Update is called once per frame
    void Update () {
        if (ShouldListen)
        {
        }
	}

    #endregion
}
