/*
 * Lazily builds and caches the two HOG cascades used to tell 5000 fronts apart, 2010 and 1997,
 * which share every setting but their trained file and name. Each getter returns the cached
 * instance once made; ClearCascades drops both, so the next call builds fresh ones whose
 * HogDescriptor is null again.
 */
using OpenCVForUnity;
using Assets.Scenes.DetectScene.Cascades;

namespace Assets.Scenes.DetectScene.Banknote.Front5000
{
    public static class CascadesFront5000
    {
        private static HogCascade Cascade_5000_2010;
        private static HogCascade Cascade_5000_1997;

        public static HogCascade Get5000_2010_Cascade()
        {
            if (Cascade_5000_2010 != null) return Cascade_5000_2010;
            // Scale 0.3 shrinks the field to 30% before detection, so the 52x68 window covers
            // about 173x227 source pixels; Hit is detectMultiScale's hit threshold.
            Cascade_5000_2010 = new HogCascade
            {
                CascadePath = CascadePaths.hog_5000_2010_front_52_68,
                Scale = 0.3,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(52, 68),
                Hit = 0.3,
                Name = "hog_5000_2010_front"
            };
            return Cascade_5000_2010;
        }

        public static HogCascade Get5000_1997_Cascade()
        {
            if (Cascade_5000_1997 != null) return Cascade_5000_1997;
            Cascade_5000_1997 = new HogCascade
            {
                CascadePath = CascadePaths.hog_5000_1997_front_52_68,
                Scale = 0.3,
                BlurSize = null,
                Color = new Scalar(0, 0, 250, 255),
                WinSize = new Size(52, 68),
                Hit = 0.3,
                Name = "hog_5000_1997_front"
            };
            return Cascade_5000_1997;
        }

        public static void ClearCascades()
        {
            Cascade_5000_2010 = null;
            Cascade_5000_1997 = null;
        }
    }
}
