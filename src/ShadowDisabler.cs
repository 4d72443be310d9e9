/*
 * On devices reporting less system memory, in megabytes, than minimumSystemMemorySize (1024 by
 * default), turns off shadows on every listed light once, at Start.
 */
using UnityEngine;

public class ShadowDisabler : MonoBehaviour
{
  [SerializeField]
  private Light[] lightSource;
  [SerializeField]
  private float minimumSystemMemorySize = 1024.0f;

    // Start is called before the first frame update
    void Start()
    {
     DoOptimization();   
    }

   private void DoOptimization()
   {
     if(SystemInfo.systemMemorySize < minimumSystemMemorySize)
     {
        for(int index = 0;index<lightSource.Length;index++)
        {
          lightSource[index].shadows = LightShadows.None;
        }
     }
   }
}
