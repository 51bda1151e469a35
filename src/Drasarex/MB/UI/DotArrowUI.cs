/*
 * Animates a segmented arrow. A coroutine fills an Image while fading in one glow image per
 * segment, then empties it while fading the glows out, and repeats for as long as it runs. The
 * filler's fillOrigin value doubles as the phase flag, 1 for filling and 0 for emptying.
 * ActivateArrow shows the root and restarts the loop, and ChangePos places the arrow in anchored
 * coordinates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
    public class DotArrowUI : UIElement
    {
        /// <summary>
        /// Dot arrow Filler image
        /// </summary>
        [SerializeField] private Image dotArrowFiller = default;

        /// <summary>
        /// Arrow alpha tween
        /// </summary>
        [SerializeField] private TweenAlphaUI dotArrowAlphaTween = default;

        /// <summary>
        /// Frequency (in seconds) for arrow to change cardinal values on other 25%
        /// </summary>
        [SerializeField] private float dotFrequency = 0.5f;

        /// <summary>
        /// Change speed multiplayer 
        /// </summary>
        [SerializeField] private float frameUpdateMultiplier = 4f;

        /// <summary>
        /// Trigger to counting percent filled each FrameUpdate
        /// </summary>
        [SerializeField] private bool counterEachFrameUpdate = true;

        /// <summary>
        /// List of all "glow" under the arrow
        /// </summary>
        [SerializeField] private List<Image> underGlow = new List<Image>();

        /// <summary>
        /// Segmentation of dot arrow dots
        /// </summary>
        [SerializeField] private int divisionCount;

        /// <summary>
        /// Position Offset
        /// </summary>
        [SerializeField] private Vector3 positionOffset;

        /// <summary>
        /// Glow color
        /// </summary>
        [SerializeField] private Color  glowColor;

        /// <summary>
        /// Rect of representation
        /// </summary>
        private RectTransform rect;

        /// <summary>
        /// Coroutine for update counter
        /// </summary>
        private Coroutine dotArrowCoroutine = null;

        /// <summary>
        /// Does not call base.Awake, but DeactivateArrow leads to the same hidden start state; rect
        /// is cached here for ChangePos.
        /// </summary>
        protected override void Awake()
        {
            rect = GetComponent<RectTransform>();
            DeactivateArrow();
        }

        /// <summary>
        /// Empty, so the base subscription to GameManager.OnGameStarted is skipped and the arrow is
        /// shown only through ActivateArrow.
        /// </summary>
        protected override void OnEnable()
        {
        }

        protected override void OnDisable()
        {
        }

        public void ActivateArrow()
        {
            Activate();
        }

        public void DeactivateArrow(bool force = false)
        {
            // force hides the root directly instead of going through the virtual Deactivate.
            if (force)
            {
                rootHolder.SetActive(false);
            }
            else
            {
                Deactivate();
            }
        }

        protected override void Activate()
        {
            base.Activate();
            DotArrow();
        }

        protected override void Deactivate()
        {
            base.Deactivate();
        }

        private void DotArrow()
        {
            // Stopping the previous loop first keeps a single coroutine writing to the filler and
            // glow images on repeated activations.
            if (dotArrowCoroutine != null)
            {
                StopCoroutine(dotArrowCoroutine);
                dotArrowCoroutine = null;
            }
            dotArrowCoroutine = StartCoroutine(StartDotArrow());
        }

        private void HideGlow()
        {
            for (int i = 0; i < underGlow.Count; i++)
            {
                underGlow[i].color = new Color(underGlow[i].color.r, underGlow[i].color.g, underGlow[i].color.b, 0f);
            }
        }

        private IEnumerator StartDotArrow()
        {
            HideGlow();
            float fillValue = 0f;
            // step is each segment's share of the fill: with divisionCount 4 it is 0.25, and the
            // glow boundary starts at the end of the first segment.
            float step = 1f / divisionCount;
            int segmentGlowIndex = 0;
            float nextGlowBoundary = step;
            Color tempGlowColor = new Color(glowColor.r, glowColor.g, glowColor.b, 0f);

            while (true)
            {
                if (dotArrowFiller.fillOrigin == 1)
                {
                    // Filling: once the fill passes the boundary, the current glow is set fully
                    // opaque and the next segment becomes current, without advancing the fill that
                    // frame. Example with step 0.25 and multiplier 4 (0.08 a frame): glow 0 gets
                    // alpha 0, 0.32, 0.64, 0.96 over four frames, then at fill 0.32 it turns
                    // opaque and the boundary moves to 0.5.
                    if (fillValue > nextGlowBoundary)
                    {
                        nextGlowBoundary += step;
                        tempGlowColor.a = 1f;
                        underGlow[segmentGlowIndex++].color = tempGlowColor;
                    }
                    else
                    {
                        tempGlowColor.a = (fillValue - (segmentGlowIndex * step)) / step;
                        underGlow[segmentGlowIndex].color = tempGlowColor;
                        fillValue += 0.02f * frameUpdateMultiplier;
                        dotArrowFiller.fillAmount = fillValue;
                    }

                    // Full: switch to emptying from 1, with the boundary one step below and the
                    // glow index counting from 0 again.
                    if (fillValue >= 1)
                    {
                        dotArrowFiller.fillOrigin = 0;
                        fillValue                 = 1;
                        nextGlowBoundary          = 1 - step;
                        segmentGlowIndex = 0;
                    }
                }
                else if (dotArrowFiller.fillOrigin == 0)
                {
                    // Emptying: the current glow fades as the fill drops toward the boundary, and
                    // crossing it turns that glow fully transparent and moves the boundary down a
                    // step.
                    if (fillValue < nextGlowBoundary)
                    {
                        nextGlowBoundary -= step;
                        tempGlowColor.a = 0f;
                        underGlow[segmentGlowIndex++].color = tempGlowColor;
                    }
                    else
                    {
                        tempGlowColor.a = (fillValue - nextGlowBoundary) / step;
                        underGlow[segmentGlowIndex].color = tempGlowColor;
                        fillValue -= 0.02f * frameUpdateMultiplier;
                        dotArrowFiller.fillAmount = fillValue;
                    }

                    // Empty: back to filling from 0 with every glow hidden.
                    if (fillValue <= 0)
                    {
                        dotArrowFiller.fillOrigin = 1;
                        fillValue                 = 0;
                        segmentGlowIndex = 0;
                        nextGlowBoundary = step;
                        HideGlow();
                    }
                }

                yield return null;
            }
        }

        /// <summary>
        /// Change representation pos
        /// </summary>
        /// <param name="targetPos">Target position</param>
        public void ChangePos(Vector3 targetPos)
        {
            // anchoredPosition is a Vector2, so the z of the sum is dropped.
            rect.anchoredPosition = targetPos + positionOffset;
        }
    }
}
