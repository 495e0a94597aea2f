/*
 * Measures, on a front 5000 image, the row position of the strongest green response inside a
 * rectangle built from three detected landmarks, in two poses: pos1, where the caller supplies the
 * item's rect, and pos2, where the whole item is first found by an angle-trained HOG finder. Each
 * pose runs a gerb finder on a downscaled, blurred crop and maps the hit back to crop pixels. It
 * then runs a korona finder and two bottom-corner finders in sub-crops placed relative to that
 * gerb rect. The centers of those three hits define a rectangle whose crop goes to
 * SparkUtils.GetGreenSparkValue. Every intermediate Mat is handed to the shared
 * BnkAnalyser._matsForDispose list, and detections are appended to its DebugDetectorResults.
 */
using System;
using System.Collections.Generic;
using Assets.Utils;
using OpenCVForUnity;
using PedestrianDetection;
using UnityEngine;
using Rect = OpenCVForUnity.Rect;

public class Front5000Spark
{
    /// <summary>
    /// Finder for the whole item in the angled pose; only FindSparkPos2 uses it, both to detect the
    /// item and as the reference passed to AddPaddingToRect for that detection's padding.
    /// </summary>
    private readonly HogFinder bnkAngleHogFinder = new HogFinder()
    {
        CascadePath = "SignCheck/Spark/Front5000/hog_5000_front_angle_fullbnk_64_64.vect",
        Name = "bnkAngleHogFinder",
        Width = 64,
        Height = 64
    };
    /// <summary>
    /// Gerb finder for the top pose. FindSparkPos1 uses it for detection, and all six sub-searches
    /// pass it to AddPaddingToRect as reference, the angled ones included, so changing it shifts
    /// every sub-crop.
    /// </summary>
    private readonly HogFinder GerbTopHogFinder2 = new HogFinder()
    {
        CascadePath = "SignCheck/Spark/Front5000/hog_5000_front_gerb_64_60_withborder.vect",
        Width = 64,
        Height = 60,
        Name = "spark GerbTopHogFinder2"
    };

    /// <summary>
    /// Top-pose korona finder with its own HogScale and Level; it is applied to a sub-crop resized
    /// to width 315.
    /// </summary>
    private readonly HogFinder KoronaTopHogFinder = new HogFinder()
    {
        CascadePath = "SignCheck/Spark/Front5000/hog_5000_front_gerb_corona_64_36_800.vect",
        Width = 64,
        Height = 36,
        Name = "spark KoronaTopHogFinder",
        HogScale = 1.02f,
        Level = 0.2f
    };
    /// <summary>
    /// Gerb finder for the angled pose, run by FindSparkPos2 on a crop resized to height 160.
    /// </summary>
    private readonly HogFinder GerbAngleHogFinder = new HogFinder()
    {
        CascadePath = "SignCheck/Spark/Front5000/hog_5000_front_angle_spark_68_52_blure2.vect",
        Width = 68,
        Height = 52,
        Name = "spark GerbAngleHogFinder"
    };
    /// <summary>
    /// Angled-pose korona finder with the same HogScale and Level as the top one; applied to a
    /// sub-crop resized to width 200.
    /// </summary>
    private readonly HogFinder KoronaAngleHogFinder = new HogFinder()
    {
        CascadePath = "SignCheck/Spark/Front5000/hog_5000_front_angle_korona_64_32_blure.vect",
        Width = 64,
        Height = 32,
        Name = "spark KoronaAngleHogFinder",
        HogScale = 1.02f,
        Level = 0.2f
    };

    /// <summary>
    /// All four corner finders use Level 0.15; the two angle finders serve FindSparkPos2 and the
    /// two top finders serve FindSparkPos1.
    /// </summary>
    private readonly HogFinder CornerBotLeftAngleHogFinder = new HogFinder()
    {
        CascadePath = "SignCheck/Spark/Front5000/hog_5000_front_angle_bottomleft_60_60_800.vect",
        Width = 60,
        Height = 60,
        Name = "spark CornerBotLeftAngleHogFinder",
        Level = 0.15f
    };
    private readonly HogFinder CornerBotRightAngleHogFinder = new HogFinder()
    {
        CascadePath = "SignCheck/Spark/Front5000/hog_5000_front_angle_bottomright_60_60_800.vect",
        Width = 60,
        Height = 60,
        Name = "spark CornerBotRightAngleHogFinder",
        Level = 0.15f
    };

