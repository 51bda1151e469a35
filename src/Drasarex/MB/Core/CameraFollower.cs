/*
 * Moves the camera holder down after a target, and changes this object's local pose for zone
 * changes and shakes. Update pulls cameraHolder toward a point 3.2 units below the target.
 * OnChangeLevelData picks a ZoneOrientation and blends this transform's local position and
 * rotation to it. ShakeCamera jitters that local position around startShakePos, which the blend
 * also updates so shakes return to the new pose.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Drasarex.MB.Core
{
    /// <summary>
    /// A local camera pose for one zone type. The rotation is in Euler degrees, and changeDuration
    /// is in unscaled seconds.
    /// </summary>
    [System.Serializable]
    public class ZoneOrientation
    {
        public ZoneTypeEnum zoneType;
        public Vector3 TargetPosition;
        public Vector3 TargetRotation;
        public float changeDuration;
    }


    public class CameraFollower : MonoBehaviour
    {
        [SerializeField] private GameObject target;

        [Space] [SerializeField] private float followSpeed = 1;
        [SerializeField] private float shakeDuration = 0.15f;
        [SerializeField] private float shakeMagnitude = 0.5f;
        [SerializeField] private float cameraViewOffset = 3;
        [SerializeField] private float cameraViewSpeedUpOffset = 15;
        [SerializeField] private bool blockShake = false;
        [SerializeField] private List<ZoneOrientation> zoneOrientations = new List<ZoneOrientation>();
        [Space] [SerializeField] private Vector3 bonusTargetOffset;
        private Vector3 innerOffset;
        [SerializeField] private Transform cameraHolder;
        private Vector3 initialCameraPos, targetPos, startShakePos;
        private Coroutine shakeCoroutine;
        private float currentFollowSpeed = 0;

        /// <summary>
        /// Target position plus innerOffset, which is non-zero only in bonus zones.
        /// </summary>
        private Vector3 TargetPos => target.transform.position + innerOffset;
        public Transform CameraHolder => cameraHolder;

        public float ShakeMagnitude
        {
            get { return shakeMagnitude; }
            set { shakeMagnitude = value; }
        }

        /// <summary>
        /// Subscriptions are made once here. OnDisable removes them, and nothing adds them back if
        /// the object is enabled again.
        /// </summary>
        private void Start()
        {
            currentFollowSpeed = followSpeed;
            targetPos = cameraHolder.position;
            initialCameraPos = cameraHolder.position;
            innerOffset = Vector3.zero;
            PlayerAnimationHandler.OnChestHit += ShakeCamera;
            PlayerAnimationHandler.OnChestOpen += BonusChestOpen;
            GameManager.OnChangeLevelData += OnChangeLevelData;
        }

        private void OnDisable()
        {
            PlayerAnimationHandler.OnChestHit -= ShakeCamera;
            PlayerAnimationHandler.OnChestOpen -= BonusChestOpen;
            GameManager.OnChangeLevelData -= OnChangeLevelData;
        }

        /// <summary>
        /// The goal point is updated only while the target is less than cameraViewOffset above the
        /// holder. The holder moves only while it is more than 0.05 above that point, so it follows
        /// downward and never climbs. Each frame it covers deltaTime × speed of the remaining gap,
        /// for example 2% at speed 1 and deltaTime 0.02, or 6% when tripled.
        /// </summary>
        private void Update()
        {
            if (TargetPos.y - cameraHolder.position.y < cameraViewOffset)
            {
                targetPos.y = TargetPos.y - 3.2f;
                targetPos.z = TargetPos.z + initialCameraPos.z;
            }

            // The speed is tripled while the target is within cameraViewSpeedUpOffset below the
            // holder or anywhere above it.
            if (TargetPos.y - cameraHolder.position.y > -cameraViewSpeedUpOffset)
                currentFollowSpeed = followSpeed * 3;
            else currentFollowSpeed = followSpeed;

            if (cameraHolder.position.y - targetPos.y > 0.05f)
                cameraHolder.position = Vector3.Lerp(cameraHolder.position, targetPos, Time.deltaTime * currentFollowSpeed);
        }

        /// <summary>
        /// After the chest opens, the camera ignores chest-hit shakes and zone changes.
        /// </summary>
        private void BonusChestOpen()
        {
            PlayerAnimationHandler.OnChestHit -= ShakeCamera;
            GameManager.OnChangeLevelData -= OnChangeLevelData;
        }

        /// <summary>
        /// The level's zone type sets innerOffset, but the orientation can be overridden. A bonus
        /// zone for the player's current zone wins, then a boss zone.
        /// </summary>
        private void OnChangeLevelData()
        {
            ZoneTypeEnum zoneType = GameManager.Instance.CurrentLevelData.ZoneType;

            switch (zoneType)
            {
                case ZoneTypeEnum.Bonus:
                    innerOffset = bonusTargetOffset;
                    break;
                default:
                    innerOffset = Vector3.zero;
                    break;
            }

            if (PlayerDataManager.Instance.CheckBonusZone(GameManager.Instance.Player.SessionData.currentZone))
            {
                zoneType = ZoneTypeEnum.Bonus;
            }
            else
            {
                if (PlayerDataManager.Instance.CheckBossZone(GameManager.Instance.Player.SessionData.currentZone))
                {
                    zoneType = ZoneTypeEnum.Boss;
                }
            }

            StartCoroutine(StartChangeCameraOrientation(zoneType));
        }

        /// <summary>
        /// Uses the first entry for the zone type and does nothing if none matches or the pose
        /// already matches. unscaledDeltaTime lets the blend run while time scale is 0. With a
        /// duration of 0, the loop is skipped and the pose snaps.
        /// </summary>
        private IEnumerator StartChangeCameraOrientation(ZoneTypeEnum zoneType)
        {
            ZoneOrientation orientationData = zoneOrientations.FirstOrDefault(o => o.zoneType == zoneType);

            if (orientationData != null)
            {
                Vector3 currentPosition = transform.localPosition;
                Quaternion currentRotation = transform.localRotation;
                Vector3 targetPosition = orientationData.TargetPosition;
                Quaternion targetRotation = Quaternion.Euler(orientationData.TargetRotation.x, orientationData.TargetRotation.y,
                    orientationData.TargetRotation.z);
                float duration = orientationData.changeDuration;

                if (currentRotation != targetRotation || currentPosition != targetPosition)
                {
                    float lerpValue = 0;
                    float elapsed = 0;

                    while (elapsed < duration)
                    {
                        elapsed += Time.unscaledDeltaTime;
                        lerpValue = Mathf.Clamp01(elapsed / duration);
                        transform.localPosition = Vector3.Lerp(currentPosition, targetPosition, lerpValue);
                        transform.localRotation = Quaternion.Lerp(currentRotation, targetRotation, lerpValue);
                        yield return null;
                    }

                    // The finished pose becomes the rest point that later shakes restore.
                    startShakePos = targetPosition;
                    transform.localPosition = targetPosition;
                    transform.localRotation = targetRotation;
                }
            }

            yield return null;
        }

        private void ShakeCamera()
        {
            if (blockShake) return;

            // shakeCoroutine is never cleared, so after the first shake every call takes the
            // second branch. That branch first resets to the saved rest point, so the new shake
            // doesn't take a jittered spot as its start.
            if (shakeCoroutine == null) shakeCoroutine = StartCoroutine(StartShake());
            else
            {
                transform.localPosition = startShakePos;
                shakeCoroutine = StartCoroutine(StartShake());
            }
        }

        /// <summary>
        /// Each frame for shakeDuration seconds, the camera is offset randomly by up to
        /// shakeMagnitude on x and y. It then returns to where it started.
        /// </summary>
        private IEnumerator StartShake()
        {
            float elapsed = 0;
            startShakePos = transform.localPosition;

            while (elapsed < shakeDuration)
            {
                float xVal = Random.Range(-1f, 1f) * shakeMagnitude;
                float yVal = Random.Range(-1f, 1f) * shakeMagnitude;
                // Only x and y jitter; z keeps the rest depth.
                transform.localPosition = startShakePos + new Vector3(xVal, yVal, 0);
                elapsed += Time.deltaTime;
                yield return null;
            }

            transform.localPosition = startShakePos;
        }
    }
}
