/*
 * Shows and hides an animated hand hint in response to gameplay and tutorial events. Display
 * raises the hand above its siblings, activates its root and fires the Show trigger. The soft hide
 * fires Hide and keeps the root active until the animator's base layer enters the state named
 * Disable, while the immediate hide deactivates the root at once. Hint requests can change the
 * animator speed, which the immediate hide restores to the value captured in Start.
 */
using Drasarex.MB.Core;
using System.Collections;
using UnityEngine;

namespace Drasarex.MB.UI
{
    public class HandController : MonoBehaviour
    {
        [SerializeField] private Animator animator = default;
        [SerializeField] private GameObject rootHolder = default;

        private float defaultAnimatorSpeed = 0;

        private enum TriggerEnum
        {
            Show,
            Hide,
        }

        private void Start()
        {
            // Captured before any hint request changes the speed, so DisableImmediately can
            // restore it.
            defaultAnimatorSpeed = animator.speed;
            if (!PlayerDataManager.Instance.IsTutorial)
            {
                animator.SetTrigger(TriggerEnum.Show.ToString());
            }
        }

        private void OnEnable()
        {
            GameManager.OnGameStarted          += OnGameStart;
            ChestController.OnRequestHint      += OnRequestHint;
            ChestController.OnHideHint         += DisableImmediately;
            Player.OnRequestHint                 += OnRequestHint;
            Player.OnHideHint                    += DisableImmediately;
            PlayerAnimationHandler.OnChestOpen += DisableHint;
            // Tutorial hand events are only wired in tutorial mode; OnDisable removes them either
            // way, which does nothing for handlers never added.
            if (PlayerDataManager.Instance.IsTutorial)
            {
                TutorialManager.OnRequestHandHint += DisplayHint;
                TutorialManager.OnHideHandHint    += DisableHint;
            }
        }

        private void OnDisable()
        {
            GameManager.OnGameStarted          -= OnGameStart;
            ChestController.OnRequestHint      -= OnRequestHint;
            ChestController.OnHideHint         -= DisableImmediately;
            Player.OnRequestHint                 -= OnRequestHint;
            Player.OnHideHint                    -= DisableImmediately;
            PlayerAnimationHandler.OnChestOpen -= DisableHint;
            TutorialManager.OnRequestHandHint -= DisplayHint;
            TutorialManager.OnHideHandHint    -= DisableHint;
        }

        /// <summary>
        /// Event called when start game, disable display
        /// </summary>
        private void OnGameStart()
        {
            // Unsubscribing itself means only the first game start hides the hand.
            GameManager.OnGameStarted -= OnGameStart;
            DisableHint();
        }


        private void OnRequestHint(float speed)
        {
            animator.speed = speed;
            DisplayHint();
        }

        /// <summary>
        /// Display hint
        /// </summary>
        private void DisplayHint()
        {
            // Moving to the last sibling draws the hand over the other children of its parent.
            transform.SetAsLastSibling();
            rootHolder.SetActive(true);
            animator.SetTrigger(TriggerEnum.Show.ToString());
        }

        /// <summary>
        /// Immediately disable hint
        /// </summary>
        private void DisableImmediately()
        {
            animator.speed = defaultAnimatorSpeed;
            rootHolder.SetActive(false);
        }

        /// <summary>
        /// Disable with hide animation
        /// </summary>
        private void DisableHint()
        {
            animator.SetTrigger(TriggerEnum.Hide.ToString());
            StartCoroutine(WaitForEndAnimation("Disable"));
        }

        private IEnumerator WaitForEndAnimation(string animation)
        {
            // Polls once per frame until layer 0 is in that state; only then is the root
            // deactivated.
            while (!animator.GetCurrentAnimatorStateInfo(0).IsName(animation))
            {
                yield return null;
            }
            rootHolder.SetActive(false);
        }
    }
}
