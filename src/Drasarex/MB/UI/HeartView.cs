/*
 * Shows the player's health as a heart filled to current over max health. Each
 * Player.OnHealthChange spawns a pooled HeartFly at the player's screen position and flies it to
 * this heart. When it arrives, ChangeHealthFill pulses the heart and animates the fill; if the
 * game is no longer started, it instead lets the pulse end in OnFirstLose or OnGameOver. When the
 * fader starts, the heart moves to the in-game canvas centre, grows, drains slowly and plays its
 * break animation, and OnHeartBroken then hands over to GameOver.
 */
using Drasarex.MB.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
    public class HeartView : UIElement
    {
        [SerializeField]
        private float initialHeartOffset = 1.0f;

        [SerializeField]
        private float changeValueSpeed = 10.0f;

        [SerializeField]
        private float heartMoveSpeed = 2000.0f;

        [SerializeField]
        private float scaleSpeed = 10.0f;

        [SerializeField]
        private Image heartImgFiller;

        [SerializeField]
        private Image heartFrameImage;

        [SerializeField]
        private Vector3 targetBrokenScale;

        [SerializeField]
        private TweenScale scaleTween;

        [SerializeField]
        private Vector3 gameOverTargetScale;

        [SerializeField]
        private Animator anim;

        /// <summary>
        /// lastHealth and currentHealth are the two ends of the fill animation. OnHealthChange
        /// moves the old current value into lastHealth.
        /// </summary>
        private int maxHealth;
        private int currentHealth;
        private int lastHealth;

        private Coroutine changeHealthCoroutine;

        private Fader fader;

        private Vector3 initialAnchoredPosition;

        private RectTransform rect;

        /// <summary>
        /// Raised when StartChangeHealthFill reaches its target. StartMoveToCenter hangs
        /// BrokenHeart on it for a single fill.
        /// </summary>
        public static event Action OnFillEnd = delegate () { };

        public event Action<HeartFly> OnFlyObjectSpawn = delegate (HeartFly a) { };

        // First lose of game.
        public static event Action OnFirstLose = delegate () { };

        // Game over event
        public static event Action OnGameOver = delegate () { };

        public static event Action OnHeartBroken = delegate () { };

        /// <summary>
        /// The anchored position is captured here so ResetPosition can restore it after
        /// StartMoveToCenter has moved the heart.
        /// </summary>
        protected override void Awake()
        {
            rect = GetComponent<RectTransform>();
            initialAnchoredPosition = rect.anchoredPosition3D;
            base.Awake();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Player.OnHealthChange += OnHealthChange;
            OnFlyObjectSpawn += AddListenerOnFlySpawn;
            GameOver.OnGameOverTextGone += OnFadeOut;
            // Removing before adding keeps a single subscription if OnEnable runs again.
            GameManager.OnContinueGame -= ResetPosition;
            GameManager.OnContinueGame += ResetPosition;
            BonusLevelManager.OnBonusLevelStarted += BonusZone;
            Player.OnSessionDataInit -= Init;
            Player.OnSessionDataInit += Init;
            Player.OnSessionDataChanged += Init;
            Deactivate();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Player.OnHealthChange -= OnHealthChange;
            OnFlyObjectSpawn -= AddListenerOnFlySpawn;
            GameManager.OnContinueGame -= ResetPosition;
            GameManager.OnAppPaused -= OnAppUnfocus;
            Player.OnSessionDataInit -= Init;
            BonusLevelManager.OnBonusLevelStarted -= BonusZone;

            if (fader != null)
            {
                fader.OnFadeStart -= OnFadeIn;
            }

            GameOver.OnGameOverTextGone -= OnFadeOut;
            Player.OnSessionDataChanged -= Init;
            StopAllCoroutines();
        }

        /// <summary>
        /// Also empties the scale tween's finish callbacks, which drops a CheckRetry hook left from
        /// an earlier session.
        /// </summary>
        private void Init(SessionData playerInitData)
        {
            lastHealth = playerInitData.currentHealth;
            maxHealth = playerInitData.maxHealth;
            currentHealth = playerInitData.currentHealth;
            scaleTween.onFinished = new List<EventDelegate>();
            anim.Rebind();
            heartImgFiller.fillAmount = (float)currentHealth / maxHealth;
            AddFadeListener();
        }

        private void AddFadeListener()
        {
            // The fader is looked up by the InGameFader tag only until found, then cached.
            // Remove-then-add keeps OnFadeIn attached only once.
            if (fader == null)
            {
                var fadeGO = GameObject.FindGameObjectWithTag("InGameFader");
                if (fadeGO != null)
                {
                    fader = fadeGO.GetComponent<Fader>();
                }
            }
            fader.OnFadeStart -= OnFadeIn;
            fader.OnFadeStart += OnFadeIn;
        }

        private void AddListenerOnFlySpawn(HeartFly heartFly)
        {
            heartFly.OnFlyEnd += ChangeHealthFill;
        }

        /// <summary>
        /// Listener for heart ui component starting fly the resource.
        /// </summary>
        /// <param name="sessionData"></param>
        public void OnHealthChange(SessionData sessionData)
        {
            lastHealth = currentHealth;
            currentHealth  = sessionData.currentHealth;
            maxHealth = sessionData.maxHealth;
            var heartRect = GetComponent<RectTransform>();
            var canvasRect = GameManager.Instance.ComboCanvas.GetComponent<RectTransform>();
            var canvas = canvasRect.GetComponent<Canvas>();
            GameObject resource = ResourceSpawnController.Instance.HeartPooler.GetObjectFromPool();
            resource.transform.SetParent(GameManager.Instance.ComboCanvas.transform);
            resource.SetActive(true);
            // WorldToScreenPoint gives pixels with y measured from the bottom. Dividing by
            // scaleFactor converts them to canvas units, and subtracting the canvas height moves
            // the y origin to the top edge. Example: point (540, 1500) with scaleFactor 1.5 gives
            // (360, 1000); with canvas height 1280, y becomes -280, and an offset of 1 makes it
            // -279.
            var pos = (Vector3)RectTransformUtility.WorldToScreenPoint(GameManager.Instance.MainCamera, GameManager.Instance.Player.transform.position);
            pos = new Vector2(pos.x / canvas.scaleFactor, pos.y / canvas.scaleFactor);
            pos.y -= canvasRect.rect.height;
            pos.y += initialHeartOffset;
            resource.GetComponent<RectTransform>().anchoredPosition3D = pos;
            var heartFly = resource.GetComponent<HeartFly>();
            if (heartFly != null)
            {
                heartFly.Activate();
                // The spawn event runs before the flight starts, so ChangeHealthFill is already
                // hooked to OnFlyEnd when the heart arrives.
                OnFlyObjectSpawn.Invoke(heartFly);
                heartFly.FlyToTargetInCanvas(heartRect.anchoredPosition3D);
            }
        }

        /// <summary>
        /// Change health ui component when spawned hearts reaches target.
        /// </summary>
        /// <param name="resourceObject"></param>
        public void ChangeHealthFill(ResourceObject resourceObject)
        {

            // Each fly is unhooked when it lands, so a pooled HeartFly reused later does not call
            // this again.
            resourceObject.OnFlyEnd -= ChangeHealthFill;
            if (changeHealthCoroutine != null)
            {
                StopCoroutine(changeHealthCoroutine);
            }

            // When the game is no longer started, the end of the pulse calls CheckRetry and no
            // fill animation runs here; StartMoveToCenter drains the fill later.
            if (!GameManager.Instance.IsGameStarted)
            {
                var del = new EventDelegate(() =>
                {
                    CheckRetry();
                });
                scaleTween.SetOnFinished(del);
            }
            scaleTween.ResetToBeginning();
            scaleTween.PlayForward();

            if (GameManager.Instance.IsGameStarted)
            {
                changeHealthCoroutine = StartCoroutine(StartChangeHealthFill());
            }
        }

        private void CheckRetry()
        {
            // A session that has already been retried ends in OnGameOver, which arms GameOver's
            // pause handler. Otherwise OnFirstLose is raised.
            if(GameManager.Instance.Player.SessionData.isRetried)
            {
                OnGameOver.Invoke();
            }
            else
            {
                OnFirstLose.Invoke();
            }
        }

        private IEnumerator StartChangeHealthFill()
        {
            // time grows by changeValueSpeed per second, so the default 10 finishes in 0.1 s and
            // the 1 set by StartMoveToCenter takes 1 s. Example: lastHealth 2, currentHealth 1 and
            // maxHealth 3 move the fill from 0.667 to 0.333.
            float startValue = lastHealth / (float)maxHealth;
            float currentValue = startValue;
            float targetValue = currentHealth / (float)maxHealth;
            float time = 0;
            while (System.Math.Abs(currentValue - targetValue) > 0.001f)
            {
                time += changeValueSpeed * Time.deltaTime;
                currentValue = Mathf.Lerp(startValue, targetValue, Mathf.Clamp01(time));
                heartImgFiller.fillAmount = currentValue;
                yield return null;
            }
            heartImgFiller.fillAmount = targetValue;
            OnFillEnd.Invoke();
        }

        private void OnFadeIn()
        {
            print("fadeIn");
            if (fader != null)
            {
                fader.OnFadeStart -= OnFadeIn;
            }
            GameManager.OnAppPaused += OnAppUnfocus;
            StartCoroutine(StartMoveToCenter());
        }

        private void OnFadeOut()
        {
            GameOver.OnGameOverTextGone -= OnFadeOut;
        }

        private void BrokenHeart()
        {
            OnFillEnd -= BrokenHeart;
            anim.Play("HeartBroken");
        }

        public void StartOnHeartBroken()
        {
            OnHeartBroken.Invoke();
        }

        private void ResetPosition()
        {
            // On continue, undoes StartMoveToCenter: the heart returns to ComboCanvas at normal
            // scale and at the position saved in Awake. The local rect here is the canvas;
            // this.rect is the heart.
            RectTransform rect = GameManager.Instance.ComboCanvas.GetComponent<RectTransform>();
            transform.SetParent(rect);
            transform.localScale = Vector3.one;
            this.rect.anchoredPosition3D = initialAnchoredPosition;
        }

        private IEnumerator StartMoveToCenter()
        {
            transform.SetParent(GameManager.Instance.InGameCanvas.transform);
            transform.SetAsLastSibling();
            var comboCanvasRect = GameManager.Instance.ComboCanvas.GetComponent<RectTransform>();
            rect.anchoredPosition3D = new Vector3(rect.anchoredPosition3D.x, rect.anchoredPosition3D.y + comboCanvasRect.rect.height, 0);
            // The target takes half the scaled width off the canvas centre x and adds half the
            // scaled height to the centre y, using gameOverTargetScale.x for both. Example: a
            // 1080x1920 canvas, a 100x100 heart and scale 3 give (390, -810).
            var targetPos = new Vector3(comboCanvasRect.rect.width / 2f - (rect.rect.width * gameOverTargetScale.x / 2),
                -comboCanvasRect.rect.height / 2f + (rect.rect.height * gameOverTargetScale.x / 2), 0);

            // Only position ends the loop, once within about 0.32 units (squared distance 0.1).
            // Scale eases toward its target each frame and is snapped afterwards.
            while ((rect.anchoredPosition3D - targetPos).sqrMagnitude > 0.1f)
            {
                // Calculate the new position using MoveTowards
                rect.anchoredPosition3D =  Vector3.MoveTowards(rect.anchoredPosition3D, targetPos, heartMoveSpeed * Time.deltaTime);
                rect.localScale = Vector3.Lerp(rect.localScale, gameOverTargetScale, scaleSpeed * Time.deltaTime);

                yield return null; // Wait for the next frame
            }

            // Ensure object reaches the exact target position
            rect.localScale = gameOverTargetScale;
            rect.anchoredPosition3D = targetPos;
            // The slower speed makes the final drain take one second, and it stays in place for
            // later fills. The end of the drain triggers BrokenHeart.
            changeValueSpeed = 1f;
            OnFillEnd += BrokenHeart;
            StartCoroutine(StartChangeHealthFill());
        }

        private void BonusZone()
        {
            // A bonus level detaches the health, fly, continue, caption and fader handlers, so
            // hits no longer spawn flying hearts. The session data handlers stay attached.
            BonusLevelManager.OnBonusLevelStarted -= BonusZone;
            Player.OnHealthChange -= OnHealthChange;
            OnFlyObjectSpawn -= AddListenerOnFlySpawn;
            GameManager.OnContinueGame -= ResetPosition;
            GameOver.OnGameOverTextGone -= OnFadeOut;
            if (fader != null)
            {
                fader.OnFadeStart -= OnFadeIn;
            }
        }

        private void OnAppUnfocus()
        {
            // Pausing during the break sequence cancels the pending break animation and hides the
            // heart's root holder.
            OnFillEnd -= BrokenHeart;
            rootHolder.SetActive(false);
        }
    }
}
