/*
 * Factories for the two HOG cascades used on the front of a 5 note: one locates the note and the
 * other looks for the number inside it. Each call returns a new HogCascade.
 */
using Assets.Scenes.DetectScene.Cascades;
using OpenCVForUnity;
using UnityEngine;

namespace Assets.Scenes.DetectScene.Banknote.Front5
{
    public static class CascadesFront5
    {
        /// <summary>
        /// Only this cascade sets border values; Front5Detector crops its RectsWithBorder result to
        /// search for the number.
        /// </summary>
        public static HogCascade Get5_Bnk_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_5_front_bnk_68_40,
                Scale = 0.25,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new OpenCVForUnity.Size(68, 40),
                Hit = 0.3,
                Name = "hog_5_front",
                BorderLeft = -4,
                BorderRight = 34,
                BorderTop = 16,
                BorderBottom = -4
            };
        }

        /// <summary>
        /// Runs at Scale 1 with a Hit of 0.7, stricter than the 0.3 used to find the note.
        /// </summary>
        public static HogCascade Get5_Num_Cascade()
        {
            return new HogCascade
            {
                CascadePath = CascadePaths.hog_5_front_num_44_68,
                Scale = 1f,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new OpenCVForUnity.Size(44, 68),
                Hit = 0.7,
                Name = "hog_5_frontnum"
            };
        }
    }
}
