/*
 * Factories for the four HOG cascades that Front50Detector uses on the front of a 50 note. One
 * finds the note, one checks for the number, and two score the 2004 and 1997 issues. Each call
 * builds a new HogCascade, so the caller owns it and builds its descriptor before searching.
 */
using Assets.Scenes.DetectScene.Cascades;
using OpenCVForUnity;
using UnityEngine;

namespace Assets.Scenes.DetectScene.Banknote.Front50
{
    public static class CascadesFront50
    {
        /// <summary>
        /// The border expressions are integer constants: -24/2, 96/2, 48/2 and -16/2 give -12, 48,
        /// 24 and -8.
        /// </summary>
        public static HogCascade Get50_Front_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_50_9704_front_72_48,
                Scale = 0.3,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new OpenCVForUnity.Size(72, 48),
                Hit = 0.3,
                Name = "hog_50_front",
                BorderLeft = -24 / 2,
                BorderRight = 96 / 2,
                BorderTop = 48 / 2,
                BorderBottom = -16 / 2
            };
        }

        /// <summary>
        /// Scale is not set here, so it keeps the type's default. Both year cascades share the 88
        /// by 60 window and run on the same resized crop.
        /// </summary>
        public static HogCascade Get50_2004_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_50_2004_front_88_60,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new OpenCVForUnity.Size(88, 60),
                Hit = 0.3,
                Name = "hog_50_2004_front"
            };
        }
        
        public static HogCascade Get50_1997_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_50_1997_front_88_60,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new OpenCVForUnity.Size(88, 60),
                Hit = 0.3,
                Name = "hog_50_1997_front"
            };
        }

        /// <summary>
        /// Runs at Scale 1 with a stricter Hit of 0.7.
        /// </summary>
        public static HogCascade Get50_Num_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_50_front_num_64_48,
                Scale = 1f,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new OpenCVForUnity.Size(64, 48),
                Hit = 0.7,
                Name = "hog_50_num"
            };
        }
    }
}
