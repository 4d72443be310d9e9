/*
 * Enables the assigned runner boss when Sydetro enters this trigger, then disables itself.
 */
using UnityEngine;

public class RunnerActivater : MonoBehaviour {
	public RunnerBossAI runnerbos;
	void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.tag=="Sydetro") {
			runnerbos.enabled = true;
			GetComponent<BoxCollider> ().enabled = false;
			this.gameObject.SetActive (false);
		}
	}
}
