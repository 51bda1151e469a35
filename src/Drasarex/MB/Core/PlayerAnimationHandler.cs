using UnityEngine;

namespace Drasarex.MB.Core
{
    /// <summary>
    /// Turns animation events into static events that chest, pickaxe and level code subscribe to,
    /// and switches the animator speed between phases.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class PlayerAnimationHandler : MonoBehaviour {
        public static event System.Action OnPickaxeEnable             = delegate {};
        public static event System.Action OnPickaxeDisable            = delegate {};
        public static event System.Action OnPickaxePicked             = delegate {};

        public static event System.Action OnChestFall                 = delegate {};
        public static event System.Action OnChestFallEnd              = delegate {};
        public static event System.Action OnChestHit                  = delegate {};
        public static event System.Action OnChestHitEnd               = delegate {};
        public static event System.Action OnChestOpen                 = delegate {};
        public static event System.Action OnChestOpenEnd              = delegate {};

        public static event System.Action OnPlatformHit               = delegate {};

        public static event System.Action OnFailKick                  = delegate {};

        [SerializeField]
        private float chestHitAnimatorSpeed = 2.5f;


        private Animator animator;
        private float normalAnimatorSpeed;

        /// <summary>
        /// Playback speed while the pickaxe preview is held; PickaxePreviewEnd restores the speed
        /// captured in Start.
        /// </summary>
        private float pickaxeHoldAnimationSpeed = .2f;


        private void OnEnable() {
            BonusLevelManager.OnBonusTimeEnded += OnOpenChest;
        }

        private void OnDisable() {
            BonusLevelManager.OnBonusTimeEnded -= OnOpenChest;
        }

        /// <summary>
        /// A chest round left before its time ends leaves the tap handler hooked; it goes with the
        /// handler.
        /// </summary>
        private void OnDestroy() {
            InputReader.OnTapDown -= PlayerChestHit;
        }

        /// <summary>
        /// The speed captured here is the baseline that every speed change is later reset to.
        /// </summary>
        private void Start() {
            animator = GetComponent<Animator>();
            normalAnimatorSpeed = animator.speed;
        }

        /// <summary>
        /// Animation event
        /// </summary>
        public void EnablePickaxe() {
            OnPickaxeEnable();
        }

        /// <summary>
        /// Animation event
        /// </summary>
        public void PickaxePicked() {
            OnPickaxePicked();
        }

        /// <summary>
        /// Has no summary of its own, but like the others it only rebroadcasts the event.
        /// </summary>
        public void DisablePickaxe() {
            OnPickaxeDisable();
        }

        /// <summary>
        /// Animation event
        /// Used when pickaxe preview animation started playing
        /// </summary>
        public void PickaxePreviewStart() {
            AudioManager.Instance.PlaySound(SoundGroup.Character_PickaxeAppear);
            animator.speed = pickaxeHoldAnimationSpeed;
        }

        /// <summary>
        /// Animation event
        /// Used when animation has stopped playing
        /// </summary>
        public void PickaxePreviewEnd() {
            animator.speed = normalAnimatorSpeed;
        }

        /// <summary>
        /// Animation event
        /// Triggers when animation of chest landing has ended
        /// </summary>
        public void ChestFallEnd() {
            // Tapping is enabled only after landing, so taps during the fall do not speed up the
            // animation.
            OnChestFallEnd();
            // Removed first so that a landing keeps a single subscription; OnOpenChest removes it.
            InputReader.OnTapDown -= PlayerChestHit;
            InputReader.OnTapDown += PlayerChestHit;
        }

        /// <summary>
        /// Animation event
        /// Triggers when animation of chest landing has started
        /// </summary>
        public void ChestFall() {
            OnChestFall();
        }

        /// <summary>
        /// Animation event
        /// Triggers when player kicked chest
        /// </summary>
        public void ChestHit() {
            AudioManager.Instance.PlaySound(SoundGroup.Character_PickaxeHit);
            OnChestHit();
        }

        /// <summary>
        /// Animation event
        /// Triggers when player kick failed
        /// </summary>
        public void FailKick() {
            OnFailKick();
        }

        /// <summary>
        /// Animation event
        /// Triggers when player hits platform
        /// </summary>
        public void PlatformHit() {
            OnPlatformHit();
        }

        /// <summary>
        /// Animation event
        /// Fires when kick animation has ended
        /// </summary>
        public void ChestHitEnd() {
            // Restores the normal speed once a kick finishes, undoing the faster speed set by a
            // tap.
            animator.speed = normalAnimatorSpeed;
            OnChestHitEnd();
        }

        /// <summary>
        /// Animation event
        /// Fires when chest should display pieces and drop them
        /// </summary>
        public void ChestOpen() {
            OnChestOpen();
        }

        /// <summary>
        /// Animation event
        /// Fires when chest has ended opening
        /// </summary>
        public void ChestOpenEnd() {
            OnChestOpenEnd();
        }

        /// <summary>
        /// A tap speeds the animator up to chestHitAnimatorSpeed until ChestHitEnd resets it.
        /// </summary>
        private void PlayerChestHit() {
            animator.speed = chestHitAnimatorSpeed;
        }

        /// <summary>
        /// When bonus time ends, further taps are ignored and the speed is reset before the open
        /// trigger fires.
        /// </summary>
        private void OnOpenChest() {
            AudioManager.Instance.PlaySound(SoundGroup.Chest_Loot);
            InputReader.OnTapDown -= PlayerChestHit;
            animator.speed = normalAnimatorSpeed;
            animator.SetTrigger("OpenChest");
        }
    }
}
