/*
 * Holds a link to a DynamicEnemy so that other code can reach it from this object.
 */
using UnityEngine;

public class DEIdentifier : MonoBehaviour
{     
    public DynamicEnemy DE;   
}
