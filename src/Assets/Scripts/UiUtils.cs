/*
 * Converts a point given in one RectTransform's size units into coordinates normalized to another
 * RectTransform. It goes through world space using the corners of both rects.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public static class UiUtils
    {
        public static Vector2 GetPositionOnUi(Vector2 position, RectTransform screenRT, RectTransform uiRT)
        {
            var screenCorners = new Vector3[4];
            screenRT.GetWorldCorners(screenCorners);
            var uiCorners = new Vector3[4];
            uiRT.GetWorldCorners(uiCorners);

            // sizeDelta serves as the full size of screenRT, which matches the rect only when its
            // anchors coincide.
            var screenResolution = screenRT.sizeDelta;
            var touchCoordiantes = new Vector2(position.x / screenResolution.x, position.y / screenResolution.y);

            // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so corners 0
            // and 2 span the whole rect.
            var screenWidth = screenCorners[2].x - screenCorners[0].x;
            var screenHeight = screenCorners[2].y - screenCorners[0].y;
            var screenPosition = new Vector2(touchCoordiantes.x * screenWidth + screenCorners[0].x,
                touchCoordiantes.y * screenHeight + screenCorners[0].y);

            var uiWidth = uiCorners[2].x - uiCorners[0].x;
            var uiHeight = uiCorners[2].y - uiCorners[0].y;
            var relativeUIPosition = new Vector2(screenPosition.x - uiCorners[0].x,
                screenPosition.y - uiCorners[0].y);
            // For example, position (500,1000) on a 1000×2000 screenRT is (0.5,0.5), which maps to
            // world (5,10) over corners (0,0)–(10,20). Against uiRT corners (0,5)–(10,15), that
            // gives (0.5,0.5). Points outside uiRT fall below 0 or above 1.
            var realPosition = new Vector2(relativeUIPosition.x / uiWidth, relativeUIPosition.y / uiHeight);
            return realPosition;
        }
    }
}
