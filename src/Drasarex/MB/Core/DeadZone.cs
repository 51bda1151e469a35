/*
 * Drives a descending mouth body that closes in on the player each frame and animates how far its
 * mouth is open from how far the body has travelled. Start places the body at startPosition.
 * Through ChangeDeadZoneBehavior and ChangeSpeed it then fixes the pass length and the height the
 * body keeps above the follow target. Update either snaps the body to that height (rapid follow,
 * enabled only in push zones) or lowers it at speedMultiplier until its bottom nears the player,
 * when it raises OnDeadZoneReachTarget and stops. Game, tutorial, pause and boss events toggle the
 * shared blockDeadZoneMovement flag. A short coroutine can take over the mouth animation, and
 * SetMouthOpening waits while it runs.
 */
using System;
using Drasarex.MB.Data;
using Drasarex.MB.UI;
using UnityEngine;

namespace Drasarex.MB.Core
{
    public class DeadZone : MonoBehaviour
    {
        /// <summary>
        /// Raised from OnTriggerEnter with every collider that enters this trigger, before any
        /// zone-specific handling.
        /// </summary>
        public static Action<Collider> OnDeadZoneHit = delegate { };
        /// <summary>
        /// Raised from Update once the body's bottom edge comes within reach of the player; this
        /// component also subscribes to it itself so that it plays the fatality animation.
        /// </summary>
        public static event Action OnDeadZoneReachTarget = delegate { };

        [SerializeField] private Transform myBody;
        [SerializeField] private Transform followTarget;
        [SerializeField] private Animator deadZoneAnimator;
        [SerializeField] private Vector3 startPosition;
        [SerializeField] private Vector3 targetPosition;
        [SerializeField] private Color normalColor;
        [SerializeField] private Color dangerColor;
        [SerializeField] private Material deadZoneMat;
        /// <summary>
        /// Base descent speed in units per second, copied into speedMultiplier outside push zones.
        /// </summary>
        [SerializeField] private float movementSpeed = 2f;

        private Renderer myRenderer;
        /// <summary>
        /// Set by the BlockMovement overloads and cleared by UnblockMovement, ResetAnimatorOnCharge
        /// and PullDeadZoneFully; it only stops the normal descent branch in Update, not rapid
        /// follow.
        /// </summary>
        private bool blockDeadZoneMovement = false;
        private bool isRapidFollowEnabled = false;
        private float distanceY;
        /// <summary>
        /// Height the body keeps above followTarget, fixed in ChangeSpeed as startPosition.y minus
        /// the follow target's height at that moment.
        /// </summary>
        private float rapidFollowTreshold = 0;
        /// <summary>
        /// Vertical distance from startPosition to targetPosition, taken once in ChangeSpeed; it
        /// scales the mouth opening in SetMouthOpening and sets targets in ChangeKeyPositions.
        /// </summary>
        private float deadZonePassLength = 0;
        private float playerDeadZoneHitPointY;
        private float playerHeightOffset = 2;
        private float speedMultiplier = 1f;
        private Player player;
        private Coroutine startResetMouthPosCoroutine;

        private LevelData CurrentLevelData => GameManager.Instance.CurrentLevelData;
        /// <summary>
        /// Looked up by name on every access, so each use asks the animator again.
        /// </summary>
        private int OpenMouthLayer => deadZoneAnimator.GetLayerIndex(WormAnimationEnum.OpenMouth.ToString());

        private void Awake()
        {
            myRenderer = GetComponent<Renderer>();
            // Starts the open-mouth state at normalized time 0, so SetMouthOpening later finds it
            // as the current state on that layer and can scrub it.
            deadZoneAnimator.Play(WormAnimationEnum.OpenMouth.ToString(), OpenMouthLayer, 0f);
            speedMultiplier = movementSpeed;
        }

        private void OnEnable()
        {
            // Tutorial step events are only attached during the tutorial; OnDisable detaches them
            // unconditionally, and removing a handler that was never added has no effect.
            if (PlayerDataManager.Instance.IsTutorial)
            {
                GameManager.OnFirstPushPlatform += BlockMovement;
                TutorialManager.OnFirstPushPlatformDestroy += UnblockMovement;
                GameManager.OnFirstBonusChest += BlockMovement;
                TutorialManager.OnFirstBonusTaken += UnblockMovement;
                PushTimeFiller.OnFirstTimer += BlockMovement;
                TutorialManager.OnAboveFirstRhythm += BlockMovement;
                TutorialManager.OnFirstRhythmTaken += UnblockMovement;
                TutorialManager.OnFirstBoss += BlockMovement;
            }

            GameManager.OnChangeLevelData += ChangeDeadZoneBehavior;
            GameManager.OnPreContinueGame += PullDeadZoneFully;
            GameManager.OnAppPaused += BlockMovement;
            PauseWindow.OnResumeGame += UnblockMovement;
            OnDeadZoneReachTarget += FatalityAnimation;
            Player.OnBeginCharge += ResetAnimatorOnCharge;
            Player.OnNonLethalHit += FakeFatalityAnimation;

            BossLevelManager.OnBossLevelStarted += BlockMovement;
            BossLevelManager.OnBossLevelEnded += UnblockMovement;
        }

