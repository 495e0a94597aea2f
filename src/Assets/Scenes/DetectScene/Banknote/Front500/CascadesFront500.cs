/*
 * Factories for the HOG cascades used on the front of a 500 note. There are three issue-year
 * cascades (2010, 2004 and 1997), a left-part cascade with border values, two cascades named 9704,
 * and a number cascade. Each call returns a new HogCascade, so the caller owns it and must build
 * its descriptor before searching. The year cascades share Scale 0.4 and Hit 0.3 and differ only
 * in model file and window size.
 */
using Assets.Scenes.DetectScene.Cascades;
using OpenCVForUnity;
using UnityEngine;

namespace Assets.Scenes.DetectScene.Banknote.Front500
{
    public static class CascadesFront500
    {
        /// <summary>
        /// The 2010 window is 92 by 40, wider than the 80 by 36 window shared by the 2004 and 1997
        /// cascades.
        /// </summary>
        public static HogCascade Get500_2010_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_500_2010_front_92_40,
                Scale = 0.4,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new OpenCVForUnity.Size(92, 40),
                Hit = 0.3,
                Name = "hog_500_2010_front"
            };
        }

        public static HogCascade Get500_2004_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_500_2004_front_80_36,
                Scale = 0.4,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new OpenCVForUnity.Size(80, 36),
                Hit = 0.3,
                Name = "hog_500_2004_front"
            };
        }
        
        public static HogCascade Get500_1997_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_500_1997_front_80_36,
                Scale = 0.4,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new OpenCVForUnity.Size(80, 36),
                Hit = 0.3,
                Name = "hog_500_1997_front"
            };
        }

        /// <summary>
        /// The border expressions are integer constants: -32/2, 56/2, 72/2 and -16/2 give -16, 28,
        /// 36 and -8. Hit is 0.6, against 0.3 for the year cascades.
        /// </summary>
        public static HogCascade Get500_LeftBnkPart_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_500_front_leftbnkpart_76_68,
                Scale = 0.4,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new OpenCVForUnity.Size(76, 68),
                Hit = 0.6,
                Name = "hog_500_LeftBnkPart",
                BorderLeft = -32/2,
                BorderRight = 56/2,
                BorderTop = 72/2,
                BorderBottom = -16/2
            };
        }

        /// <summary>
        /// Uses the same 80 by 36 window as the 2004 and 1997 cascades but runs at Scale 0.5 with
        /// Hit 0.6. Its Name repeats the left-part cascade's string, so the Name alone does not
        /// tell these cascades apart.
        /// </summary>
        public static HogCascade Get500_Front9704_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_500_front_9704_80_36,
                Scale = 0.5,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new OpenCVForUnity.Size(80, 36),
                Hit = 0.6,
                Name = "hog_500_LeftBnkPart"
            };
        }
        /// <summary>
        /// Same Scale, Hit and Name as the cascade above, but with a 60 by 68 window and its own
        /// model file.
        /// </summary>
        public static HogCascade Get500_Front9704Left_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_500_front_9704_left_60_68,
                Scale = 0.5,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new OpenCVForUnity.Size(60, 68),
                Hit = 0.6,
                Name = "hog_500_LeftBnkPart"
            };
        }

        /// <summary>
        /// Number cascade at Scale 0.7, with the highest Hit in this class, also 0.7.
        /// </summary>
        public static HogCascade Get500_Num_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_500_front_num_68_36,
                Scale = 0.7,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new OpenCVForUnity.Size(68, 36),
                Hit = 0.7,
                Name = "hog_500_num"
            };
        }
    }
}
