/*
 * A collectible that the player takes by touching it. Entering its trigger raises
 * OnRhythmCollided, adds gainCount to the player's resource and sends a pooled fly icon from its
 * screen position toward the rhythm counter. If a platform is destroyed while the player is about
 * level with it, the next jump shrinks it and turns off its collider. Init resets it for reuse
 * from the pool.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Drasarex.MB.Core;
using Drasarex.MB.UI;
using Drasarex.MB.Data;

namespace Drasarex.MB.Core
{
    public class RhythmObject : ResourceObject
    {
        [SerializeField] private TweenScale tweenScale;
        [SerializeField] private float destructionWithPlatformOffset = 1f;

        public static event Action<RhythmObject> OnRhythmCollided = (a) => { };
        public event Action<RhythmFly> OnFlyObjectSpawn = (a) => { };

        void Awake()
        {
            Init();
        }

        void OnEnable()
        {
            Player.OnDestroyPlatform += OnDestroyedPlatform;
        }

        /// <summary>
        /// Also drops the jump subscription, which OnDestroyedPlatform may have added.
        /// </summary>
        void OnDisable()
        {
            ActivateAll(false);
            Player.OnJump -= DeactivateRhythm;
            Player.OnDestroyPlatform -= OnDestroyedPlatform;
        }

        public override void Init()
        {
            tweenScale.ResetToBeginning();
            ActivateAll(true);
        }

        private void ActivateAll(bool activate)
        {
            ActivateCollider(activate);
            ActivateObject(activate);
        }

        /// <summary>
        /// When the player leaves the trigger, the object stops listening for jumps and
        /// deactivates.
        /// </summary>
        private void OnTriggerExit(Collider other)
        {
            if (other.CompareTag(Constant.PLAYER))
            {
                Player.OnJump -= DeactivateRhythm;
                ActivateAll(false);
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag(Constant.PLAYER))
            {
                OnRhythmCollided.Invoke(this);
                Collide();
            }
        }

        private void OnDestroyedPlatform()
        {
            float playerHeight = GameManager.Instance.Player.transform.position.y;
            // Example: with an offset of 1, a rhythm at y 2.5 reacts when the player is between y
            // 1.5 and 3.5.
            bool followPlatform = Math.Abs(transform.position.y - playerHeight) <= destructionWithPlatformOffset;

            if (followPlatform)
            {
                Player.OnJump += DeactivateRhythm;
            }
        }

        private void DeactivateRhythm()
        {
            tweenScale.PlayForward();
            Player.OnJump -= DeactivateRhythm;
            ActivateCollider(false);
        }

        public void Collide()
        {
            AudioManager.Instance.PlaySound(SoundGroup.Collect);

            // Detached so it no longer moves with a platform.
            transform.parent = null;

            PlayerDataManager.Instance.IncreaseResource(resourceType, gainCount);

            ActivateCollider(false);

            #region UIRhythm

            GameObject rhythmImage = GameObject.FindGameObjectWithTag(Constant.RHYTHM_COUNTER);
            RectTransform rhythmImageRectTransform = rhythmImage.GetComponent<RectTransform>();

            RectTransform rhythmFlyCanvasRectTransform = GameManager.Instance.ComboCanvas.GetComponent<RectTransform>();

            Canvas canvas = rhythmFlyCanvasRectTransform.GetComponent<Canvas>();

            GameObject flyObj = ResourceSpawnController.Instance.RhythmFlyPooler.GetObjectFromPool();
            //Positions UI unit in right canvas
            flyObj.transform.SetParent(GameManager.Instance.ComboCanvas.transform);

            // Dividing screen pixels by the canvas scale factor gives canvas units, and
            // subtracting the canvas height measures y from its top edge. Example: scale 2, screen
            // point (800, 1000) and height 960 give (400, -460).
            Vector3 wordPos = GameManager.Instance.MainCamera.WorldToScreenPoint(transform.position);
            wordPos = new Vector2(wordPos.x / canvas.scaleFactor, wordPos.y / canvas.scaleFactor);
            wordPos.y -= rhythmFlyCanvasRectTransform.rect.height;
            flyObj.GetComponent<RectTransform>().anchoredPosition3D = wordPos;

            RhythmFly flyUI = flyObj.GetComponent<RhythmFly>();
            if (flyUI != null)
            {
                flyUI.Activate();
                OnFlyObjectSpawn.Invoke(flyUI);
                //Moves UI unit to designeted position on UI canvas.
                flyUI.FlyToTargetInCanvas(rhythmImageRectTransform.anchoredPosition3D);
            }

            #endregion

            ActivateAll(false);
        }

        private void ActivateCollider(bool activate)
        {
            colliderObj.enabled = activate;
        }
    }
}
