/*
 * Scrolls this object's local y upward at speed units per unscaled second and wraps it within one
 * unit above its starting height, so the loop runs regardless of time scale.
 */
using UnityEngine;

namespace Drasarex.MB.Core
{
    public class DeadZoneMovement : MonoBehaviour
    {
        [SerializeField] float speed = 2f;

        Transform transform;
        float startPosY;
        Vector3 pos;
        float offset;

        private void Awake()
        {
            transform = GetComponent<Transform>();
            // Units per second; each frame moves by it times the frame's unscaled delta.
            offset = speed;
            startPosY = transform.localPosition.y;
        }

        private void Update()
        {
            pos = transform.localPosition;
            pos.y += offset * Time.unscaledDeltaTime;

            // Example: start 0 and speed 2 give y 1.2 after 0.6 s, which wraps to 0.2.
            pos.y = Mathf.Repeat(pos.y - startPosY, 1f) + startPosY;
            transform.localPosition = pos;
        }
    }
}
