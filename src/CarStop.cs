using UnityEngine;

/// <summary>
/// The switch's effect: Sydetro turns to the switch and pulls it, and the car group stops.
/// </summary>
public class CarStop : MonoBehaviour
{
    public CarMove CarsGroup;

    public void Switch(float SydetroAngle)
    {
        SydetroMovement.Instance.Switch(SydetroAngle);
        CarsGroup.IsGreenlight = false;
    }
}
