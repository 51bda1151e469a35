/*
 * A base UI window that holds its type and header/background flags and shows or hides its
 * GameObject; Init leaves it hidden. Subclasses override these hooks.
 */
using Drasarex.MB.Core;
using UnityEngine;

namespace Drasarex.MB.UI
{
    public class Window : MonoBehaviour
    {
        [SerializeField] private WindowType windowType;

        public bool isHeaderEnabled = false;
        public bool isBackgroundEnabled = true;
        public WindowType WindowType => windowType;

        public virtual void Init() {
            Deactivate();
        }

        public virtual void Activate() {
            gameObject.SetActive(true);
        }

        public virtual void Deactivate() {
            gameObject.SetActive(false);
        }

        public virtual Transform GetRoot() {
            return transform;
        }
    }
}
