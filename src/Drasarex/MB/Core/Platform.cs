/*
 * A platform built from left, middle and right parts that slides back and forth along x within
 * bounds derived from its middle width. Init sizes the middle part and gives all three parts one
 * height. It then works out the speed and places the side parts and the starting x. Until Init
 * runs, speed and bounds are zero, so the platform stays put. The applied speed is platformSpeed
 * times a multiplier: ChangeSpeed replaces the multiplier and StopPlatform zeroes the speed. The
 * remaining methods pass trigger, highlight, collider and destruction requests down to the parts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Drasarex.MB.Core
{
    public class Platform : MonoBehaviour
    {
        [SerializeField] private PlatformPart leftPlatform;
        [SerializeField] private PlatformPart rightPlatform;
        [SerializeField] private PlatformPart middlePlatform;
        [SerializeField] private float middlePlatformWidth;
        [SerializeField] private float platformSpeed, resumeSpeedTime;
        /// <summary>
        /// currentSpeed is the per-second x speed that Update applies; it stays zero until
        /// CalculateSpeed runs.
        /// </summary>
        private float currentSpeed = 0, speedMultiplier = 1;
        [SerializeField] private PlatformTypeEnum platformType;

        /// <summary>
        /// Filled by Init in left, middle, right order; ToggleHighlightDestructable walks it.
        /// </summary>
        private List<PlatformPart> PlatformParts = new List<PlatformPart>();

        /// <summary>
        /// Limits of the platform's x travel, set by SetStartPosition.
        /// </summary>
        private float maxXDestructable;
        private float minXDestructable;

        private bool isMovingRight = true;
        private Vector3 movementVector;

        public PlatformTypeEnum PlatformType
        {
            get { return platformType; }
        }

        public bool IsWholeDestructable { get; private set; }
        public SpecialZoneType PlatformBonusType { get; private set; }
        public int LocksCount { get; private set; }

        public bool IsPassed { get; set; }

        public float FloatSpeed
        {
            get { return platformSpeed; }
        }

        public float PlatformHeight
        {
            get { return middlePlatform.PlatformPartHeight; }
        }

        public float MiddlePlatformWidth
        {
            get { return middlePlatformWidth; }
        }
        
        public float GetPlatformPositionY
        {
            get{return transform.position.y; }
        }

        public Vector3 GetMiddlePlatformPosition
        {
            get { return middlePlatform.transform.position; }
        }

        public PlatformPart GetMiddlePlatformPart
        {
            get { return middlePlatform;}
        }

        public void Init(float middlePartWidth, float platformHeight, float platformSpeed, float speedMultipier, SpecialZoneType platformBonusType, int locksCount = 1, bool randomPositionX = true, bool isWholeDestructable = false)
        {
            IsPassed = false;
            IsWholeDestructable = isWholeDestructable;
            // Only Normal platforms keep their bonus zone; other types get NotDefined, so a
            // PushPlatform bonus cannot zero their speed.
            if (platformType == PlatformTypeEnum.Normal)
            {
                PlatformBonusType = platformBonusType;
            }
            else
            {
                PlatformBonusType = SpecialZoneType.NotDefined;
            }

            this.platformSpeed = platformSpeed;
            this.speedMultiplier = speedMultipier;
            middlePlatformWidth = middlePartWidth;
            LocksCount = locksCount;
            middlePlatform.transform.localScale = new Vector3(middlePlatformWidth, middlePlatform.transform.localScale.y, middlePlatform.transform.localScale.z);
            // The starting direction is a coin flip.
            isMovingRight = UnityEngine.Random.Range(0f, 1f) > 0.5f;
            PlatformParts.Add(leftPlatform);
            PlatformParts.Add(middlePlatform);
            PlatformParts.Add(rightPlatform);
            // All three parts share one height, which is why PlatformHeight can read the middle
            // part's.
            PlatformParts.ForEach(p => p.Init(platformHeight));
            // This must follow the PlatformBonusType assignment, since a PushPlatform bonus zeroes
            // the speed.
            CalculateSpeed();

            SetStartPosition(randomPositionX);
        }

        private void SetStartPosition(bool randomPositionX)
        {
            // Fixed layout widths in world units. The side parts sit a whole game-zone width
            // beyond the middle part's edge, and travel keeps within the half-screen width.
            var gameZoneWidth = 10f;
            var screenHalfWidth = 4.5f;
            var middlePartHalfWidth = middlePlatformWidth * 0.5f;
            // Example: middle width 3 gives side parts at local x 11.5 and -11.5.
            var sidePlatformOffset = gameZoneWidth + middlePartHalfWidth;

            var tempLocalPosition = rightPlatform.transform.localPosition;
            rightPlatform.transform.localPosition = new Vector3(sidePlatformOffset, tempLocalPosition.y, tempLocalPosition.z);
            tempLocalPosition = leftPlatform.transform.localPosition;
            leftPlatform.transform.localPosition = new Vector3(-sidePlatformOffset, tempLocalPosition.y, tempLocalPosition.z);

            // Keeps the middle part's edges within 4.5 of the centre: width 3 gives bounds of 3
            // and -3, and width 9 gives 0 on both sides.
            maxXDestructable = screenHalfWidth - middlePlatformWidth * 0.5f;
            minXDestructable = -maxXDestructable;
            // Without random placement the platform is centred at x 0; y and z keep their current
            // values.
            var randomPosX = randomPositionX ? UnityEngine.Random.Range(minXDestructable, maxXDestructable) : 0;
            transform.position = new Vector3(randomPosX, transform.position.y, transform.position.z);
        }


        private void Update()
        {
            if (isMovingRight)
            {
                // The direction flips only once the position is already past the bound, so the
                // platform can overshoot by up to one frame's step before turning back.
                if (transform.localPosition.x > maxXDestructable)
                {
                    isMovingRight = false;
                }
                else
                {
                    movementVector = transform.localPosition;
                    movementVector.x += Time.deltaTime * currentSpeed;
                    // Vector3.Lerp clamps t to 0..1. With currentSpeed 1 or more, the whole step
                    // Time.deltaTime * currentSpeed is applied; below 1, only that fraction of it.
                    // Example: speed 0.5 and deltaTime 0.02 give a step of 0.01 and a move of
                    // 0.005.
                    transform.localPosition = Vector3.Lerp(transform.localPosition, movementVector, currentSpeed);
                }
            }
            else
            {
                if (transform.localPosition.x < minXDestructable)
                {
                    isMovingRight = true;
                }
                else
                {
                    movementVector = transform.localPosition;
                    movementVector.x -= Time.deltaTime * currentSpeed;
                    transform.localPosition = Vector3.Lerp(transform.localPosition, movementVector, currentSpeed);
                }
            }
        }

        /// <summary>
        /// The value replaces the previous multiplier rather than scaling it.
        /// </summary>
        public void ChangeSpeed(float value)
        {
            speedMultiplier = value;
            CalculateSpeed();
        }

        private void CalculateSpeed()
        {
            switch (PlatformBonusType)
            {
                case SpecialZoneType.PushPlatform:
                    // This overwrites platformSpeed itself, so later ChangeSpeed calls still give
                    // zero for a push-zone platform.
                    platformSpeed = 0;
                    break;
                default:
                    break;
            }

            currentSpeed = platformSpeed * speedMultiplier;
        }

        public void DisableSidePlatformTriggers()
        {
            // The side parts become triggers while the middle part stays solid.
            leftPlatform.SetIsTrigger(true);
            rightPlatform.SetIsTrigger(true);
        }

        public void DisablePlatformTriggers()
        {
            leftPlatform.SetIsTrigger(true);
            middlePlatform.SetIsTrigger(true);
            rightPlatform.SetIsTrigger(true);
            // Highlights are switched off together with the triggers.
            ToggleHighlightDestructable(false);
        }

        public void ToggleHighlightDestructable(bool isOn = true)
        {
            for (int i = 0; i < PlatformParts.Count; i++)
            {
                // Only parts whose type is Destructable are highlighted.
                if (PlatformParts[i].PlatformPartType == PlatformPartTypeEnum.Destructable)
                {
                    (PlatformParts[i] as DestructablePlatform).ActivateHighlight(isOn);
                }
            }
        }

        public void DestroyEntirePlatform(bool withParticles)
        {
            if (withParticles)
            {
                leftPlatform.DestroyWithParticles();
                rightPlatform.DestroyWithParticles();
                middlePlatform.DestroyWithParticles();
            }
            else
            {
                leftPlatform.Destroy();
                rightPlatform.Destroy();
                middlePlatform.Destroy();
            }

            // Colliders are turned off in both branches, because a part's Destroy may only hide
            // it, as IndestructablePlatform's does.
            leftPlatform.ActivateCollider(false);
            rightPlatform.ActivateCollider(false);
            middlePlatform.ActivateCollider(false);
        }

        public void StopPlatform()
        {
            // Both are zeroed, so ChangeSpeed still gives zero until Init sets platformSpeed
            // again.
            platformSpeed = 0;
            currentSpeed = 0;
        }

        public Platform GetPlatform()
        {
            return this;
        }

        private IEnumerator StartResumeSpeed()
        {
            var timeToResumeSpeed = Time.unscaledTime + resumeSpeedTime;

            while (timeToResumeSpeed > Time.unscaledTime)
            {
                yield return null;
            }

            currentSpeed = platformSpeed;
        }
    }
}
