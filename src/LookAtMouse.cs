/*
 * Each physics step turns the object toward the point where the mouse ray meets a horizontal plane
 * through the object. The rotation eases in by a Slerp fraction of speed * Time.deltaTime.
 */
using UnityEngine;

public class LookAtMouse : MonoBehaviour
{
    public float speed;

    void FixedUpdate()
    {
        Plane playerPlane = new Plane(Vector3.up, transform.position);
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        float hitdist = 0.0f;

        // Raycast returns false when the ray is parallel to the plane or points away from it, and
        // the rotation is then left unchanged.
        if (playerPlane.Raycast(ray, out hitdist))
        {
            Vector3 targetPoint = ray.GetPoint(hitdist);

            Quaternion targetRotation = Quaternion.LookRotation(targetPoint - transform.position);

            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, speed * Time.deltaTime);
        }
    }
}
