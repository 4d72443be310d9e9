/*
 * Sends an expanding sound wave from where the player clicks. While the left button is held over
 * any surface not tagged WaveIdentifier, the object jumps there, shows the wave and emits one
 * particle. StartWave then grows its uniform scale each frame until it reaches Range.
 */
using UnityEngine;

public class SoundTransmitter : MonoBehaviour {
	public GameObject WaveIdentifier;
	public SphereCollider WaveIdentiColl;
	public GameObject Destination;
	public float Range;
	public float GrowRadius;
	public float GrowSpeed;
	public bool ShouldGrow;
	public Ray ray;
	private RaycastHit hit;
	public ParticleSystem WaveParticle;

	#region MAIN_MONOBEHAVIOUR
	void Start ()
	{
	}

	void Update ()
	{
         ray = Camera.main.ScreenPointToRay (Input.mousePosition);
        if (Physics.Raycast(ray, out hit) && Input.GetMouseButton(0)) {
            Debug.DrawLine (ray.origin, hit.point, Color.red);
            if (hit.collider.gameObject.tag!="WaveIdentifier")
            {
                this.transform.position=hit.point;
        			WaveIdentifier.SetActive (true);
        			ShouldGrow = true;
                WaveParticle.Emit(1);
            }
        }

		if (ShouldGrow) {
			StartWave ();
		}
	}

    #endregion


    
	public void StartWave ()
	{
				// Grows by GrowSpeed per second. The reset sets the radius to 1 rather than 0, so
				// with GrowSpeed 2 and Range 5 the next wave takes 2 seconds.
				if (GrowRadius < Range) {
						GrowRadius += Time.deltaTime * GrowSpeed;
						WaveIdentifier.SetActive (true);
						WaveIdentiColl.enabled = true;
						this.transform.localScale = new Vector3 (GrowRadius, GrowRadius, GrowRadius);
				} else {
						GrowRadius = 1f;
						WaveIdentifier.SetActive (false);
						WaveIdentiColl.enabled = false;
						ShouldGrow = false;
				}
	}
}
