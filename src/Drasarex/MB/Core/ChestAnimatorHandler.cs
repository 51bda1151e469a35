using Drasarex.MB.Core;
using UnityEngine;

namespace Drasarex.MB.Core
{
    /// <summary>
    /// Chest animator wrapper that fetches and rebinds its Animator lazily, so play calls work even
    /// before Awake.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class ChestAnimatorHandler : MonoBehaviour
    {
        private Animator animator; 

        private void Awake() {
            InitAnimator();
        }

        private void OnEnable() {
            PlayIdle();
        }

        //Init animator
        private void InitAnimator() {
            // The null check makes initialisation run once; every later call is a no-op.
            if (animator == null) {
                animator = GetComponent<Animator>();
                animator.Rebind();
                PlayIdle();
            }
        }

        private void PlayAnimation(string name) {
            InitAnimator();
            animator.Play(name);
        }

        //Method need for system animation handling.
        //System animation handling is used when spawning chest or destroying one.
        public void ResetAnimator() {
            InitAnimator();
            // Rebinds even after initialisation, putting the animator back in its default state
            // when a chest is reused.
            animator.Rebind();
        }

        //Animator API
        public void PlayOpen() {
            PlayAnimation("Open");
        }

        public void PlayIdle() {
            PlayAnimation("Idle");
        }
    }
}
