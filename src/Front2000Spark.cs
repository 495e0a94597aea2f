/*
 * Locates a spark in an image region with a chain of HOG detectors and reports its vertical
 * position as a fraction of a reference rectangle built from those detections. There are two
 * parallel pipelines. FindSparkPos1 works inside a bnk rectangle supplied by the caller, while
 * FindSparkPos2 first finds that rectangle itself. Each then finds the whole spark, a top part, a
 * center part and a small line, turns the distance between top and small line into margins, finds
 * a half ring inside them, and finally picks one band of rows by masked blue intensity. Each step
 * crops and shrinks a search window, runs one detector, and maps the hit back into
 * spark-search-mat coordinates. A step that finds nothing ends the chain with a SparkResult
 * holding a reason string and the debug mat drawn so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OpenCVForUnity;
using UnityEngine;
using UnityEngine.UI;
using Assets.Utils;
using PedestrianDetection;
using ZXing;
using Rect = OpenCVForUnity.Rect;

/// <summary>
/// Detectors are created once in the constructor and reused by every call of FindSparkPos1 and
/// FindSparkPos2; each call appends to the analyser's shared lists rather than to state of its own.
/// </summary>
public class Front2000Spark
{
    /// <summary>
    /// Shared analyser: its _matsForDispose list takes every intermediate Mat and its
    /// DebugDetectorResults list collects every detector hit, so both lists grow with each call.
    /// </summary>
    private BnkAnalyser _bnkAnalyser;

    /// <summary>
    /// Pos1 detectors, used in this order by FindSparkPos1: whole spark, top part, center part,
    /// then the half ring searched inside the computed margins.
    /// </summary>
    private HogFinder sparkPos1_SparkFinder;
    private HogFinder sparkPos1_TopPartFinder;
    private HogFinder sparkPos1_CenterPartFinder;
    private HogFinder sparkPos1_HalfRing;

    /// <summary>
    /// Pos2 detectors; the bnk finder is used only by FindSparkPos2 to locate its own bnk rectangle
    /// before the spark chain starts.
    /// </summary>
    private HogFinder sparkPos2_BnkFinder;
    private HogFinder sparkPos2_SparkFinder;
    private HogFinder sparkPos2_TopPartFinder;
    private HogFinder sparkPos2_CenterPartFinder;
    private HogFinder sparkPos2_HalfRing;

    /// <summary>
    /// Small-line detector shared by both pipelines; it runs on a 240-wide, blur-15 copy in Pos1
    /// and a 170-wide, blur-11 copy in Pos2.
    /// </summary>
    private HogFinder spark_SmallLine;
    
    public Front2000Spark(BnkAnalyser bnkAnalyser) 
    {
        // Nothing checks bnkAnalyser for null, and every later step dereferences it to register
        // mats or read DebugDetectorResults.
        _bnkAnalyser = bnkAnalyser;

        InitPos1Cascades();
        InitPos2Cascades();

        // Level and HogScale are set on this finder and the two top-part finders only; the other
        // finders keep whatever HogFinder has by default.
        spark_SmallLine = new HogFinder() { CascadePath = "SignCheck/Spark/Front2000/Pos1/hog_2000_front_smallline_68_20_800.vect", Width = 68, Height = 20, Level = 0.2f, HogScale = 1.01f, Name = "spark_SmallLine" };
    }

    /// <summary>
    /// Passes ownership of the mat to the analyser's list; nothing in this class releases a mat
    /// itself.
    /// </summary>
    private void AddDisposeMat(Mat mat) 
    {
        _bnkAnalyser._matsForDispose.Add(mat);
    }

    private void InitPos1Cascades()
    {
        sparkPos1_SparkFinder = new HogFinder() { CascadePath = "SignCheck/Spark/Front2000/Pos1/hog_2000_front_top_spark_68_48_700.vect", Width = 68, Height = 48, Name = "sparkPos1_SparkFinder" };
        sparkPos1_TopPartFinder = new HogFinder() { CascadePath = "SignCheck/Spark/Front2000/Pos1/hog_2000_front_top_sparktoppart_60_60_800.vect", Width = 60, Height = 60, Level = 0.4f, HogScale = 1.03f, Name = "sparkPos1_TopPartFinder" };
        sparkPos1_CenterPartFinder = new HogFinder() { CascadePath = "SignCheck/Spark/Front2000/Pos1/hog_2000_front_top_sparkcenter_36_68_200.vect", Width = 36, Height = 68, Name = "sparkPos1_CenterPartFinder" };
        sparkPos1_HalfRing = new HogFinder() { CascadePath = "SignCheck/Spark/Front2000/Pos1/hog_2000_front_sparktop_halfring_68_36_800.vect", Width = 68, Height = 36, Name = "sparkPos1_HalfRing" };
    }

    private void InitPos2Cascades()
    {
        sparkPos2_BnkFinder = new HogFinder() { CascadePath = "SignCheck/Spark/Front2000/Pos2/hog_2000_front_ang_fullbnk_60_68_800_1.vect", Width = 60, Height = 68, Name = "sparkPos2_BnkFinder" };
        sparkPos2_SparkFinder = new HogFinder() { CascadePath = "SignCheck/Spark/Front2000/Pos2/hog_2000_front_ang_spark_64_44_800.vect", Width = 64, Height = 44, Name = "sparkPos2_SparkFinder" };
        sparkPos2_TopPartFinder = new HogFinder() { CascadePath = "SignCheck/Spark/Front2000/Pos2/hog_2000_front_ang_toppart_60_60_800_1.vect", Width = 60, Height = 60, Level = 0.4f, HogScale = 1.03f, Name = "sparkPos2_TopPartFinder" };
        sparkPos2_CenterPartFinder = new HogFinder() { CascadePath = "SignCheck/Spark/Front2000/Pos2/hog_2000_front_ang_centerpart_56_64_800_bl.vect", Width = 56, Height = 64, Name = "sparkPos2_CenterPartFinder" };
        sparkPos2_HalfRing = new HogFinder() { CascadePath = "SignCheck/Spark/Front2000/Pos2/hog_2000_front_ang_ring_76_36_800.vect", Width = 76, Height = 36, Name = "sparkPos2_HalfRing" };
    }

    /// <summary>
    /// Returns the top part's center in sparkMatForFind coordinates, or null when the detector
    /// finds nothing. The window is cropped, shrunk to 200 px wide and blurred with 15 before
    /// detection. The hit is therefore scaled from the small mat back to crop size and then shifted
    /// by the window's top-left corner.
    /// </summary>
    private Point Pos1FindTopRect(Rect sparkRect, Mat sparkMatForFind, Mat sparkMatForFindDebug, List<HogDetectorResultItem> detectorsResults) 
    {
        // The window is built from sparkRect with the spark finder and four offsets; if it does
        // not contain the top part, FindSparkPos1 ends with "topRectCenter null".
        var searchLocation = OpenCvUtils.AddPaddingToRect(sparkRect, sparkPos1_SparkFinder, -23, -19, 10, -36);
        OpenCvUtils.DrawRectOnMat(searchLocation, sparkMatForFindDebug);
        var searchLocationMat = OpenCvUtils.GetCropMat(sparkMatForFind, searchLocation);
        AddDisposeMat(searchLocationMat);
        var searchLocationMatSmall = OpenCvUtils.GetResizeMatByWidth(searchLocationMat, 200);
        AddDisposeMat(searchLocationMatSmall);
        var searchLocationMatBlur = OpenCvUtils.GetBlureMat(searchLocationMatSmall, 15);
        AddDisposeMat(searchLocationMatBlur);

        var topPart = sparkPos1_TopPartFinder.FindOnlyOne(searchLocationMatBlur);

        if (topPart == null)
        {
            return null;
        }
        else
        {
            // The raw hit, still in small-mat coordinates, goes into the debug list before it is
            // rescaled.
            detectorsResults.Add(topPart);
            // Order matters: scale from small to crop size first, then translate by the crop
            // origin; translating first would scale the offset as well.
            var topPartRect = OpenCvUtils.ResizeRectByMat(topPart.Rect, searchLocationMat, searchLocationMatSmall);
            topPartRect = OpenCvUtils.TransportRectToPoint(topPartRect, searchLocation.tl());
            OpenCvUtils.DrawRectOnMat(topPartRect, sparkMatForFindDebug);
            // Only this center point is used later, and its y is the upper reference row for
            // Pos1FindMargins.
            var topPartCenter = OpenCvUtils.GetCenterOfRect(topPartRect);
            OpenCvUtils.DrawHorisontalLine(sparkMatForFindDebug, topPartCenter.y);
            return topPartCenter;
        }
    }

    // Scale
    private Rect Pos1FindCenterRect(Rect sparkRect, Mat sparkMatForFind, Mat sparkMatForFindDebug, List<HogDetectorResultItem> detectorsResults)
    {
        // Returns the whole center rectangle rather than a point, because Pos1FindSmallLine builds
        // its search window from that rectangle. The window is shrunk to 130 wide and blurred with
        // 11 before detection.
        var searchLocation = OpenCvUtils.AddPaddingToRect(sparkRect, sparkPos1_SparkFinder, -24, -20, -16, 0);
        OpenCvUtils.DrawRectOnMat(searchLocation, sparkMatForFindDebug);
        var searchLocationMat = OpenCvUtils.GetCropMat(sparkMatForFind, searchLocation);
        AddDisposeMat(searchLocationMat);
        var searchLocationMatSmall = OpenCvUtils.GetResizeMatByWidth(searchLocationMat, 130);
        AddDisposeMat(searchLocationMatSmall);
        var searchLocationMatBlur = OpenCvUtils.GetBlureMat(searchLocationMatSmall, 11);
        AddDisposeMat(searchLocationMatBlur);

        var centeRect = sparkPos1_CenterPartFinder.FindOnlyOne(searchLocationMatBlur);

        if (centeRect == null)
        {
            return null;
        }
        else
        {
            detectorsResults.Add(centeRect);
            // Same mapping as the top part: small mat to crop size, then crop to spark-mat
            // coordinates.
            var centeRectRect = OpenCvUtils.ResizeRectByMat(centeRect.Rect, searchLocationMat, searchLocationMatSmall);
            centeRectRect = OpenCvUtils.TransportRectToPoint(centeRectRect, searchLocation.tl());
            OpenCvUtils.DrawRectOnMat(centeRectRect, sparkMatForFindDebug);
            return centeRectRect;
        }
    }

    // Scale
    private Point Pos1FindSmallLine(Rect centerRect, Mat sparkMatForFind, Mat sparkMatForFindDebug, List<HogDetectorResultItem> detectorsResults) 
    {
        // The window is derived from the center rect with the center-part finder and its own
        // offsets, so a missed or misplaced center rect moves where the small line can be found.
        var searchLocation = OpenCvUtils.AddPaddingToRect(centerRect, sparkPos1_CenterPartFinder, 20, 10, -50, 17);
        OpenCvUtils.DrawRectOnMat(searchLocation, sparkMatForFindDebug);
        var searchLocationMat = OpenCvUtils.GetCropMat(sparkMatForFind, searchLocation);
        AddDisposeMat(searchLocationMat);
        var searchLocationMatSmall = OpenCvUtils.GetResizeMatByWidth(searchLocationMat, 240);
        AddDisposeMat(searchLocationMatSmall);
        var searchLocationMatBlur = OpenCvUtils.GetBlureMat(searchLocationMatSmall, 15);
        AddDisposeMat(searchLocationMatBlur);

        var smallLine = spark_SmallLine.FindOnlyOne(searchLocationMatBlur);

        if (smallLine == null)
        {
            return null;
        }
        else
        {
            detectorsResults.Add(smallLine);
            var smallLineRect = OpenCvUtils.ResizeRectByMat(smallLine.Rect, searchLocationMat, searchLocationMatSmall);
            // Draws the raw hit onto the blurred search mat only after detection, so the drawing
            // cannot affect the detector result.
            OpenCvUtils.DrawRectOnMat(smallLine.Rect, searchLocationMatBlur);

            smallLineRect = OpenCvUtils.TransportRectToPoint(smallLineRect, searchLocation.tl());
            OpenCvUtils.DrawRectOnMat(smallLineRect, sparkMatForFindDebug);
            // The center's y is the lower reference row for Pos1FindMargins, and its distance to
            // the top center scales every margin.
            var smallLineRectCenter = OpenCvUtils.GetCenterOfRect(smallLineRect);
            OpenCvUtils.DrawHorisontalLine(sparkMatForFindDebug, smallLineRectCenter.y);
            return smallLineRectCenter;
        }
    }

    /// <summary>
    /// Builds the reference rectangle from two points only: a, the vertical distance from the top
    /// center to the small-line center, sets all four margins, so the rectangle scales with the
    /// apparent spark size. Example: top y=100, small line y=300, center x=200 give a=200. Then
    /// y=Convert.ToInt32(78.96)=79, y2=Convert.ToInt32(338.42)=338, x=Convert.ToInt32(48.94)=49 and
    /// x2=Convert.ToInt32(351.0)=351, so the result is Rect(49, 79, 302, 259).
    /// </summary>
    private Rect Pos1FindMargins(Point smallLineRectCenter, Point topRectCenter, Mat sparkMatForFind, Mat sparkMatForFindDebug) 
    {
        // a is only positive when the small line lies below the top center; otherwise x2 falls
        // left of x and y2 above y, and the width and height go negative.
        var a = smallLineRectCenter.y - topRectCenter.y;
        var centerPos = OpenCvUtils.GetCenterOfLine(smallLineRectCenter, topRectCenter);

        double topVal = 0.1052;
        double bottomVal = 0.1921;
        // Left plus right factor makes the rectangle about 1.51 times a wide; Pos2 uses larger
        // factors.
        double leftVal = 0.7553;
        double rightVal = 0.7550;

        var topOffset = -a * topVal;
        var bottomOffset = a * bottomVal;
        var leftOffset = -a * leftVal;
        var rightOffset = a * rightVal;

        var y = Convert.ToInt32(topRectCenter.y + topOffset);
        var y2 = Convert.ToInt32(smallLineRectCenter.y + bottomOffset);
        var x = Convert.ToInt32(centerPos.x + leftOffset);
        var x2 = Convert.ToInt32(centerPos.x + rightOffset);
        var resultRect = new Rect(x, y, x2 - x, y2 - y);
        var resultMat = OpenCvUtils.GetCropMat(sparkMatForFind, resultRect);
        _bnkAnalyser._matsForDispose.Add(resultMat);

        // draw 
        {
            OpenCvUtils.DrawHorisontalLine(sparkMatForFindDebug, y, Color.yellow);
            OpenCvUtils.DrawHorisontalLine(sparkMatForFindDebug, y2, Color.yellow);
            OpenCvUtils.DrawVerticalLine(sparkMatForFindDebug, x, Color.yellow);
            // The center line drawn between the two margin lines gives a visual check of how
            // symmetric the margins sit.
            OpenCvUtils.DrawVerticalLine(sparkMatForFindDebug, centerPos.x, Color.yellow);
            OpenCvUtils.DrawVerticalLine(sparkMatForFindDebug, x2, Color.yellow);
        }
        
        return resultRect;
    }

    // Scale
    private Rect Pos1FindRing(Rect sparkIdealRect, Mat sparkMatForFind, Mat sparkMatForFindDebug, List<HogDetectorResultItem> detectorsResults) 
    {
        // Returns the half ring's rect in spark-mat coordinates, or null. The window comes from
        // the margin rectangle with -0.25 percent padding on two sides and 0 on the other two. The
        // detector runs on the LAB_B filtered version of a 130-wide, blur-9 copy rather than on
        // the color crop.
        var searchLocationExtend = OpenCvUtils.GetCropRectForMatWithPercentPadding(sparkIdealRect, -0.25, 00, 0, -0.25);
        OpenCvUtils.DrawRectOnMat(sparkIdealRect, sparkMatForFindDebug, Color.black);
        // Both black rectangles are drawn so the margin rectangle and the derived ring window can
        // be compared on the debug mat.
        OpenCvUtils.DrawRectOnMat(searchLocationExtend, sparkMatForFindDebug, Color.black);
        var searchLocationExtendMat = OpenCvUtils.GetCropMat(sparkMatForFind, searchLocationExtend);
        _bnkAnalyser._matsForDispose.Add(searchLocationExtendMat);
        var searchLocationExtendMatSmall = OpenCvUtils.GetResizeMatByWidth(searchLocationExtendMat, 130);
        _bnkAnalyser._matsForDispose.Add(searchLocationExtendMatSmall);
        var searchLocationExtendMatB = OpenCvUtils.GetBlureMat(searchLocationExtendMatSmall, 9);
        _bnkAnalyser._matsForDispose.Add(searchLocationExtendMatB);
        var searchLocationExtendMatFiltered = FilterColors.GetFilterMat(searchLocationExtendMatB, Filter.LAB_B, false);
        _bnkAnalyser._matsForDispose.Add(searchLocationExtendMatFiltered);

        var sparkRing = sparkPos1_HalfRing.FindOnlyOne(searchLocationExtendMatFiltered);

        if (sparkRing == null)
        {
            return null;
        }
        else
        {
            detectorsResults.Add(sparkRing);
            // Scaled against the unfiltered crop; the filtered mat has the same size as the small
            // mat, so the factor is the same.
            var sparkRingRect = OpenCvUtils.ResizeRectByMat(sparkRing.Rect, searchLocationExtendMat, searchLocationExtendMatSmall);
            var ringRectGlobal = OpenCvUtils.TransportRectToPoint(sparkRingRect, searchLocationExtend.tl());
            OpenCvUtils.DrawRectOnMat(ringRectGlobal, sparkMatForFindDebug, Color.white);
            // Uses sparkRing.Rect unscaled because searchLocationExtendMatFiltered is still at
            // small-mat size.
            var sparkRingMat = OpenCvUtils.GetCropMat(searchLocationExtendMatFiltered, sparkRing.Rect);
            _bnkAnalyser._matsForDispose.Add(sparkRingMat);

            var sparkRingRectPixels = OpenCvUtils.GetAllPixelsFromMat(sparkRingMat);
            var maxPixel = OpenCvUtils.GetMaxFromArray(sparkRingRectPixels, 0.1);
            var minPixel = OpenCvUtils.GetMinFromArray(sparkRingRectPixels, 0.1);
            var pixelsDiff = Convert.ToInt32(maxPixel - minPixel);

            return ringRectGlobal;
        }
    }

    /// <summary>
    /// Returns the y of the middle of the one row band with the strongest masked blue, in spark-mat
    /// coordinates, or null. The steps are: crop around the ring, resize to 400 rows, take HSV
    /// saturation and RGB blue, blur the blue, mask it by a saturation threshold, build a per-row
    /// histogram, and keep bands in the top quarter of its range. debugMat is assigned before the
    /// rejection check, so callers get the annotated image even when the result is null.
    /// </summary>
    private float? Pos1FindSparkValue(Rect ringRectGlobal, Mat sparkMatForFind, Mat sparkMatForFindDebug, out Mat debugMat) 
    {
        // The window is built from the ring rect with the half-ring finder; Pos2 passes 5 instead
        // of 3 as the third offset.
        var searchLocationExtend = OpenCvUtils.AddPaddingToRect(ringRectGlobal, sparkPos1_HalfRing, -26, -26, 3, -11);
        var searchLocationExtendMat = OpenCvUtils.GetCropMat(sparkMatForFind, searchLocationExtend);
        AddDisposeMat(searchLocationExtendMat);
        OpenCvUtils.DrawRectOnMat(searchLocationExtend, sparkMatForFindDebug, Color.white);

        // Fixing the height at 400 makes the band-length limits below and the 400d rescale at the
        // end refer to the same row scale, whatever the original crop size.
        var searchLocationExtendMatSmall = OpenCvUtils.GetResizeMatByHeight(searchLocationExtendMat, 400);
        AddDisposeMat(searchLocationExtendMatSmall);
        var searchLocationExtendMatBrg = searchLocationExtendMatSmall;
        AddDisposeMat(searchLocationExtendMatBrg);
        var saturationMat = FilterColors.GetFilterMat(searchLocationExtendMatSmall, Filter.HSV_S, false);
        AddDisposeMat(saturationMat);
        var blueMat = FilterColors.GetFilterMat(searchLocationExtendMatSmall, Filter.RGB_B, false);
        AddDisposeMat(blueMat);
        var blueMatBlur = OpenCvUtils.GetBlureMat(blueMat, 21);
        AddDisposeMat(blueMatBlur);

        var saturationPixels = OpenCvUtils.GetAllPixelsFromMat(saturationMat);
        // The threshold is taken by GetMinFromArray with 0.45 over all saturation pixels; Pos2
        // passes 0.75.
        var thresholdColors = OpenCvUtils.GetMinFromArray(saturationPixels, 0.45);
        var maskedMat = OpenCvUtils.GetThresholdMat(saturationMat, thresholdColors);
        AddDisposeMat(maskedMat);
        // maskedBlueMat only feeds the debug image; the histogram below is built from blueMatBlur
        // and the mask passed separately.
        var maskedBlueMat = OpenCvUtils.AddMaskToMat(blueMatBlur, maskedMat, 255);
        AddDisposeMat(maskedBlueMat);

        // The histogram's duration is printed to the console and has no effect on the result.
        var t1 = DateTime.Now;
        var blueHistByRows = OpenCvUtils.GetHistogramByRowsForMat(blueMatBlur, maskedMat, 255);
        var t2 = DateTime.Now;
        var dtDiff = (t2 - t1).TotalMilliseconds;
        Console.WriteLine("dtDiff=" + dtDiff);

        var pixelValue = maskedBlueMat.cols() / 255f;
        var searchLocationExtendMatBrgB = FilterColors.GetRgbMatFromGray(maskedBlueMat);
        AddDisposeMat(searchLocationExtendMatBrgB);
        var min = blueHistByRows.Min();
        var max = blueHistByRows.Max();

        // Keeps row ranges whose values fall between the point three quarters of the way from min
        // to max and max + 1. For example, min 40 and max 120 give a lower bound of 100 and an
        // upper bound of 121.
        var diapasons = OpenCvUtils.GetDiapasonsIndexesBetween(blueHistByRows, (min + (max - min) * 0.75), max + 1);
        // Then keeps only bands whose lengths fall between 30 and 125 rows of the 400-row image.
        diapasons = OpenCvUtils.GetDiapasonsLengthsBetween(diapasons, 30, 125);
        foreach (var d in diapasons)
        {
            OpenCvUtils.DrawHorisontalLine(searchLocationExtendMatBrgB, d.Obj1, Color.yellow);
            OpenCvUtils.DrawHorisontalLine(searchLocationExtendMatBrgB, d.Obj2, Color.yellow);
        }
        

        debugMat = searchLocationExtendMatBrgB;
        // Rejects zero or several candidate bands, and flat profiles whose max minus min is under
        // 18, so an ambiguous image yields null rather than a guessed row.
        if (diapasons.Count != 1 || (max - min) < 18)
        {
            return null;
        }
        // Example: a band from row 120 to row 180 gives 150. With a crop 100 px tall,
        // 100/400d*150=37.5, which Convert.ToInt32 rounds to the even value 38. The crop's y
        // offset is then added.
        var sparkStartY = diapasons[0].Obj1 + (diapasons[0].Obj2 - diapasons[0].Obj1) / 2f;
        var sparkStartYScaled = Convert.ToInt32(searchLocationExtendMat.height() / 400d * sparkStartY);
        var sparkStartYFromMainMat = sparkStartYScaled + searchLocationExtend.y;
        OpenCvUtils.DrawHorisontalLine(sparkMatForFindDebug, sparkStartYFromMainMat, Color.white);

        return sparkStartYFromMainMat;
    }

    /// <summary>
    /// Runs the Pos1 chain inside bnkRect of inputMat; bnkHogFinder is passed to AddPaddingToRect
    /// together with bnkRect and the offsets. The value is (spark y - margins.y) / margins.height:
    /// 0 at the top margin line and 1 at the bottom one. It falls outside that range when the band
    /// lies past the margins.
    /// </summary>
    public SparkResult FindSparkPos1(Mat inputMat, HogFinder bnkHogFinder, Rect bnkRect)
    {
        var detectorsResults = _bnkAnalyser.DebugDetectorResults;
        var posSparkSearchLocation = OpenCvUtils.AddPaddingToRect(bnkRect, bnkHogFinder, -45, 10, -7, -15);
        var posSearchLocationMat = OpenCvUtils.GetCropMat(inputMat, posSparkSearchLocation);
        AddDisposeMat(posSearchLocationMat);
        // The debug clone is taken before the color conversion, so drawings land on the
        // unconverted crop while detection uses the converted one.
        var posSparkMatForDebug = posSearchLocationMat.clone();
        AddDisposeMat(posSparkMatForDebug);
        // The reassignment leaves the first crop reachable only through the dispose list; every
        // later step searches the converted mat.
        posSearchLocationMat = FilterColors.ConvertRgbToBrg(posSearchLocationMat);
        AddDisposeMat(posSearchLocationMat);
        // The spark finder runs on a 130-high copy, and its hit is scaled back to the converted
        // crop's size just below.
        var posSearchLocationMatSmall = OpenCvUtils.GetResizeMatByHeight(posSearchLocationMat, 130);
        AddDisposeMat(posSearchLocationMatSmall);

        // find top part of spark
        var sparkRectSmall = sparkPos1_SparkFinder.FindOnlyOne(posSearchLocationMatSmall);
        if (sparkRectSmall == null)
        {
            return new SparkResult("sparkRectSmall null", posSparkMatForDebug);
        }
        else
        {
            detectorsResults.Add(sparkRectSmall);
            var sparkRect = OpenCvUtils.ResizeRectByMat(sparkRectSmall.Rect, posSearchLocationMat, posSearchLocationMatSmall);
            OpenCvUtils.DrawRectOnMat(sparkRect, posSparkMatForDebug);

            // The step order follows data dependencies. Top and center both come from sparkRect,
            // the small line needs the center rect, the margins need the top and small-line
            // points, the ring needs the margins, and the value needs the ring.
            var topRectCenter = Pos1FindTopRect(sparkRect, posSearchLocationMat, posSparkMatForDebug, detectorsResults);
            if (topRectCenter == null)
                return new SparkResult("topRectCenter null", posSparkMatForDebug);
            var centerRect = Pos1FindCenterRect(sparkRect, posSearchLocationMat, posSparkMatForDebug, detectorsResults);
            if (centerRect == null)
                return new SparkResult("centerRect null", posSparkMatForDebug);
            var smallLineRectCenter = Pos1FindSmallLine(centerRect, posSearchLocationMat, posSparkMatForDebug, detectorsResults);
            if (smallLineRectCenter == null)
                return new SparkResult("smallLineRectCenter null", posSparkMatForDebug);
            // Pos1FindMargins returns a rectangle on every path, so no null check follows it.
            var margins = Pos1FindMargins(smallLineRectCenter, topRectCenter, posSearchLocationMat, posSparkMatForDebug);

            var knownRing = Pos1FindRing(margins, posSearchLocationMat, posSparkMatForDebug, detectorsResults);
            if (knownRing == null)
                return new SparkResult("ringRectGlobal null", posSparkMatForDebug);

            Mat debugMat2;
            // debugMat2 receives the annotated mask image, while each SparkResult returned here
            // carries posSparkMatForDebug.
            var topPosition = Pos1FindSparkValue(knownRing, posSearchLocationMat, posSparkMatForDebug, out debugMat2);
            if (!topPosition.HasValue)
                return new SparkResult("topPosition null", posSparkMatForDebug);
            // A float minus an int divided by an int stays float division. Example: topPosition
            // 200 with margins y 79 and height 259 gives 121/259, about 0.467.
            var val = (topPosition.Value - margins.y) / margins.height;
            return new SparkResult((double)val, posSparkMatForDebug);
        }        
    }

    /// <summary>
    /// Finds the bnk region on a 300-wide copy of the whole input and returns it scaled back to
    /// inputMat coordinates. No translation is needed because the whole mat is searched, and no
    /// blur is applied.
    /// </summary>
    private Rect Pos2FindBnkRect(Mat inputMat, List<HogDetectorResultItem> detectorsResults)
    {
        var bnkMatSmall = OpenCvUtils.GetResizeMatByWidth(inputMat, 300);
        AddDisposeMat(bnkMatSmall);

        var bnkRectSmall = sparkPos2_BnkFinder.FindOnlyOne(bnkMatSmall);
        if (bnkRectSmall == null)
        {
            return null;
        }

        detectorsResults.Add(bnkRectSmall);
        var bnkRect = OpenCvUtils.ResizeRectByMat(bnkRectSmall.Rect, inputMat, bnkMatSmall);
        return bnkRect;
    }

    /// <summary>
    /// Same as Pos1FindTopRect, but with Pos2 finders, different offsets and a blur of 11 instead
    /// of 15.
    /// </summary>
    private Point Pos2FindTopRect(Rect sparkRect, Mat sparkMatForFind, Mat sparkMatForFindDebug, List<HogDetectorResultItem> detectorsResults) 
    {
        var searchLocation = OpenCvUtils.AddPaddingToRect(sparkRect, sparkPos2_SparkFinder, -21, -15, 13, -34);
        OpenCvUtils.DrawRectOnMat(searchLocation, sparkMatForFindDebug);
        var searchLocationMat = OpenCvUtils.GetCropMat(sparkMatForFind, searchLocation);
        AddDisposeMat(searchLocationMat);
        var searchLocationMatSmall = OpenCvUtils.GetResizeMatByWidth(searchLocationMat, 200);
        AddDisposeMat(searchLocationMatSmall);
        var searchLocationMatBlur = OpenCvUtils.GetBlureMat(searchLocationMatSmall, 11);
        AddDisposeMat(searchLocationMatBlur);

        var topPart = sparkPos2_TopPartFinder.FindOnlyOne(searchLocationMatBlur);

        if (topPart == null)
        {
            return null;
        }
        else
        {
            detectorsResults.Add(topPart);
            var topPartRect = OpenCvUtils.ResizeRectByMat(topPart.Rect, searchLocationMat, searchLocationMatSmall);
            topPartRect = OpenCvUtils.TransportRectToPoint(topPartRect, searchLocation.tl());
            OpenCvUtils.DrawRectOnMat(topPartRect, sparkMatForFindDebug);
            var topPartCenter = OpenCvUtils.GetCenterOfRect(topPartRect);
            OpenCvUtils.DrawHorisontalLine(sparkMatForFindDebug, topPartCenter.y);
            return topPartCenter;
        }
    }

    // Scale
    private Rect Pos2FindCenterRect(Rect sparkRect, Mat sparkMatForFind, Mat sparkMatForFindDebug, List<HogDetectorResultItem> detectorsResults)
    {
        // Same as Pos1FindCenterRect, but the window is shrunk to 160 wide and blurred with 7.
        var searchLocation = OpenCvUtils.AddPaddingToRect(sparkRect, sparkPos2_SparkFinder, -11, -16, -7, 0);
        OpenCvUtils.DrawRectOnMat(searchLocation, sparkMatForFindDebug);
        var searchLocationMat = OpenCvUtils.GetCropMat(sparkMatForFind, searchLocation);
        AddDisposeMat(searchLocationMat);
        var searchLocationMatSmall = OpenCvUtils.GetResizeMatByWidth(searchLocationMat, 160);
        AddDisposeMat(searchLocationMatSmall);
        var searchLocationMatBlur = OpenCvUtils.GetBlureMat(searchLocationMatSmall, 7);
        AddDisposeMat(searchLocationMatBlur);

        var centeRect = sparkPos2_CenterPartFinder.FindOnlyOne(searchLocationMatBlur);

        if (centeRect == null)
        {
            return null;
        }
        else
        {
            detectorsResults.Add(centeRect);
            var centeRectRect = OpenCvUtils.ResizeRectByMat(centeRect.Rect, searchLocationMat, searchLocationMatSmall);
            centeRectRect = OpenCvUtils.TransportRectToPoint(centeRectRect, searchLocation.tl());
            OpenCvUtils.DrawRectOnMat(centeRectRect, sparkMatForFindDebug);
            return centeRectRect;
        }
    }

    // Scale
    private Point Pos2FindSmallLine(Rect centerRect, Mat sparkMatForFind, Mat sparkMatForFindDebug, List<HogDetectorResultItem> detectorsResults) 
    {
        // Same spark_SmallLine finder as Pos1, but on a 170-wide, blur-11 copy of a window with
        // Pos2 offsets.
        var searchLocation = OpenCvUtils.AddPaddingToRect(centerRect, sparkPos2_CenterPartFinder, -15, 8, -47, 6);
        OpenCvUtils.DrawRectOnMat(searchLocation, sparkMatForFindDebug);
        var searchLocationMat = OpenCvUtils.GetCropMat(sparkMatForFind, searchLocation);
        AddDisposeMat(searchLocationMat);
        var searchLocationMatSmall = OpenCvUtils.GetResizeMatByWidth(searchLocationMat, 170);
        AddDisposeMat(searchLocationMatSmall);
        var searchLocationMatBlur = OpenCvUtils.GetBlureMat(searchLocationMatSmall, 11);
        AddDisposeMat(searchLocationMatBlur);

        var smallLine = spark_SmallLine.FindOnlyOne(searchLocationMatBlur);

        if (smallLine == null)
        {
            return null;
        }
        else
        {
            detectorsResults.Add(smallLine);
            var smallLineRect = OpenCvUtils.ResizeRectByMat(smallLine.Rect, searchLocationMat, searchLocationMatSmall);
            OpenCvUtils.DrawRectOnMat(smallLine.Rect, searchLocationMatBlur);

            smallLineRect = OpenCvUtils.TransportRectToPoint(smallLineRect, searchLocation.tl());
            OpenCvUtils.DrawRectOnMat(smallLineRect, sparkMatForFindDebug);
            var smallLineRectCenter = OpenCvUtils.GetCenterOfRect(smallLineRect);
            OpenCvUtils.DrawHorisontalLine(sparkMatForFindDebug, smallLineRectCenter.y);
            return smallLineRectCenter;
        }
    }

    /// <summary>
    /// Same construction as Pos1FindMargins, but the left and right factors make the rectangle
    /// about 1.59 times a wide. Example with a=200 and center x=200: x=Convert.ToInt32(39.08)=39
    /// and x2=Convert.ToInt32(357.8)=358, giving width 319. Top and bottom match Pos1.
    /// </summary>
    private Rect Pos2FindMargins(Point smallLineRectCenter, Point topRectCenter, Mat sparkMatForFind, Mat sparkMatForFindDebug) 
    {
        var a = smallLineRectCenter.y - topRectCenter.y;
        var centerPos = OpenCvUtils.GetCenterOfLine(smallLineRectCenter, topRectCenter);
        double topVal = 0.1052;
        double bottomVal = 0.1921;
        double leftVal = 0.8046;
        double rightVal = 0.789;
        var topOffset = -a * topVal;
        var bottomOffset = a * bottomVal;
        var leftOffset = -a * leftVal;
        var rightOffset = a * rightVal;

        var y = Convert.ToInt32(topRectCenter.y + topOffset);
        var y2 = Convert.ToInt32(smallLineRectCenter.y + bottomOffset);
        var x = Convert.ToInt32(centerPos.x + leftOffset);
        var x2 = Convert.ToInt32(centerPos.x + rightOffset);
        var resultRect = new Rect(x, y, x2 - x, y2 - y);
        var resultMat = OpenCvUtils.GetCropMat(sparkMatForFind, resultRect);
        _bnkAnalyser._matsForDispose.Add(resultMat);

        // Draw extending margins for groundtruth
        {
            OpenCvUtils.DrawHorisontalLine(sparkMatForFindDebug, y, Color.yellow);
            OpenCvUtils.DrawHorisontalLine(sparkMatForFindDebug, y2, Color.yellow);

            OpenCvUtils.DrawVerticalLine(sparkMatForFindDebug, x, Color.yellow);
            OpenCvUtils.DrawVerticalLine(sparkMatForFindDebug, centerPos.x, Color.yellow);
            OpenCvUtils.DrawVerticalLine(sparkMatForFindDebug, x2, Color.yellow);
        }

        return resultRect;
    }

    // Scale
    private Rect Pos2FindRing(Rect sparkIdealRect, Mat sparkMatForFind, Mat sparkMatForFindDebug, List<HogDetectorResultItem> detectorsResults)
    {
        // Same as Pos1FindRing, except that detection uses sparkPos2_HalfRing on the LAB_B
        // filtered 130-wide copy.
        var searchLocationExtend = OpenCvUtils.GetCropRectForMatWithPercentPadding(sparkIdealRect, -0.25, 00, 0, -0.25);
        OpenCvUtils.DrawRectOnMat(sparkIdealRect, sparkMatForFindDebug, Color.black);
        OpenCvUtils.DrawRectOnMat(searchLocationExtend, sparkMatForFindDebug, Color.black);
        var searchLocationExtendMat = OpenCvUtils.GetCropMat(sparkMatForFind, searchLocationExtend);
        _bnkAnalyser._matsForDispose.Add(searchLocationExtendMat);
        var searchLocationExtendMatSmall = OpenCvUtils.GetResizeMatByWidth(searchLocationExtendMat, 130);
        _bnkAnalyser._matsForDispose.Add(searchLocationExtendMatSmall);
        var searchLocationExtendMatB = OpenCvUtils.GetBlureMat(searchLocationExtendMatSmall, 9);
        _bnkAnalyser._matsForDispose.Add(searchLocationExtendMatB);
        var searchLocationExtendMatFiltered = FilterColors.GetFilterMat(searchLocationExtendMatB, Filter.LAB_B, false);
        _bnkAnalyser._matsForDispose.Add(searchLocationExtendMatFiltered);

        var sparkRing = sparkPos2_HalfRing.FindOnlyOne(searchLocationExtendMatFiltered);

        if (sparkRing == null)
        {
            return null;
        }
        else
        {
            detectorsResults.Add(sparkRing);
            var sparkRingRect = OpenCvUtils.ResizeRectByMat(sparkRing.Rect, searchLocationExtendMat, searchLocationExtendMatSmall);
            var ringRectGlobal = OpenCvUtils.TransportRectToPoint(sparkRingRect, searchLocationExtend.tl());
            OpenCvUtils.DrawRectOnMat(ringRectGlobal, sparkMatForFindDebug, Color.white);
            var sparkRingMat = OpenCvUtils.GetCropMat(searchLocationExtendMatFiltered, sparkRing.Rect);
            _bnkAnalyser._matsForDispose.Add(sparkRingMat);

            var sparkRingRectPixels = OpenCvUtils.GetAllPixelsFromMat(sparkRingMat);
            var maxPixel = OpenCvUtils.GetMaxFromArray(sparkRingRectPixels, 0.1);
            var minPixel = OpenCvUtils.GetMinFromArray(sparkRingRectPixels, 0.1);
            var pixelsDiff = Convert.ToInt32(maxPixel - minPixel);

            return ringRectGlobal;
        }
    }

    private float? Pos2FindSparkValue(Rect ringRectGlobal, Mat sparkMatForFind, Mat sparkMatForFindDebug) 
    {
        // Differs from Pos1FindSparkValue only in the third padding offset (5), the saturation
        // parameter (0.75), the band-length limits (15 to 170), and having no out debug mat.
        var searchLocationExtend = OpenCvUtils.AddPaddingToRect(ringRectGlobal, sparkPos1_HalfRing, -26, -26, 5, -11);
        var searchLocationExtendMat = OpenCvUtils.GetCropMat(sparkMatForFind, searchLocationExtend);
        AddDisposeMat(searchLocationExtendMat);
        OpenCvUtils.DrawRectOnMat(searchLocationExtend, sparkMatForFindDebug, Color.white);

        var searchLocationExtendMatSmall = OpenCvUtils.GetResizeMatByHeight(searchLocationExtendMat, 400);
        AddDisposeMat(searchLocationExtendMatSmall);
        var searchLocationExtendMatBrg = searchLocationExtendMatSmall;
        AddDisposeMat(searchLocationExtendMatBrg);
        var saturationMat = FilterColors.GetFilterMat(searchLocationExtendMatSmall, Filter.HSV_S, false);
        AddDisposeMat(saturationMat);
        var blueMat = FilterColors.GetFilterMat(searchLocationExtendMatSmall, Filter.RGB_B, false);
        AddDisposeMat(blueMat);
        var blueMatBlur = OpenCvUtils.GetBlureMat(blueMat, 21);
        AddDisposeMat(blueMatBlur);

        var saturationPixels = OpenCvUtils.GetAllPixelsFromMat(saturationMat);
        var thresholdColors = OpenCvUtils.GetMinFromArray(saturationPixels, 0.75);
        var maskedMat = OpenCvUtils.GetThresholdMat(saturationMat, thresholdColors);
        AddDisposeMat(maskedMat);
        var maskedBlueMat = OpenCvUtils.AddMaskToMat(blueMatBlur, maskedMat, 255);
        AddDisposeMat(maskedBlueMat);

        var t1 = DateTime.Now;
        var blueHistByRows = OpenCvUtils.GetHistogramByRowsForMat(blueMatBlur, maskedMat, 255);
        var t2 = DateTime.Now;
        var dtDiff = (t2 - t1).TotalMilliseconds;
        Console.WriteLine("dtDiff=" + dtDiff);

        var pixelValue = maskedBlueMat.cols() / 255f;
        var searchLocationExtendMatBrgB = FilterColors.GetRgbMatFromGray(maskedBlueMat);
        AddDisposeMat(searchLocationExtendMatBrgB);
        var min = blueHistByRows.Min();
        var max = blueHistByRows.Max();

        // Same band selection: rows between three quarters of the min-to-max range and max + 1.
        var diapasons = OpenCvUtils.GetDiapasonsIndexesBetween(blueHistByRows, (min + (max - min) * 0.75), max + 1);
        diapasons = OpenCvUtils.GetDiapasonsLengthsBetween(diapasons, 15, 170);
        foreach (var d in diapasons)
        {
            OpenCvUtils.DrawHorisontalLine(searchLocationExtendMatBrgB, d.Obj1, Color.yellow);
            OpenCvUtils.DrawHorisontalLine(searchLocationExtendMatBrgB, d.Obj2, Color.yellow);
        }
        // Same rejection rule as Pos1: exactly one band, and a max-minus-min spread of at least
        // 18.
        if (diapasons.Count != 1 || (max - min) < 18)
        {
            return null;
        }
        var sparkStartY = diapasons[0].Obj1 + (diapasons[0].Obj2 - diapasons[0].Obj1) / 2f;
        var sparkStartYScaled = Convert.ToInt32(searchLocationExtendMat.height() / 400d * sparkStartY);
        var sparkStartYFromMainMat = sparkStartYScaled + searchLocationExtend.y;
        OpenCvUtils.DrawHorisontalLine(sparkMatForFindDebug, sparkStartYFromMainMat, Color.white);

        return sparkStartYFromMainMat;
    }

    /// <summary>
    /// Runs the Pos2 chain: it finds its own bnk rect, then follows the same sequence as
    /// FindSparkPos1 with Pos2 detectors and a 150-high shrink. When the bnk finder fails, the
    /// SparkResult carries inputMat itself as its debug mat, not a crop or a copy.
    /// </summary>
    public SparkResult FindSparkPos2(Mat inputMat)
    {
        var detectorsResults = _bnkAnalyser.DebugDetectorResults;
        var bnkRect = Pos2FindBnkRect(inputMat, detectorsResults);
        if (bnkRect == null)
            return new SparkResult("bnkRect null", inputMat);
        // Window around the bnk rect in which the spark is searched; the offsets are given
        // relative to the Pos2 bnk finder.
        var posSparkSearchLocation = OpenCvUtils.AddPaddingToRect(bnkRect, sparkPos2_BnkFinder, -9, -10, -12, -22);
        var posSearchLocationMat = OpenCvUtils.GetCropMat(inputMat, posSparkSearchLocation);
        AddDisposeMat(posSearchLocationMat);
        var posSparkMatForDebug = posSearchLocationMat.clone();
        AddDisposeMat(posSparkMatForDebug);
        posSearchLocationMat = FilterColors.ConvertRgbToBrg(posSearchLocationMat);
        AddDisposeMat(posSearchLocationMat);
        var posSearchLocationMatSmall = OpenCvUtils.GetResizeMatByHeight(posSearchLocationMat, 150);
        AddDisposeMat(posSearchLocationMatSmall);
        // find top part of spark
        var sparkRectSmall = sparkPos2_SparkFinder.FindOnlyOne(posSearchLocationMatSmall);
        if (sparkRectSmall == null)
        {
            return new SparkResult("sparkRectSmall null", posSparkMatForDebug);
        }

        detectorsResults.Add(sparkRectSmall);
        var sparkRect = OpenCvUtils.ResizeRectByMat(sparkRectSmall.Rect, posSearchLocationMat, posSearchLocationMatSmall);
        OpenCvUtils.DrawRectOnMat(sparkRect, posSparkMatForDebug);

        var topRectCenter = Pos2FindTopRect(sparkRect, posSearchLocationMat, posSparkMatForDebug, detectorsResults);
        if (topRectCenter == null)
            return new SparkResult("topRectCenter null", posSparkMatForDebug);
        var centerRect = Pos2FindCenterRect(sparkRect, posSearchLocationMat, posSparkMatForDebug, detectorsResults);
        if (centerRect == null)
            return new SparkResult("centerRect null", posSparkMatForDebug);
        var smallLineRectCenter = Pos2FindSmallLine(centerRect, posSearchLocationMat, posSparkMatForDebug, detectorsResults);
        if (smallLineRectCenter == null)
            return new SparkResult("smallLineRectCenter null", posSparkMatForDebug);
        var margins = Pos2FindMargins(smallLineRectCenter, topRectCenter, posSearchLocationMat, posSparkMatForDebug);

        var knownRing = Pos2FindRing(margins, posSearchLocationMat, posSparkMatForDebug, detectorsResults);
        if (knownRing == null)
            return new SparkResult("ringRectGlobal null", posSparkMatForDebug);

        var topPosition = Pos2FindSparkValue(knownRing, posSearchLocationMat, posSparkMatForDebug);
        if (!topPosition.HasValue)
            return new SparkResult("topPosition null", posSparkMatForDebug);
        // Same normalization as Pos1: 0 at margins.y and 1 at margins.y plus margins.height.
        var val = (topPosition.Value - margins.y) / margins.height;
        return new SparkResult((double)val, posSparkMatForDebug);
    }
}
