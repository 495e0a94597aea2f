/*
 * Finds a bnk region in an image with a HOG detector on a 300-pixel-wide copy, then searches three
 * fields and a CBRF area placed relative to that region. FindFieldsForFile runs the stages in
 * order; each stage pads the 300-scale bnk rectangle, rescales it with ResizeRectByMat against the
 * input and its 300-wide copy, crops and resizes the input, and narrows the crop through one or
 * two detectors. Intermediate Mats collect in the shared _matsForDispose list and are released
 * between stages, and each detector hit is appended to DebugDetectorResults. A missing detection
 * ends a field early with a message instead of a Mat.
 */
using OpenCVForUnity;
using System.Collections.Generic;
using System.Linq;

namespace PedestrianDetection
{
    /// <summary>
    /// Keeps one HogFinder per search step; each finder builds its descriptor on first use, so one
    /// instance reuses the loaded vectors across calls to FindFieldsForFile.
    /// </summary>
    public class Bnk5000Front : BnkAnalyser, IBnkAnalyser
    {
        /// <summary>
        /// Besides finding the bnk region, this finder is handed to AddPaddingToRect for every
        /// offset taken from that region.
        /// </summary>
        internal HogFinder bnkHogFinder;

        private HogFinder field1PyatHogFinder;
        private HogFinder field1LetterPHogFinder;

        private HogFinder field2FlagHogFinder;

        private HogFinder field3GerbHogFinder;
        private HogFinder field3FortHogFinder;

        private HogFinder cbrfFieldHogFinder;
        private HogFinder cbrfHogFinder;

        /// <summary>
        /// Width and Height become the HOG window when a finder builds its descriptor, so they have
        /// to match the window the loaded vector was made for. Only the two CBRF finders ignore
        /// cascadesFolder and read from a fixed folder.
        /// </summary>
        public Bnk5000Front(string cascadesFolder)
        {
            bnkHogFinder = new HogFinder
            {
                CascadePath = cascadesFolder + "/hog_5000_front_fullbnk_56_76_5000.vect",
                Name = "bnkHogFinder",
                Width = 56,
                Height = 76
            };

            field1PyatHogFinder = new HogFinder
            {
                CascadePath = cascadesFolder + "/hog_5000_front_pyat_68_28_first.vect",
                Name = "field1PyatHogFinder",
                Width = 68,
                Height = 28
            };
            field1LetterPHogFinder = new HogFinder
            {
                CascadePath = cascadesFolder + "/hog_5000_front_letp_52_48_first.vect",
                Name = "field1LetterPHogFinder",
                Width = 52,
                Height = 48
            };

            field2FlagHogFinder = new HogFinder
            {
                CascadePath = cascadesFolder + "/hog_5000_front_flag_64_64_5000.vect",
                Name = "field2FlagHogFinder",
                Width = 64,
                Height = 64,
                Level = 0.3f
            };

            field3GerbHogFinder = new HogFinder
            {
                CascadePath = cascadesFolder + "/hog_5000_front_gerb_68_64_first.vect",
                Name = "field3GerbHogFinder",
                Width = 68,
                Height = 64,
                Level = 0.3f
            };
            field3FortHogFinder = new HogFinder
            {
                CascadePath = cascadesFolder + "/hog_5000_front_fort_blure_60_68_5000.vect",
                Name = "field3FortHogFinder",
                Width = 60,
                Height = 68
            };

            cbrfFieldHogFinder = new HogFinder
            {
                CascadePath = "SignCheck/Cascades/5000FrontCbrf/hog_5000_insidemacro_68_32.vect",
                Name = "cbrfFieldHogFinder",
                Width = 68,
                Height = 32
            };
            // Level 1 drops every hit weighing under 1, a stricter cut than the 0.3 the other
            // finders use.
            cbrfHogFinder = new HogFinder
            {
                CascadePath = "SignCheck/Cascades/5000FrontCbrf/hog_5000_CBRF_60_24_10000.vect",
                Name = "cbrfHogFinder",
                Level = 1,
                Width = 60,
                Height = 24
            };
        }

