using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Throws Projectile from this transform to Target along an arc at firingAngle. When the flight
/// ends it notifies MarbleCollision.
/// </summary>
public class Trajectory : MonoBehaviour
{
    public Vector3 Target;
    public static Trajectory instance;
    public Transform Projectile;
	public Transform myTransform;
	public float Speed;
    public float firingAngle = 28.0f;
    public float gravity = 9.8f;


    // Start is called before the first frame update
    void Start()
    {
		instance = this;
		myTransform = transform;
    }

	public void SimulateMarble(GameObject MarbleDestination)
	{
		// Set before the throw starts; TapRaycast reads this flag.
		SydetroMovement.Instance.IsMarbleTravelling = true;
		Target = MarbleDestination.transform.position;
		StartCoroutine("SimulateProjectile");
    }

	IEnumerator SimulateProjectile()
    {

		// Short delay added before Projectile is thrown
        yield return new WaitForSeconds(0.0f);

        // Move projectile to the position of throwing object + add some offset if needed.
        Projectile.position = myTransform.position;

        // Calculate distance to target
        float target_Distance = Vector3.Distance(Projectile.position, Target);

        // Calculate the velocity needed to throw the object to the target at specified angle.
        float projectile_Velocity = target_Distance / (Mathf.Sin(2 * firingAngle * Mathf.Deg2Rad) / gravity);

        // Extract the X  Y componenent of the velocity
        float Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(firingAngle * Mathf.Deg2Rad);
        // projectile_Velocity holds v² from range R = v²·sin(2θ)/g, hence the square roots. At 28°
        // and g 9.8, a 10-unit throw gives v² ≈ 118, Vx ≈ 9.6, Vy ≈ 5.1 and about 1.04 s of
        // flight.
        float Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(firingAngle * Mathf.Deg2Rad);

        // Calculate flight time.
        float flightDuration = target_Distance / Vx;

        // Rotate projectile to face the target.
        Projectile.rotation = Quaternion.LookRotation(Target - Projectile.position);

        float elapse_time = 0;
        while (elapse_time < flightDuration)
        {
            // Translate works in local space after LookRotation, so z moves toward the target
            // while y rises, then falls as gravity reduces the vertical speed.
            Projectile.Translate(0, (Vy - (gravity * elapse_time)) * Time.deltaTime, Vx * Time.deltaTime);

            elapse_time += Time.deltaTime;

            yield return null;
        }
        // Runs only after the flight time has passed.
        MarbleCollision.Instance.OnMarbleReachedNode();
        SydetroMovement.Instance.DeactiveMArbleParticles();
        if (HintGeneration.instance != null)
        {
            HintGeneration.instance.TurnOffTheStuff();
        }
    }
}
