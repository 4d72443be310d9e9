/*
 * Per-enemy settings shown in the Inspector: one-node behaviour, distraction, attacking, and which
 * held item InitChar shows or hides.
 */
using UnityEngine;

[System.Serializable]
public class EnemyAbilities
{
    public bool IsOneNode;
    public bool IsDistractable;
    public bool CanAttack;
    public EnemyHolderType EnemyHolder;
    public enum EnemyHolderType { NormalEnemy, WithOutBottle, WithBottle, WithRod, WithoutRod, WithGun, WithOutGun };
}