        /// <summary>
        /// Crops the field near the bnk region, finds the pyat mark in a 200-wide copy, pads that
        /// hit into a region searched for the letter P at 150 wide, and returns a padded crop
        /// around the letter; each hit is rescaled against the Mat it was resized from before
        /// cropping.
        /// </summary>
        FindResult FindField1(Rect bnkRect, Mat inputMat, Mat input300Mat, bool isViewImages, int currentDebugField)
        {
            // Padding is applied before rescaling because the caller passes the detector's
            // 300-scale rectangle.
            var field1Rect = OpenCvUtils.AddPaddingToRect(bnkRect, bnkHogFinder, 12, -24, -62, 6);
            field1Rect = OpenCvUtils.ResizeRectByMat(field1Rect, inputMat, input300Mat);

            var field1Mat = OpenCvUtils.GetCropMat(inputMat, field1Rect);
            _matsForDispose.Add(field1Mat);
            var field1Mat200 = OpenCvUtils.GetResizeMatByWidth(field1Mat, 200);
            _matsForDispose.Add(field1Mat200);
            
            var pyatRectHogResult = field1PyatHogFinder.FindOnlyOne(field1Mat200);
            if (pyatRectHogResult == null) {
                return new FindResult("pyatRect null");
            }
            DebugDetectorResults.Add(pyatRectHogResult);
            var pyatRect = OpenCvUtils.AddPaddingToRect(pyatRectHogResult.Rect, field1PyatHogFinder, 36, -36, 8, 8);
            var letterPRect = OpenCvUtils.ResizeRectByMat(pyatRect, field1Mat, field1Mat200);

            var letterPMat = OpenCvUtils.GetCropMat(field1Mat, letterPRect);
            _matsForDispose.Add(letterPMat);
            if (isViewImages) OpenCvUtils.DrawRectOnMat(letterPRect, field1Mat);


            var letterPMat150 = OpenCvUtils.GetResizeMatByWidth(letterPMat, 150);
            _matsForDispose.Add(letterPMat150);
            var letterPRectHogResult = field1LetterPHogFinder.FindOnlyOne(letterPMat150);
            if (letterPRectHogResult == null)
            {
                return new FindResult("letterPRect null");
            }
            DebugDetectorResults.Add(letterPRectHogResult);
            var letterPRect2 = OpenCvUtils.AddPaddingToRect(letterPRectHogResult.Rect, field1LetterPHogFinder, 33, -54, -14, -6);
            letterPRect2 = OpenCvUtils.ResizeRectByMat(letterPRect2, letterPMat, letterPMat150);

            // This final crop is not added to _matsForDispose, so the DisposeMats call that
            // follows in FindFieldsForFile leaves it for the returned FindResult.
            var letterPMat2 = OpenCvUtils.GetCropMat(letterPMat, letterPRect2);
            if (isViewImages) OpenCvUtils.DrawRectOnMat(letterPRect2, letterPMat);

            return new FindResult(letterPMat2);
        }
        /// <summary>
        /// Detects the flag in a blurred 300-wide copy of the field, but cuts the returned crop
        /// from the unblurred, unresized field2Mat.
        /// </summary>
        FindResult FindField2(Rect bnkRect, Mat inputMat, Mat input300Mat, bool isViewImages, int currentDebugField)
        {
            var field2Rect = OpenCvUtils.AddPaddingToRect(bnkRect, bnkHogFinder, 6, -10, -43, 0);
            field2Rect = OpenCvUtils.ResizeRectByMat(field2Rect, inputMat, input300Mat);

            var field2Mat = OpenCvUtils.GetCropMat(inputMat, field2Rect);
            _matsForDispose.Add(field2Mat);
            var field2Mat300 = OpenCvUtils.GetResizeMatByWidth(field2Mat, 300);
            _matsForDispose.Add(field2Mat300);
            var field2MatBlure = OpenCvUtils.GetBlureMat(field2Mat300, 5);
            _matsForDispose.Add(field2MatBlure);

            var flagRectHogResult = field2FlagHogFinder.FindOnlyOne(field2MatBlure);
            if (flagRectHogResult == null) {
                return new FindResult("flagRect null");
            }
            DebugDetectorResults.Add(flagRectHogResult);
            // flagRect300 is the unpadded hit rescaled and serves only the debug drawing below.
            var flagRect300 = OpenCvUtils.ResizeRectByMat(flagRectHogResult.Rect, field2Mat, field2Mat300);
            var flagRect = OpenCvUtils.AddPaddingToRect(flagRectHogResult.Rect, field2FlagHogFinder, -93, 53, -11, -29);
            var flagRect2 = OpenCvUtils.ResizeRectByMat(flagRect, field2Mat, field2Mat300);

            var flagMat = OpenCvUtils.GetCropMat(field2Mat, flagRect2);
            if (isViewImages) OpenCvUtils.DrawRectOnMat(flagRect300, field2Mat);
            if (isViewImages) OpenCvUtils.DrawRectOnMat(flagRect2, field2Mat);

            return new FindResult(flagMat);
        }
        /// <summary>
        /// Two-level search: finds the gerb in a 180-wide copy of the field and crops a padded
        /// region around it, then finds the fort in a blurred 200-wide copy of that crop and
        /// returns a padded crop of gerbMat around it.
        /// </summary>
        FindResult FindField3(Rect bnkRect, Mat inputMat, Mat input300Mat, bool isViewImages, int currentDebugField)
        {
            var field3Rect = OpenCvUtils.AddPaddingToRect(bnkRect, bnkHogFinder, -18, 14, 4, -37);
            field3Rect = OpenCvUtils.ResizeRectByMat(field3Rect, inputMat, input300Mat);
            var field3Mat = OpenCvUtils.GetCropMat(inputMat, field3Rect);
            _matsForDispose.Add(field3Mat);
            var field3Mat180 = OpenCvUtils.GetResizeMatByWidth(field3Mat, 180);
            _matsForDispose.Add(field3Mat180);

            var gerbRectHogResult = field3GerbHogFinder.FindOnlyOne(field3Mat180);
            if (gerbRectHogResult == null) {
                return new FindResult("gerbRect null");
            }
            DebugDetectorResults.Add(gerbRectHogResult);
            var gerbRect180 = OpenCvUtils.ResizeRectByMat(gerbRectHogResult.Rect, field3Mat, field3Mat180);
            var gerbRect = OpenCvUtils.AddPaddingToRect(gerbRectHogResult.Rect, field3GerbHogFinder, 52, -57, -15, 15);
            var gerbRect2 = OpenCvUtils.ResizeRectByMat(gerbRect, field3Mat, field3Mat180);

            var gerbMat = OpenCvUtils.GetCropMat(field3Mat, gerbRect2);
            _matsForDispose.Add(gerbMat);
            if (isViewImages) OpenCvUtils.DrawRectOnMat(gerbRect180, field3Mat);
            if (isViewImages) OpenCvUtils.DrawRectOnMat(gerbRect2, field3Mat);

            var gerbMat200 = OpenCvUtils.GetResizeMatByWidth(gerbMat, 200);
            _matsForDispose.Add(gerbMat200);
            var gerbMatBlure = OpenCvUtils.GetBlureMat(gerbMat200, 15);
            _matsForDispose.Add(gerbMatBlure);

            var fortRectHogResult = field3FortHogFinder.FindOnlyOne(gerbMatBlure);
            if (fortRectHogResult == null) {
                return new FindResult("fortRect null");
            }
            DebugDetectorResults.Add(fortRectHogResult);
            var fortRect200 = OpenCvUtils.ResizeRectByMat(fortRectHogResult.Rect, gerbMat, gerbMatBlure);
            var fortRect2Mat = OpenCvUtils.GetCropMat(gerbMat, fortRect200);
            _matsForDispose.Add(fortRect2Mat);
            var fortRect = OpenCvUtils.AddPaddingToRect(fortRectHogResult.Rect, field3FortHogFinder, -42, -8, -1, -42);
            var fortRect2 = OpenCvUtils.ResizeRectByMat(fortRect, gerbMat, gerbMatBlure);

            var fortMat = OpenCvUtils.GetCropMat(gerbMat, fortRect2);
            // With isViewImages, the raw and padded hits are drawn on the 200-wide copy where they
            // were found, and their rescaled forms on gerbMat.
            if (isViewImages) OpenCvUtils.DrawRectOnMat(fortRectHogResult.Rect, gerbMat200);
            if (isViewImages) OpenCvUtils.DrawRectOnMat(fortRect, gerbMat200);
            if (isViewImages) OpenCvUtils.DrawRectOnMat(fortRect200, gerbMat);
            if (isViewImages) OpenCvUtils.DrawRectOnMat(fortRect2, gerbMat);

            return new FindResult(fortMat);
        }