        private void OnDisable()
        {
            GameManager.OnChangeLevelData -= ChangeDeadZoneBehavior;
            GameManager.OnPreContinueGame -= PullDeadZoneFully;
            GameManager.OnAppPaused -= BlockMovement;
            PauseWindow.OnResumeGame -= UnblockMovement;
            OnDeadZoneReachTarget -= FatalityAnimation;
            Player.OnBeginCharge -= ResetAnimatorOnCharge;
            Player.OnNonLethalHit -= FakeFatalityAnimation;

            BossLevelManager.OnBossLevelStarted -= BlockMovement;
            BossLevelManager.OnBossLevelEnded -= UnblockMovement;

            // OnAfterPreSpawn is attached only by ChangeDeadZoneBehavior for push zones, but it is
            // detached here as well.
            WorldSpawner.OnAfterPreSpawn -= BlockMovement;
            GameManager.OnFirstPushPlatform -= BlockMovement;
            TutorialManager.OnFirstPushPlatformDestroy -= UnblockMovement;
            GameManager.OnFirstBonusChest -= BlockMovement;
            TutorialManager.OnFirstBonusTaken -= UnblockMovement;
            PushTimeFiller.OnFirstTimer -= BlockMovement;
            TutorialManager.OnAboveFirstRhythm -= BlockMovement;
            TutorialManager.OnFirstRhythmTaken -= UnblockMovement;
            TutorialManager.OnFirstBoss -= BlockMovement;
        }

        private void Start()
        {
            // Positions the body before ChangeSpeed reads startPosition, so the stored threshold
            // equals the body's initial height above the follow target.
            myBody.position = startPosition;

            if (GameManager.Instance != null)
            {
                player = GameManager.Instance.Player;
                ChangeDeadZoneBehavior();
            }
        }

