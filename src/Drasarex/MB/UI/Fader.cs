/*
 * Full-screen image that fades between fadeOutColor and fadeInColor via a coroutine, stays visible
 * and clickable only after a fade in, and raises events at start and end. An in-game instance also
 * reacts to game flow: the first game-over signal fades it in, the end of the game-over text fades
 * it out, and continuing the game resets it to hidden. EndGameScreen drives it through FadeInOut
 * with a completion callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
    public class Fader : MonoBehaviour, IPointerUpHandler, IPointerClickHandler
    {
        public event System.Action OnFadeStart = () => { };
        public static event System.Action OnFadeOutEnded = () => { };
        public static event System.Action OnFadeInEnded = () => { };
        public event System.Action OnClick = () => { };


        [SerializeField]
        private Image faderImg = null;
        [SerializeField]
        private Color fadeInColor;
        [SerializeField]
        private Color fadeOutColor;
        [SerializeField]
        private bool isIngameFader = false;



        public bool isFading { get; private set; }
        private bool isFadeIn = false;


        private void Awake()
        {
            Init();
        }

        private void Init()
        {
            // Hidden at the fade-out color; called on Awake and on continue.
            faderImg.color = fadeOutColor;
            isFadeIn = false;
            faderImg.enabled = false;
        }

        private void OnEnable()
        {
            if (isIngameFader)
            {
                RetryWindow.OnUserWaitEnd += OnGameOver;
                HeartView.OnGameOver += OnGameOver;
                GameOver.OnGameOverTextGone += FadeOutOnGameOverTextGone;
                Core.GameManager.OnContinueGame += Init;
            }
        }

        private void OnDisable()
        {
            if (isIngameFader)
            {
                RetryWindow.OnUserWaitEnd -= OnGameOver;
                HeartView.OnGameOver -= OnGameOver;
                GameOver.OnGameOverTextGone -= FadeOutOnGameOverTextGone;
                Core.GameManager.OnContinueGame -= Init;
            }
            
        }


        private void OnGameOver()
        {
            // Both game-over sources are removed so only the first one starts a fade.
            RetryWindow.OnUserWaitEnd -= OnGameOver;
            HeartView.OnGameOver -= OnGameOver;
            StartCoroutine(StartFadeInOut(true));

        }

        private void FadeOutOnGameOverTextGone() {
            GameOver.OnGameOverTextGone -= FadeOutOnGameOverTextGone;
            if (isIngameFader)
            {
                StartCoroutine(StartFadeInOut(false));
            }
        }


        public void FadeInOut(bool fadeIn, float fadeTime = 1f, System.Action OnFadeInOut = null) {
            StartCoroutine(StartFadeInOut(fadeIn, fadeTime, OnFadeInOut));
        }

        private IEnumerator StartFadeInOut(bool fadeIn, float fadeTime = 1f, System.Action OnFadeInOut = null) {
            isFading = true;
            faderImg.enabled = true;
            // Moved to last sibling so it draws over the other UI under the same parent.
            transform.SetAsLastSibling();
            Color targetColor = fadeIn ? fadeInColor : fadeOutColor;
            // Start color is forced to the opposite end, so each fade runs the full range whatever
            // the current color.
            faderImg.color = !fadeIn ? fadeInColor : fadeOutColor;

            var startColor = faderImg.color;
            var offset = 0f;
            var time = fadeTime;

            OnFadeStart();
            while (time > 0)
            {
                time -= Time.deltaTime;
                // Progress rises from 0 to 1; with fadeTime 1 and 0.25 s elapsed, offset is 0.25.
                // A fadeTime of zero skips the loop and snaps to the target.
                offset = 1f - (time / fadeTime);
                faderImg.color = Color.Lerp(startColor, targetColor, offset);
                yield return null;
            }

            faderImg.color = targetColor;
            // Image stays enabled only after a fade in, keeping it over the screen to catch
            // pointer input.
            faderImg.enabled = fadeIn;
            isFading = false;
            isFadeIn = fadeIn;
            // Caller's callback runs before the static end events.
            OnFadeInOut?.Invoke();
            if (fadeIn)
            {
                OnFadeInEnded();
            }
            else {
                OnFadeOutEnded();
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // Clicks are reported only while faded in.
            if (isFadeIn)
            {
                OnClick();
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            Debug.Log("On Fader Click");
        }
    }
}
