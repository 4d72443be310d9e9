using UnityEngine;

public class TokenCollect : MonoBehaviour
{
    public GameObject TokenParticle;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void OnMouseDown()
    {
        TokenParticle.SetActive(true);
        // The particle shows for 0.5 seconds before the token is destroyed.
        Destroy(gameObject, 0.5f);
    }
}
