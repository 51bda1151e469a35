/*
 * Raises OnButtonTap as soon as a pointer presses this UI object, rather than on release like a
 * click.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

namespace Drasarex.MB.UI
{
    public class ButtonOnTapDown : MonoBehaviour, IPointerDownHandler
    {
        public event Action OnButtonTap = delegate { };

        public void OnPointerDown(PointerEventData eventData)
        {
            OnButtonTap();
        }
    }
}