    private readonly HogFinder CornerBotLeftTopHogFinder = new HogFinder()
    {
        CascadePath = "SignCheck/Spark/Front5000/hog_5000_front_bottomleft_60_60_800.vect",
        Width = 60,
        Height = 60,
        Name = "spark CornerBotLeftTopHogFinder",
        Level = 0.15f
    };
    private readonly HogFinder CornerBotRightTopHogFinder = new HogFinder()
    {
        CascadePath = "SignCheck/Spark/Front5000/hog_5000_front_bottomright_60_60_800_1.vect",
        Width = 60,
        Height = 60,
        Name = "spark CornerBotRightTopHogFinder",
        Level = 0.15f
    };



    /// <summary>
    /// Shared analyser: its _matsForDispose list takes every intermediate Mat created here, and its
    /// DebugDetectorResults collects each successful detection.
    /// </summary>
    private BnkAnalyser _bnkAnalyser;
    public Front5000Spark(BnkAnalyser bnkAnalyser)
    {
        _bnkAnalyser = bnkAnalyser;
    }

    /// <summary>
    /// Top-pose korona search in a sub-crop placed relative to the gerb rect. Returns the hit in
    /// inputMat pixels, or null when the finder returns nothing. The sub-crop is resized to width
    /// 315 and blurred with size 21 before detection.
    /// </summary>
    private Rect FindKoronaRectInTopPos(Mat inputMat, Mat inputMatDebug, Rect sparkRect, List<HogDetectorResultItem> detectorsResults)
    {
        var cropRectCoef = OpenCvUtils.AddPaddingToRect(sparkRect, GerbTopHogFinder2, -16, -20, -5, -36);
        // Drawn before detection, so the searched area also appears on the debug image when the
        // search fails.
        OpenCvUtils.DrawRectOnMat(cropRectCoef, inputMatDebug);

        var croppedMat = OpenCvUtils.GetCropMat(inputMat, cropRectCoef);
        // Crop, resize and blur each yield a new Mat; each is registered with the analyser here
        // instead of being disposed.
        _bnkAnalyser._matsForDispose.Add(croppedMat);

        var resizedMatForKoronaHog = OpenCvUtils.GetResizeMatByWidth(croppedMat, 315);
        _bnkAnalyser._matsForDispose.Add(resizedMatForKoronaHog);

        var resizedBlureMat = OpenCvUtils.GetBlureMat(resizedMatForKoronaHog, 21);
        _bnkAnalyser._matsForDispose.Add(resizedBlureMat);


        var KoronaTopHogFind = KoronaTopHogFinder.FindOnlyOne(resizedBlureMat);
        if (KoronaTopHogFind == null)
        {
            return null;
        }

        // Only a successful hit is recorded in the shared debug results.
        detectorsResults.Add(KoronaTopHogFind);

        // The hit is in resized-mat pixels: ResizeRectByMat scales it between
        // resizedMatForKoronaHog and croppedMat, and adding the crop origin puts it in inputMat
        // pixels. Example: a crop at (40, 10) and a scaled hit at (12, 5) give (52, 15).
        var resizedKoronaTopRect = OpenCvUtils.ResizeRectByMat(KoronaTopHogFind.Rect, croppedMat, resizedMatForKoronaHog);
        var koronamapedRect = new Rect(resizedKoronaTopRect.x + cropRectCoef.x, resizedKoronaTopRect.y + cropRectCoef.y, resizedKoronaTopRect.width, resizedKoronaTopRect.height);
        return koronamapedRect;
    }
    /// <summary>
    /// Angled-pose counterpart of FindKoronaRectInTopPos with its own offsets, width 200 and
    /// KoronaAngleHogFinder; the padding reference is still GerbTopHogFinder2.
    /// </summary>
    private Rect FindKoronaRectInAnglePos(Mat inputMat, Mat inputMatDebug, Rect sparkRect, List<HogDetectorResultItem> detectorsResults)
    {
        var cropRectCoef = OpenCvUtils.AddPaddingToRect(sparkRect, GerbTopHogFinder2, -18, -27, 5, -35);
        OpenCvUtils.DrawRectOnMat(cropRectCoef, inputMatDebug);

        var croppedMat = OpenCvUtils.GetCropMat(inputMat, cropRectCoef);
        _bnkAnalyser._matsForDispose.Add(croppedMat);

        var resizedMatForKoronaHog = OpenCvUtils.GetResizeMatByWidth(croppedMat, 200);
        _bnkAnalyser._matsForDispose.Add(resizedMatForKoronaHog);

        var resizedBlureMat = OpenCvUtils.GetBlureMat(resizedMatForKoronaHog, 21);
        _bnkAnalyser._matsForDispose.Add(resizedBlureMat);


        var KoronaTopHogFind = KoronaAngleHogFinder.FindOnlyOne(resizedBlureMat);
        if (KoronaTopHogFind == null)
        {
            return null;
        }

        detectorsResults.Add(KoronaTopHogFind);

        var resizedKoronaTopRect = OpenCvUtils.ResizeRectByMat(KoronaTopHogFind.Rect, croppedMat, resizedMatForKoronaHog);
        var koronamapedRect = new Rect(resizedKoronaTopRect.x + cropRectCoef.x, resizedKoronaTopRect.y + cropRectCoef.y, resizedKoronaTopRect.width, resizedKoronaTopRect.height);
        return koronamapedRect;

    }
    /// <summary>
    /// Top-pose bottom-left corner search: sub-crop from the gerb rect with offsets (13, -45, -38,
    /// 8), width 240, blur 7. Returns the hit in inputMat pixels, or null.
    /// </summary>
    private Rect FindBotoomLeftCornerInTopPos(Mat inputMat, Mat inputMatDebug, Rect sparkRect, List<HogDetectorResultItem> detectorsResults)
    {
        var cropRectCoef = OpenCvUtils.AddPaddingToRect(sparkRect, GerbTopHogFinder2, 13, -45, -38, 8);
        OpenCvUtils.DrawRectOnMat(cropRectCoef, inputMatDebug);

        var croppedMat = OpenCvUtils.GetCropMat(inputMat, cropRectCoef);
        _bnkAnalyser._matsForDispose.Add(croppedMat);

        var resizedMatForCornerHog = OpenCvUtils.GetResizeMatByWidth(croppedMat, 240);
        _bnkAnalyser._matsForDispose.Add(resizedMatForCornerHog);

        var resizedBlureMat = OpenCvUtils.GetBlureMat(resizedMatForCornerHog, 7);
        _bnkAnalyser._matsForDispose.Add(resizedBlureMat);

        var CornerBotLeftHogFinderFind = CornerBotLeftTopHogFinder.FindOnlyOne(resizedBlureMat);
        if (CornerBotLeftHogFinderFind == null)
        {
            return null;
        }
        detectorsResults.Add(CornerBotLeftHogFinderFind);

        // Scaled against the blurred mat and then shifted by the crop origin, the same mapping as
        // the korona search.
        var resizedCornerRect = OpenCvUtils.ResizeRectByMat(CornerBotLeftHogFinderFind.Rect, croppedMat, resizedBlureMat);
        var cornerMappedRect = new Rect(resizedCornerRect.x + cropRectCoef.x, resizedCornerRect.y + cropRectCoef.y, resizedCornerRect.width, resizedCornerRect.height);
        OpenCvUtils.DrawRectOnMat(CornerBotLeftHogFinderFind.Rect, resizedBlureMat);
        return cornerMappedRect;
    }

