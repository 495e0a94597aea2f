/*
 * Builds the four HOG cascades for the 100 note's front, each call returning a new object. They
 * are a left-part cascade with borders, two cascades that set CurrentFilter to Filter.RGB_G, and a
 * number cascade. The two RGB_G cascades share a 72 by 60 window and Hit 0.3 and differ only in
 * path and Name.
 */
using Assets.Scenes.DetectScene.Banknote;
using Assets.Scenes.DetectScene.Cascades;
using Assets.Utils;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Banknote.Front100
{
    public static class CascadesFront100
    {
        /// <summary>
        /// Border values -16, 24, 36 and -8 for left, right, top and bottom take effect through
        /// RectsWithBorder, as the 10 note's borders do in Front10Detector.
        /// </summary>
        public static HogCascade Get100_FrontLeftPart_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_100_0497_front_76_72,
                Scale = 0.3,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(76, 72),
                Hit = 0.3,
                Name = "hog_100_0497_front",
                BorderLeft = -16,
                BorderRight = 24,
                BorderTop = 36,
                BorderBottom = -8
            };
        }

        public static HogCascade Get100_2004_Cascade()
        {
            // No Scale is set, so these two keep HogCascade's default Scale, unlike every other
            // cascade here.
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_100_2004_front_72_60_rgb_g,
                BlurSize = null,
                CurrentFilter = Filter.RGB_G,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(72, 60),
                Hit = 0.3,
                Name = "hog_100_2004_front"
            };
        }

        public static HogCascade Get100_1997_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_100_1997_front_72_60_rgb_g,
                BlurSize = null,
                CurrentFilter = Filter.RGB_G,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(72, 60),
                Hit = 0.3,
                Name = "hog_100_1997_front"
            };
        }

        /// <summary>
        /// Hit 0.7 with Scale 0.7, where the 10 note's number cascade pairs Hit 0.7 with Scale 1.
        /// </summary>
        public static HogCascade Get100_Num_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_100_front_num_68_40,
                Scale = 0.7,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(68, 40),
                Hit = 0.7,
                Name = "hog_100_num"
            };
        }
    }
}
