using UnityEngine;

public class FlowerTrigger : MonoBehaviour
{
    public GameObject flower;
    public GameObject flowerparticle;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider co)
    {
        // "Sydetro" must match the character's tag exactly.
        if (co.gameObject.tag == "Sydetro")
        {
            flower.GetComponent<BoxCollider>().enabled = true;
            // Moved to the flower before activation so the effect never shows, even for a frame,
            // at its previous spot.
            flowerparticle.transform.position = flower.transform.position;
            flowerparticle.SetActive(true);
        }
    }

    void OnTriggerExit(Collider co)
    {
        if(co.gameObject.tag == "Sydetro")
        {
            // Disabling the flower's collider makes it untouchable while outside the zone.
            flower.GetComponent<BoxCollider>().enabled = false;
            flowerparticle.SetActive(false);
        }
    }
}
