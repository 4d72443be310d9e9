using UnityEngine;

public class AutoDestroyed : MonoBehaviour
{
    public float DeactivateTime;

    public bool OneTime;
    // Use this for initialization
    void Start() {
        // Deactivates rather than destroys, DeactivateTime seconds after the first Start.
        Invoke("DeactiveThisObj", DeactivateTime);
        print("Starty");
    }

    public void DeactiveThisObj()
    {
        print("DEactive");
        gameObject.SetActive(false);
    }
}
