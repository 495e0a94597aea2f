/*
 * Runs an OpenCV HOG detector over a region of an image and maps its best hit back to image
 * coordinates. FindHogCascade cuts the field out, optionally blurs and rescales it, applies the
 * inherited colour filter and calls detectMultiScale. It may keep only hits passing a
 * preferred-size check, then reduces them to the top-weighted one and returns it both as found and
 * trimmed by the Border* margins. HogDescriptor must be set by the caller; while it is null the
 * result is empty. AddParrent registers child cascades that HogRunnable searches inside each hit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scenes.DetectScene.Utils;
using Assets.Utils;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Cascades
{
    public class HogCascade : SimpleCascade
    {
        /// <summary>
        /// Resize factor applied before detection; hits are divided by it to get back to source
        /// pixels.
        /// </summary>
        public double Scale = 1;
        public string CascadePath;
        public Scalar Color = new Scalar(0, 0, 250, 255);
        /// <summary>
        /// Detection window in scaled pixels; hit sizes are compared with it to scale the Border*
        /// margins.
        /// </summary>
        public Size WinSize;
        public Size Padding;
        public Size BlockSize = new Size(8, 8);
        public Size BlockStride = new Size(4, 4);
        public Size CellSize = new Size(8, 8);
        public int Nbins = 9;
        public Size WinStride = new Size(4, 4);
        public double HogScale = 1.05;
        /// <summary>
        /// Passed as detectMultiScale's hitThreshold.
        /// </summary>
        public double Hit = 1;
        /// <summary>
        /// Passed as detectMultiScale's finalThreshold, used when overlapping hits are grouped.
        /// </summary>
        public double FinalThreshold = 2.0;
        public bool UseMeanshiftGrouping;
        /// <summary>
        /// When set, a box blur of this size runs on the field before scaling.
        /// </summary>
        public Size BlurSize;
        public Rect SaveRect;
        public int SaveScaleCf = 1;
        public bool IsComputeHorisontalExtremum = false;
        public bool IsComputeAveredgeColor = false;

        public bool ShouldFindForCheck = true;
        public Rect InsideRect;

        /// <summary>
        /// Margins in window pixels, scaled to each hit's size and trimmed off it to form
        /// RectsWithBorder.
        /// </summary>
        public int BorderLeft;
        public int BorderRight;
        public int BorderTop;
        public int BorderBottom;

        public HOGDescriptor HogDescriptor;

        private String Tag = "FindHogCascade";

        public HogCascade()
        {
        }

        /// <summary>
        /// SaveRect with every value multiplied by SaveScaleCf, e.g. (10,20,30,40) with factor 2
        /// gives (20,40,60,80); null when SaveRect is null.
        /// </summary>
        public Rect GetInsideRect()
        {
            return SaveRect == null ? null : new Rect(SaveRect.x * SaveScaleCf, SaveRect.y * SaveScaleCf, SaveRect.width * SaveScaleCf, SaveRect.height * SaveScaleCf);
        }

        /// <summary>
        /// HogRunnable searches the child in the area MatUtils.GetInsideFindRect derives from each
        /// parent hit and this position.
        /// </summary>
        public void AddParrent(HogCascade cascade, Rect cascadePosition)
        {
            var insideCascade = new InsideCascade
            {
                Cascade = cascade,
                CascadePosition = cascadePosition,
            };
            InsideCascades.Add(insideCascade);
        }

        /// <summary>
        /// The preferred size is handed to the child's FindHogCascade to filter its hits.
        /// </summary>
        public void AddParrent(HogCascade cascade, Rect cascadePosition, float preferedWidth, float preferedHeight)
        {
            var insideCascade = new InsideCascade
            {
                Cascade = cascade,
                CascadePosition = cascadePosition,
                PreferedSize = new Size(preferedWidth, preferedHeight)
            };
            InsideCascades.Add(insideCascade);
        }

        public DetectorResult FindHogCascade(Mat locRgbaMat)
        {
            // Searches the whole image with no preferred-size filter.
            return FindHogCascade(locRgbaMat, new Rect(0, 0, locRgbaMat.width(), locRgbaMat.height()), null);
        }

        public DetectorResult FindHogCascade(Mat locRgbaMat, Rect fieldRect, Size preferedSize)
        {
            // Fields under 10 pixels on either side return an empty result without touching the
            // image.
            if (fieldRect.width < 10 || fieldRect.height < 10)
            {
                return new DetectorResult
                {
                    AreaRects = new List<Rect>(),
                    Rects = new List<Rect>(),
                    RectsWithBorder = new List<Rect>(),
                    Weights = new List<double>(),
                };
            }

            // An OpenCV header over the field's pixels, not a copy.
            var grayMat = new Mat(locRgbaMat, fieldRect);

            // Taken before scaling, so the clamping below works in source pixels.
            var size = grayMat.size();

            if (BlurSize != null)
            {
                Mat result = new Mat();
                Imgproc.blur(grayMat, result, BlurSize);
                grayMat.Dispose();
                grayMat = result;
            }

            // Skipped when Scale is 1 within 1e-5. Example: Scale 0.3 turns a 1000x600 field into
            // 300x180.
            if (Math.Abs(Scale - 1.0) > 0.00001)
            {
                Mat result = new Mat();
                Imgproc.resize(grayMat, result, new Size(0, 0), Scale, Scale);
                grayMat.Dispose();
                grayMat = result;
            }

            var filterMap = FilterColors.GetFilterMat(grayMat, CurrentFilter, true);

            MatOfRect foundLocations = null;
            MatOfDouble weights = null;
            var listRects = new List<Rect>();
            var listWeights = new List<double>();

            foundLocations = new MatOfRect();
            weights = new MatOfDouble();

            if (HogDescriptor != null)
            {
                HogDescriptor.detectMultiScale(filterMap, foundLocations, weights, Hit, new Size(), new Size(), HogScale, FinalThreshold, UseMeanshiftGrouping);
            }

            if (foundLocations != null) listRects = foundLocations.toList();
            if (weights != null) listWeights = weights.toList();

            // Keeps hits that MatUtils.IsRectInPreferedSize accepts, moving each weight with its
            // rect so indexes stay paired.
            if (listWeights.Count > 0 && preferedSize != null)
            {
                List<Rect> preferedRects = new List<Rect>();
                List<double> preferedWeights = new List<double>();
                for (int i = 0; i < listRects.Count; i++)
                {
                    var rect = listRects[i];
                    if (MatUtils.IsRectInPreferedSize(rect, filterMap, preferedSize))
                    {
                        preferedRects.Add(rect);
                        preferedWeights.Add(listWeights[i]);
                    }
                }
                listRects.Clear();
                listWeights.Clear();
                listRects = preferedRects;
                listWeights = preferedWeights;
            }

            // Keeps only the first hit whose weight matches the top weight within 1e-4; swapping
            // in one-item lists ends the loop at the next check. Example: weights 0.4, 0.9, 0.9
            // keep only the second hit.
            if (listWeights.Count > 0)
            {
                var orderedWeights = listWeights.OrderByDescending(o => o).ToList();
                var maxWeight = orderedWeights.First();
                for (int i = 0; i < listWeights.Count; i++)
                {
                    if (Math.Abs(listWeights[i] - maxWeight) < 0.0001)
                    {
                        var maxRects = new List<Rect>();
                        maxRects.Add(listRects[i]);
                        listRects = maxRects;

                        var maxWeights = new List<double>();
                        maxWeights.Add(listWeights[i]);
                        listWeights = maxWeights;
                    }
                }
            }

            var rectsWithBorder = new List<Rect>();
            var listForFront = new List<Rect>();
            foreach (var rect in listRects)
            {
                // Hits are in scaled-field coordinates: divide by Scale and add the field origin.
                // Example: Scale 0.3, field at x=50, hit x=30 gives visX=150.
                int visX = Convert.ToInt32(rect.x / Scale + fieldRect.x);
                int visY = Convert.ToInt32(rect.y / Scale + fieldRect.y);
                int visW = Convert.ToInt32(rect.width / Scale);
                int visH = Convert.ToInt32(rect.height / Scale);
                // Size uses doubles, so this equals visW / WinSize.width: a 104-pixel-wide hit
                // against a 52 window gives 2, and a BorderLeft of 5 then moves innX in by 10.
                double stepW = 1d / (WinSize.width / visW);
                double stepH = 1d / (WinSize.height / visH);
                int innX = Convert.ToInt32(visX + BorderLeft * stepW);
                int innY = Convert.ToInt32(visY + BorderTop * stepH);
                int innW = Convert.ToInt32(visW - BorderLeft * stepW - BorderRight * stepW);
                int innH = Convert.ToInt32(visH - BorderTop * stepH - BorderBottom * stepH);
                // A start below 0 is moved to 0. The far edges are clamped to the field, which lies
                // at fieldRect with the size measured before scaling: a start past its edge is reset
                // to the field's start, and the width is cut to end at the field's width-1.
                if (innX < 0) innX = 0;
                if (innY < 0) innY = 0;
                if (innX >= Convert.ToInt32(fieldRect.x + size.width - 1)) innX = fieldRect.x;
                if (innY >= Convert.ToInt32(fieldRect.y + size.height - 1)) innY = fieldRect.y;
                if (innX + innW >= Convert.ToInt32(fieldRect.x + size.width - 1)) innW = Convert.ToInt32(fieldRect.x + size.width - 1 - innX);
                if (innY + innH >= Convert.ToInt32(fieldRect.y + size.height - 1)) innH = Convert.ToInt32(fieldRect.y + size.height - 1 - innY);

                // Rects gets the unbordered hit; the clamping above only touches the bordered one.
                var r = new Rect(visX, visY, visW, visH);
                listForFront.Add(r);

                var rwb = new Rect(innX, innY, innW, innH);
                rectsWithBorder.Add(rwb);
            }

            // foundLocations and weights are always created above, so they are not null here.
            filterMap.Dispose();
            grayMat.Dispose();
            foundLocations.Dispose();
            weights.Dispose();

            // AreaRects records only the searched field.
            var areaRects = new List<Rect>();
            areaRects.Add(fieldRect);
            return new DetectorResult
            {
                AreaRects = areaRects,
                Rects = listForFront,
                RectsWithBorder = rectsWithBorder,
                Weights = listWeights.ToList()
            };
        }
    }
}
