/*
 * Builds the three HOG cascade settings Back10Detector uses: one for the whole note region on the
 * full frame, and two for features searched inside that region. Each method returns a new
 * HogCascade on every call, so no cascade object is shared between passes.
 */
using Assets.Scenes.DetectScene.Cascades;
using Assets.Utils;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Banknote.Back10
{
    public static class CascadesBack10
    {
        /// <summary>
        /// Searched over the whole normalised frame. It has the lowest Scale and Hit of the three
        /// and is the only one here that sets Border values.
        /// </summary>
        public static HogCascade Get10_Bnk_Cascade()
        {
            return new HogCascade()
            {
                CascadePath = CascadePaths.hog_10_back_bnk_72_40,
                Scale = 0.3,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(72, 40),
                Hit = 0.3,
                Name = "hog_10_back",
                BorderTop = 16,
                BorderBottom = -12
            };
        }

        /// <summary>
        /// Its WinSize, 64 by 52, repeats the size in its path constant, as WinSize does in each
        /// factory here.
        /// </summary>
        public static HogCascade Get10_Num_Cascade()
        {
            return new HogCascade()
            {
                CascadePath = CascadePaths.hog_10_back_num_64_52,
                Scale = 0.7,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(64, 52),
                Hit = 0.5,
                Name = "hog_10_back_num"
            };
        }

        /// <summary>
        /// Searched in the same note crop as the number cascade, at Scale 1.
        /// </summary>
        public static HogCascade Get10_RubWord_Cascade()
        {
            return new HogCascade()
            {
                CascadePath = CascadePaths.hog_10_back_rubword_88_36,
                Scale = 1,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(88, 36),
                Hit = 0.5,
                Name = "hog_10_back_rubword"
            };
        }
    }
}
