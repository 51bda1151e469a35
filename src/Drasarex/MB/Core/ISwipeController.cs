/*
 * Receives the start point and the end point of a drag as Vector3 values.
 */
using UnityEngine;

namespace Drasarex.MB.Core
{
    public interface ISwipeController
    {
        void BeginDrag(Vector3 point);
        void EndDrag(Vector3 point);
    }
}
