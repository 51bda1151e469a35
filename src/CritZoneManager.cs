/*
 * Keeps the first CritZoneManager to wake as the static Instance and destroys the GameObject of
 * any later copy.
 */
using UnityEngine;

public class CritZoneManager : MonoBehaviour
{
    public static CritZoneManager Instance { get; private set; }

    private void Awake() {
        if (Instance == null) Instance = this;
        else Destroy(gameObject);
    }

    public void SlowDownEffect() {

    }

    public void MultiplierEffect() {

    }

    public void InverseEffect() {

    }
    
    public void LeapZoneEffect() {

    }

}
