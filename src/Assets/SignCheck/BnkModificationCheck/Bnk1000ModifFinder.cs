/*
 * Decides which of two print years a 1000 banknote image belongs to by chaining three HOG
 * detectors, each searching a smaller area found by the one before. FindModification locates the
 * whole note, pads that rectangle to search for the spark region, pads the spark rectangle to
 * search for the nka region, then measures the horizontal offset between the two region centres in
 * spark widths. Every intermediate Mat goes into the inherited _matsForDispose list. DisposeMats
 * runs before a check starts and on every exit path, so Mats from one call never outlive the next.
 */
using Assets.Scripts;
using OpenCVForUnity;
using PedestrianDetection;
using System;

namespace Assets.SignCheck.BnkModificationCheck
{
    public class Bnk1000ModifFinder : BnkAnalyser
    {
        private HogFinder bnkHogFinder;
        private HogFinder sparkHogFinder;
        private HogFinder nkaHogFinder;

        public Bnk1000ModifFinder()
        {
            // Width and Height repeat the sizes in each cascade file name.
            bnkHogFinder = new HogFinder()
            {
                CascadePath = "SignCheck/Cascades/1000FrontModifCheck/hog_1000_front_fullbnk_64_52_500.vect",
                Width = 64,
                Height = 52
            };
            sparkHogFinder = new HogFinder()
            {
                CascadePath = "SignCheck/Cascades/1000FrontModifCheck/hog_1000_front_spark_56_68.vect",
                Width = 56,
                Height = 68
            };
            nkaHogFinder = new HogFinder()
            {
                CascadePath = "SignCheck/Cascades/1000FrontModifCheck/hog_1000_front_nka_84_32.vect",
                Width = 84,
                Height = 32
            };
        }

        public Rect FindBnkRect(Mat inputMat)
        {
            // Detection runs on a copy scaled to 200 pixels wide. ResizeRectByMat maps the hit
            // back to inputMat coordinates, so later stages always work at full image scale.
            var mat200 = OpenCvUtils.GetResizeMatByWidth(inputMat, 200);
            _matsForDispose.Add(mat200);
            var bnkResult = bnkHogFinder.FindOnlyOne(mat200);
            if (bnkResult == null)
            {
                return null;
            }

            var bnkRect = OpenCvUtils.ResizeRectByMat(bnkResult.Rect, inputMat, mat200);

            return bnkRect;
        }

        public Rect FindSparkRect(Mat inputMat, Rect bnkRect)
        {
            // The four offsets, passed together with bnkHogFinder, turn the banknote rectangle
            // into a search area for the spark detector. GetCropRect then adjusts that area
            // against inputMat. The adjusted rectangle's top-left is what later shifts the hit
            // back into image coordinates.
            var sparkExtendedRect = OpenCvUtils.AddPaddingToRect(bnkRect, bnkHogFinder, left: -47, top: 17, right: 4, bottom: -23);
            sparkExtendedRect = OpenCvUtils.GetCropRect(inputMat, sparkExtendedRect);
            var sparkExtendedMat = OpenCvUtils.GetCropMat(inputMat, sparkExtendedRect);
            _matsForDispose.Add(sparkExtendedMat);

            var sparkExtendedMat200 = OpenCvUtils.GetResizeMatByHeight(sparkExtendedMat, 200);
            _matsForDispose.Add(sparkExtendedMat200);

            // The search area is scaled to 200 pixels high and blurred with size 5 before
            // detection. The nka stage uses width 250 and size 7 instead.
            var sparkExtendedMatBlure = OpenCvUtils.GetBlureMat(sparkExtendedMat200, 5);
            _matsForDispose.Add(sparkExtendedMatBlure);

            var sparkResult = sparkHogFinder.FindOnlyOne(sparkExtendedMatBlure);
            if (sparkResult == null)
            {
                return null;
            }
            // The hit is mapped back in two steps. ResizeRectByMat undoes the height-200 scaling
            // into crop coordinates, and TransportRectToPoint adds the crop's top-left. Example:
            // if the crop is twice its copy's size and starts at x 100, a hit at x 20 becomes 40
            // in the crop and 140 in inputMat.
            var sparkRectTmp = OpenCvUtils.ResizeRectByMat(sparkResult.Rect, sparkExtendedMat, sparkExtendedMat200);
            var sparkRect = OpenCvUtils.TransportRectToPoint(sparkRectTmp, sparkExtendedRect.tl());

            var sparkTestMat = OpenCvUtils.GetCropMat(inputMat, sparkRect);
            _matsForDispose.Add(sparkTestMat);

            return sparkRect;
        }

