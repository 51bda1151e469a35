using System;
using System.Collections;
using Drasarex.MB.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
    ///<summary>
    /// Contain all logic for moveable safe zone UI
    /// </summary>
    public class SafeZoneSlider : UIElement
    {
        /// <summary>
        /// Event called when player hit platform but is not in safe zone
        /// </summary>
        public static event Action<int> OnPlayerMissedSafeZone = delegate { };

        /// <summary>
        /// Damage to deal if player miss safe zone
        /// </summary>
        [SerializeField] private int damageByMissedSafeZone = 1;

        /// <summary>
        /// Time to move from one side of UI holder to other side
        /// </summary>
        public float SliderFullMoveTime { get { return Data.DB.GameData.DodgingPushData.SliderSpeed; } }

        /// <summary>
        /// Size of safe zone comparing to width of holder (%)
        /// </summary>
        public float SafeZoneRelativeWidth { get { return Data.DB.GameData.DodgingPushData.SafeZonePercent; } }

        /// <summary>
        /// Tween for safe zones appear animation
        /// </summary>
        [SerializeField] private TweenAlphaUI alphaTween = default;

        /// <summary>
        /// Visual safe zone slider
        /// </summary>
        [SerializeField] private Slider slider = default;

        /// <summary>
        /// Rect transform of safe zone
        /// </summary>
        [SerializeField] private RectTransform safeZone = default;

        /// <summary>
        /// Rect transform of mask image
        /// </summary>
        [SerializeField] private RectTransform fullSliderArea = default;

        /// <summary>
        /// Width of mask image
        /// </summary>
        private float fullSliderAreaWidth = 0f;

        /// <summary>
        /// Value of left platform
        /// </summary>
        private float leftSafeZoneBoundary = 0f;

        /// <summary>
        /// Value of right platform
        /// </summary>
        private float rightSafeZoneBoundary = 0f;

        /// <summary>
        /// Coroutine for animate slider movement
        /// </summary>
        private Coroutine moveSliderCoroutine = null;

        protected override void Awake()
        {
            base.Awake();
            // The width is read once in Awake, so later resizing of the holder does not move the
            // safe zone boundaries.
            fullSliderAreaWidth = fullSliderArea.rect.width;
            // SafeZonePercent is a percentage. With a 400 px holder and 25%, the zone is 100 px
            // wide.
            float pixelSafeZone = fullSliderAreaWidth * SafeZoneRelativeWidth / 100;
            safeZone.sizeDelta = new Vector2(pixelSafeZone, safeZone.sizeDelta.y);
            // This is half the zone as a fraction of the holder. In the example, 100 / 400 / 2 =
            // 0.125, so the boundaries are 0.375 and 0.625, centred on 0.5.
            float relativeSafeZone = (pixelSafeZone / fullSliderAreaWidth) / 2;
            leftSafeZoneBoundary  = 0.5f - relativeSafeZone;
            rightSafeZoneBoundary = 0.5f + relativeSafeZone;
        }

        /// <summary>
        /// A charge the Player begins (in Dodging_Push zones) shows the slider.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            Player.OnBeginCharge += ActivateSlider;
        }

        /// <summary>
        /// The base OnDisable is not called, so this element keeps its OnGameStarted subscription
        /// while disabled.
        /// </summary>
        protected override void OnDisable()
        {
            Player.OnBeginCharge -= ActivateSlider;
            Player.OnChargedPickaxeHit -= ChargedPickaxeHit;
            GameManager.OnGameOver           -= DeactivateSlider;
            DeadZone.OnDeadZoneReachTarget -= DeactivateSlider;
        }

        /// <summary>
        /// Activate slider UI
        /// </summary>
        private void ActivateSlider()
        {
            // Each activation subscribes again, and every exit path unsubscribes, so the handlers
            // do not pile up between rounds.
            GameManager.OnGameOver += DeactivateSlider;
            Player.OnChargedPickaxeHit += ChargedPickaxeHit;

            alphaTween.ResetToBeginning();
            Activate();
            alphaTween.PlayForward();
            // The slider starts at a random point so that the first pass has no fixed timing.
            slider.value = UnityEngine.Random.Range(0f, 1f);
            if (moveSliderCoroutine != null)
            {
                StopCoroutine(moveSliderCoroutine);
            }

            DeadZone.OnDeadZoneReachTarget += DeactivateSlider;
            
            moveSliderCoroutine = StartCoroutine(StartMoveSlider());
        }

        /// <summary>
        /// Method called when player hit platform when slider will be appear
        /// </summary>
        private void ChargedPickaxeHit()
        {
            // If slider not in right position, than invoke OnPlayerMissedSafeZone
            if (rightSafeZoneBoundary < slider.value || slider.value < leftSafeZoneBoundary)
            {
                // The event carries the damage as a negative value, so listeners add it rather
                // than subtract it.
                OnPlayerMissedSafeZone(-damageByMissedSafeZone);
            }
            // The deactivation below also unsubscribes this handler, so removing it here as well
            // is harmless.
            DeadZone.OnDeadZoneReachTarget -= DeactivateSlider;
            DeactivateSlider();
        }

        /// <summary>
        /// Deactivate slider UI
        /// </summary>
        private void DeactivateSlider()
        {
            GameManager.OnGameOver                 -= DeactivateSlider;
            DeadZone.OnDeadZoneReachTarget -= DeactivateSlider;
            Player.OnChargedPickaxeHit -= ChargedPickaxeHit;

            if (moveSliderCoroutine != null)
            {
                StopCoroutine(moveSliderCoroutine);
            }

            // Jumping to the end before playing in reverse makes the fade-out start from full
            // alpha, even if the fade-in had not finished.
            alphaTween.ResetToEnding();
            alphaTween.PlayReverse();
        }

        /// <summary>
        /// Start slider movement
        /// </summary>
        private IEnumerator StartMoveSlider()
        {
            float startValue = slider.value;
            float oldStartValue = 0f;
            float targetValue = 1f;
            // Dividing by 1 leaves the value unchanged, so the first leg starts partway along its
            // path.
            float offset = slider.value / 1f;
            while (true)
            {
                // If we reach targetValue - switch him and oldStart value for reverse animation
                if (Math.Abs(slider.value - targetValue) <= 0.01f)
                {
                    startValue = targetValue;
                    targetValue = oldStartValue;
                    oldStartValue = startValue;
                    offset = 0;
                }

                // Unscaled time keeps the slider moving even when the game time scale is 0.
                offset += Time.unscaledDeltaTime;
                // Lerp clamps its parameter, so after SliderFullMoveTime seconds the value rests
                // on the target until the check above flips it.
                slider.value = Mathf.Lerp(startValue, targetValue, offset / SliderFullMoveTime);

                yield return null;
            }
        }
    }
}
