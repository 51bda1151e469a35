/*
 * A platform segment that resizes to a given height below its parent and, when 'destroyed', only
 * hides its renderer. Platform drives it through the PlatformPart overrides, switching its
 * BoxCollider on or off and between solid and trigger. Null checks let a missing renderer or
 * collider be skipped.
 */
using UnityEngine;

namespace Drasarex.MB.Core
{
    public class IndestructablePlatform : PlatformPart, IPlatformComponent
    {
        [SerializeField] private ParticleSystem destructionParticles;
        [SerializeField] private Renderer myRenderer;
        private BoxCollider myCollider;

        private void Awake()
        {
            myCollider = GetComponent<BoxCollider>();
        }

        private void OnEnable()
        {
            if (myRenderer != null)
            {
                myRenderer.enabled = true;
            }

            ActivateCollider(true);
            // Re-enabling a part of a platform whose type is Destroyed makes it a trigger, so it
            // no longer blocks; other types get a solid collider. Platform must already be
            // assigned.
            SetIsTrigger(Platform.PlatformType == PlatformTypeEnum.Destroyed);
        }

        public override void Init(float height)
        {
            PlatformPartHeight = height;
            // Example: height 2 gives local y -2 and Y scale 2.
            transform.localPosition = new Vector3(transform.localPosition.x, -height, transform.localPosition.z);
            transform.localScale = new Vector3(transform.localScale.x, height, transform.localScale.z);
            if (myRenderer != null)
            {
                myRenderer.enabled = true;
            }

            ActivateCollider(true);
            SetIsTrigger(false);
        }

        public override void ActivateCollider(bool value)
        {
            if (myCollider != null)
            {
                myCollider.enabled = value;
            }
        }

        public override void DestroyWithParticles()
        {
            destructionParticles.Play();
            Destroy(true);
        }

        public override void SetIsTrigger(bool value)
        {
            if (myCollider != null)
            {
                myCollider.isTrigger = value;
            }
        }

        /// <summary>
        /// withAnimation is not read, and the collider keeps its state, so callers disable it
        /// separately.
        /// </summary>
        public override void Destroy(bool withAnimation = true)
        {
            if (myRenderer != null)
            {
                myRenderer.enabled = false;
            }
        }

        public Platform GetPlatform()
        {
            return Platform;
        }
    }
}