        private void Update()
        {
            // Nothing moves until the game has started.
            if (GameManager.Instance != null && GameManager.Instance.IsGameStarted)
            {
                // True when the body sits more than 0.001 above its kept height over followTarget,
                // meaning the target has dropped faster than the body. Example: target at 5,
                // threshold 3 and body at 8.5 give 0.5 > 0.001.
                var getTooClose = (myBody.position.y - (followTarget.position.y + rapidFollowTreshold)) > 0.001f;
                if (getTooClose)
                {
                    // Remembers the reference height from which mouth opening is measured in
                    // SetMouthOpening.
                    distanceY = followTarget.position.y + rapidFollowTreshold;
                }
                // In rapid-follow mode the body snaps down to its kept height instead of
                // descending at its own speed; this branch runs even while movement is blocked.
                if (isRapidFollowEnabled && getTooClose)
                {
                    // Keeps x and z from targetPosition; ChangeKeyPositions then moves the body
                    // here and recomputes targetPosition from it.
                    startPosition = new Vector3(targetPosition.x, followTarget.position.y + rapidFollowTreshold, targetPosition.z);

                    ChangeKeyPositions();

                    if (CurrentLevelData.ZoneType != ZoneTypeEnum.Dodging_Push)
                    {
                        // Only one reset coroutine runs at a time; its handle is cleared when it
                        // finishes.
                        if (startResetMouthPosCoroutine == null &&
                            CurrentLevelData.ZoneType != ZoneTypeEnum.Dodging_Push)
                        {
                            startResetMouthPosCoroutine = StartCoroutine(StartResetMouthPos());
                        }
                    }

                    SetMouthOpening();
                }
                else if (!blockDeadZoneMovement)
                {
                    // Compares the body's bottom edge (centre minus half its height) with a point
                    // playerHeightOffset above the player. Example: centre 10 and scale 4 give a
                    // bottom of 8; with the player at 5.6, 8 − 5.6 − 2 = 0.4 < 0.5, so the target
                    // is reached.
                    if (myBody.position.y - (myBody.localScale.y / 2) - player.transform.position.y - playerHeightOffset < 0.5f)
                    {
                        // Raised before blocking; after BlockMovement the descent stays stopped
                        // until something unblocks it.
                        OnDeadZoneReachTarget.Invoke();
                        BlockMovement();
                    }
                    else
                    {
                        // Lowers the body by speedMultiplier units per scaled second; for example,
                        // 2.5 at 60 fps moves about 0.042 per frame.
                        var position = myBody.position + (Vector3.up * -1 * Time.deltaTime * speedMultiplier);
                        myBody.position = position;

                        SetMouthOpening();
                    }
                }
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // Called for every collider, whatever the zone type and whether or not a GameManager
            // exists.
            OnDeadZoneHit(other);

            if (GameManager.Instance != null)
            {
                switch (CurrentLevelData.ZoneType)
                {
                    case ZoneTypeEnum.Dodging_Push:
                        // In push zones, colliders on layer 9 are expected to carry an
                        // IPlatformComponent; their whole platform is destroyed and the device
                        // vibrates.
                        if (other.gameObject.layer == 9)
                        {
                            Handheld.Vibrate();
                            var platform = other.gameObject.GetComponent<IPlatformComponent>().GetPlatform();
                            platform.DestroyEntirePlatform(true);
                        }
                        break;
                }
            }
        }

        private void ChangeKeyPositions()
        {
            // Moves the body to startPosition first, so the zone-specific targets below are
            // measured from its new spot.
            myBody.position = startPosition;

            if (GameManager.Instance != null)
            {
                switch (CurrentLevelData.ZoneType)
                {
                    case ZoneTypeEnum.Dodging_Push:
                        // Push zones aim at a point playerHeightOffset below the player rather
                        // than at a fixed distance from the start.
                        playerDeadZoneHitPointY = player.transform.position.y - playerHeightOffset;
                        targetPosition = new Vector3(targetPosition.x, playerDeadZoneHitPointY, targetPosition.z);
                        break;
                    case ZoneTypeEnum.Angle_m90:
                        // Example: a start of 20 with a pass length of 6 gives a target of 14 by
                        // default, and 12 for Angle_m90, which also subtracts playerHeightOffset.
                        targetPosition = new Vector3(targetPosition.x, startPosition.y - deadZonePassLength - playerHeightOffset, targetPosition.z);
                        break;
                    default:
                        targetPosition = new Vector3(targetPosition.x, startPosition.y - deadZonePassLength, targetPosition.z);
                        break;
                }
            }
        }

        private void FakeFatalityAnimation()
        {
            // The fake fatality only plays in push zones; a non-lethal hit elsewhere leaves the
            // animation unchanged.
            if (GameManager.Instance.CurrentLevelData.ZoneType == ZoneTypeEnum.Dodging_Push)
            {
                deadZoneAnimator.Play(WormAnimationEnum.FakeFatality.ToString(), OpenMouthLayer, 0f);
            }
        }

        private void FatalityAnimation()
        {
            deadZoneAnimator.Play(WormAnimationEnum.Fatality.ToString(), OpenMouthLayer, 0f);
        }

        private void SetMouthOpening()
        {
            // Scrubs the mouth only when no reset coroutine owns the animation and the OpenMouth
            // state is current, so a playing fatality animation is not overwritten.
            if (startResetMouthPosCoroutine == null &&
                deadZoneAnimator.GetCurrentAnimatorStateInfo(OpenMouthLayer).IsName(WormAnimationEnum.OpenMouth.ToString()))
            {
                float previousMouthPos = deadZoneAnimator.GetCurrentAnimatorStateInfo(OpenMouthLayer).normalizedTime;
                // Measures travel below distanceY, the reference height recorded in Update; while
                // the body is above it, the mouth is left as it is.
                if (myBody.position.y < distanceY)
                {
                    // Example: distanceY 10, body at 7 and pass length 6 give 0.5; from a previous
                    // time of 0.2 the lerp yields 0.29, easing toward the target over several
                    // frames.
                    float newMouthPos = Math.Abs(myBody.position.y - distanceY) / deadZonePassLength;
                    float animationFrame = Mathf.Lerp(previousMouthPos, newMouthPos, 0.3f);
                    deadZoneAnimator.Play(WormAnimationEnum.OpenMouth.ToString(), OpenMouthLayer, animationFrame);
                }
            }
        }

        /// <summary>
        /// Both boss mechanics stop the mouth; NotDefined leaves it moving.
        /// </summary>
        private void BlockMovement(BossMechanicsEnum bossMechanics)
        {
            switch (bossMechanics)
            {
                case BossMechanicsEnum.Charge:
                case BossMechanicsEnum.BombThrow:
                    BlockMovement();
                    break;
            }
        }

        private System.Collections.IEnumerator StartResetMouthPos()
        {
            var timeForMouthClose = 0.2f;
            var offset = 0f;
            // Starts from wherever the mouth currently is.
            var currentMouthPos = deadZoneAnimator.GetCurrentAnimatorStateInfo(OpenMouthLayer).normalizedTime;
            while (offset < timeForMouthClose)
            {
                // Unscaled time lets the mouth close even when the time scale is zero.
                offset += Time.unscaledDeltaTime;
                // Example: starting from 0.6, after 0.1 s the frame is 0.3; Mathf.Lerp clamps t,
                // so the last step lands on 0.
                var animationFrame = Mathf.Lerp(currentMouthPos, 0f, offset / timeForMouthClose);
                deadZoneAnimator.Play(WormAnimationEnum.OpenMouth.ToString(), OpenMouthLayer, animationFrame);
                yield return null;
            }
            // Clearing the handle lets Update and SetMouthOpening drive the mouth again.
            startResetMouthPosCoroutine = null;
        }

        private void ResetAnimatorOnCharge()
        {
            // On Player.OnBeginCharge this restarts the open-mouth state without a layer or time
            // argument and lifts any block, so the descent resumes.
            deadZoneAnimator.Play(WormAnimationEnum.OpenMouth.ToString());
            blockDeadZoneMovement = false;
        }

        private void UnblockMovement()
        {
            blockDeadZoneMovement = false;
        }

        private void BlockMovement()
        {
            blockDeadZoneMovement = true;
        }

        private void PullDeadZoneFully()
        {
            // A boss level keeps the mouth blocked until it ends (BossLevelManager.OnBossLevelEnded).
            if (CurrentLevelData.ZoneType != ZoneTypeEnum.Boss)
                UnblockMovement();

            // Start and target both collapse to the kept height above the follow target;
            // deadZonePassLength is left as it was, since ChangeSpeed is not called here.
            startPosition = new Vector3(targetPosition.x, followTarget.position.y + rapidFollowTreshold, targetPosition.z);
            targetPosition = new Vector3(targetPosition.x, followTarget.position.y + rapidFollowTreshold, targetPosition.z);
            // Moves this GameObject's transform, whereas Update and ChangeKeyPositions move
            // myBody.
            transform.position = startPosition;
            deadZoneAnimator.Play(WormAnimationEnum.OpenMouth.ToString());
        }

        public void ResetFollowTarget()
        {
            followTarget = GameManager.Instance.CameraFollower.CameraHolder;
        }

        /// <summary>
        /// Only swaps the reference; rapidFollowTreshold keeps the offset that was computed against
        /// the earlier target.
        /// </summary>
        public void ChangeFollowTarget(Transform target)
        {
            followTarget = target;
        }

        private void ChangeDeadZoneBehavior()
        {
            switch (GameManager.Instance.CurrentLevelData.ZoneType)
            {
                case ZoneTypeEnum.Dodging_Push:
                    // Writes the color of the serialized deadZoneMat, unlike ChangeColor, which
                    // goes through the renderer's material.
                    deadZoneMat.color = dangerColor;
                    isRapidFollowEnabled = true;
                    // Push zones use a fixed speed of 2.5 instead of movementSpeed.
                    speedMultiplier = 2.5f;
                    // Removed before adding so push zones in a row hold one handler; the default
                    // branch removes it, and OnDisable also detaches it.
                    WorldSpawner.OnAfterPreSpawn -= BlockMovement;
                    WorldSpawner.OnAfterPreSpawn += BlockMovement;
                    if (startResetMouthPosCoroutine != null)
                    {
                        StopCoroutine(startResetMouthPosCoroutine);
                    }
                    // Any running reset is restarted, so the mouth closes from its current
                    // position when a push zone begins.
                    startResetMouthPosCoroutine = StartCoroutine(StartResetMouthPos());
                    break;
                default:
                    WorldSpawner.OnAfterPreSpawn -= BlockMovement;
                    speedMultiplier = movementSpeed;
                    isRapidFollowEnabled = false;
                    deadZoneMat.color = normalColor;
                    break;
            }
            // ChangeSpeed only fills the pass length and threshold on its first effective call, so
            // later level changes keep the original values.
            ChangeSpeed();
        }

        public void ChangeSpeed()
        {
            // Acts only while the pass length is still unset (below 0.01). Example: start 10,
            // target 4 and follow target at 7 give a pass length of 6 and a threshold of 3.
            if (deadZonePassLength < .01f)
            {
                deadZonePassLength = startPosition.y - targetPosition.y;
                rapidFollowTreshold = startPosition.y - followTarget.position.y;
            }
        }

        public void ChangeColor(Color newColor)
        {
            // In Unity, Renderer.material gives this renderer its own material instance, so this
            // color change stays on this renderer.
            myRenderer.material.color = newColor;
        }
    }
}