    /// <summary>
    /// Angled-pose bottom-left search: offsets (8, -45, -38, 7), width 200, blur 7 and
    /// CornerBotLeftAngleHogFinder.
    /// </summary>
    private Rect FindBotoomLeftCornerInAnglePos(Mat inputMat, Mat inputMatDebug, Rect sparkRect, List<HogDetectorResultItem> detectorsResults)
    {
        var cropRectCoef = OpenCvUtils.AddPaddingToRect(sparkRect, GerbTopHogFinder2, 8, -45, -38, 7);
        OpenCvUtils.DrawRectOnMat(cropRectCoef, inputMatDebug);

        var croppedMat = OpenCvUtils.GetCropMat(inputMat, cropRectCoef);
        _bnkAnalyser._matsForDispose.Add(croppedMat);

        var resizedMatForCornerHog = OpenCvUtils.GetResizeMatByWidth(croppedMat, 200);
        _bnkAnalyser._matsForDispose.Add(resizedMatForCornerHog);

        var resizedBlureMat = OpenCvUtils.GetBlureMat(resizedMatForCornerHog, 7);
        _bnkAnalyser._matsForDispose.Add(resizedBlureMat);

        var CornerBotLeftHogFinderFind = CornerBotLeftAngleHogFinder.FindOnlyOne(resizedBlureMat);
        if (CornerBotLeftHogFinderFind == null)
        {
            return null;
        }
        detectorsResults.Add(CornerBotLeftHogFinderFind);

        var resizedCornerRect = OpenCvUtils.ResizeRectByMat(CornerBotLeftHogFinderFind.Rect, croppedMat, resizedBlureMat);
        var cornerMappedRect = new Rect(resizedCornerRect.x + cropRectCoef.x, resizedCornerRect.y + cropRectCoef.y, resizedCornerRect.width, resizedCornerRect.height);
        OpenCvUtils.DrawRectOnMat(CornerBotLeftHogFinderFind.Rect, resizedBlureMat);
        return cornerMappedRect;
    }

