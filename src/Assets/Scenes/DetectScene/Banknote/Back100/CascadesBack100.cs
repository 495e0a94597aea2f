/*
 * Supplies the four HOG cascade settings for Back100Detector. One is searched over the whole
 * frame, two in the 1026 by 355 copy of the found box, and one in a fixed strip of the 408 by 432
 * copy. Each method returns a new HogCascade per call.
 */
using Assets.Scenes.DetectScene.Cascades;
using Assets.Utils;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Banknote.Back100
{
    public static class CascadesBack100
    {
        /// <summary>
        /// Only this cascade sets Border values. Back100Detector reads RectsWithBorder from it and
        /// requires that bordered box's width-to-height ratio to be within 0.1 of 1026/355, so
        /// changing these borders changes which hits survive that check.
        /// </summary>
        public static HogCascade Get100_BackRightPart_Cascade()
        {
            return new HogCascade()
            {
                CascadePath = CascadePaths.hog_100_0497_back_rightpart_68_72,
                Scale = 0.3,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(68, 72),
                Hit = 0.4,
                Name = "hog_100_0497_back_rightpart",
                BorderLeft = -96,
                BorderRight = 16,
                BorderTop = 36,
                BorderBottom = -16,
            };
        }
        /// <summary>
        /// Searched in the resized copy. Its x centre is subtracted from the nominal's to get
        /// deltaNR.
        /// </summary>
        public static HogCascade Get100_Back_RubWord_Cascade()
        {
            return new HogCascade()
            {
                CascadePath = CascadePaths.hog_100_back_rubword_88_36,
                Scale = 0.7,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(88, 36),
                Hit = 0.4,
                Name = "hog_100_back_rubword"
            };
        }

        /// <summary>
        /// Searched in the same copy. The nominal's centre must lie at least 0.45 of that copy's
        /// width to the right of the word's centre for the second stage to run.
        /// </summary>
        public static HogCascade Get100_Back_Nominal_Cascade()
        {
            return new HogCascade() 
            {
                CascadePath = CascadePaths.hog_100_back_nominal_56_48,
                Scale = 0.6,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(56, 48),
                Hit = 0.4,
                Name = "hog_100_back_nominal"
            };
        }

        /// <summary>
        /// Leaves Scale unset, so it takes whatever HogCascade defaults to. Its 28 by 100 window is
        /// searched in the 205 by 344 strip, and its first hit is cropped and resized to 40 by 144.
        /// </summary>
        public static HogCascade Get100_Back_Inside_Cascade()
        {
            return new HogCascade()
            {
                CascadePath = CascadePaths.hog_100_0497_back_28_100_rgb_r,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(28, 100),
                CurrentFilter = Filter.RGB_B,
                Hit = 0.4,
                Name = "hog_100_back_inside"
            };
        }
    }
}
