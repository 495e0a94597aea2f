/*
 * Holds one detection pass's output as parallel lists: Rects, RectsWithBorder and Weights share
 * indexes, while AreaRects holds the searched field. Clone copies every list and clones each Rect,
 * so the copy can be changed without touching the source.
 */
using System.Collections.Generic;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Cascades
{
    public class DetectorResult
    {
        public List<Rect> Rects;
        public List<Rect> RectsWithBorder;
        public List<Rect> AreaRects;
        public List<double> Weights;

        public DetectorResult()
        {
            Rects = new List<Rect>();
            RectsWithBorder = new List<Rect>();
            AreaRects = new List<Rect>();
            Weights = new List<double>();
        }

        /// <summary>
        /// Stores the given lists themselves, without copying, so later changes to them show here.
        /// </summary>
        public DetectorResult(List<Rect> areaRects, List<Rect> listRects, List<Rect> listRectsWithBorder, List<double> listWeights)
        {
            AreaRects = areaRects;
            Rects = listRects;
            RectsWithBorder = listRectsWithBorder;
            Weights = listWeights;
        }

        internal DetectorResult Clone()
        {
            var newAreaRects = new List<Rect>();
            foreach (var rec in AreaRects)
            {
                newAreaRects.Add(rec.clone());
            }
            var newRects = new List<Rect>();
            foreach (var rec in Rects)
            {
                newRects.Add(rec.clone());
            }
            var newRectsWithBorder = new List<Rect>();
            foreach (var rec in RectsWithBorder)
            {
                newRectsWithBorder.Add(rec.clone());
            }
            var newWeights = new List<double>();
            foreach (var w in Weights)
            {
                newWeights.Add(w);
            }
            return new DetectorResult
            {
                AreaRects = newAreaRects,
                Rects = newRects,
                RectsWithBorder = newRectsWithBorder,
                Weights = newWeights,
            };
        }

        /// <summary>
        /// Weights joined with ", "; no weights give an empty string.
        /// </summary>
        internal string GetDebugStr()
        {
            var wStr = new List<string>();
            foreach (var w in Weights)
            {
                wStr.Add(w.ToString());
            }

            return string.Join(", ", wStr.ToArray());
        }

        /// <summary>
        /// True for a null or empty Rects list.
        /// </summary>
        internal bool IsEmptyRez
        {
            get { return Rects == null || Rects.Count == 0; }
        }
    }
}
