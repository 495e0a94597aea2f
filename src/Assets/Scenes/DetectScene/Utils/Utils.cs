using OpenCVForUnity;
using Assets.Scenes.DetectScene.Cascades;

namespace Assets.Scenes.DetectScene.Utils
{
    /// <summary>
    /// The detectors' extension forms of MatUtils and CascadeUtils, in the namespace every
    /// detector imports.
    /// </summary>
    public static class MatExtensions
    {
        public static Mat GetNormHDMat(this Mat rgbaMat) { return MatUtils.GetNormHDMat(rgbaMat); }
        public static void InitHogCascade(this HogCascade hogCascade) { CascadeUtils.InitHogCascade(hogCascade); }
        public static Mat GetInsideMat(this Mat rgbaMat, Rect rect) { return MatUtils.GetInsideMat(rgbaMat, rect); }
        public static Mat GetResizeMat(this Mat rgbaMat, int width, int height) { return MatUtils.GetResizeMat(rgbaMat, width, height); }
        public static Mat GetResizeMat(this Mat rgbaMat, int width) { return MatUtils.GetResizeMat(rgbaMat, width); }
        public static double GetAveredgeColor(this Mat mat) { return MatUtils.GetAveredgeColor(mat); }

        // Margins are in pixels of the rect scaled to preferedWidth (the finding cascade's window width).
        public static Mat GetInsideMatWithPadding(this Mat rgbaMat, Rect rect, int preferedWidth, int left, int top, int right, int bottom = 0)
        {
            return MatUtils.GetInsideMatWithPadding(rgbaMat, rect, preferedWidth, left, top, right, bottom);
        }
    }
}

// Some detectors also import this namespace.
namespace Assets.Scenes.DetectScene.Utils.Utils { }
