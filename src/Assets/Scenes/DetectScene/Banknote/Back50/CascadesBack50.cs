/*
 * Builds a new HogCascade for each of the four searches Back50Detector makes. All four share the
 * same Color, leave BlurSize null, and have a WinSize equal to the two numbers that end their
 * CascadePath name.
 */
using Assets.Scenes.DetectScene.Cascades;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Banknote.Back50
{
    public static class CascadesBack50
    {
        /// <summary>
        /// Searched over the whole normalised frame at Scale 0.30. It sets no Border values, and
        /// Back50Detector uses only its plain Rects.
        /// </summary>
        public static HogCascade Get50_Back_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_50_9704_back_68_48,
                Scale = 0.30,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(68, 48),
                Hit = 0.30,
                Name = "hog_50_back"
            };
        }

        /// <summary>
        /// Runs on the padded crop around the back hit, at Scale 0.6 and Hit 0.5.
        /// </summary>
        public static HogCascade Get50_Num_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_50_back_num_64_40,
                Scale = 0.6,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(64, 40),
                Hit = 0.5,
                Name = "hog_50_num"
            };
        }

        /// <summary>
        /// Runs on the num crop resized with 230, and the vertical centre of its first hit picks
        /// the year.
        /// </summary>
        public static HogCascade Get50_Romb_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_50_back_romb_60_48,
                Scale = 1,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(60, 48),
                Hit = 0.5,
                Name = "hog_50_romb"
            };
        }

        /// <summary>
        /// Runs on the rub-word crop resized with 600, at Scale 1 and Hit 0.5.
        /// </summary>
        public static HogCascade Get50_RubWord_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_50_back_rubword_88_36,
                Scale = 1,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(88, 36),
                Hit = 0.5,
                Name = "hog_50_back_rubword"
            };
        }
    }
}
