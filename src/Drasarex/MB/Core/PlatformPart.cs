/*
 * Base for one segment of a Platform. It carries the segment's type and height and a public
 * reference to its owning Platform. It also declares the sizing, destruction and collider
 * operations that Platform calls on each part.
 */
using UnityEngine;

namespace Drasarex.MB.Core
{
    [System.Serializable]
    public abstract class PlatformPart : MonoBehaviour
    {
        [SerializeField] protected PlatformPartTypeEnum platformPartType;
        public Platform Platform;

        public PlatformPartTypeEnum PlatformPartType { get { return platformPartType;} }
        public float PlatformPartHeight { get; protected set; }

        public abstract void Init(float height);
        public abstract void Destroy(bool withAnimation = true);
        public abstract void DestroyWithParticles();
        public abstract void ActivateCollider(bool value);
        public abstract void SetIsTrigger(bool value);
    }
}
