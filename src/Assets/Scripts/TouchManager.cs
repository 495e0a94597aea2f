/*
 * Returns the current touch only when exactly one finger is on the screen; no touches or a
 * multi-touch give null.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public static class TouchManager
    {
        public static Touch? GetOneTouch()
        {
            var touches = Input.touches;
            if (touches.Length != 1) return null;
            return touches[0];
        }
    }
}
