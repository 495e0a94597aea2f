/*
 * Supplies HOG cascade settings for the stages of Back1000Detector. These are the whole note on
 * the full frame, the nominal and year mark in nested crops, and three year-variant cascades named
 * 2010, 2004 and 1997. Each method builds a new HogCascade per call, and the three year-variant
 * ones also set CurrentFilter.
 */
using Assets.Scenes.DetectScene.Cascades;
using Assets.Utils;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Banknote.Back1000
{
    public static class CascadesBack1000
    {
        /// <summary>
        /// Searched over the whole normalised frame with the smallest Scale here, 0.2. Only its
        /// first hit's rect is used to place the later crops.
        /// </summary>
        public static HogCascade Get1000_Back_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_1000_back_76_40,
                Scale = 0.2,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(76, 40),
                Hit = 0.7,
                Name = "hog_1000_back"
            };
        }

        /// <summary>
        /// Searched in the padded crop of the full-note hit. Its rect width is the numerator of
        /// numToYearRatio, so changing Scale or WinSize shifts the 2.6 cut between Year2010 and the
        /// cascade vote.
        /// </summary>
        public static HogCascade Get1000_Num_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_1000_back_num_72_28,
                Scale = 0.6,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(72, 28),
                Hit = 0.7,
                Name = "hog_1000_num"
            };
        }

        /// <summary>
        /// Searched in the crop that was resized to height 270, with Scale 1 and the highest Hit
        /// here, 1. The centre of its first hit is the denominator of numToYearRatio.
        /// </summary>
        public static HogCascade Get1000_Year_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_1000_back_year_52_24,
                Scale = 1,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(52, 24),
                Hit = 1,
                Name = "hog_1000_year"
            };
        }

        /// <summary>
        /// Uses the RGB_B filter, like the 2004 cascade, with a 64 by 76 window.
        /// </summary>
        public static HogCascade Get1000_2010_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_1000_2010_back_64_76_rgb_b,
                Scale = 0.4,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(64, 76),
                Hit = 0.3,
                CurrentFilter = Filter.RGB_B,
                Name = "hog_1000_2010_back"
            };
        }

        /// <summary>
        /// Its maximum weight over the padded note crop is compared with the 1997 cascade's
        /// maximum. The larger wins, and ties go to 1997.
        /// </summary>
        public static HogCascade Get1000_2004_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_1000_2004_back_72_80_rgb_b,
                Scale = 0.6,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(72, 80),
                Hit = 0.3,
                CurrentFilter = Filter.RGB_B,
                Name = "hog_1000_2004_back"
            };
        }

        /// <summary>
        /// Sets CurrentFilter to None explicitly, while the 2004 cascade it is compared against
        /// uses RGB_B.
        /// </summary>
        public static HogCascade Get1000_1997_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_1000_1997_back_52_92,
                Scale = 0.6,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(52, 92),
                Hit = 0.3,
                CurrentFilter = Filter.None,
                Name = "hog_1000_1997_back"
            };
        }
    }
}
