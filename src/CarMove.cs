using UnityEngine;

/// <summary>
/// A group of cars at a crossing. Its cars (DirectMove) drive only while IsGreenlight holds, and
/// every car's wheels (CarWheelRotate) turn while they may drive.
/// </summary>
public class CarMove : MonoBehaviour
{
    public static bool WheelsRotate;
    public bool IsGreenlight = true;

    void Update()
    {
        WheelsRotate = IsGreenlight;
    }
}
