/*
 * Decides which print year a 5000 banknote image belongs to by chaining HOG detectors: whole note,
 * then a monument area inside it, then num0 candidates beside the monument. FindModification crops
 * and rescales each search area from the previous rectangle, maps every hit back to inputMat
 * coordinates, and keeps only num0 candidates whose width fits the monument. It then measures how
 * far the chosen num0 centre lies from the monument centre in monument widths. All intermediate
 * Mats are collected in _matsForDispose and released at the start and on each exit.
 */
using Assets.Scripts;
using OpenCVForUnity;
using PedestrianDetection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.SignCheck.BnkModificationCheck
{
    public class Bnk5000ModifFinder : BnkAnalyser
    {
        private HogFinder bnkHogFinder;
        private HogFinder monumentHogFinder;
        private HogFinder num0HogFinder;

        public Bnk5000ModifFinder()
        {
            bnkHogFinder = new HogFinder()
            {
                CascadePath = "SignCheck/Cascades/5000FrontModifCheck/hog_5000_front_fullbnk_56_76_5000.vect",
                Width = 56,
                Height = 76
            };
            monumentHogFinder = new HogFinder()
            {
                CascadePath = "SignCheck/Cascades/5000FrontModifCheck/hog_5000_monument_60_60.vect",
                Width = 60,
                Height = 60
            };
            // Level 0.6f is set only on this detector; the other two keep HogFinder's default.
            num0HogFinder = new HogFinder()
            {
                CascadePath = "SignCheck/Cascades/5000FrontModifCheck/hog_5000_num0_52_64.vect",
                Width = 52,
                Height = 64,
                Level = 0.6f
            };
        }

        public Rect FindBnkRect(Mat inputMat)
        {
            // The whole-note search runs on a copy 300 pixels wide, and its hit is scaled back to
            // inputMat.
            var mat300 = OpenCvUtils.GetResizeMatByWidth(inputMat, 300);
            _matsForDispose.Add(mat300);
            var bnkResult = bnkHogFinder.FindOnlyOne(mat300);
            if (bnkResult == null)
            {
                return null;
            }

            var bnkRect = OpenCvUtils.ResizeRectByMat(bnkResult.Rect, inputMat, mat300);

            return bnkRect;
        }

        private Rect FindMonumentRect(Mat inputMat, Rect bnkRect)
        {
            // The banknote rectangle, padded with bnkHogFinder and adjusted by GetCropRect,
            // becomes the monument search area. That area is scaled to width 200 and blurred with
            // size 11 before detection.
            var monumentExtendedRect = OpenCvUtils.AddPaddingToRect(bnkRect, bnkHogFinder, left: 26, right: -42, top: 2, bottom: -40);
            monumentExtendedRect = OpenCvUtils.GetCropRect(inputMat, monumentExtendedRect);
            var monumentExtendedMat = OpenCvUtils.GetCropMat(inputMat, monumentExtendedRect);
            _matsForDispose.Add(monumentExtendedMat);


            var monumentExtendedMat200 = OpenCvUtils.GetResizeMatByWidth(monumentExtendedMat, 200);
            _matsForDispose.Add(monumentExtendedMat200);

            var monumentExtendedMatBlure = OpenCvUtils.GetBlureMat(monumentExtendedMat200, 11);
            _matsForDispose.Add(monumentExtendedMatBlure);

            var monumentResult = monumentHogFinder.FindOnlyOne(monumentExtendedMatBlure);
            if (monumentResult == null)
            {
                return null;
            }
            var monumentRectTmp = OpenCvUtils.ResizeRectByMat(monumentResult.Rect, monumentExtendedMat, monumentExtendedMat200);
            var monumentRect = OpenCvUtils.TransportRectToPoint(monumentRectTmp, monumentExtendedRect.tl());

            return monumentRect;
        }

        private Point FindNum0Center(Mat inputMat, Rect monumentRect)
        {
            // The num0 search area comes from the monument rectangle in the same way. It is
            // blurred more heavily, with size 19, after scaling to width 200.
            var num0ExtendedRect = OpenCvUtils.AddPaddingToRect(monumentRect, monumentHogFinder, 
                left: 48, right: -31, top: 26, bottom: -20);
            num0ExtendedRect = OpenCvUtils.GetCropRect(inputMat, num0ExtendedRect);
            var num0ExtendedMat = OpenCvUtils.GetCropMat(inputMat, num0ExtendedRect);
            _matsForDispose.Add(num0ExtendedMat);

            var num0ExtendedMat200 = OpenCvUtils.GetResizeMatByWidth(num0ExtendedMat, 200);
            _matsForDispose.Add(num0ExtendedMat200);


            var num0ExtendedMatBlure = OpenCvUtils.GetBlureMat(num0ExtendedMat200, 19);
            _matsForDispose.Add(num0ExtendedMatBlure);

            // Unlike the other stages, Find is used here, so several num0 hits can come back. A
            // null or empty result ends the search with null.
            var num0Result = num0HogFinder.Find(num0ExtendedMatBlure, false);
            if (num0Result == null || num0Result.Length == 0)
            {
                return null;
            }

            var num0Centers = new List<Point>();
            foreach (var item in num0Result)
            {
                var num0RectTmp = OpenCvUtils.ResizeRectByMat(item.Rect, num0ExtendedMat, num0ExtendedMat200);
                var num0Rect = OpenCvUtils.TransportRectToPoint(num0RectTmp, num0ExtendedRect.tl());
                var center = OpenCvUtils.GetCenterOfRect(num0Rect);
                // The 1d forces floating-point division. Only candidates between 0.4 and 0.5
                // monument widths wide are kept. Example: with a monument 200 wide, a hit 90 wide
                // (0.45) stays, and one 110 wide (0.55) is skipped.
                var newSize = num0Rect.width * 1d / monumentRect.width;
                if(newSize < 0.4 || newSize > 0.5)
                {
                    continue;
                }
                num0Centers.Add(center);
            }

            // Picks the right-most surviving centre. If the width filter removed every candidate,
            // First throws InvalidOperationException, which the catch in FindModification turns
            // into Unknown.
            return num0Centers.OrderByDescending(item => item.x).First();
        }

        /// <summary>
        /// Returns (monument centre x − num0 centre x) divided by the monument width. Example:
        /// centre 400, width 200 and num0 at 250 give 0.75.
        /// </summary>
        public double GetSizeBetweenMonumentAndNum0(Rect monumentRect, Point num0Center)
        {
            var monumentCenter = OpenCvUtils.GetCenterOfRect(monumentRect);
            var difference = monumentCenter.x - num0Center.x;
            var result = difference / monumentRect.width;

            return result;
        }

        public Modification FindModification(Mat inputMat)
        {
            try
            {
                DisposeMats();
                double result = -987654321;
                var _startTime = DateTime.Now;
                var bnkRect = FindBnkRect(inputMat);

                if (bnkRect == null)
                {
                    DisposeMats();
                    return Modification.Unknown;
                }

                var monumentRect = FindMonumentRect(inputMat, bnkRect);
                if (monumentRect == null)
                {
                    DisposeMats();
                    return Modification.Unknown;
                }

                var num0Center = FindNum0Center(inputMat, monumentRect);

                if (num0Center == null)
                {
                    DisposeMats();
                    return Modification.Unknown;
                }

                result = GetSizeBetweenMonumentAndNum0(monumentRect, num0Center);

                var _endTime = DateTime.Now;
                var ms = (_endTime - _startTime).TotalMilliseconds;
                DisposeMats();
                // A negative ratio, meaning num0 lies right of the monument centre, is Unknown.
                // Above 0.7 is Year1997, for example 0.75. Anything from 0 to 0.7 is Year2010, for
                // example 0.5.
                if (result < 0)
                {
                    return Modification.Unknown;
                }
                
                if(result > 0.7)
                {
                    return Modification.Year1997;
                }
                else
                {
                    return Modification.Year2010;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including the empty-candidate case above, becomes Unknown after
                // the collected Mats are released.
                DisposeMats();
                return Modification.Unknown;
            }
            
        }
    }
}
