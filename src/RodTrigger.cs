/*
 * Lets Sydetro pick up a rod. Entering the trigger only arms it; at the next SydetroJustReachd,
 * once his move ends, the rod is equipped and this pickup is hidden. The Delete key equips
 * directly.
 */
using UnityEngine;

public class RodTrigger : MonoBehaviour {

	bool ShouldEquipRod;
    #region MAIN MONOBEHAVIOUR
	void OnEnable ()
	{
		SydetroMovement.SydetroJustReachd += new SydetroMovement.SydetroMoved (TriggerRodEquip);
	}

	void OnDisable ()
	{
		SydetroMovement.SydetroJustReachd -= new SydetroMovement.SydetroMoved (TriggerRodEquip);
	}

	void Start ()
	{
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Delete)) {
			SydetroMovement.Instance.RodEquip ();
		}

	}
    #endregion
	void TriggerRodEquip ()
	{
		if (!ShouldEquipRod) {
			return;
		}
		SydetroMovement.Instance.RodEquip ();
		this.gameObject.SetActive (false);
	}

	public void OnTriggerEnter (Collider colli)
	{
		if (colli.gameObject.tag=="Sydetro") {
			ShouldEquipRod = true;
		}
	}
}