        /// <summary>
        /// Returns -1 when the CBRF field is not found, otherwise the number of CBRF hits in a
        /// 650-wide copy of that field, which may be 0. Unlike the field methods it keeps every hit
        /// at or above Level rather than only the best.
        /// </summary>
        public int FindCBRF(Rect bnkRect, Mat inputMat, Mat input300Mat, bool isViewImages, int currentDebugField)
        {
            var cbrfRect = OpenCvUtils.AddPaddingToRect(bnkRect, bnkHogFinder, 10, -6, 6, -48);
            cbrfRect = OpenCvUtils.ResizeRectByMat(cbrfRect, inputMat, input300Mat);
            var cbrfMat = OpenCvUtils.GetCropMat(inputMat, cbrfRect);
            _matsForDispose.Add(cbrfMat);
            var cbrfMat130 = OpenCvUtils.GetResizeMatByWidth(cbrfMat, 130);
            _matsForDispose.Add(cbrfMat130);

            var cbrfFieldMatRectHogResult = cbrfFieldHogFinder.FindOnlyOne(cbrfMat130);
            if (cbrfFieldMatRectHogResult == null) return -1;
            DebugDetectorResults.Add(cbrfFieldMatRectHogResult);
            var cbrfFieldMatRect200 = OpenCvUtils.ResizeRectByMat(cbrfFieldMatRectHogResult.Rect, cbrfMat, cbrfMat130);
            var cbrfFieldMatRect = OpenCvUtils.AddPaddingToRect(cbrfFieldMatRectHogResult.Rect, cbrfFieldHogFinder, -12, -15, -5, -14);
            var cbrfFieldMatRect2 = OpenCvUtils.ResizeRectByMat(cbrfFieldMatRect, cbrfMat, cbrfMat130);

            var cbrfFieldMat = OpenCvUtils.GetCropMat(cbrfMat, cbrfFieldMatRect2);
            _matsForDispose.Add(cbrfFieldMat);

            var cbrfFieldMat650 = OpenCvUtils.GetResizeMatByWidth(cbrfFieldMat, 650);
            _matsForDispose.Add(cbrfFieldMat650);
            var cbrfHogResult = cbrfHogFinder.Find(cbrfFieldMat650, false);
            // One summary item with an empty Rect carries the mean score of all hits, 0 when there
            // are none; scores 1.2 and 1.6, for example, give 1.4.
            var cbrfHogResultMid = new HogDetectorResultItem(
                new Rect(),
                cbrfHogResult.Length > 0 ? cbrfHogResult.Select(item => item.Score).Average() : 0,
                "cbrfFinder"
            );
            DebugDetectorResults.Add(cbrfHogResultMid);
            // Hit rectangles are drawn on cbrfFieldMat650 whether or not isViewImages is set; that
            // Mat is released by the final DisposeMats in FindFieldsForFile.
            foreach (var cbrfItem in cbrfHogResult)
            {
                if (cbrfItem == null)
                {
                    continue;
                }
                OpenCvUtils.DrawRectOnMat(cbrfItem.Rect, cbrfFieldMat650);
            }

            return cbrfHogResult.Length;
        }

