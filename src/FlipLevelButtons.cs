using UnityEngine;
using DG.Tweening;

public class FlipLevelButtons : MonoBehaviour
{
    public bool IsFlip;
    public bool ClockWiseRot;
    public Sprite Image_Spr;
    public Sprite Lock_Spr;
    public float TimeFactor;
    public float SignFactor;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		if(IsFlip == true)
        {
            // eulerAngles.y runs from 0 to 360, so an angle of 1 or less, or one that stepped
            // below 0 and reads near 360, turns the rotation positive again.
            if(transform.eulerAngles.y <= 1 || transform.eulerAngles.y >= 270)
                SignFactor = 1;
            // At 90 degrees the sprite toggles between lock and image and the rotation reverses,
            // giving a back-and-forth flip of TimeFactor degrees per frame.
            else if (transform.eulerAngles.y >= 90)
            {
                SignFactor = -1;
                if (GetComponent<UnityEngine.UI.Image>().sprite != Lock_Spr)
                    GetComponent<UnityEngine.UI.Image>().sprite = Lock_Spr;
                else
                    GetComponent<UnityEngine.UI.Image>().sprite = Image_Spr;
            }
            transform.Rotate(new Vector3(0, SignFactor * TimeFactor, 0));
        }
	}
}