    /// <summary>
    /// Top-pose bottom-right search: offsets (-41, 6, -34, 9), width 200 and blur 7; otherwise it
    /// follows the bottom-left flow.
    /// </summary>
    private Rect FindBotoomRightCornerInTopPos(Mat inputMat, Mat inputMatDebug, Rect sparkRect, List<HogDetectorResultItem> detectorsResults)
    {
        var cropRectCoef = OpenCvUtils.AddPaddingToRect(sparkRect, GerbTopHogFinder2, -41, 6, -34, 9);
        OpenCvUtils.DrawRectOnMat(cropRectCoef, inputMatDebug);

        var croppedMat = OpenCvUtils.GetCropMat(inputMat, cropRectCoef);
        _bnkAnalyser._matsForDispose.Add(croppedMat);

        var resizedMatForCornerHog = OpenCvUtils.GetResizeMatByWidth(croppedMat, 200);
        _bnkAnalyser._matsForDispose.Add(resizedMatForCornerHog);

        var resizedBlureMat = OpenCvUtils.GetBlureMat(resizedMatForCornerHog, 7);
        _bnkAnalyser._matsForDispose.Add(resizedBlureMat);

        var CornerBotRightHogFinderFind = CornerBotRightTopHogFinder.FindOnlyOne(resizedBlureMat);
        if (CornerBotRightHogFinderFind == null)
        {
            return null;
        }
        detectorsResults.Add(CornerBotRightHogFinderFind);

        var resizedCornerRect = OpenCvUtils.ResizeRectByMat(CornerBotRightHogFinderFind.Rect, croppedMat, resizedBlureMat);
        var cornerMappedRect = new Rect(resizedCornerRect.x + cropRectCoef.x, resizedCornerRect.y + cropRectCoef.y, resizedCornerRect.width, resizedCornerRect.height);
        OpenCvUtils.DrawRectOnMat(CornerBotRightHogFinderFind.Rect, resizedBlureMat);
        return cornerMappedRect;
    }
    /// <summary>
    /// Angled-pose bottom-right search: offsets (-47, 6, -34, 9) and blur 5, the only corner search
    /// using that size; it draws nothing on its working mat.
    /// </summary>
    private Rect FindBotoomRightCornerInAnglePos(Mat inputMat, Mat inputMatDebug, Rect sparkRect, List<HogDetectorResultItem> detectorsResults)
    {
        var cropRectCoef = OpenCvUtils.AddPaddingToRect(sparkRect, GerbTopHogFinder2, -47, 6, -34, 9);
        OpenCvUtils.DrawRectOnMat(cropRectCoef, inputMatDebug);

        var croppedMat = OpenCvUtils.GetCropMat(inputMat, cropRectCoef);
        _bnkAnalyser._matsForDispose.Add(croppedMat);

        var resizedMatForCornerHog = OpenCvUtils.GetResizeMatByWidth(croppedMat, 200);
        _bnkAnalyser._matsForDispose.Add(resizedMatForCornerHog);

        var resizedBlureMat = OpenCvUtils.GetBlureMat(resizedMatForCornerHog, 5);
        _bnkAnalyser._matsForDispose.Add(resizedBlureMat);

        var CornerBotRightFind = CornerBotRightAngleHogFinder.FindOnlyOne(resizedBlureMat);
        if (CornerBotRightFind == null)
        {
            return null;
        }
        detectorsResults.Add(CornerBotRightFind);

        var resizedCornerRect = OpenCvUtils.ResizeRectByMat(CornerBotRightFind.Rect, croppedMat, resizedBlureMat);
        var cornerMappedRect = new Rect(resizedCornerRect.x + cropRectCoef.x, resizedCornerRect.y + cropRectCoef.y, resizedCornerRect.width, resizedCornerRect.height);
        return cornerMappedRect;
    }


