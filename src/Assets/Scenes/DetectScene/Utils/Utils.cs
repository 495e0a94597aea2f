using OpenCVForUnity;
using Assets.Scenes.DetectScene.Cascades;

namespace Assets.Scenes.DetectScene.Utils.Utils
{
    /// <summary>
    /// The detectors' extension forms of MatUtils and CascadeUtils.
    /// </summary>
    public static class Utils
    {
        public static Mat GetNormHDMat(this Mat rgbaMat) { return MatUtils.GetNormHDMat(rgbaMat); }
        public static void InitHogCascade(this HogCascade hogCascade) { CascadeUtils.InitHogCascade(hogCascade); }
        public static Mat GetInsideMat(this Mat rgbaMat, Rect rect) { return MatUtils.GetInsideMat(rgbaMat, rect); }
        public static Mat GetResizeMat(this Mat rgbaMat, int width, int height) { return MatUtils.GetResizeMat(rgbaMat, width, height); }
    }
}
