/*
 * Cascade base: a name, the colour filter applied before detection, child cascades searched inside
 * each hit, and the latest result.
 */
using System.Collections.Generic;
using Assets.Utils;

namespace Assets.Scenes.DetectScene.Cascades
{
    public class SimpleCascade
    {
        public string Name;
        public List<InsideCascade> InsideCascades = new List<InsideCascade>();
        public DetectorResult DetectorResults;

        private const int maxFindCount = 5;

        public Filter CurrentFilter;

        public SimpleCascade()
        {
        }
    }
}