        /// <summary>
        /// Handles one image: releases Mats left from the previous call, runs the bnk detector,
        /// then the three field searches and the CBRF count, and packs them into one FindResult.
        /// Field results are kept even when they hold a failure message; only a missing bnk region
        /// returns early.
        /// </summary>
        public FindResult FindFieldsForFile(Mat inputMat, bool isViewImages, int currentDebugField)
        {
            DisposeMats();

            // A new list is needed each call because the returned result keeps a reference to it;
            // clearing the old one would alter results already handed out.
            DebugDetectorResults = new List<HogDetectorResultItem>();
            var result = new FindResult();
            try
            {
                // input300Mat joins _matsForDispose only after all stages, since the DisposeMats
                // calls between fields would otherwise release it while later stages still rescale
                // against it.
                var input300Mat = OpenCvUtils.GetResizeMatByWidth(inputMat, 300);

                var bnkRectHogResult = bnkHogFinder.FindOnlyOne(input300Mat);
                if (bnkRectHogResult == null)
                {
                    _matsForDispose.Add(input300Mat);
                    DisposeMats();
                    return new FindResult("bnk finder null");
                }
                DebugDetectorResults.Add(bnkRectHogResult);

                var bnkMat = OpenCvUtils.GetCropMat(input300Mat, bnkRectHogResult.Rect);
                _matsForDispose.Add(bnkMat);
                var bnkBlackWhiteCf = OpenCvUtils.GetBlackWhiteCf(bnkMat);

                // bnkRect is the full-scale rectangle stored in the result; the field methods get
                // the 300-scale rectangle and pad and rescale it themselves.
                var bnkRect = OpenCvUtils.ResizeRectByMat(bnkRectHogResult.Rect, inputMat, input300Mat);

                var field1Result = FindField1(bnkRectHogResult.Rect, inputMat, input300Mat, isViewImages, currentDebugField);
                // Releasing after each field keeps only one field's intermediates alive; the
                // returned field Mats are not in the list.
                DisposeMats();

                var field2Result = FindField2(bnkRectHogResult.Rect, inputMat, input300Mat, isViewImages, currentDebugField);
                DisposeMats();

                var field3Result = FindField3(bnkRectHogResult.Rect, inputMat, input300Mat, isViewImages, currentDebugField);
                DisposeMats();

                // A -1 from FindCBRF goes straight into MicroelementsCount.
                var cbrfFieldResiltCount = FindCBRF(bnkRectHogResult.Rect, inputMat, input300Mat, isViewImages, currentDebugField);

                var results = new List<FindResult>();
                results.Add(field1Result);
                results.Add(field2Result);
                results.Add(field3Result);

                result = new FindResult(results);
                result.OnlyAtomCalc = false;
                result.BnkRect = bnkRect;
                result.BlackWhiteCf = bnkBlackWhiteCf;
                result.DebugDetectorResults = DebugDetectorResults;
                result.MicroelementsCount = cbrfFieldResiltCount;
                result.MicroelementsAvailableCount = 2;
                _matsForDispose.Add(input300Mat);
            }
            finally
            {
                
            }
            DisposeMats();
            return result;
        }
    }
}
