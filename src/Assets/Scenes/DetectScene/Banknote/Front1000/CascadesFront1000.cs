/*
 * Factories for the four HOG cascades that Front1000Detector uses on the front of a 1000 note: one
 * locates the note and one scores each issue year. Each call returns a new HogCascade, so the
 * caller owns it and builds its descriptor before searching.
 */
using Assets.Scenes.DetectScene.Cascades;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Banknote.Front1000
{
    public static class CascadesFront1000
    {
        /// <summary>
        /// Locates the note in the full frame with an 80 by 32 window, at a lower Scale than the
        /// year cascades (0.2 against 0.4).
        /// </summary>
        public static HogCascade Get1000_Front_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_1000_front_80_32,
                Scale = 0.2,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(80, 32),
                Hit = 0.3,
                Name = "hog_1000_front"
            };
        }

        /// <summary>
        /// The three year cascades share Scale and Hit and differ only in model file and window
        /// size, so their weights on the same crop can be compared directly.
        /// </summary>
        public static HogCascade Get1000_2010_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_1000_2010_front_76_48,
                Scale = 0.4,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(76, 48),
                Hit = 0.3,
                Name = "hog_1000_2010_front"
            };
        }

        public static HogCascade Get1000_2004_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_1000_2004_front_76_60,
                Scale = 0.4,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(76, 60),
                Hit = 0.3,
                Name = "hog_1000_2004_front"
            };
        }

        public static HogCascade Get1000_1997_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_1000_1997_front_76_48,
                Scale = 0.4,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(76, 48),
                Hit = 0.3,
                Name = "hog_1000_1997_front"
            };
        }
    }
}
