/*
 * Collects the direct children once at Start, then each frame shifts each child's main texture
 * offset leftward in step with time since startup.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextureOffset : MonoBehaviour
{
    public float scrollSpeed = 0.5f;
    public List<GameObject> ArroList = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            ArroList.Add(transform.GetChild(i).gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Offset is total time times speed, so at 0.5 it reaches 5 after 10 seconds.
        float offset = Time.time * scrollSpeed;
        int i = 0;
        for (i = 0; i < ArroList.Count; i++)
        {
            ArroList[i].GetComponent<Renderer>().material.mainTextureOffset = new Vector2(-offset, 0);
        }
    }
}
