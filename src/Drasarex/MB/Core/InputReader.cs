using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Drasarex.MB.Core
{
    /// <summary>
    /// This component handles the pc and mobile inputs.
    /// </summary>
    public class InputReader : MonoBehaviour,
        IPointerDownHandler,
        IPointerUpHandler,
        IDragHandler
    {
            
        /// <summary>
        /// Triggered when player tap the screen.
        /// </summary>
        public static event Action OnTapDown = delegate { };
        /// <summary>
        /// Triggered when player stops tapping.
        /// </summary>
        public static event Action OnTapUp = delegate { };
        /// <summary>
        /// Triggered when player drag the screen.
        /// </summary>
        public static event Action<Vector2> OnDragPointer = delegate { };
        
        /// <summary>
        /// Event triggered by the IDragHandler interface.
        /// </summary>
        /// <param name="eventData">Provides the pointer position.</param>
        public void OnDrag(PointerEventData eventData)
        {
            // Sends the screen position in pixels, not world coordinates.
            OnDragPointer(eventData.position);
        }

        /// <summary>
        /// Event triggered by the IPointerDownHandler UI interface.
        /// </summary>
        /// <param name="eventData">Provides the pointer position.</param>
        public void OnPointerDown(PointerEventData eventData)
        {
            // The tap event fires before the first position, so listeners see a press before any
            // drag position.
            OnTapDown();
            OnDragPointer(eventData.position);
        }

        /// <summary>
        /// Event triggered by the IPointerUpHandler UI interface.
        /// </summary>
        /// <param name="eventData">Ignored.</param>
        public void OnPointerUp(PointerEventData eventData)
        {
                        // Unity sends pointer up only to the object that received pointer down.
                        OnTapUp();
        }
    }
}
