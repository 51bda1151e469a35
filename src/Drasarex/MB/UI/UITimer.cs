using UnityEngine;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
    /// <summary>
    /// Simple timer class
    /// </summary>
    public class UITimer : MonoBehaviour
    {
        /// <summary>
        /// Timer line
        /// </summary>
        [SerializeField] protected Image timerImage = default;

        [SerializeField] protected Image reverseTimerImage = default;

        /// <summary>
        /// When starts change color to end
        /// </summary>
        [SerializeField] protected float timerThreshold = 0.5f;

        /// <summary>
        /// Returns false if we need to compute timer on scaled
        /// </summary>
        [SerializeField] protected bool unscaled = true;

        /// <summary>
        /// Alpha start
        /// </summary>
        [SerializeField] protected Color startColor = default;

        /// <summary>
        /// Alpha end
        /// </summary>
        [SerializeField] protected Color endColor = default;

        /// <summary>
        /// Who should follow the timer
        /// </summary>
        protected GameObject followObject = default;

        /// <summary>
        /// Rect transform for position
        /// </summary>
        [SerializeField] protected RectTransform rectTransform = default;

        /// <summary>
        /// Canvas parent for UI position
        /// </summary>
        [SerializeField] protected Canvas parentCanvas = default;

        /// <summary>
        /// Timer offset
        /// </summary>
        [SerializeField] protected float alphaDelay = 0.3f;

        [SerializeField] protected float pivotOffset = 0.5f;

        /// <summary>
        /// Current time from timer start
        /// </summary>
        protected float currentTime = 0f;

        /// <summary>
        /// Max time - defined by designer
        /// </summary>
        protected float maxTime = 0f;

        /// <summary>
        /// Set clockwise direction on timer
        /// </summary>
        [SerializeField] protected bool clockwise = false;

        /// <summary>
        /// Camera for screenPoint recalculation
        /// </summary>
        protected Camera mainCamera = null;

        /// <summary>
        /// Called when timer update was called
        /// <para>Only for internal uses</para>
        /// </summary>
        protected event System.Action OnUpdate = delegate { };

        protected virtual void OnEnable()
        {
            Init();
        }

        protected virtual void OnDisable()
        {
            RemoveUpdateListener();
        }

        protected void Update()
        {
            OnUpdate();
        }

        /// <summary>
        /// Init timer 
        /// </summary>
        protected virtual void Init()
        {
            // This fails when no camera is tagged MainCamera.
            mainCamera = Camera.main.GetComponent<Camera>();
            ToggleImage(false);
            if (timerImage != null)
            {
                timerImage.fillClockwise = clockwise;
            }

            if (reverseTimerImage != null)
            {
                reverseTimerImage.fillClockwise = clockwise;
            }
        }

        /// <summary>
        /// Add update to lister
        /// <para>(enable timer)</para>
        /// </summary>
        protected void AddUpdateListener()
        {
            ToggleImage(true);
            OnUpdate -= UpdateTimer;
            OnUpdate += UpdateTimer;
        }

        /// <summary>
        /// Remove update lister
        /// <para>(disable timer)</para>
        /// </summary>
        protected void RemoveUpdateListener()
        {
            ToggleImage(false);
            OnUpdate -= UpdateTimer;
        }

        /// <summary>
        /// Set new canvas parent
        /// </summary>
        /// <param name="parentCanvas"></param>
        public void SetParentCanvas(Canvas parentCanvas) => this.parentCanvas = parentCanvas;

        /// <summary>
        /// Toggle images
        /// </summary>
        /// <param name="isOn">Set Active</param>
        protected void ToggleImage(bool isOn)
        {
            if (timerImage != null)
            {
                timerImage.gameObject.SetActive(isOn);
            }

            if (reverseTimerImage != null)
            {
                reverseTimerImage.gameObject.SetActive(isOn);
            }
        }

        /// <summary>
        /// Set timer to defined pos
        /// </summary>
        /// <param name="timer">Timer duration</param>
        /// <param name="followObject">Object the timer follows</param>
        protected virtual void SetTimer(float timer, GameObject followObject)
        {
            // Callers must pass a followObject, because SetPosition reads it right away and every
            // frame after.
            this.followObject = followObject;
            currentTime       = 0;
            if (timerImage != null)
            {
                timerImage.fillAmount = 1;
            }

            if (reverseTimerImage != null)
            {
                reverseTimerImage.fillAmount = 1;
            }

            maxTime      = timer;
            // The timer is positioned before the listener starts, so it never shows for a frame at
            // a stale spot.
            SetPosition();
            AddUpdateListener();
        }

        /// <summary>
        /// Update internal timers
        /// </summary>
        protected void UpdateTimer()
        {
            SetPosition();

            // By default the timer ignores the time scale, so it runs on while the game is paused.
            currentTime += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;

            if (timerImage != null)
            {
                // The colour starts changing only after alphaDelay × timerThreshold seconds. With
                // 0.5 and 0.3 it moves from 0.15 s and reaches endColor at 0.65 s.
                timerImage.color = Color.Lerp(startColor, endColor,
                    Mathf.Clamp(currentTime / timerThreshold - alphaDelay, 0, 1));
                // A maxTime of 0 makes the fill NaN or 0. The fill goes from 1 down to 0 across
                // maxTime.
                timerImage.fillAmount = Mathf.Clamp(1 - currentTime / maxTime, 0, 1);
            }
            if (reverseTimerImage != null)
            {
                reverseTimerImage.color = Color.Lerp(startColor, endColor,
                    Mathf.Clamp(currentTime / timerThreshold - alphaDelay, 0, 1));
                reverseTimerImage.fillAmount = Mathf.Clamp(1 - currentTime / maxTime, 0, 1);
            }

            // The timer stops itself once the fill is effectively 0, and this also hides the
            // images.
            if (timerImage != null && timerImage.fillAmount < 0.001f ||
                reverseTimerImage != null && reverseTimerImage.fillAmount < 0.001f)
            {
                RemoveUpdateListener();
            }
        }

        /// <summary>
        /// Set rendering position for UI timer
        /// </summary>
        protected void SetPosition()
        {
            // pivotOffset raises the anchor point above the followed object in world units.
            var worldPos = new Vector3(followObject.transform.position.x,
                followObject.transform.position.y + pivotOffset, followObject.transform.position.z);
            var viewPos = RectTransformUtility.WorldToScreenPoint(mainCamera, worldPos);
            // Dividing screen pixels by the canvas scale factor converts them to canvas units for
            // anchoredPosition. This assumes the rect is anchored at the bottom-left of the
            // canvas.
            viewPos             = new Vector2((viewPos.x / parentCanvas.scaleFactor), viewPos.y / parentCanvas.scaleFactor);
            rectTransform.anchoredPosition = viewPos;
        }
    }
}
