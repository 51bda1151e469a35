/*
 * Shows a TextMeshPro text with a TweenScale pop each time ScaleText is called, then hides it
 * unless displayAfterAnimation is set. A call during a running pop stops that coroutine, rewinds
 * the tween and starts again, so at most one run is active; scaleCoroutine returns to null when a
 * run ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class TextScaler : MonoBehaviour
{
    [SerializeField] private bool displayAfterAnimation = false;

    private TweenScale scaleTween;
    private TextMeshProUGUI myTextField;
    private Coroutine scaleCoroutine;

    private void Start() {
        scaleTween = GetComponent<TweenScale>();
        myTextField = GetComponent<TextMeshProUGUI>();
        // Fields are set here, so ScaleText before Start would hit null references.
        myTextField.enabled = false;
    }

    public void ScaleText(string text, bool changeLevel = false) {
        if (!myTextField.text.Equals(text))
            myTextField.text = text;

        if (scaleCoroutine == null)
            scaleCoroutine = StartCoroutine(StartScale());
        else {
            StopCoroutine(scaleCoroutine);
            scaleTween.ResetToBeginning();
            scaleCoroutine = StartCoroutine(StartScale());
        }
    }

    public void SetDisplayAfterAnimation(bool value) {
        displayAfterAnimation = value;
    }

    private IEnumerator StartScale() {
        scaleTween.ResetToBeginning();

        myTextField.enabled = true;
        scaleTween.PlayForward();

        // Time.time is scaled, so with timeScale 0 the wait lasts until time resumes.
        float tweenEndTime = scaleTween.duration + Time.time;
        while (Time.time < tweenEndTime)
        {
            yield return null;
        }

        myTextField.enabled = displayAfterAnimation;

        scaleCoroutine = null;
    }

    private void OnDestroy() {
        StopAllCoroutines();
    }
}
