/*
 * Provides a component-wise vector clamp.
 */
using UnityEngine;

namespace Drasarex.MB.Core
{
    public static class Utility
    {
        /// <summary>
        /// Clamps each component to plus or minus the matching component of clampTarget: (5, -3, 0)
        /// with (2, 2, 2) gives (2, -2, 0).
        /// </summary>
        public static Vector3 ClampVector3(Vector3 vectorToClamp, Vector3 clampTarget)
        {
            Vector3 result = new Vector3();
            result.x = Mathf.Clamp(vectorToClamp.x, -clampTarget.x, clampTarget.x);
            result.y = Mathf.Clamp(vectorToClamp.y, -clampTarget.y, clampTarget.y);
            result.z = Mathf.Clamp(vectorToClamp.z, -clampTarget.z, clampTarget.z);

            return result;
        }
    }
}
