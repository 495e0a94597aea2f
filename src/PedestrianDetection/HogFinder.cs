/*
 * Runs OpenCV HOG detection with a custom SVM vector read from a text file. HogFinder builds its
 * descriptor on first use, detects on a grayscale copy at multiple scales, and HogDetectorResult
 * pairs each rectangle with its weight, dropping those under Level. Find stamps the run time and
 * returns all items or only the best; FindOnlyOne reduces that to one item or null.
 */
using Assets.Scripts;
using OpenCVForUnity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PedestrianDetection
{
    internal class HogDetectorResult
    {
        public List<Rect> Rects;
        public List<double> Weights;
        public List<HogDetectorResultItem> HogDetectorResultItems;
        public HogDetectorResult(List<Rect> rects, List<double> weights, double minLevel)
        {
            InitHogDetectorResult(rects, weights, minLevel);
        }

        public void InitHogDetectorResult(List<Rect> rects, List<double> weights, double minLevel)
        {
            Rects = rects;
            Weights = weights;
            HogDetectorResultItems = new List<HogDetectorResultItem>();
            for (var i = 0; i < Rects.Count; i++)
            {
                // Rects and Weights are read by the same index, so they must be equally long;
                // weights 0.2 and 0.5 with minLevel 0.3 keep only the second rectangle.
                if (Weights[i] < minLevel)
                {
                    continue;
                }
                HogDetectorResultItems.Add(
                    new HogDetectorResultItem(
                        Rects[i],
                        Weights[i]
                    )
                );
            }
        }
    }
    public class HogDetectorResultItem
    {
        public string DetectorName;
        public OpenCVForUnity.Rect Rect;
        public double Score;
        public double RunTimeMs;

        public HogDetectorResultItem(Rect rect, double score)
        {
            Rect = rect;
            Score = score;
        }
        public HogDetectorResultItem(Rect rect, double score, string name) : this(rect, score)
        {
            DetectorName = name;
        }
    }

    public class HogFinder
    {
        public string CascadePath = "D:\\Galvaro\\SIgnCheck\\200\\images\\normal\\150917\\hog_200_normal_full_124_28.vect";
        public string Name = string.Empty;
        public int Width = 124;
        public int Height = 28;
        /// <summary>
        /// Passed to detectMultiScale as the factor between pyramid levels.
        /// </summary>
        public float HogScale = 1.05f;
        public float Level = 0.3f;
        public HOGDescriptor HOGDescriptor;

        #region ctor
        public HogFinder()
        {

        }
        #endregion

        /// <summary>
        /// Returns the highest-scoring hit labelled with this finder's Name, or null when nothing
        /// reaches Level or the image is smaller than the window.
        /// </summary>
        public HogDetectorResultItem FindOnlyOne(OpenCVForUnity.Mat image)
        {
            var results = Find(image, true);
            if (results.Count() == 0)
            {
                return null;
            }
            var result = results[0];
            result.DetectorName = Name;
            return result;
        }

        public HogDetectorResultItem[] Find(OpenCVForUnity.Mat image, bool saveOnlyMaxWeight)
        {
            // Built once: the file's space-separated numbers are parsed with the invariant
            // culture, so a period is the decimal mark on any locale. They become the SVM vector
            // for a Width by Height window with 8x8 blocks, 4x4 stride, 8x8 cells and 9 bins.
            if (HOGDescriptor == null)
            {
                string hogSVM = AssetPath.GetFileText(CascadePath);
                HOGDescriptor = new OpenCVForUnity.HOGDescriptor(new Size(Width, Height), new Size(8, 8), new Size(4, 4), new Size(8, 8), 9);
                List<Single> svmValues = new List<Single>();
                string[] hogValues = hogSVM.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var hogValue in hogValues)
                {
                    var singleValue = Convert.ToDouble(hogValue, System.Globalization.CultureInfo.InvariantCulture);
                    svmValues.Add((Single)singleValue);
                }
                var matOfFloat = new MatOfFloat();
                matOfFloat.fromArray(svmValues.ToArray());
                HOGDescriptor.setSVMDetector(matOfFloat);
            }
            var startTime = DateTime.Now;
            // With Width 56, a 55-wide image gives 56 <= 56 and returns no hits, while a 56-wide
            // one goes on.
            if (image.width() + 1 <= Width || image.height() + 1 <= Height)
            {
                return new HogDetectorResultItem[0];
            }

            Mat gray = null;
            // More than one value at pixel (0,0) marks a multi-channel image, converted from BGR
            // to gray; the gray Mat is disposed after detection.
            if (image.width() > 0 && image.height() > 0 && 
                image.get(0, 0).Length > 1)
            {
                Mat gray1 = new Mat();
                OpenCVForUnity.Imgproc.cvtColor(image, gray1, OpenCVForUnity.Imgproc.COLOR_BGR2GRAY);
                gray = gray1;
                image = gray1;
            }

            var foundLocationsList = new List<Rect>();
            var foundWeightsList = new List<double>();
            var foundlocations = new MatOfRect();
            var foundWeights = new MatOfDouble();
            // Hit threshold 0, default stride and padding, scale HogScale, grouping threshold 2,
            // no mean-shift grouping.
            HOGDescriptor.detectMultiScale(image, foundlocations, foundWeights, 0, new Size(), new Size(), HogScale, 2, false);
            if (foundlocations != null)
            {
                foundLocationsList = foundlocations.toList();
                foundlocations.Dispose();
            }
            if (foundWeights != null)
            {
                foundWeightsList = foundWeights.toList();
                foundWeights.Dispose();
            }
            if (gray != null) gray.Dispose();

            var hogResult = new HogDetectorResult(foundLocationsList, foundWeightsList, minLevel: Level);
            var hogResultItems = hogResult.HogDetectorResultItems;
            // Timing starts after descriptor setup, so file loading is excluded; each item gets
            // the same value.
            var endTime = DateTime.Now;
            var runTime = (endTime - startTime).TotalMilliseconds;
            hogResultItems.ForEach(item => {
                item.RunTimeMs = runTime;
            });



            // Sorting by score descending leaves an array holding at most the single best hit.
            if (saveOnlyMaxWeight)
            {
                hogResultItems = hogResultItems.OrderByDescending(item => item.Score).ToList();
                var temp = new HogDetectorResultItem[hogResultItems.Count > 0 ? 1 : 0];
                if (hogResultItems.Count > 0)
                {
                    temp[0] = hogResultItems[0];
                }
                return temp;
            }
            else
            {
                return hogResultItems.ToArray();
            }
        }
    }
}
