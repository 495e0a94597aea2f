/*
 * Builds a new HogCascade for each of the three searches Back5Detector makes, setting its cascade
 * file, window size, Scale and Hit threshold.
 */
using Assets.Scenes.DetectScene.Cascades;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Banknote.Back5
{
    public static class CascadesBack5
    {
        /// <summary>
        /// The only factory here with Scale below 1 and Border values. Back5Detector uses this
        /// cascade's RectsWithBorder to cut the crop that the num and rub-word cascades, both at
        /// Scale 1, search.
        /// </summary>
        public static HogCascade Get5_Bnk_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_5_back_bnk_64_32,
                Scale = 0.25,
                BlurSize = null,
                WinSize = new Size(64, 32),
                Hit = 0.30,
                Name = "hog_5_back",
                BorderLeft = -10,
                BorderRight = 0,
                BorderTop = 12,
                BorderBottom = -12,
            };
        }

        /// <summary>
        /// As in the other two factories, WinSize equals the two numbers that end the CascadePath
        /// name.
        /// </summary>
        public static HogCascade Get5_Num_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_5_back_num_48_60,
                Scale = 1.00,
                BlurSize = null,
                WinSize = new Size(48, 60),
                Hit = 0.4,
                Name = "hog_5_backnum"
            };
        }

        public static HogCascade Get5_RubWord_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_5_back_rubword_72_32,
                Scale = 1.00,
                BlurSize = null,
                WinSize = new Size(72, 32),
                Hit = 0.6,
                Name = "hog_5_back_rubword"
            };
        }
    }
}
