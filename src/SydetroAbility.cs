/*
 * Serializable settings holding an attack flag, a held-prop kind and a detection distance.
 */
using UnityEngine;
[System.Serializable]
public class SydetroAbility  {

	public bool CanAttack;
	public enum PropType{WithStick,WithRod,None};
	public PropType PropHolder;

	public float OpponentDetect_Distance;


}
