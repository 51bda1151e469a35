/*
 * Implements a breakable slice of a platform that the player destroys or, when it is taller than
 * one unit, pushes down. Init sizes the part to a height, resets materials, highlight and
 * collider, and then does one of three things: lays out pooled push-level markers, sets up the
 * bonus chest, or hides the chest. Hit either plays hit particles on tall parts or destroys short
 * ones with particles. Push shrinks the part step by step and raises its events once nothing would
 * remain. Destroy hides the part, its markers and its chest, marks the owning Platform as passed,
 * and raises OnDestruction last.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Drasarex.MB.Core
{
    public class DestructablePlatform : PlatformPart, IPlatformComponent
    {

        /// <summary>
        /// Local y of the first push-level marker under the Platform. Each further marker sits one
        /// unit lower.
        /// </summary>
        [SerializeField] private float pivotOffset = -0.5f;
        /// <summary>
        /// Amount subtracted from the y scale on each Push call.
        /// </summary>
        [SerializeField] private float pushSpeed = 0.3f;
        [SerializeField] private Renderer myRenderer;
        [SerializeField] private BonusObject BonusObject;
        [SerializeField] private Animator destructionAnimator;
        /// <summary>
        /// Scratch vector reused by Destroy to place the destruction animation.
        /// </summary>
        private Vector3 destructionAnimatorPos;
        [SerializeField] private GameObject pushPlatformLevelPrefab;
        [SerializeField] private Vector3 pushPlatformImagePrimaryScale;
        [SerializeField] private Vector3 pushPlatformImageSecondaryScale;
        [SerializeField] private ParticleSystem destructionParticles;
        [SerializeField] private ParticleSystem hitParticles;
        [SerializeField] private Material highlightMaterial;
        [SerializeField] private Material defaultMaterial;
        [SerializeField] private Animator highlightAnimator;
        private MeshRenderer highlightRenderer;
        private BoxCollider myCollider;
        /// <summary>
        /// PlatformPartHeight is set in Init, so a part counts as a push platform only after Init
        /// has run with a height above 1.
        /// </summary>
        public bool IsForPush => PlatformPartHeight > 1f;
        public SpecialZoneType SpecialZoneType { get; private set;}

        /// <summary>
        /// Pooled marker objects handed out by GeneratePushPlatformLevels, kept here so they can be
        /// returned later.
        /// </summary>
        private List<GameObject> pushPlatformLevelArr = new List<GameObject>();
        /// <summary>
        /// These delegates start as empty lambdas, so they can be invoked without a null check. The
        /// static event is shared by every instance.
        /// </summary>
        public Action OnDestruction = () => { };
        public static event Action OnPushPlatformFullDestroy = () => { };
        public Action<DestructablePlatform> OnPushPlatformDissapear = _ => { };
        private void OnDisable()
        {
            // Rebind resets the animator's state, so the next activation starts the Destroy clip
            // from the beginning.
            destructionAnimator.Rebind();
            destructionAnimator.gameObject.SetActive(false);
            DeactivatePushPlatformLevels();
        }

        public override void Init(float height)
        {
            // Moves the part down by its height and stretches it to that height. For example, a
            // height of 3 gives local y -3 and y scale 3.
            transform.localPosition = new Vector3(transform.localPosition.x, -height, transform.localPosition.z);
            transform.localScale = new Vector3(transform.localScale.x, height, transform.localScale.z);
            // The components are cached here, which is why ActivateCollider and SetIsTrigger guard
            // against null when they are called before Init.
            highlightRenderer = highlightAnimator.GetComponent<MeshRenderer>();
            myCollider = GetComponent<BoxCollider>();
            // Set before anything reads IsForPush or Destroy picks its animation height.
            PlatformPartHeight = height;
            myRenderer.material = defaultMaterial;
            SpecialZoneType = Platform.PlatformBonusType;
            highlightAnimator.enabled = false;
            highlightRenderer.enabled = false;
            myCollider.enabled = true;
            myRenderer.enabled = true;
            // Runs after highlightRenderer is cached, so the highlight is switched off and the
            // default material is set again.
            ActivateHighlight(false);
            SetIsTrigger(false);

            // Push platforms get markers and no chest. Parts of a platform that is not wholly
            // destructable set up the chest, and all other parts hide it.
            if (Platform.PlatformBonusType == SpecialZoneType.PushPlatform)
            {
                GeneratePushPlatformLevels(height);
                BonusObject.ToggleBonus(false);
            }
            else if (!Platform.IsWholeDestructable)
            {
                BonusObject.Init(SpecialZoneType, transform.localPosition, transform.localScale.x);
            }
            else
            {
                BonusObject.ToggleBonus(false);
            }
        }

        /// <summary>
        /// Lays out one pooled marker per unit of height, stacked downward under the owning
        /// Platform. For example, with a height of 3 and a pivotOffset of -0.5, markers go to local
        /// y -0.5, -1.5 and -2.5.
        /// </summary>
        private void GeneratePushPlatformLevels(float height)
        {
            // Without a prefab assigned, no markers are made, even on a push platform.
            if (!pushPlatformLevelPrefab) return;

            // Returns any earlier markers first, so calling Init again does not stack a second
            // set.
            DeactivatePushPlatformLevels();

            Vector3 pushPlatformSpawnPoint = Vector3.zero;
            pushPlatformSpawnPoint.y += pivotOffset;

            for (int i = 0; i < height; i++)
            {
                GameObject pushLevelObj = WorldSpawner.Instance.pushPlatformsLevelPooler.GetObjectFromPool();
                // Markers are parented to the Platform rather than this part, so they keep their
                // size while the part's scale changes.
                pushLevelObj.transform.SetParent(Platform.transform);
                pushLevelObj.transform.localPosition = new Vector3(pushPlatformSpawnPoint.x, pushPlatformSpawnPoint.y - i, pushPlatformSpawnPoint.z);
                pushLevelObj.SetActive(true);
                pushPlatformLevelArr.Add(pushLevelObj);

                var pushPlatformLevel = pushLevelObj.GetComponent<PushPlatformLevel>();
                if(pushPlatformLevel != null)
                {
                    // The marker collider matches the part's width and depth and is 0.2 units
                    // thick.
                    pushPlatformLevel.SetColliderSize(new Vector3(transform.localScale.x, 0.2f, transform.localScale.z));
                    // With a whole-number height, the lowest marker gets the primary image scale
                    // and the others get the secondary scale.
                    Vector3 imageScale = i == height - 1 ? pushPlatformImagePrimaryScale : pushPlatformImageSecondaryScale;
                    pushPlatformLevel.SetLevelImageSize(imageScale);
                }

            }
        }

        /// <summary>
        /// Deactivates only markers still parented to this Platform, so a pooled object that has
        /// since moved to another parent stays active. The list is emptied in every case.
        /// </summary>
        public void DeactivatePushPlatformLevels()
        {
            if (pushPlatformLevelArr != null && pushPlatformLevelArr.Count > 0)
            {
                for (int i = 0; i < pushPlatformLevelArr.Count; i++)
                {
                    if (Platform.transform == pushPlatformLevelArr[i].transform.parent)
                    {
                        pushPlatformLevelArr[i].SetActive(false);
                    }
                }
            }

            pushPlatformLevelArr.Clear();
        }

        public void StopPlatform()
        {
            Platform.StopPlatform();
        }

        public override void Destroy(bool withAnimation = true)
        {
            // The animation is skipped when it is not wanted or when the Platform is already
            // passed, so a second destruction shows no animation.
            if (withAnimation && !Platform.IsPassed)
            {
                destructionAnimator.gameObject.SetActive(true);
                destructionAnimatorPos = destructionAnimator.transform.position;
                // The effect is placed at the player's x. Its height is the player's y for tall
                // parts and the part's own y otherwise.
                destructionAnimatorPos.x = GameManager.Instance.Player.transform.position.x;
                destructionAnimatorPos.y = PlatformPartHeight > 1 ? GameManager.Instance.Player.transform.position.y : transform.position.y;
                destructionAnimator.transform.position = destructionAnimatorPos;
                destructionAnimator.Play("Destroy");
            }

            DeactivatePushPlatformLevels();
            BonusObject.ToggleBonus(false);
            ActivateHighlight(false);
            Platform.DisablePlatformTriggers();
            // Marking the Platform as passed here is what makes later Destroy calls skip the
            // animation.
            Platform.IsPassed = true;
            myRenderer.enabled = false;
            ActivateCollider(false);

            // Raised only after every visual and collider change, so listeners see the part
            // already gone.
            OnDestruction();
        }

        public override void DestroyWithParticles()
        {
            // The height is chosen the same way as in Destroy.
            float particlesY = PlatformPartHeight > 1f ? GameManager.Instance.Player.transform.position.y : transform.position.y;
            // z is fixed at 0 here, while PlayHitParticles keeps the particle system's own z.
            destructionParticles.transform.position = new Vector3(GameManager.Instance.Player.transform.position.x, particlesY, 0);
            destructionParticles.Play();
            // Uses the default withAnimation of true, so particles and the animation can play
            // together.
            Destroy();
        }

        /// <summary>
        /// Tall parts only flash hit particles here, because their shrinking is driven through
        /// Push.
        /// </summary>
        public void Hit()
        {
            if (IsForPush)
            {
                PlayHitParticles();
            }
            else
            {
                DestroyWithParticles();
            }
        }

        private void PlayHitParticles()
        {
            hitParticles.transform.position = new Vector3(GameManager.Instance.Player.transform.position.x, GameManager.Instance.Player.transform.position.y, hitParticles.transform.position.z);
            hitParticles.Play();
        }

        public void Push()
        {
            // For example, with a y scale of 1 and pushSpeed 0.3, calls leave 0.7, 0.4 and 0.1.
            // The next call gives -0.2 and takes the else branch.
            float currHeight = transform.localScale.y - pushSpeed;
            if (currHeight > 0)
            {
                transform.localScale = new Vector3(transform.localScale.x, currHeight, transform.localScale.z);
                // Only side triggers are disabled while the part is still shrinking.
                Platform.DisableSidePlatformTriggers();
            }
            else
            {
                // This branch does not change the scale. It raises the notification and both
                // events, passing this part so listeners know which one disappeared.
                GameNotifications.Instance.PlayPerfectNotification();
                OnPushPlatformFullDestroy();
                OnPushPlatformDissapear(this);
            }
        }

        public Platform GetPlatform()
        {
          return Platform;
        }

        public override void ActivateCollider(bool value)
        {
            // The null guard allows calls before Init has cached the collider.
            if(myCollider != null)
            {
                myCollider.enabled = value;
            }
        }

        public override void SetIsTrigger(bool value)
        {
            if (myCollider != null)
            {
                myCollider.isTrigger = value;
            }
        }

        /// <summary>
        /// Switches between the highlight material and the default material, and turns the
        /// highlight object's animator and renderer on or off to match. myRenderer itself is used
        /// without a null check.
        /// </summary>
        public void ActivateHighlight(bool value)
        {
            if (value)
            {
                if(highlightAnimator != null)
                {
                    highlightAnimator.enabled = true;
                }
                if (highlightRenderer != null)
                {
                    highlightRenderer.enabled = true;
                }

                myRenderer.material = highlightMaterial;
            }
            else
            {
                if (highlightAnimator != null)
                {
                    highlightAnimator.enabled = false;
                }
                if (highlightRenderer != null)
                {
                    highlightRenderer.enabled = false;
                }

                myRenderer.material = defaultMaterial;
            }
        }
    }
}
