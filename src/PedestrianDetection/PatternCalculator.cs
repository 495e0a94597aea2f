/*
 * Turns three banknote field images into one numeric feature vector. CalculatePatternVector looks
 * up threshold block sizes for each field by banknote key. For each of the first three square
 * field Mats of a FindResult it then appends the 15 contour and pixel statistics that
 * GetVectorForField derives after resizing, adaptive thresholding and contour finding. GetDelta
 * and GetCircleSize serve as helpers for spread and for ellipse size corrected for orientation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OpenCVForUnity;
using UnityEngine;
using UnityEngine.UI;

namespace PedestrianDetection
{
    public static class PatternCalculator
    {
        private static Dictionary<string, int> patternOrders = new Dictionary<string, int>()
        {
            { "alfa", 3 },
            { "beta", 1 },
            { "omega", 0 },
            { "gamma", 2 },
            { "liter", 4 },
        };

        /// <summary>
        /// Returns 45 values, 15 per field in field order; FindResult.FieldMatsSquare needs at
        /// least three entries.
        /// </summary>
        internal static List<double> CalculatePatternVector(string currentBnk, FindResult findResult)
        {
            List<int> thresholdBlockSizesForPattern = GetThresholdBlockSizesForBnk(currentBnk);
            List<double> vector = new List<double>();
            for (int i = 0; i < 3; i++)
            {
                var vectorForField = GetVectorForField(findResult.FieldMatsSquare[i], thresholdBlockSizesForPattern[i]);
                vector.AddRange(vectorForField);
            }
            return vector;
        }

        /// <summary>
        /// Keys not listed get 27 for every field; only the two 5000 front keys use 59 for the
        /// third field. OpenCV's adaptiveThreshold needs an odd block size above 1, which all these
        /// values are.
        /// </summary>
        private static List<int> GetThresholdBlockSizesForBnk(string currentBnk)
        {
            switch(currentBnk)        
            {
                case "5000_2010Front":
                    return new List<int>() {27, 27, 59};
                case "5000_1997Front":
                    return new List<int>() {27, 27, 59};
                case "5000_2010Back":
                    return new List<int>() {27, 27, 27};
                case "5000_1997Back":
                    return new List<int>() {27, 27, 27};
                case "2000Front":
                    return new List<int>() {27, 27, 27};
                case "2000Back":
                    return new List<int>() {27, 27, 27};
                case "1000Front":
                    return new List<int>() {27, 27, 27};
            }
            return new List<int>() { 27, 27, 27};
        }

        public static List<double> GetVectorForField(Mat fieldMat, int thresholdBlockSize)
        {
            Mat resizedFieldMat = new Mat();
            // Resizing to 512×512 puts counts and sizes from photos of different resolution on one
            // scale.
            Imgproc.resize(fieldMat, resizedFieldMat, new Size(512, 512));
            Mat fieldThreshold = new Mat();
            // Each pixel becomes 255 if it exceeds the mean of its block neighbourhood minus 4,
            // else 0; OpenCV requires fieldMat to be 8-bit single-channel here.
            Imgproc.adaptiveThreshold(resizedFieldMat, fieldThreshold, 255, Imgproc.ADAPTIVE_THRESH_MEAN_C, Imgproc.THRESH_BINARY, thresholdBlockSize, 4);
            List<MatOfPoint> contours = new List<MatOfPoint>();
            Mat hierarchy = new Mat();
            Imgproc.findContours(fieldThreshold, contours, hierarchy, 3, 2);
            Mat thresholdCopy = fieldThreshold.clone();
            Mat contoursDebugMat = new Mat();
            Imgproc.cvtColor(thresholdCopy, contoursDebugMat, Imgproc.COLOR_GRAY2RGB);
            Imgproc.drawContours(contoursDebugMat, contours, -1, new Scalar(255,0,0));
            List<double> areas = new List<double>();
            List<double> perimeters = new List<double>();
            List<double> widths = new List<double>();
            List<double> heights = new List<double>();
            List<int> next = new List<int>();
            List<int> previous = new List<int>();
            List<int> child = new List<int>();
            List<int> parent = new List<int>();
            List<int> levels = new List<int>();
            for (int i = 0; i < contours.Count; i++)
            {
                var contour = contours[i];
                // Each hierarchy entry holds the next, previous, first child and parent indices,
                // with -1 meaning none.
                var ar = hierarchy.get(0, i);
                next.Add(Convert.ToInt32(ar[0]));
                previous.Add(Convert.ToInt32(ar[1]));
                child.Add(Convert.ToInt32(ar[2]));
                parent.Add(Convert.ToInt32(ar[3]));
                // Contours with a parent index above 0 are recorded only in the hierarchy lists,
                // so areas, perimeters, widths and heights can hold fewer items than contours.
                if (parent.Last() > 0)
                {
                    continue;
                }
                var area = Imgproc.contourArea(contour);
                MatOfPoint2f m2f = new MatOfPoint2f(contour.toArray());
                var perimetrs = Imgproc.arcLength(m2f, true);
                // fitEllipse needs at least five points; shorter contours get a fixed 2×2 size at
                // angle 0.
                var rotatedRect = contour.rows() > 5 ? Imgproc.fitEllipse(m2f) : new RotatedRect(new Point(), new Size(2, 2), 0);
                m2f.Dispose();
                var size = GetCircleSize(rotatedRect);
                areas.Add(area);
                perimeters.Add(perimetrs);
                widths.Add(size.width);
                heights.Add(size.height);
            }

            for (int i = 0; i < contours.Count; i++)
            {
                // Depth counts parent steps until an index of 0 or below: for a contour with
                // parent 2 whose parent is 0, the loop steps once and gives depth 1. The cap of
                // 100 bounds the walk.
                var ancestor = parent[i];
                int depth = 0;
                while (ancestor > 0 && depth < 100)
                {
                    ancestor = parent[ancestor];
                    depth++;
                }
                levels.Add(depth);
            }

            // метрики материалов по уровням
            int totalWidth = contours.Count;
            // Contour counts at depths 0 to 3; deeper contours count only in totalWidth.
            int lev0width = levels.Count(item => item == 0);
            int lev1width = levels.Count(item => item == 1);
            int lev2width = levels.Count(item => item == 2);
            int lev3width = levels.Count(item => item == 3);

            // метрики контуров независимо от уровня
            var averageArea = areas.Average();
            // The Average calls here throw InvalidOperationException when no contour was measured,
            // as on an image with no top-level contours.
            var deltaArea = GetDelta(areas);
            var averagePerim = perimeters.Average();
            var deltaPerim = GetDelta(perimeters);
            var averageWidth = widths.Average();
            var deltaWidth = GetDelta(widths);
            var averageHeig = heights.Average();
            var deltaHigh = GetDelta(heights);

            // Sums only the perimeters of measured contours.
            var totalPerimet = perimeters.Sum();

            // Fraction of non-zero pixels in the thresholded image, from 0 to 1; both sides are
            // 512 after resizing.
            double blackPixelsPercentage = (double)Core.countNonZero(fieldThreshold) / (double)(fieldThreshold.width() * resizedFieldMat.height());


            // Each Mat created here holds native memory and is released before returning.
            resizedFieldMat.Dispose();
            fieldThreshold.Dispose();
            foreach (var contour in contours)
            {
                contour.Dispose();
            }
            hierarchy.Dispose();
            thresholdCopy.Dispose();
            contoursDebugMat.Dispose();
            // The order of these 15 entries sets the layout that CalculatePatternVector
            // concatenates per field.
            var vector = new List<double>
            {
                totalWidth , lev0width, lev1width, lev2width, lev3width, averageArea, deltaArea,
                averagePerim, deltaPerim, averageWidth, deltaWidth, averageHeig, deltaHigh, totalPerimet,
                blackPixelsPercentage
            };
            return vector;
        }
        
        /// <summary>
        /// Population standard deviation: {2, 4} has mean 3 and squared deviations 1 and 1, giving
        /// 1. Like Average, it throws on an empty list.
        /// </summary>
        private static double GetDelta(List<double> values)
        {
            double avValue = values.Average();
            return Math.Sqrt(values.Select(item => (item - avValue)*(item - avValue)).Average());
        }

        /// <summary>
        /// Swaps width and height unless the angle lies within 45 degrees of 0, 180 or 360, so
        /// width follows the horizontal axis; a 10×4 ellipse at 90 degrees becomes 4×10.
        /// </summary>
        private static Size GetCircleSize(RotatedRect rotatedRect)
        {
            if ((rotatedRect.angle >= 0 && rotatedRect.angle <= 45) ||
                (rotatedRect.angle >= 135 && rotatedRect.angle <= 225) ||
                (rotatedRect.angle >= 315 && rotatedRect.angle <= 360))
            {
                return rotatedRect.size;
            }
            return new Size(rotatedRect.size.height, rotatedRect.size.width);
        }
    }
}
