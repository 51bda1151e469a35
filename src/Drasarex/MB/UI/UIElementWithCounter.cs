using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
    /// <summary>
    /// base class for UI with counter
    /// </summary>
    public class UIElementWithCounter : UIElement
    {
        /// <summary>
        /// Step by which counter will be computed
        /// </summary>
        [SerializeField] protected int updateStep = 10;

        /// <summary>
        /// Text field for display a counter
        /// </summary>
        [SerializeField] protected TextMeshProUGUI counterText = default;
        
        /// <summary>
        /// Tween for update counter animation
        /// </summary>
        [SerializeField] protected TweenScale scaleTween = default;
        [SerializeField] protected bool scaleManualy = false;

        /// <summary>
        /// Store counter
        /// </summary>
        protected int currentCounter = 0;

        /// <summary>
        /// Coroutine for update ui counter
        /// </summary>
        protected Coroutine updateCounterCoroutine = null;


        /// <summary>
        /// Method called when update counter, base update without deferred display
        /// </summary>
        protected void UpdateCounter(int value) => UpdateCounter(value, false);

        /// <summary>
        /// Method called when update counter
        /// </summary>
        /// <param name="value">new Value for counter</param>
        /// <param name="force">force counter update - no deferred display</param>
        protected void UpdateCounter(int value, bool force, Action OnUpdateEnd = null)
        {
            currentCounter = value;
            // If scaleManualy is set, callers trigger the bump themselves through ScaleTween.
            if (scaleTween != null && scaleManualy == false)
            {
                scaleTween.ResetToBeginning();
                scaleTween.PlayForward();
            }
            
            // While a count-up is running, a new call only updates currentCounter, and the running
            // coroutine finishes on that newest value. A second call's OnUpdateEnd and force are
            // ignored.
            if (updateCounterCoroutine == null)
            {
                // A forced update ends inside StartCoroutine, without yielding, so it is not kept
                // as a running count-up that would block the next ones.
                Coroutine started = StartCoroutine(StartUpdateCounter(force, OnUpdateEnd));
                if (!force) updateCounterCoroutine = started;
            }
        }

        /// <summary>
        /// Disabling stops a running count-up, so its handle is dropped and the next update starts
        /// a new one.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            updateCounterCoroutine = null;
        }

        /// <summary>
        /// Update counter after defined steps
        /// </summary>
        /// <param name="force">force counter update - no deferred display</param>
        private IEnumerator StartUpdateCounter(bool force, Action OnUpdateEnd)
        {
            // Integer division: a counter of 95 with a step of 10 gives a delta of 9, so the shown
            // values are 9, 18 … 90, then the final line writes 95. An updateStep of 0 throws
            // here.
            int counterDelta = currentCounter / updateStep;
            int currentStep = 0;
            if (force == false)
            {
                while (currentStep < updateStep)
                {
                    // Counters smaller than the step count upward by 1 each frame up to
                    // updateStep, which can overshoot the real value. The final line then corrects
                    // it.
                    if (currentCounter < updateStep)
                    {
                        counterText.text = (++currentStep).ToString();
                    }
                    else
                    {
                        counterText.text = ((++currentStep) * counterDelta).ToString();
                    }
                    yield return null;
                }
            }
            counterText.text = currentCounter.ToString();
            OnUpdateEnd?.Invoke();
            updateCounterCoroutine = null;
        }

        protected void ScaleTween()
        {
            if (scaleTween != null)
            {
                scaleTween.ResetToBeginning();
                scaleTween.PlayForward();
            }
        }
    }
}
