using UnityEngine;
using Drasarex.MB.Core;

namespace Drasarex.MB.UI
{
    /// <summary>
    /// Base class for UI element
    /// </summary>
    public class UIElement : MonoBehaviour
    {

        /// <summary>
        /// Object that root transform
        /// </summary>
        [SerializeField] protected GameObject rootHolder;

        /// <summary>
        /// Every element starts hidden and is shown when the game starts.
        /// </summary>
        protected virtual void Awake()
        {
            Deactivate();
        }

        protected virtual void OnEnable()
        {
            // This subscription lasts only while the object is enabled. Overrides that leave out
            // the base call give up this automatic show.
            GameManager.OnGameStarted += Activate;
        }

        protected virtual void OnDisable()
        {
            GameManager.OnGameStarted -= Activate;
        }

        /// <summary>
        /// Activate UI element
        /// </summary>
        protected virtual void Activate()
        {
            rootHolder.SetActive(true);
        }

        /// <summary>
        /// Deactivate UI element
        /// </summary>
        protected virtual void Deactivate()
        {
            rootHolder.SetActive(false);
        }
    }
}
