/*
 * Drives the bonus chest's visuals from static events raised by the player animation and bonus
 * level code. Landing starts a tap-driven hint timer, each kick plays hit particles, and opening
 * plays effects and then launches a flying UI object from the chest particle's position to the
 * rhythm counter. The hint runs on one tracked coroutine that each tap restarts, and the end of
 * bonus time unhooks taps, stops all coroutines and hides the hint. Start must run before these
 * events arrive, because it caches the Animator and main camera that they use.
 */
using System.Collections;
using System.Collections.Generic;
using Drasarex.MB.UI;
using UnityEngine;

namespace Drasarex.MB.Core
{
    [RequireComponent(typeof(Animator))]
    public class ChestController : MonoBehaviour {
        private Animator animator; 

        [SerializeField]
        private ParticleSystem hitParticles;
        [SerializeField]
        private ParticleSystem openChestParticles;
        [SerializeField]
        private ParticleSystem rhythmChestParticle;
        [SerializeField]
        private ParticleSystem starParticles;
        [SerializeField]
        private RectTransform rhythmFlyObj;
        [SerializeField]
        private ParticleAttractorLinear particleAttractorLinear;
        [SerializeField]
        private Vector3 particlesBaseOffset;

        [SerializeField]
        private float tapHintRefreshTime = 1.5f;
        [SerializeField]
        private float handTapSpeed = 4;

        [SerializeField]
        private List<RhythmFly> followingParticles = new List<RhythmFly>();

        private Camera mainCamera;
        private Coroutine moveParticlesCoroutine;
        private Coroutine tapHintCoroutine;

        /// <summary>
        /// These start with empty delegates, so raising them needs no null check; OnRequestHint
        /// passes listeners the hand tap speed.
        /// </summary>
        public static event System.Action<float> OnRequestHint = delegate {};
        public static event System.Action OnHideHint = delegate {};
        public static event System.Action<ResourceObject> OnChestRhythmFly = delegate {};

        private void OnEnable() {
            PlayerAnimationHandler.OnChestFallEnd += OnChestFallEnd;
            PlayerAnimationHandler.OnChestHit += OnChestHit;
            PlayerAnimationHandler.OnChestOpen += OnChestOpen;
            BonusLevelManager.OnBonusLevelStarted += RebindAnimator;
            BonusLevelManager.OnBonusTimeEnded += BonusTimeEnded;
        }

        private void OnDisable() {
            PlayerAnimationHandler.OnChestFallEnd -= OnChestFallEnd;
            PlayerAnimationHandler.OnChestHit -= OnChestHit;
            PlayerAnimationHandler.OnChestOpen -= OnChestOpen;
            BonusLevelManager.OnBonusLevelStarted -= RebindAnimator;
            BonusLevelManager.OnBonusTimeEnded -= BonusTimeEnded;
            // The tap handler is added on landing rather than in OnEnable, so it is removed both
            // here and when bonus time ends.
            InputReader.OnTapDown -= ShowTapHint;
        }

        private void Start() {
            animator = GetComponent<Animator>();
            mainCamera = GameManager.Instance.MainCamera;
            InitParticles();
        }

        private void InitParticles() {
            hitParticles.transform.localScale = Vector3.one;
        }

        private void RebindAnimator() {
            // Rebind puts the Animator back in its default state, so a new bonus level starts the
            // chest from there.
            animator.Rebind();
        }

        public void PlayAnimation(string name) {
            // Layer 0 at normalized time 0 restarts the state even when it is already playing, so
            // each kick replays Hit from its first frame.
            animator.Play(name, 0, 0f);
        }

        private void OnChestFallEnd() {
            InputReader.OnTapDown += ShowTapHint;

            ShowTapHint();
            AudioManager.Instance.PlaySound(SoundGroup.Chest_Land);

            Vector3 screenPos = mainCamera.WorldToScreenPoint(transform.position);
            screenPos.x -= Screen.width / 2f;
            screenPos.y -= Screen.height / 2f;

            PlayAnimation("Fall");
        }

        private void OnChestHit() {
            hitParticles.Play();
            PlayAnimation("Hit");
        }

