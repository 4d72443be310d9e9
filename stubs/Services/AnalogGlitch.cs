// Stand-in for the analog glitch camera image effect: it draws nothing; the game only toggles
// its enabled flag.
using UnityEngine;

public class AnalogGlitch : MonoBehaviour
{
}
