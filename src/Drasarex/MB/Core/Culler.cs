/*
 * Each frame, in edit mode too, writes this object's world Y position into the material's
 * _ZClipper float.
 */
using UnityEngine;

namespace Drasarex.MB.Core
{
    [ExecuteInEditMode]
    public class Culler : MonoBehaviour
    {
        [SerializeField]
        private Material mat;

        private Transform transform;

        private void Awake()
        {
            transform = GetComponent<Transform>();
        }

        private void Update()
        {
            mat.SetFloat("_ZClipper", transform.position.y);
        }
    }
}
