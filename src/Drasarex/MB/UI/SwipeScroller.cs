using UnityEngine;
using UnityEngine.EventSystems;
using Drasarex.MB.Core;


namespace Drasarex.MB.UI
{
    public class SwipeScroller : MonoBehaviour, IBeginDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Object that contain script derived from <see cref="ISwipeController"/>
        /// </summary>
        [SerializeField] private GameObject swipeControllerObj;
        
        /// <summary>
        /// Controller for swipe gesture
        /// </summary>
        private ISwipeController swipeController;

        #region MonoBehaviour

        private void Awake()
        {
            // Awake throws if swipeControllerObj has no component implementing ISwipeController.
            swipeController = swipeControllerObj.GetComponent<ISwipeController>();
        }

        #endregion

        #region EventSystemHandler Inheritance

        // Drag part of swipe gestures
        
        public void OnBeginDrag(PointerEventData eventData)
        {
            // Only the start and end points are forwarded, and the interpretation of the swipe is
            // left to the controller.
            swipeController.BeginDrag(eventData.position);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            swipeController.EndDrag(eventData.position);
        }

        #endregion
    }
}