        private void ShowTapHint() {
            // Only one hint timer exists: a tap stops the pending one and starts a new wait, so
            // the hint shows only after tapHintRefreshTime seconds without a tap (1.5 by default).
            if(tapHintCoroutine != null) {
                StopCoroutine(tapHintCoroutine);
                tapHintCoroutine = null;
            }

            tapHintCoroutine = StartCoroutine(StartShowTapHint());
        }

        private IEnumerator StartShowTapHint() {
            // Each tap hides the hint at once; clearing the field at the end tells ShowTapHint
            // that no timer is pending.
            OnHideHint();
            yield return WaitFor.GetWaitForSecond(tapHintRefreshTime);

            OnRequestHint(handTapSpeed);
            tapHintCoroutine = null;
        }

        private void BonusTimeEnded() {
            InputReader.OnTapDown -= ShowTapHint;
            StopAllCoroutines();
            OnHideHint();
        }

        private void OnChestOpen() {
            AudioManager.Instance.PlaySound(SoundGroup.Chest_Open);

            PlayAnimation("Open");
            openChestParticles.Play();

            StartCoroutine(StartRhythmParticleFly());
        }

        private IEnumerator StartRhythmParticleFly() {
            var main = rhythmChestParticle.main;
            print(main.startDelayMultiplier);
            // Waits until just before the chest particle's run ends, e.g. a lifetime of 1 and a
            // delay of 0.5 give 1.4 seconds.
            var delay = main.startLifetimeMultiplier + main.startDelayMultiplier - .1f;
            yield return WaitFor.GetWaitForSecond(delay);

            var starMain = starParticles.main;
            starMain.customSimulationSpace = GameObject.FindGameObjectWithTag("CanvasCamera").transform;

            GameObject rhythmCounterObj = GameObject.FindGameObjectWithTag(Constant.RHYTHM_COUNTER);
            RectTransform rhythmCounterRect = rhythmCounterObj.GetComponent<RectTransform>();

            var comboCanvasRect = GameManager.Instance.ComboCanvas.GetComponent<RectTransform>();
            var comboCanvas = comboCanvasRect.GetComponent<Canvas>();

            rhythmFlyObj.transform.SetParent(GameManager.Instance.ComboCanvas.transform);
            rhythmFlyObj.transform.rotation = Quaternion.identity;

            var particle = new ParticleSystem.Particle[1];
            rhythmChestParticle.GetParticles(particle);
            // Reads only the first live particle; with none alive, the zeroed entry maps to the
            // particle system's own origin.
            Vector3 screenPoint = GameManager.Instance.MainCamera.WorldToScreenPoint(rhythmChestParticle.transform.TransformPoint(particle[0].position));
            // Turns screen pixels into canvas units and then shifts y down by the canvas height,
            // e.g. screen (400, 900) at scale factor 2 on a canvas 960 high gives (200, -510).
            screenPoint = new Vector2(screenPoint.x / comboCanvas.scaleFactor, screenPoint.y / comboCanvas.scaleFactor);

            screenPoint.y -= comboCanvasRect.rect.height;
            rhythmFlyObj.GetComponent<RectTransform>().anchoredPosition3D = screenPoint;


            starParticles.Play();

            RhythmFly rhythmFlyScript = rhythmFlyObj.GetComponent<RhythmFly>();
            if(rhythmFlyScript != null) {
                // ChestRhythmFly removes this handler once the flight ends, and that removal turns
                // the flight's end into one OnChestRhythmFly event.
                rhythmFlyScript.OnFlyEnd += ChestRhythmFly;

                rhythmFlyScript.Activate();
                rhythmFlyScript.FlyToTargetInCanvas(rhythmCounterRect.anchoredPosition3D);
            }
        }

        private void ChestRhythmFly(ResourceObject obj) {
            obj.OnFlyEnd -= ChestRhythmFly;
            OnChestRhythmFly(obj);
        }

        private void LaunchFollowerParticles(Vector3 startPos, Vector3 target, Transform parent) {
            // Places every follower at startPos under parent with no rotation, then starts its
            // flight toward target.
            for(int i = 0; i < followingParticles.Count; i++) {
                followingParticles[i].transform.SetParent(parent);
                followingParticles[i].GetComponent<RectTransform>().anchoredPosition3D = startPos;
                followingParticles[i].transform.rotation = Quaternion.identity;
                followingParticles[i].Activate();
                followingParticles[i].FlyToTargetInCanvas(target);
            }
        }
    }
}
