/*
 * Initialises the SRDebugger debug console when this object wakes.
 */
using UnityEngine;

public class SRDebugerInit : MonoBehaviour
{
    private void Awake() {
        SRDebug.Init();
    }
}
