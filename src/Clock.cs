using Drasarex.MB.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared clock. CurrentTime gains one second per real-time tick and resyncs to UTC whenever the
/// app resumes.
/// </summary>
public class Clock : MonoBehaviour
{
    public static Coroutine tickCoroutine;
    // The Clock whose tick loop runs; the loop stops when that Clock is destroyed.
    private static Clock tickClock;

    public static event Action OnTick = () => { };
    public static DateTime CurrentTime { get; private set; }

    private void Awake() {
        // The static handle stops later Clock instances from starting a second tick loop while
        // the Clock running it lives.
        if(tickCoroutine == null || tickClock == null) {
            SyncTime();
            tickClock = this;
            tickCoroutine = StartCoroutine(StartTick());
        }
    }

    private void OnApplicationPause(bool pause) {
        if(!pause)
            SyncTime();
    }

    private void SyncTime() {
        CurrentTime = DateTime.UtcNow;
    }

    private void UpdateTime() {
        CurrentTime = CurrentTime.AddSeconds(1);
    }

    private IEnumerator StartTick() {
        while (true)
        {
            yield return new WaitForSecondsRealtime(1);
            UpdateTime();
            OnTick();
        } 
    }
}