        private Rect FindNKARect(Mat inputMat, Rect sparkRect)
        {
            // Same pattern as the spark stage, but starting from the spark rectangle and reading
            // the offsets with sparkHogFinder.
            var nkaExtendedRect = OpenCvUtils.AddPaddingToRect(sparkRect, sparkHogFinder, 
                left: 25, top: 25, right: 31, bottom: -62);
            nkaExtendedRect = OpenCvUtils.GetCropRect(inputMat, nkaExtendedRect);
            var nkaExtendedMat = OpenCvUtils.GetCropMat(inputMat, nkaExtendedRect);
            _matsForDispose.Add(nkaExtendedMat);

            var nkaExtendedMat250 = OpenCvUtils.GetResizeMatByWidth(nkaExtendedMat, 250);
            _matsForDispose.Add(nkaExtendedMat250);

            var nkaExtendedMatBlure = OpenCvUtils.GetBlureMat(nkaExtendedMat250, 7);
            _matsForDispose.Add(nkaExtendedMatBlure);

            var nkaResult = nkaHogFinder.FindOnlyOne(nkaExtendedMatBlure);
            if (nkaResult == null)
            {
                return null;
            }
            var nkaRectTmp = OpenCvUtils.ResizeRectByMat(nkaResult.Rect, nkaExtendedMat, nkaExtendedMat250);
            var nkaRect = OpenCvUtils.TransportRectToPoint(nkaRectTmp, nkaExtendedRect.tl());

            return nkaRect;
        }

        /// <summary>
        /// Returns (spark centre x − nka centre x) divided by the spark width, so the measure does
        /// not depend on photo resolution. Example: centres at 300 and 310 with width 100 give
        /// −0.1.
        /// </summary>
        public double GetSizeBetweenSPARKAndNKA(Rect sparkRect, Rect nkaRect)
        {
            var sparkCenter = OpenCvUtils.GetCenterOfRect(sparkRect);
            var nkaCenter = OpenCvUtils.GetCenterOfRect(nkaRect);
            var difference = sparkCenter.x - nkaCenter.x;
            var result = difference/ sparkRect.width;

            return result;
        }

        public Modification FindModification(Mat inputMat)
        {
            try
            {
                // Clears Mats left by an earlier call. Each of the three null checks below also
                // disposes before returning Unknown.
                DisposeMats();
                double result = -987654321;
                var _startTime = DateTime.Now;

                var bnkRect = FindBnkRect(inputMat);

                if (bnkRect == null)
                {
                    DisposeMats();
                    return Modification.Unknown;
                }

                var sparkRect = FindSparkRect(inputMat, bnkRect);
                if (sparkRect == null)
                {
                    DisposeMats();
                    return Modification.Unknown;
                }

                var nkaRect = FindNKARect(inputMat, sparkRect);

                if (nkaRect == null)
                {
                    DisposeMats();
                    return Modification.Unknown;
                }

                result = GetSizeBetweenSPARKAndNKA(sparkRect, nkaRect);

                var _endTime = DateTime.Now;
                var ms = (_endTime - _startTime).TotalMilliseconds;

                DisposeMats();
                // The threshold is exclusive. −0.05 gives Year2010, while −0.1 or exactly −0.08
                // gives Year2004.
                if (result > -0.08)
                {
                    return Modification.Year2010;
                }
                else
                {
                    return Modification.Year2004;
                }
            }
                catch (Exception ex)
                {
                // Any exception from a detector or image step ends the check as Unknown, after
                // releasing whatever Mats had been collected.
                DisposeMats();
                return Modification.Unknown;
            }
        }
    }
}
