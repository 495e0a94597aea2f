/*
 * Builds a new HogCascade for each of the six searches in Back500Detector, setting its cascade
 * file, window size, Hit threshold and, for four of them, Color and Filter.None. In every factory,
 * WinSize equals the two numbers that end the CascadePath name.
 */
using Assets.Scenes.DetectScene.Cascades;
using Assets.Utils;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Banknote.Back500
{
    public static class CascadesBack500
    {
        /// <summary>
        /// The only cascade here with Border values. Back500Detector takes its RectsWithBorder for
        /// the 2.444 proportion check and the num/rub crop, and its plain Rects for the ring crop.
        /// </summary>
        internal static HogCascade Get500_9704_Bnk_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_500_9704_back_fullbnk_80_44,
                Scale = 0.30,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(80, 44),
                Hit = 0.7,
                CurrentFilter = Filter.None,
                Name = "hog_500_9704_back_bnk",
                BorderLeft = -8,
                BorderRight = 0,
                BorderTop = 16,
                BorderBottom = -8
            };
        }

        /// <summary>
        /// Searched in the padded crop around the first full-frame hit. Its bordered rect is cut
        /// out and resized to give the ring patch, although no Border values are set here.
        /// </summary>
        internal static HogCascade Get500_9704_BnkPart_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_500_9704_back_64_100,
                Scale = 0.6,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(64, 100),
                Hit = 0.7,
                CurrentFilter = Filter.None,
                Name = "hog_500_9704_back",
            };
        }

        /// <summary>
        /// The two ring factories differ only in CascadePath and Name. Neither sets Scale, so
        /// HogCascade's default applies, and both use Hit 1, the highest value in this file.
        /// Back500Detector compares their best weights.
        /// </summary>
        internal static HogCascade Get500_97_Back_Ring_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_500_97_back_ring_32_32,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(32, 32),
                Hit = 1,
                CurrentFilter = Filter.None,
                Name = "hog_500_97_back_ring"
            };
        }


        internal static HogCascade Get500_04_Back_Ring_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_500_04_back_ring_32_32,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(32, 32),
                Hit = 1,
                CurrentFilter = Filter.None,
                Name = "hog_500_04_back_ring" 
            };
        }

        /// <summary>
        /// Runs on the bnk crop resized with 700, as does the rub-word cascade: this one at Scale
        /// 0.8 and Hit 0.4, the rub-word one at Scale 1 and Hit 0.6.
        /// </summary>
        public static HogCascade Get500_Num_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_500_back_nominal5_48_60,
                Scale = 0.8,
                BlurSize = null,
                WinSize = new Size(48, 60),
                Hit = 0.4,
                Name = "hog_500_backnum"
            };
        }

        public static HogCascade Get500_RubWord_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_500_back_rubword_88_36,
                Scale = 1.00,
                BlurSize = null,
                WinSize = new Size(88, 36),
                Hit = 0.6,
                Name = "hog_500_back_rubword"
            };
        }
    }
}
