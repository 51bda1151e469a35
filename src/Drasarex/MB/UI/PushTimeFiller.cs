/*
 * A single-instance circular countdown for a charged pickaxe push. Picking up a pickaxe starts the
 * fill draining from 1 towards 0, and the charged hit stops it and grades the tap. A hit while the
 * fill is inside the safe-zone fraction and above 0 raises OnSafeZoneTap with that fill. Any other
 * hit, or a timeout, raises the danger and miss events. ActivateFiller shows the widget and hooks
 * game-over, level-change and dead-zone events to DeactivateFiller. In the tutorial, extra
 * coroutines slow and then freeze the drain inside the safe zone and wait for a mask tap.
 */
using Drasarex.MB.Core;
using static Drasarex.MB.Data.DB;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
    public class PushTimeFiller : UIElement
    {
        [SerializeField]
        private TweenAlphaUI timerAlphaTween;
        [SerializeField]
        private TweenAlphaUI maskAlphaTween;
        [SerializeField]
        private TweenScale scaleTween;
        [SerializeField]
        private GameObject trailHolder;
        [SerializeField]
        private ParticleSystem trailParticles;
        [SerializeField]
        private Image filler;
        [SerializeField]
        private Image safeZoneFiller;
        [SerializeField]
        private Image imageMask;

        private Transform trailHolderTransform;
        /// <summary>
        /// Taken from the inspector colours in Awake and reused to tint the result mask after each
        /// hit.
        /// </summary>
        private Color dangerFillerColor;
        private Color safeFillerColor;
        private Coroutine fillerCoroutine;
        /// <summary>
        /// Fill drained per frame; the tutorial coroutines halve it and then zero it while a drain
        /// is running.
        /// </summary>
        private float stepValue = 0;
        /// <summary>
        /// True while the widget is shown and its deactivation events are hooked; cleared by
        /// DeactivateFiller.
        /// </summary>
        private bool isInited = false;
        private bool isStarted = false;

        /// <summary>
        /// The events start with empty handlers, so invoking them never finds them null.
        /// </summary>
        public static event Action OnDangerZoneTap = () => { };
        public static event Action OnMissTimer = () => { };
        public static event Action<float> OnSafeZoneTap = (float a) => { };
        public static event Action OnTimerStarted = () => { };
        public static event Action OnFirstTimer = () => { };
        public static event Action OnFirstSafeZoneReach = () => { };

        public static PushTimeFiller Instance { get; private set; }
        public float SliderFullMoveTime => GameData.DodgingPushData.SliderSpeed;
        /// <summary>
        /// A SafeZonePercent of 25 gives 0.25, so a hit at any fill in (0, 0.25] counts as safe.
        /// </summary>
        public float SafeZoneRelativeValue => GameData.DodgingPushData.SafeZonePercent / 100f;
       
        protected override void Awake()
        {
            // The first instance becomes Instance; any later one destroys its GameObject.
            if (Instance == null)
                Instance = this;
            else
                Destroy(gameObject);

            base.Awake();
            trailHolderTransform = trailHolder.transform;
            imageMask.gameObject.SetActive(true);
            dangerFillerColor = filler.color;
            safeFillerColor = safeZoneFiller.color; 
            filler.fillAmount = 1;
        }

        protected override void OnEnable()
        {
            if (PlayerDataManager.Instance.IsTutorial)
            {
                // CheckFirstTimer is subscribed before StartTimer, so on the first tutorial pickup
                // it runs first. It then removes itself.
                Player.OnPickaxePickedForCharge += CheckFirstTimer;
            }
            Player.OnPickaxePickedForCharge += StartTimer;
            Player.OnChargedPickaxeHit += TimerPush;
        }
        
        protected override void OnDisable()
        {
            // Removing a handler that was never added, such as CheckFirstTimer outside the
            // tutorial, does nothing.
            Player.OnPickaxePickedForCharge -= CheckFirstTimer;
            Player.OnPickaxePickedForCharge -= StartTimer;
            Player.OnChargedPickaxeHit -= TimerPush;
            GameManager.OnGameOver -= DeactivateFiller;
            GameManager.OnChangeLevelData -= DeactivateFiller;
            DeadZone.OnDeadZoneReachTarget -= DeactivateFiller;
            TutorialManager.OnTutorialMaskTap -= SafeZoneTap;

        }

        private void ActivateFiller()
        {
            // Later starts skip the fade-in and subscriptions until DeactivateFiller clears the
            // flag.
            if (isInited)
                return;
            GameManager.OnChangeLevelData += DeactivateFiller;
            GameManager.OnGameOver += DeactivateFiller;
            timerAlphaTween.ResetToBeginning();
            timerAlphaTween.PlayForward();
            Activate();
            DeadZone.OnDeadZoneReachTarget += DeactivateFiller;
            isInited = true;
        }

        private void StartTimer()
        {
            ActivateFiller();
            // Each start restores a full fill and the full safe zone, and stops any earlier drain
            // so only one coroutine changes the fill.
            filler.fillAmount = 1;
            maskAlphaTween.ResetToBeginning();
            safeZoneFiller.enabled = true;
            safeZoneFiller.fillAmount = SafeZoneRelativeValue;
            scaleTween.ResetToBeginning();
            imageMask.enabled = false; 
            trailParticles.Play();
            if (fillerCoroutine != null)
                StopCoroutine(fillerCoroutine);
            fillerCoroutine = StartCoroutine(StartMoveFiller());
        }

        private void TimerPush()
        {
            if (fillerCoroutine != null)
                StopCoroutine(fillerCoroutine);

            // With a safe fraction of 0.25: a fill of 0.2 is safe, 0.3 is danger, and 0 (a
            // timeout) is danger.
            if (filler.fillAmount <= SafeZoneRelativeValue && filler.fillAmount > 0)
            {
                OnSafeZoneTap?.Invoke(filler.fillAmount);
                imageMask.color = safeFillerColor;
            }
            else
            {
                OnDangerZoneTap?.Invoke();
                OnMissTimer?.Invoke();
                imageMask.color = dangerFillerColor;
            }

            trailParticles.Stop();
            // The fill is zeroed only after grading, because grading reads it.
            filler.fillAmount = 0;
            isStarted = false;

            safeZoneFiller.fillAmount = SafeZoneRelativeValue;

            maskAlphaTween.ResetToBeginning();
            maskAlphaTween.PlayForward();
            imageMask.enabled = true;
            scaleTween.PlayForward();
        }

        private void DeactivateFiller()
        {
            GameManager.OnChangeLevelData -= DeactivateFiller;
            GameManager.OnGameOver -= DeactivateFiller;
            DeadZone.OnDeadZoneReachTarget -= DeactivateFiller;

            if (fillerCoroutine != null)
                StopCoroutine(fillerCoroutine);

            // Cleared so the next StartTimer fades the widget in and subscribes again.
            isInited = false;
            trailParticles.Stop();
            timerAlphaTween.ResetToEnding();
            timerAlphaTween.PlayReverse();
        }

        private IEnumerator StartMoveFiller()
        {
            float offset = 0;
            isStarted = true;
            // Reset on every start, which undoes any tutorial halving or zeroing.
            stepValue = 0.02f;

            // offset grows by stepValue per frame, and only while the game is started. With
            // SliderFullMoveTime 2 and a step of 0.02, the drain takes 100 such frames, and the
            // fill reaches 0.5 after 50.
            while (offset < SliderFullMoveTime)
            {
                if (GameManager.Instance.IsGameStarted)
                {
                    offset += stepValue;
                    filler.fillAmount = 1 - offset / SliderFullMoveTime;
                    // The trail turns with the drained fraction; a fill of 0.75 puts it at 90
                    // degrees.
                    trailHolderTransform.eulerAngles = new Vector3(0, 0, 360 - filler.fillAmount * 360);
                    // Once the fill drops below the safe fraction, the safe zone shrinks with it,
                    // so it never shows more than the fill.
                    if (filler.fillAmount < SafeZoneRelativeValue)
                        safeZoneFiller.fillAmount = filler.fillAmount;
                }
                yield return null;
            }

            isStarted = false;
            filler.fillAmount = 0;
            // On timeout TimerPush fires the miss events, because the fill is now 0.
            TimerPush();
        }

        private void CheckFirstTimer()
        {
            Player.OnPickaxePickedForCharge -= CheckFirstTimer;
            OnTimerStarted?.Invoke();
            StartCoroutine(StartCheckFirstTimer());
        }

        private IEnumerator StartCheckFirstTimer()
        {
            // Waits until half the fill has drained, then halves the step so the rest drains at
            // half speed.
            while (filler.fillAmount > 0.5f)
                yield return null;
            OnFirstTimer?.Invoke();
            stepValue = stepValue / 2;
            StartCoroutine(StartCheckFirstSafeZone());
        }
        private IEnumerator StartCheckFirstSafeZone()
        {
            while (filler.fillAmount >= SafeZoneRelativeValue)
                yield return null;
            // A step of zero freezes the fill inside the safe zone. The drain loop keeps waiting
            // until the mask tap calls TimerPush, which grades the hit as safe.
            stepValue = 0;
            OnFirstSafeZoneReach?.Invoke();
            TutorialManager.OnTutorialMaskTap += SafeZoneTap;
        }

        private void SafeZoneTap()
        {
            TutorialManager.OnTutorialMaskTap -= SafeZoneTap;
            TimerPush();
        }
    }
}
