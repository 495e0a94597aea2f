/*
 * A child cascade, where to seek it within a parent hit, and optional preferred size.
 */
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Cascades
{
    public class InsideCascade
    {
        public SimpleCascade Cascade;
        public Rect CascadePosition;
        public Size PreferedSize;

        public InsideCascade()
        {
        }
    }
}
