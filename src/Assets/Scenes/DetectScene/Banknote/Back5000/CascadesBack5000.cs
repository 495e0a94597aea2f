/*
 * Hands out the three HOG cascades for the 5000 note's back. Each is built on first request and
 * then kept in a static field, so every caller shares one instance and the descriptor initialised
 * on it. ClearCascades drops all three, and the next request builds new ones.
 */
using Assets.Scenes.DetectScene.Banknote;
using Assets.Scenes.DetectScene.Cascades;
using Assets.Scenes.DetectScene.Utils;
using Assets.Scripts;
using Assets.Utils;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Banknote.Back5000
{
    public static class CascadesBack5000
    {
        private static HogCascade Cascade_5000_Back;
        private static HogCascade Cascade_5000_2010_Inside;
        private static HogCascade Cascade_5000_1997_Inside;

        public static HogCascade Get5000_Back_Cascade()
        {
            if(Cascade_5000_Back == null)
            {
                // Scale 0.3 here for the whole-note search, against 1 for both inside cascades;
                // each WinSize repeats the two numbers in its path name.
                Cascade_5000_Back = new HogCascade
                {
                    CascadePath = CascadePaths.hog_5000_back_68_40,
                    Scale = 0.3,
                    BlurSize = null,
                    Color = new Scalar(0, 0, 250, 255),
                    WinSize = new Size(68, 40),
                    Hit = 0.5,
                    Name = "hog_5000_back"
                };
            }
            return Cascade_5000_Back;
        }

        public static HogCascade Get5000_2010_Inside_Cascade()
        {
            if (Cascade_5000_2010_Inside == null)
            {
                // The 2010 and 1997 inside cascades differ in window height, 68 against 80, and
                // Back5000Detector runs both on the same 210 by 228 window.
                Cascade_5000_2010_Inside = new HogCascade
                {
                    CascadePath = CascadePaths.hog_5000_10_back_inside_28_68,
                    Scale = 1,
                    BlurSize = null,
                    Color = new Scalar(0, 0, 250, 255),
                    WinSize = new Size(28, 68),
                    Hit = 0.5,
                    Name = "hog_5000_10_back_inside"
                };
            }
            return Cascade_5000_2010_Inside;
        }

        public static HogCascade Get5000_1997_Inside_Cascade()
        {
            if (Cascade_5000_1997_Inside == null)
            {
                Cascade_5000_1997_Inside = new HogCascade
                {
                    CascadePath = CascadePaths.hog_5000_97_back_inside_28_80,
                    Scale = 1,
                    BlurSize = null,
                    Color = new Scalar(0, 0, 250, 255),
                    WinSize = new Size(28, 80),
                    Hit = 0.5,
                    Name = "hog_5000_97_back_inside"
                };
            }
            return Cascade_5000_1997_Inside;
        }

        /// <summary>
        /// Only drops references. Back5000Detector initialises any cascade whose descriptor is
        /// null, so the next pass sets up the new objects.
        /// </summary>
        public static void ClearCascades()
        {
            Cascade_5000_Back = null;
            Cascade_5000_2010_Inside = null;
            Cascade_5000_1997_Inside = null;
        }
    }
}
