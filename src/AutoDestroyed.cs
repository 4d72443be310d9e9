using UnityEngine;

public class AutoDestroyed : MonoBehaviour
{
    public float DeactivateTime;

    public bool OneTime;
    bool Scheduled;
    // Use this for initialization
    void OnEnable() {
        // Deactivates rather than destroys, DeactivateTime seconds after each enable; with
        // OneTime, after the first one only.
        if (OneTime && Scheduled)
            return;
        Scheduled = true;
        Invoke("DeactiveThisObj", DeactivateTime);
        print("Starty");
    }

    public void DeactiveThisObj()
    {
        print("DEactive");
        gameObject.SetActive(false);
    }
}
