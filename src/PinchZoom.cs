using UnityEngine;

public class PinchZoom : MonoBehaviour
{
    public CameraLookAt CamLookAt;
    public float perspectiveZoomSpeed = 0.5f;        // The rate of change of the field of view in perspective mode.
    public float orthoZoomSpeed = 0.5f;        // The rate of change of the orthographic size in orthographic mode.
    public float ZoomOutValue = 60f;


    void Update()
    {
        // Pinch only works once the game has started and the active character is in two-finger
        // mode.
        if ((SydetroMovement.Instance != null && SydetroMovement.Instance.IsTwoFinger == true && SydetroMovement.Instance.IsGameStarted == true) || (YamiMovement.Instance != null && YamiMovement.Instance.IsTwoFinger == true && YamiMovement.Instance.IsGameStarted == true))
        {

            // If there are two touches on the device...
            if (Input.touchCount == 2)
            {
                // Store both touches.
                Touch touchZero = Input.GetTouch(0);
                Touch touchOne = Input.GetTouch(1);

                // Find the position in the previous frame of each touch.
                Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

                // Find the magnitude of the vector (the distance) between the touches in each frame.
                float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

                // Find the difference in the distances between each frame.
                float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

                Camera.main.fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed;
                // Field of view stays between 30 and ZoomOutValue degrees.
                Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView,30f,ZoomOutValue);
            }
        }
    }

}
