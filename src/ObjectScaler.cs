/*
 * Each ScaleObject call plays the object's TweenScale in reverse, first stopping and rewinding any
 * run still going, then rewinds and disables the tween once its duration has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectScaler : MonoBehaviour
{
    private TweenScale myScale;
    private Coroutine scaleCoroutine;

    private void Awake() {
        myScale = GetComponent<TweenScale>();
    }

    public void ScaleObject() {
        // StartCoroutine fails on an inactive object, so calls are ignored while inactive.
        if (!gameObject.activeInHierarchy) return;

        if(scaleCoroutine != null) {
            StopCoroutine(scaleCoroutine);
            myScale.ResetToBeginning();
        }

        scaleCoroutine = StartCoroutine(StartScaleFiller());
    }

    private IEnumerator StartScaleFiller() {
        myScale.enabled = true;
        myScale.PlayReverse();
        float scaleEndTime = myScale.duration + Time.time;
        while (Time.time < scaleEndTime)
        {
            yield return null;
        }

        myScale.ResetToBeginning();
        myScale.enabled = false;
    }
}
