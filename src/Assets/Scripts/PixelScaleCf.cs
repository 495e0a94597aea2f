/*
 * Estimates how many screen pixels one canvas unit covers. It finds the canvas scaler set to the
 * 1440×2560 reference resolution and compares the screen size with that canvas's rect.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    public static class PixelScaleCf
    {
        public static float GetScaleCf()
        {
            var canvasScalers = Object.FindObjectsOfType<CanvasScaler>();

            // Only a scaler with exactly this reference resolution is used. FindObjectsOfType
            // searches active objects, so an inactive canvas is not found.
            var searchCanvasScaler = canvasScalers
                .ToList()
                .FirstOrDefault(item => item.referenceResolution.x == 1440f &&
                                        item.referenceResolution.y == 2560f);

            // Without such a scaler the factor is 1, so callers that divide by it keep their
            // values unchanged.
            if (searchCanvasScaler == null)
                return 1.0f;

            var searchCanvasScalerRect = searchCanvasScaler.GetComponent<RectTransform>();
            var wCf = Screen.width / searchCanvasScalerRect.rect.width;
            var hCf = Screen.height / searchCanvasScalerRect.rect.height;

            // Averages the two axes. For example, a 1080×1920 screen over a 1440×2560 rect gives
            // 0.75 on each axis, so the result is 0.75.
            return (wCf + hCf) / 2;
        }
    }
}
