/*
 * Plays the game-over caption after the heart breaks. HeartView.OnHeartBroken starts a coroutine
 * that types the localized text one character at a time, scrolls a mask texture across it while
 * tinting the text, and then raises OnGameOverTextGone after goToGameOverSceenDelay. Separately,
 * the first of HeartView.OnGameOver or RetryWindow.OnUserWaitEnd arms a pause handler. If the app
 * is paused after that point, the animation stops and OnGameOverTextGone is raised at once.
 * OnDisable detaches every handler and stops the coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Drasarex.MB.Data;
using Google2u;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
    public class GameOver : MonoBehaviour
    {
        [SerializeField]
        private float textPrintDelay = 0.2f;
        [SerializeField]
        private float goToGameOverSceenDelay = 0.5f;
        [SerializeField]
        private float maskOffsetSpeed = 0.1f;
        [SerializeField]
        private float startTextureOffsetY = -0.4f;
        [SerializeField]
        private float endTextureOffsetY = 0.48f;
        [SerializeField]
        private float endColorOffset = 0.8f;

        private string gameOverString = "Game over";

        [SerializeField]
        private TextMeshProUGUI gameOverText;

        [SerializeField]
        private Image textMaskImage;

        [SerializeField]
        private Mask mask;

        [SerializeField]
        private Color startColor;

        [SerializeField]
        private Color endColor;

        /// <summary>
        /// Raised at the end of StartPrintGameOver or from OnAppUnfocus. The empty default delegate
        /// lets Invoke run with no subscribers.
        /// </summary>
        public static event Action OnGameOverTextGone = delegate () { };

        private void OnEnable()
        {
            textMaskImage.gameObject.SetActive(false);
            HeartView.OnHeartBroken += PrintGameOver;
            HeartView.OnGameOver += CheckForUnfocus;
            RetryWindow.OnUserWaitEnd += CheckForUnfocus;
        }

        private void OnDisable()
        {
            StopAllCoroutines();
            HeartView.OnGameOver -= CheckForUnfocus;
            HeartView.OnHeartBroken -= PrintGameOver;
            // CheckForUnfocus may have attached this handler, so it is detached here as well.
            Core.GameManager.OnAppPaused -= OnAppUnfocus;
            RetryWindow.OnUserWaitEnd -= CheckForUnfocus;
        }

        private void PrintGameOver()
        {
            StartCoroutine(StartPrintGameOver());
        }

        private IEnumerator StartPrintGameOver()
        {
            textMaskImage.gameObject.SetActive(true);
            transform.SetAsLastSibling();
            Vector2 startTextureOffset = new Vector2(0, startTextureOffsetY);
            textMaskImage.material.mainTextureOffset = startTextureOffset;
            gameOverText.color = startColor;

            int index = 0;
            gameOverText.text = string.Empty;
            gameOverString = DB.Localize(LocalizationData.rowIds.ID_GAME_OVER);

            char[] textArray = gameOverString.ToCharArray();

            // Typing waits textPrintDelay after each character, except when the new index equals
            // this space position. For "Game over" the space is at 4, so after "e" the loop goes
            // straight on and "Game " appears in one step. With no space the value is -1, which
            // never matches.
            int blankIndex = gameOverString.LastIndexOf(" ");
            yield return WaitFor.GetWaitForSecond(textPrintDelay);
            while (index < textArray.Length)
            {
                gameOverText.text += textArray[index];
                index += 1;
                if (index != blankIndex)
                {
                    yield return WaitFor.GetWaitForSecond(textPrintDelay);
                }
            }

            float textureOffset = 0.0f;
            float offset = 0.0f;
            float startOffset = textMaskImage.material.mainTextureOffset.y;
            float allOffset = System.Math.Abs(startOffset) + System.Math.Abs(endTextureOffsetY);
            // offset climbs from 0 to 1 at maskOffsetSpeed per second, so the default 0.1 makes
            // the wipe last about ten seconds. At offset 1 the lerp lands exactly on
            // endTextureOffsetY, which ends the loop.
            while (textMaskImage.material.mainTextureOffset.y < endTextureOffsetY)
            {
                mask.enabled = false;
                offset = Mathf.Clamp01(offset + (maskOffsetSpeed * Time.deltaTime));
                textureOffset = Mathf.Lerp(startOffset, endTextureOffsetY, offset);
                textMaskImage.material.mainTextureOffset = new Vector2(0, textureOffset);

                textMaskImage.material.mainTextureOffset = new Vector2(0, textureOffset);

                // The colour changes only past endColorOffset. Because offset itself is the lerp
                // factor, with the default 0.8 the tint jumps straight to 80% of the way toward
                // endColor.
                if (offset > endColorOffset)
                {
                    gameOverText.color = Color.Lerp(startColor, endColor, offset);
                }
                mask.enabled = true;

                yield return null;
            }

            textMaskImage.gameObject.SetActive(false);
            mask.enabled = false;
            // Putting the start offset back leaves the material ready for the next run.
            textMaskImage.material.mainTextureOffset = startTextureOffset;
            yield return WaitFor.GetWaitForSecond(goToGameOverSceenDelay);
            OnGameOverTextGone.Invoke();
        }

        private void CheckForUnfocus()
        {
            // Whichever of the two events fires first detaches both, so the pause handler is
            // attached only once.
            RetryWindow.OnUserWaitEnd -= CheckForUnfocus;
            HeartView.OnGameOver -= CheckForUnfocus;
            Core.GameManager.OnAppPaused += OnAppUnfocus;
        }

        /// <summary>
        /// On pause, skips the animation and raises OnGameOverTextGone immediately; the typing
        /// coroutine is stopped so it does not raise it again later.
        /// </summary>
        private void OnAppUnfocus()
        {
            Core.GameManager.OnAppPaused -= OnAppUnfocus;
            StopAllCoroutines();
            textMaskImage.gameObject.SetActive(false);
            mask.enabled = false;
            OnGameOverTextGone.Invoke();
        }
    }
}
