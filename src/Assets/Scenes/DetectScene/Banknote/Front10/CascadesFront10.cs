/*
 * Builds the three HOG cascades the 10 note's front is checked with: the whole note, a tower
 * region and a number region. Unlike CascadesBack5000, every call returns a new object, so a
 * descriptor Front10Detector initialises on one lasts only for that pass.
 */
using Assets.Scenes.DetectScene.Banknote;
using Assets.Scenes.DetectScene.Cascades;
using Assets.Utils;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Banknote.Front10
{
    public static class CascadesFront10
    {
        public static HogCascade Get10_Bnk_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_10_front_9704_bnk_80_48,
                Scale = 0.3,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(80, 48),
                Hit = 0.3,
                Name = "hog_10_front",
                BorderLeft = -40,
                BorderRight = 70,
                BorderTop = 24,
                BorderBottom = -12
            };
        }

        public static HogCascade Get10_Tower_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_10_front_9704_tower_40_80,
                Scale = 0.7,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(40, 80),
                Hit = 0.3,
                Name = "hog_10_tower"
            };
        }

        /// <summary>
        /// Hit 0.7 and Scale 1 here, against Hit 0.3 and smaller scales for the note and tower
        /// cascades.
        /// </summary>
        public static HogCascade Get10_Num_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_10_front_9704_num_68_60,
                Scale = 1,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(68, 60),
                Hit = 0.7,
                Name = "hog_10_num"
            };
        }
    }
}
