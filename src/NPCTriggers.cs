using UnityEngine;

/// <summary>
/// Enables the listed static NPCs on the first character entry; they are not disabled again on
/// exit.
/// </summary>
public class NPCTriggers : MonoBehaviour
{
    public StaticNPC[] StaticNpcs;

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider Col)
    {
        if (Col.tag == "Sydetro" || Col.tag == "Yami")
        {
            for (int i = 0; i < StaticNpcs.Length; i++)
            {
                StaticNpcs[i].enabled = true;
            }
        }
    }
}