    /// <summary>
    /// Top-pose measurement. bnkRect must be the item's rect in inputMat pixels from bnkHogFinder,
    /// which AddPaddingToRect uses as reference. Returns a SparkResult holding either the green
    /// value or an error text naming the stage that failed.
    /// </summary>
    public SparkResult FindSparkPos1(Mat inputMat, HogFinder bnkHogFinder, Rect bnkRect) //--------------------------------------------
    {
        var debugDetectorResults = _bnkAnalyser.DebugDetectorResults;

        // croppedMat stays unmarked for every detector and for the color measurement;
        // croppedMClone receives all debug drawing and becomes the returned image.
        var cropRectCoef = OpenCvUtils.AddPaddingToRect(bnkRect, bnkHogFinder, -28, 17, 0, -27);
        var croppedMat = OpenCvUtils.GetCropMat(inputMat, cropRectCoef);
        var croppedMClone = croppedMat.clone();
        _bnkAnalyser._matsForDispose.Add(croppedMat);
        _bnkAnalyser._matsForDispose.Add(croppedMClone);

        // Scaled to height 250 with cubic interpolation, then blurred with size 7, before the gerb
        // finder runs.
        Mat resizedMatForGerbHog = OpenCvUtils.GetResizeMatByHeight(croppedMClone, 250, Imgproc.INTER_CUBIC);
        _bnkAnalyser._matsForDispose.Add(resizedMatForGerbHog);

        var resizedBlureMat = OpenCvUtils.GetBlureMat(resizedMatForGerbHog, 7);
        _bnkAnalyser._matsForDispose.Add(resizedBlureMat);

        var GerbTopHogFind = GerbTopHogFinder2.FindOnlyOne(resizedBlureMat);
        if (GerbTopHogFind == null)
        {
            // This failure returns the blurred search image rather than the annotated clone.
            return new SparkResult("GerbTopHogFinder null", resizedBlureMat);
        }

        debugDetectorResults.Add(GerbTopHogFind);

        // No origin shift is needed here: the gerb search covered the whole resized crop, so
        // scaling alone gives croppedMat pixels, the frame all three sub-searches expect.
        var resizedGerbTopRect = OpenCvUtils.ResizeRectByMat(GerbTopHogFind.Rect, croppedMat, resizedMatForGerbHog);

        // All three sub-searches run even when one fails, so the error text can name every missing
        // landmark.
        var koronaRect = FindKoronaRectInTopPos(croppedMat, croppedMClone, resizedGerbTopRect, debugDetectorResults);
        var botLeftCornerRect = FindBotoomLeftCornerInTopPos(croppedMat, croppedMClone, resizedGerbTopRect, debugDetectorResults);
        var botRightCornerRect = FindBotoomRightCornerInTopPos(croppedMat, croppedMClone, resizedGerbTopRect, debugDetectorResults);

        OpenCvUtils.DrawRectOnMat(resizedGerbTopRect, croppedMClone);
        if (koronaRect != null)
        {
            OpenCvUtils.DrawRectOnMat(koronaRect, croppedMClone);
        }
        if (botLeftCornerRect != null)
        {
            OpenCvUtils.DrawRectOnMat(botLeftCornerRect, croppedMClone);
        }
        if (botRightCornerRect != null)
        {
            OpenCvUtils.DrawRectOnMat(botRightCornerRect, croppedMClone);
        }

        // Any missing landmark ends the method here. The message gets one entry per null; for
        // example, korona and bottom-right missing gives "koronaRect null, botRightCornerRect
        // null, ".
        if (koronaRect == null || botLeftCornerRect == null || botRightCornerRect == null)
        {
            string error = string.Empty;
            if (koronaRect == null)
            {
                error += "koronaRect null, ";
            }
            if (botLeftCornerRect == null)
            {
                error += "botLeftCornerRect null, ";
            }
            if (botRightCornerRect == null)
            {
                error += "botRightCornerRect null, ";
            }
            return new SparkResult(error, croppedMClone);
        }

        // The three centers fix the geometry: cornersCenter is the midpoint of the two corners,
        // and targetPoint is the midpoint between the korona and cornersCenter.
        var koronaPoint = OpenCvUtils.GetCenterOfRect(koronaRect);
        var botLeftCornerPoint = OpenCvUtils.GetCenterOfRect(botLeftCornerRect);
        var botRightCornerPoint = OpenCvUtils.GetCenterOfRect(botRightCornerRect);

        var cornersCenter = OpenCvUtils.GetCenterOfLine(botLeftCornerPoint, botRightCornerPoint);
        var targetPoint = OpenCvUtils.GetCenterOfLine(koronaPoint, cornersCenter);

        Imgproc.line(croppedMClone, botLeftCornerPoint, botRightCornerPoint, new Scalar(255, 255, 0, 255), 3);
        OpenCvUtils.DrawHorisontalLine(croppedMClone, cornersCenter.y, Color.green);
        OpenCvUtils.DrawHorisontalLine(croppedMClone, koronaPoint.y, Color.green);

        // Every margin scales with the vertical korona-to-corners distance. Example: korona y 100,
        // corners y 300 and target x 250 give a height of 200, top 53, bottom 325, left 173 and
        // right 327.
        double centerLinesHeight = cornersCenter.y - koronaPoint.y;
        double topCoef = -centerLinesHeight * 0.2327;
        double bottomCoef = centerLinesHeight * 0.1264;
        double leftCoef = -centerLinesHeight * 0.38343;
        double rightCoef = -leftCoef;

        // Convert.ToInt32 rounds to the nearest integer with ties to even, so left and right may
        // end up at slightly unequal distances from targetPoint.
        int topLineTopMargin = System.Convert.ToInt32(koronaPoint.y + topCoef);
        int bottomLineTopMargin = System.Convert.ToInt32(cornersCenter.y + bottomCoef);
        int leftLineLeftMargin = System.Convert.ToInt32(targetPoint.x + leftCoef);
        int rightLineLeftMargin = System.Convert.ToInt32(targetPoint.x + rightCoef);

        // If the corners center lies above the korona center, centerLinesHeight is negative, and
        // so are this rect's width and height.
        Rect sparkRect = new Rect(
            leftLineLeftMargin,
            topLineTopMargin,
            rightLineLeftMargin - leftLineLeftMargin,
            bottomLineTopMargin - topLineTopMargin);

        // Cropped from the unmarked croppedMat so the debug lines drawn so far cannot affect the
        // green measurement.
        var sparkMat = OpenCvUtils.GetCropMat(croppedMat, sparkRect);
        _bnkAnalyser._matsForDispose.Add(sparkMat);

        // The value is a fraction of sparkMat's height counted from its top; the red line is drawn
        // at sparkRect.y plus that fraction of the height, in croppedMat pixels.
        float? sparkGreenValue = SparkUtils.GetGreenSparkValue(sparkMat, _bnkAnalyser);
        if (sparkGreenValue != null)
        {
            float? targetSparkHeight = sparkMat.height() * sparkGreenValue;
            int y = System.Convert.ToInt32(targetSparkHeight + sparkRect.y);
            OpenCvUtils.DrawHorisontalLine(croppedMClone, y, Color.red, 6);
        }

        // The yellow rectangle lines are drawn whether or not a value was found, so the debug
        // image shows what was measured.
        OpenCvUtils.DrawHorisontalLine(croppedMClone, topLineTopMargin, Color.yellow);
        OpenCvUtils.DrawHorisontalLine(croppedMClone, bottomLineTopMargin, Color.yellow);
        OpenCvUtils.DrawVerticalLine(croppedMClone, leftLineLeftMargin, Color.yellow);
        OpenCvUtils.DrawVerticalLine(croppedMClone, rightLineLeftMargin, Color.yellow);

        if (sparkGreenValue == null)
        {
            return new SparkResult("sparkValue null", croppedMClone);
        }
        return new SparkResult(sparkGreenValue.Value, croppedMClone);
    }
    /// <summary>
    /// Angled-pose measurement that needs no prior rect. It detects the whole item on a copy of the
    /// frame resized to width 250 and maps that rect back to inputMat. It then follows
    /// FindSparkPos1's steps with the angle finders, height 160 with area interpolation, blur 5 and
    /// its own top and bottom ratios.
    /// </summary>
    public SparkResult FindSparkPos2(Mat inputMat) //--------------------------------------------
    {
        var debugDetectorResults = _bnkAnalyser.DebugDetectorResults;
        Mat resizedInputMat = OpenCvUtils.GetResizeMatByWidth(inputMat, 250);
        _bnkAnalyser._matsForDispose.Add(resizedInputMat);

        var fullAngleBnkFind = bnkAngleHogFinder.FindOnlyOne(resizedInputMat);
        if (fullAngleBnkFind == null)
        {
            // A miss here returns the 250-wide frame copy as the debug image.
            return new SparkResult("bnkAngleHogFinder null", resizedInputMat);
        }

        debugDetectorResults.Add(fullAngleBnkFind);

        var bnkCropMat = OpenCvUtils.GetCropMat(resizedInputMat, fullAngleBnkFind.Rect);
        _bnkAnalyser._matsForDispose.Add(bnkCropMat);

        // Scaled from the 250-wide copy back to full-frame pixels; no origin shift is needed
        // because the detection covered the whole resized frame.
        var resizedFullAngleBnkRect = OpenCvUtils.ResizeRectByMat(fullAngleBnkFind.Rect, inputMat, resizedInputMat);

        // These padding offsets differ from pos1's, and bnkAngleHogFinder is the reference.
        var cropRectCoef = OpenCvUtils.AddPaddingToRect(resizedFullAngleBnkRect, bnkAngleHogFinder, -34, 7, 0, -33);
        var croppedMat = OpenCvUtils.GetCropMat(inputMat, cropRectCoef);
        var croppedMClone = croppedMat.clone();
        _bnkAnalyser._matsForDispose.Add(croppedMat);
        _bnkAnalyser._matsForDispose.Add(croppedMClone);

        Mat resizedMatForGerbHog = OpenCvUtils.GetResizeMatByHeight(croppedMClone, 160, Imgproc.INTER_AREA);
        _bnkAnalyser._matsForDispose.Add(resizedMatForGerbHog);

        var resizedBlureMat = OpenCvUtils.GetBlureMat(resizedMatForGerbHog, 5);
        _bnkAnalyser._matsForDispose.Add(resizedBlureMat);

        var GerbTopHogFind = GerbAngleHogFinder.FindOnlyOne(resizedBlureMat);
        if (GerbTopHogFind == null)
        {
            // The error text here is "sparkResult null", and the image is the blurred gerb search
            // mat.
            return new SparkResult("sparkResult null", resizedBlureMat);
        }

        // Mapped into croppedMat pixels, the frame the three angled sub-searches expect.
        var resizedGerbTopRect = OpenCvUtils.ResizeRectByMat(GerbTopHogFind.Rect, croppedMat, resizedMatForGerbHog);

        var koronaRect = FindKoronaRectInAnglePos(croppedMat, croppedMClone, resizedGerbTopRect, debugDetectorResults);
        var botLeftCornerRect = FindBotoomLeftCornerInAnglePos(croppedMat, croppedMClone, resizedGerbTopRect, debugDetectorResults);
        var botRightCornerRect = FindBotoomRightCornerInAnglePos(croppedMat, croppedMClone, resizedGerbTopRect, debugDetectorResults);

        OpenCvUtils.DrawRectOnMat(resizedGerbTopRect, croppedMClone);
        if (koronaRect != null)
        {
            OpenCvUtils.DrawRectOnMat(koronaRect, croppedMClone);
        }
        if (botLeftCornerRect != null)
        {
            OpenCvUtils.DrawRectOnMat(botLeftCornerRect, croppedMClone);
        }
        if (botRightCornerRect != null)
        {
            OpenCvUtils.DrawRectOnMat(botRightCornerRect, croppedMClone);
        }

        // Same reporting as pos1: one entry per missing landmark, and the annotated clone is
        // returned.
        if (koronaRect == null || botLeftCornerRect == null || botRightCornerRect == null)
        {
            string error = string.Empty;
            if (koronaRect == null)
            {
                error += "koronaRect null, ";
            }
            if (botLeftCornerRect == null)
            {
                error += "botLeftCornerRect null, ";
            }
            if (botRightCornerRect == null)
            {
                error += "botRightCornerRect null, ";
            }
            return new SparkResult(error, croppedMClone);
        }

        var koronaPoint = OpenCvUtils.GetCenterOfRect(koronaRect);
        var botLeftCornerPoint = OpenCvUtils.GetCenterOfRect(botLeftCornerRect);
        var botRightCornerPoint = OpenCvUtils.GetCenterOfRect(botRightCornerRect);

        var cornersCenter = OpenCvUtils.GetCenterOfLine(botLeftCornerPoint, botRightCornerPoint);
        var targetPoint = OpenCvUtils.GetCenterOfLine(koronaPoint, cornersCenter);

        Imgproc.line(croppedMClone, botLeftCornerPoint, botRightCornerPoint,
            new Scalar(255, 255, 0, 255), 3);
        OpenCvUtils.DrawHorisontalLine(croppedMClone, cornersCenter.y, Color.green);
        OpenCvUtils.DrawHorisontalLine(croppedMClone, koronaPoint.y, Color.green);

        // Same construction as pos1, except the top ratio is 0.239 and the bottom ratio 0.1297;
        // the side ratio is shared. For a height of 200, the top goes 47.8 above the korona and
        // the bottom 25.94 below the corners.
        double centerLinesHeight = cornersCenter.y - koronaPoint.y;
        double topCoef = -centerLinesHeight * 0.239;
        double bottomCoef = centerLinesHeight * 0.1297;
        double leftCoef = -centerLinesHeight * 0.38343;
        double rightCoef = -leftCoef;


        int topLineTopMargin = System.Convert.ToInt32(koronaPoint.y + topCoef);
        int bottomLineTopMargin = System.Convert.ToInt32(cornersCenter.y + bottomCoef);
        int leftLineLeftMargin = System.Convert.ToInt32(targetPoint.x + leftCoef);
        int rightLineLeftMargin = System.Convert.ToInt32(targetPoint.x + rightCoef);

        Rect sparkRect = new Rect(
            leftLineLeftMargin,
            topLineTopMargin,
            rightLineLeftMargin - leftLineLeftMargin,
            bottomLineTopMargin - topLineTopMargin);

        var sparkMat = OpenCvUtils.GetCropMat(croppedMat, sparkRect);
        _bnkAnalyser._matsForDispose.Add(sparkMat);

        // Value handling and the red-line drawing match FindSparkPos1.
        float? sparkGreenValue = SparkUtils.GetGreenSparkValue(sparkMat, _bnkAnalyser);
        if (sparkGreenValue != null)
        {
            float? targetSparkHeight = sparkMat.height() * sparkGreenValue;
            int y = System.Convert.ToInt32(targetSparkHeight + sparkRect.y);
            OpenCvUtils.DrawHorisontalLine(croppedMClone, y, Color.red, 6);
        }


        OpenCvUtils.DrawHorisontalLine(croppedMClone, topLineTopMargin, Color.yellow);
        OpenCvUtils.DrawHorisontalLine(croppedMClone, bottomLineTopMargin, Color.yellow);
        OpenCvUtils.DrawVerticalLine(croppedMClone, leftLineLeftMargin, Color.yellow);
        OpenCvUtils.DrawVerticalLine(croppedMClone, rightLineLeftMargin, Color.yellow);



        if (sparkGreenValue == null)
        {
            return new SparkResult("sparkValue null", croppedMClone);
        }
        return new SparkResult(sparkGreenValue.Value, croppedMClone);
    }



}
