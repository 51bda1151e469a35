/*
 * Animates the material's _Direction vector. Its x sweeps back and forth at speed units per second
 * while y stays at 1, and the vector is pushed to the shader every frame with w set to 1.
 */
using UnityEngine;

namespace Drasarex.MB.Core
{
    public class Direction : MonoBehaviour
    {
        [SerializeField]
        private Material mat;
        [SerializeField]
        private float startDirectionValue = 1f;
        [SerializeField]
        private float speed = 3;

        private Transform transform;
        private float offset;
        private Vector3 direction;
        private float directionMagnitude;

        private void Awake()
        {
            // Step per second, times each frame's time in Update. For example, deltaTime 0.02
            // and speed 3 give 0.06 in that frame.
            offset = speed;
            direction = new Vector3(-startDirectionValue, 1, 0);
            directionMagnitude = direction.magnitude;
            transform = GetComponent<Transform>();
        }

        private void Update()
        {
            direction = new Vector3(direction.x + offset * Time.deltaTime, direction.y, 0);
            mat.SetVector("_Direction", new Vector4(direction.x, direction.y, direction.z, 1));
            // Flips the sweep when x squared exceeds the starting vector's length. With
            // startDirectionValue 1 that length is about 1.414, so x turns back near plus or minus
            // 1.19.
            if (direction.x * direction.x > directionMagnitude)
            {
                offset = -offset;
            }
        }
    }
}
