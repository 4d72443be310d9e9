/*
 * Deactivates its GameObject at start when the device reports more system memory, in megabytes,
 * than the threshold (1024 by default), so the object stays active only on lower-memory devices.
 */
using UnityEngine;

public class ObjectDisabler: MonoBehaviour
{
    [SerializeField] private float minimumSystemMemorySize = 1024f;

    void Start()
    {
        if (SystemInfo.systemMemorySize > minimumSystemMemorySize)
            gameObject.SetActive(false);
    }
}
