/*
 * Animates a collected resource object as it flies to a target, either in world space or inside a
 * UI canvas. Both paths move at flySpeed units per second with Vector3.MoveTowards and stop when
 * the squared distance is 0.01 or less, which is within 0.1 units. They then raise OnFlyEnd,
 * followed by OnDeactivate. The canvas path also scales the object along scaleCurve and hides the
 * image before a one-second delay. Subclasses can override Init.
 */
using Drasarex.MB.Core;
using Drasarex.MB.Data;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
    public class ResourceObject : MonoBehaviour
    {
        [SerializeField]
        protected float flySpeed = 10f;
        [SerializeField]
        private bool isLinear = true;

        [SerializeField]
        protected ResourceType resourceType;
        [SerializeField]
        protected Image ResourceImage;

        [SerializeField]
        protected int gainCount;
        public int GainCount => gainCount;

        [SerializeField]
        private AnimationCurve scaleCurve;

        public event Action<ResourceObject> OnFlyEnd = (a) => { };
        public event Action OnDeactivate = () => { };

        [SerializeField]
        protected Collider colliderObj;

        public virtual void Init() { }

        public void FlyToTarget(Vector3 target)
        {
            StartCoroutine(StartFlyToTarget(target));
        }

        public void FlyToTargetInCanvas(Vector3 target)
        {
            StartCoroutine(StartFlyToTargetInCanvas(target));
        }

        /// <summary>
        /// Always re-enables the image, because the canvas flight leaves it disabled after arrival.
        /// </summary>
        protected void ActivateObject(bool activate)
        {
            gameObject.SetActive(activate);
            if (ResourceImage != null)
            {
                ResourceImage.enabled = true;
            }
         }


        protected IEnumerator StartFlyToTarget(Vector3 target)
        {
            // The world-space flight flattens the target onto z = 0, and both events fire in the
            // same frame as arrival.
            target.z = 0;
            while ((target - transform.position).sqrMagnitude > 0.01f)
            {
                transform.position = Vector3.MoveTowards(transform.position, target, flySpeed * Time.deltaTime);
                yield return null;
            }

            OnFlyEnd(this);
            OnDeactivate();

        }

        protected IEnumerator StartFlyToTargetInCanvas(Vector3 target)
        {
            var rect = GetComponent<RectTransform>();
            // The squared start distance is the base for measuring progress. For example, if it
            // starts at 100 and 25 remains, the curve is evaluated at 1 - 25/100 = 0.75.
            float distance = (target - rect.anchoredPosition3D).sqrMagnitude;

            if (rect != null)
            {
                while ((target - rect.anchoredPosition3D).sqrMagnitude > 0.01f)
                {
                    rect.anchoredPosition = Vector3.MoveTowards(rect.anchoredPosition3D, target, flySpeed * Time.deltaTime);

                    float currentScale = scaleCurve.Evaluate(Mathf.Clamp01(1 - ((target - rect.anchoredPosition3D).sqrMagnitude / distance)));
                    rect.transform.localScale = new Vector3(currentScale, currentScale, currentScale);
                    yield return null;
                }
                // Hiding the image before the one-second wait lets OnFlyEnd handlers run while the
                // object stays active but invisible, and OnDeactivate follows after the wait.
                if (ResourceImage != null)
                {
                    ResourceImage.enabled = false;
                }
                OnFlyEnd(this);

                yield return WaitFor.GetWaitForSecond(1f);
                OnDeactivate();
            }

        }      
    }
}
