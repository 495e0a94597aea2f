/*
 * Finds a spark indicator in a camera frame with a chain of HOG detectors and reads its level as a
 * fraction of a derived rectangle. There are two flows. FindSparkPos1 starts from a bnk rectangle
 * the caller already has. FindSparkPos2 first finds the bnk itself on a reduced copy of the frame.
 * Both flows crop a padded area around the bnk, find the whole spark, search padded windows around
 * it for the serp and bottom parts, build a rectangle from the two part centres and pass its crop
 * to SparkUtils.GetGreenSparkValueUseMask. Each temporary Mat is registered with the owning
 * BnkAnalyser for disposal, and each detector hit is appended to its DebugDetectorResults.
 */
using System;
using OpenCVForUnity;
using Rect = OpenCVForUnity.Rect;
using UnityEngine;

public class Front1000Spark
{
    /// <summary>
    /// Shared owner of all per-call state: AddDisposeMat registers temporary Mats in its
    /// _matsForDispose, detector hits go into its DebugDetectorResults, and it is passed on to
    /// SparkUtils when the value is read.
    /// </summary>
    BnkAnalyser _bnkAnalyser;


    /// <summary>
    /// Position-1 detectors. Each Width and Height repeats the window size written in its .vect
    /// file name, so keep them in step when a file is replaced.
    /// </summary>
    PedestrianDetection.HogFinder pos1_FullSpark;
    PedestrianDetection.HogFinder pos1_Serp;
    PedestrianDetection.HogFinder pos1_Bottom;
    PedestrianDetection.HogFinder pos1_Bottom_v2;

    /// <summary>
    /// Position-2 detectors. pos2_FullBnk is used only by FindBnkRectPos2, because the Pos2 flow
    /// locates the bnk itself instead of taking it from the caller.
    /// </summary>
    PedestrianDetection.HogFinder pos2_FullBnk;
    PedestrianDetection.HogFinder pos2_FullSpark;
    PedestrianDetection.HogFinder pos2_Serp;
    PedestrianDetection.HogFinder pos2_Bottom;

    /// <summary>
    /// Both detector sets are built here, so one instance can serve either position without further
    /// setup.
    /// </summary>
    public Front1000Spark(BnkAnalyser bnkAnalyser)
    {
        _bnkAnalyser = bnkAnalyser;

        InitPos1Cascades();
        InitPos2Cascades();
    }

    /// <summary>
    /// Ownership of every Mat created in this class passes to the analyser's list; no method here
    /// releases a Mat itself.
    /// </summary>
    void AddDisposeMat(Mat mat)
    {
        _bnkAnalyser._matsForDispose.Add(mat);
    }

    #region Init

    /// <summary>
    /// Only configures the finders. The CascadePath files are not opened anywhere in this class.
    /// </summary>
    void InitPos1Cascades()
    {
        pos1_FullSpark = new PedestrianDetection.HogFinder
        {
            CascadePath = "SignCheck/Spark/Front1000/Pos1/hog_1000_front_spark_pos1_fullspark_56_68_blured_500.vect",
            Width = 56,
            Height = 68,
            Name = "pos1_FullSpark"
        };

        pos1_Serp = new PedestrianDetection.HogFinder
        {
            CascadePath = "SignCheck/Spark/Front1000/Pos1/hog_1000_front_spark_pos1_serp_56_60_blured_500.vect",
            Width = 56,
            Height = 60,
            Name = "pos1_Serp"
        };

        pos1_Bottom = new PedestrianDetection.HogFinder
        {
            CascadePath = "SignCheck/Spark/Front1000/Pos1/hog_1000_front_spark_pos1_bottom_64_64_blured_500.vect",
            Width = 64,
            Height = 64,
            Name = "pos1_Bottom"
        };

        pos1_Bottom_v2 = new PedestrianDetection.HogFinder
        {
            CascadePath = "SignCheck/Spark/Front1000/Pos1/hog_1000_front_spark_pos1_bottom_64_32_blured_500.vect",
            Width = 64,
            Height = 32,
            Name = "pos1_Bottom_v2"
        };
    }

    void InitPos2Cascades()
    {
        pos2_FullBnk = new PedestrianDetection.HogFinder
        {
            CascadePath = "SignCheck/Spark/Front1000/Pos2/hog_1000_front_spark_pos2_fullbnk_68_52_800.vect",
            Width = 68,
            Height = 52,
            Name = "pos2_FullBnk"
        };
        pos2_FullSpark = new PedestrianDetection.HogFinder
        {
            CascadePath = "SignCheck/Spark/Front1000/Pos2/hog_1000_front_spark_pos2_fullspark_56_60_800.vect",
            Width = 56,
            Height = 60,
            Name = "pos2_FullSpark"
        };

        pos2_Serp = new PedestrianDetection.HogFinder
        {
            CascadePath = "SignCheck/Spark/Front1000/Pos2/hog_1000_front_spark_pos2_serp_60_64_800.vect",
            Width = 60,
            Height = 64,
            Name = "pos2_Serp"
        };
        pos2_Bottom = new PedestrianDetection.HogFinder
        {
            CascadePath = "SignCheck/Spark/Front1000/Pos2/hog_1000_front_spark_pos2_bottom_64_32_800_bl2.vect",
            Width = 64,
            Height = 32,
            Name = "pos2_Bottom"
        };

    }

    #endregion

    #region pos1

    /// <summary>
    /// Runs pos1_FullSpark on a copy scaled to height 200 and blurred with size 5. The hit is then
    /// passed to ResizeRectByMat together with both the original and the reduced mat, so that the
    /// returned rect can be used to crop sparkMatForFind by the serp and bottom searches.
    /// </summary>
    Rect FindSparkRectPos1(Mat sparkMatForFind, Mat sparkMatForFindDebug)
    {
        var smallSparkMat = OpenCvUtils.GetResizeMatByHeight(sparkMatForFind, 200);
        AddDisposeMat(smallSparkMat);
        var sparkBlur = OpenCvUtils.GetBlureMat(smallSparkMat, 5);
        AddDisposeMat(sparkBlur);

        var sparkResult = pos1_FullSpark.FindOnlyOne(sparkBlur);

        // FindOnlyOne gives null when it has no single hit. The caller turns that null into error
        // code -1.
        if (sparkResult == null)
        {
            return null;
        }

        _bnkAnalyser.DebugDetectorResults.Add(sparkResult);

        var absoluteSparkPosition = OpenCvUtils.ResizeRectByMat(sparkResult.Rect, sparkMatForFind, smallSparkMat);

        OpenCvUtils.DrawRectOnMat(absoluteSparkPosition, sparkMatForFindDebug);

        return absoluteSparkPosition;
    }

    /// <summary>
    /// Builds a search window by padding the full-spark rect, crops that window, widens it to 200
    /// px and blurs it with size 11 before running pos1_Serp. The window outline is drawn on the
    /// debug mat before detection, so it shows even when detection fails.
    /// </summary>
    Rect FindSerpRectPos1(Mat sparkMatForFind, Mat sparkMatForFindDebug, Rect sparkRect)
    {
        var serpFindRectForCrop = OpenCvUtils.AddPaddingToRect(sparkRect, pos1_FullSpark, -26, -3, -3, -37);

        OpenCvUtils.DrawRectOnMat(serpFindRectForCrop, sparkMatForFindDebug);

        var serpFindCropMat = OpenCvUtils.GetCropMat(sparkMatForFind, serpFindRectForCrop);
        AddDisposeMat(serpFindCropMat);

        var resizedSerpMat = OpenCvUtils.GetResizeMatByWidth(serpFindCropMat, 200);
        AddDisposeMat(resizedSerpMat);

        var blurSerpMat = OpenCvUtils.GetBlureMat(resizedSerpMat, 11);
        AddDisposeMat(blurSerpMat);

        var serpResult = pos1_Serp.FindOnlyOne(blurSerpMat);

        if (serpResult == null)
        {
            return null;
        }

        _bnkAnalyser.DebugDetectorResults.Add(serpResult);

        var resizedSerpRect = OpenCvUtils.ResizeRectByMat(serpResult.Rect, serpFindCropMat, resizedSerpMat);
        // The detector rect is relative to the cropped window. Shifting it by the window's
        // top-left corner puts serp and bottom in the same frame, and FindSparkRectanglePos1 needs
        // that because it compares their centres directly.
        var absoluteSerpPosition = OpenCvUtils.TransportRectToPoint(resizedSerpRect, serpFindRectForCrop.tl());

        OpenCvUtils.DrawRectOnMat(absoluteSerpPosition, sparkMatForFindDebug);

        return absoluteSerpPosition;
    }

    Rect FindBottomPartPos1(Mat sparkMatForFind, Mat sparkMatForFindDebug, Rect sparkRect)
    {
        var bottomFindRectForCrop = OpenCvUtils.AddPaddingToRect(sparkRect, pos1_FullSpark, -17, -17, -53, 6);

        OpenCvUtils.DrawRectOnMat(bottomFindRectForCrop, sparkMatForFindDebug);

        var bottomFindCropMat = OpenCvUtils.GetCropMat(sparkMatForFind, bottomFindRectForCrop);
        AddDisposeMat(bottomFindCropMat);

        var resizedBottomMat = OpenCvUtils.GetResizeMatByWidth(bottomFindCropMat, 210);
        AddDisposeMat(resizedBottomMat);

        var blurBottomMat = OpenCvUtils.GetBlureMat(resizedBottomMat, 7);
        AddDisposeMat(blurBottomMat);

        var bottomResult = pos1_Bottom.FindOnlyOne(blurBottomMat);

        if (bottomResult == null)
        {
            return null;
        }

        _bnkAnalyser.DebugDetectorResults.Add(bottomResult);

        var resizedBottomRect = OpenCvUtils.ResizeRectByMat(bottomResult.Rect, bottomFindCropMat, resizedBottomMat);
        var absoluteBottomPosition = OpenCvUtils.TransportRectToPoint(resizedBottomRect, bottomFindRectForCrop.tl());

        OpenCvUtils.DrawRectOnMat(absoluteBottomPosition, sparkMatForFindDebug);

        return absoluteBottomPosition;

    }

    /// <summary>
    /// This bottom search is the one FindSparkPos1 calls. It uses a narrower padded window than
    /// FindBottomPartPos1, a 200 px width, blur size 21 and the 64x32 pos1_Bottom_v2 finder.
    /// </summary>
    Rect FindBottomPartPos1_v2(Mat sparkMatForFind, Mat sparkMatForFindDebug, Rect sparkRect)
    {
        var bottomFindRectForCrop = OpenCvUtils.AddPaddingToRect(sparkRect, pos1_FullSpark, -12, -12, -53, 6);

        OpenCvUtils.DrawRectOnMat(bottomFindRectForCrop, sparkMatForFindDebug);

        var bottomFindCropMat = OpenCvUtils.GetCropMat(sparkMatForFind, bottomFindRectForCrop);
        AddDisposeMat(bottomFindCropMat);

        var resizedBottomMat = OpenCvUtils.GetResizeMatByWidth(bottomFindCropMat, 200);
        AddDisposeMat(resizedBottomMat);

        var blurBottomMat = OpenCvUtils.GetBlureMat(resizedBottomMat, 21);
        AddDisposeMat(blurBottomMat);

        var bottomResult = pos1_Bottom_v2.FindOnlyOne(blurBottomMat);

        if (bottomResult == null)
        {
            return null;
        }

        _bnkAnalyser.DebugDetectorResults.Add(bottomResult);

        var resizedBottomRect = OpenCvUtils.ResizeRectByMat(bottomResult.Rect, bottomFindCropMat, resizedBottomMat);
        // As with the serp, the result is moved from window coordinates into sparkMatForFind
        // coordinates before it is returned.
        var absoluteBottomPosition = OpenCvUtils.TransportRectToPoint(resizedBottomRect, bottomFindRectForCrop.tl());

        OpenCvUtils.DrawRectOnMat(absoluteBottomPosition, sparkMatForFindDebug);

        return absoluteBottomPosition;

    }

    /// <summary>
    /// Derives the spark rectangle from only the two part centres. The vertical gap between them
    /// sets the scale for top, bottom and width, so a wrong centre from either detector moves the
    /// whole rectangle.
    /// </summary>
    Rect FindSparkRectanglePos1(Mat sparkMatForFind, Mat sparkMatForFindDebug, Rect serpRect, Rect bottomRect)
    {
        var serpCenter = OpenCvUtils.GetCenterOfRect(serpRect);
        var bottomCenter = OpenCvUtils.GetCenterOfRect(bottomRect);

        // The serp centre must not lie below the bottom centre. This also keeps yDelta, and with
        // it the half width, from going negative.
        if (serpCenter.y > bottomCenter.y)
        {
            return null;
        }

        // The serp centre must lie at or to the right of the bottom centre, which makes xDelta
        // non-negative.
        if (serpCenter.x < bottomCenter.x)
        {
            return null;
        }

        var yDelta = bottomCenter.y - serpCenter.y;

        //коэффициенты были выведены фотошопом на основе измерений на конкртеном примере
        var topCorrection = Convert.ToInt32(yDelta * 0.2561247216035635);
        // Worked example: serp centre (120, 50) and bottom centre (91, 150) give yDelta 100,
        // topCorrection Convert.ToInt32(25.61) = 26 and bottomCorrection 2. That yields topY 24
        // and bottomY 148.
        var bottomCorrection = Convert.ToInt32(yDelta * 0.022271714922048998);

        var topY = Convert.ToInt32(serpCenter.y) - topCorrection;
        var bottomY = Convert.ToInt32(bottomCenter.y) - bottomCorrection;

        var xDelta = serpCenter.x - bottomCenter.x;

        // Continuing the example: xDelta 29 gives bottomX 91 + 2.5 = 93.5, and a half width of
        // 30.09 gives leftX 63 and rightX 124 after Convert.ToInt32 rounding. The result is
        // Rect(63, 24, 61, 124).
        var bottomX = bottomCenter.x + 0.08620689655172414 * xDelta;

        var halfSparkWidth = 0.30092592592592593 * yDelta;

        var leftX = Convert.ToInt32(bottomX - halfSparkWidth);
        var rightX = Convert.ToInt32(bottomX + halfSparkWidth);

        // The guide lines are drawn before the bounds check, so the debug mat shows the computed
        // edges even for a rectangle that gets rejected.
        OpenCvUtils.DrawHorisontalLine(sparkMatForFindDebug, topY);
        OpenCvUtils.DrawHorisontalLine(sparkMatForFindDebug, bottomY);
        OpenCvUtils.DrawVerticalLine(sparkMatForFindDebug, leftX);
        OpenCvUtils.DrawVerticalLine(sparkMatForFindDebug, rightX);

        // Rejects a rectangle that reaches past any edge of sparkMatForFind, so the crop taken
        // later by the caller stays inside the mat.
        if (leftX < 0
            || topY < 0
            || bottomY > sparkMatForFind.height() - 1
            || rightX > sparkMatForFind.width() - 1)
        {
            return null;
        }

        var resultSparkRect = new Rect(leftX, topY, rightX - leftX, bottomY - topY);

        OpenCvUtils.DrawRectOnMat(resultSparkRect, sparkMatForFindDebug, Color.yellow);

        return resultSparkRect;
    }

    double? FindSparkValuePos1(Mat sparkMatForFind, Mat sparkMatForFindDebug, Rect sparkRectForAnalyse)
    {
        var sparkCropMat = OpenCvUtils.GetCropMat(sparkMatForFind, sparkRectForAnalyse);
        return 10;
    }

    /// <summary>
    /// Entry for position 1. The caller supplies the bnk rect and the finder that produced it; that
    /// finder is passed to AddPaddingToRect together with the rect. Negative inner codes become a
    /// text SparkResult, and any value of 0 or more becomes a numeric one. Both carry the debug
    /// crop.
    /// </summary>
    public SparkResult FindSparkPos1(Mat inputMat, PedestrianDetection.HogFinder bnkHogFinder, Rect bnkRect, Assets.SignCheck.BnkRunTimeProfiler profiler)
    {
        // Pads the bnk rect with fixed amounts so the crop covers the spark region. The detector
        // windows and offsets below are tuned to this crop.
        var bnkRectPlusPadding =
            OpenCvUtils.AddPaddingToRect(
                bnkRect,
                bnkHogFinder,
                47.0 * (-1.0),
                17.0,
                4.0,
                23.0 * (-1.0));

        var analyseMatByBnk = OpenCvUtils.GetCropMat(inputMat, bnkRectPlusPadding);
        AddDisposeMat(analyseMatByBnk);

        // clone makes an independent pixel copy. Rectangles and lines are drawn only on this copy,
        // so the detectors keep reading undrawn pixels from analyseMatByBnk.
        var analyseMatDebug = analyseMatByBnk.clone();
        AddDisposeMat(analyseMatDebug);

        profiler.TickTime("spark1 start");

        var result = FindSparkPos1(analyseMatByBnk, analyseMatDebug, bnkHogFinder, bnkRect, profiler);

        // For example, a failed bottom search gives -3 and the message "Error -3". The debug mat
        // in the result is also in the analyser's dispose list.
        if (result < 0)
        {
            return new SparkResult("Error " + result, analyseMatDebug);
        }

        profiler.TickTime("spark1 return");

        return new SparkResult((double)result, analyseMatDebug);
    }

    /// <summary>
    /// Runs the Pos1 steps in a fixed order: spark rect, then serp, then bottom, then rectangle,
    /// then value. Serp and bottom both depend on the spark rect, and the rectangle needs both of
    /// them. Failures are reported as -1 (spark), -2 (serp), -3 (bottom), -4 (rectangle) and -5
    /// (value), and profiler ticks mark each step that succeeds.
    /// </summary>
    float FindSparkPos1(
        Mat sparkMatForFind,
        Mat sparkMatForFindDebug,
        PedestrianDetection.HogFinder bnkHogFinder,
        Rect bnkRect,
        Assets.SignCheck.BnkRunTimeProfiler profiler)
    {
        //读取Spark的区域
        var sparkWithArea = FindSparkRectPos1(sparkMatForFind, sparkMatForFindDebug);

        if (sparkWithArea == null)
        {
            return -1;
        }

        profiler.TickTime("spark1 sparkRect");

        var serpPosition = FindSerpRectPos1(sparkMatForFind, sparkMatForFindDebug, sparkWithArea);

        if (serpPosition == null)
        {
            return -2;
        }

        profiler.TickTime("spark1 Serp");

        // Uses the v2 bottom finder and its window, not FindBottomPartPos1.
        var bottomPosition = FindBottomPartPos1_v2(sparkMatForFind, sparkMatForFindDebug, sparkWithArea);

        if (bottomPosition == null)
        {
            return -3;
        }

        profiler.TickTime("spark1 Bottom part");

        var greenRectangle = FindSparkRectanglePos1(sparkMatForFind, sparkMatForFindDebug, serpPosition, bottomPosition);

        if (greenRectangle == null)
        {
            return -4;
        }

        profiler.TickTime("spark1 Find spark rect");

        //определяем значение спарка
        var sparkCropMat = OpenCvUtils.GetCropMat(sparkMatForFind, greenRectangle);
        _bnkAnalyser._matsForDispose.Add(sparkCropMat);

        // A null result means the masked green measurement found nothing, and it becomes -5.
        // Otherwise the value is used as a fraction of the crop's height.
        var sparkValue = SparkUtils.GetGreenSparkValueUseMask(sparkCropMat, _bnkAnalyser);

        if (sparkValue != null)
        {
            // Maps the fraction back to a row of the search mat for the red marker. For example, a
            // crop height of 80, a value of 0.25 and greenRectangle.y of 40 give row 60.
            var sparkValueInCamResolution = Convert.ToInt32(sparkCropMat.height() * sparkValue + greenRectangle.y);
            OpenCvUtils.DrawHorisontalLine(sparkMatForFindDebug, sparkValueInCamResolution, Color.red);
        }
        else
        {
            return -5;
        }

        profiler.TickTime("spark1 Find spark value");

        return (float)sparkValue;
    }

    #endregion

    #region pos2
    /// <summary>
    /// Detects the bnk on a copy scaled to width 250, without blurring, and maps the hit back to
    /// inputMat coordinates. Null means no single detection was made.
    /// </summary>
    Rect FindBnkRectPos2(Mat inputMat)
    {
        var smallMat = OpenCvUtils.GetResizeMatByWidth(inputMat, 250);
        AddDisposeMat(smallMat);

        var bnkResult = pos2_FullBnk.FindOnlyOne(smallMat);

        if (bnkResult == null)
        {
            return null;
        }

        _bnkAnalyser.DebugDetectorResults.Add(bnkResult);

        var absoluteBnkRect = OpenCvUtils.ResizeRectByMat(
            bnkResult.Rect,
            inputMat,
            smallMat);

        return absoluteBnkRect;
    }

    /// <summary>
    /// Same approach as FindSparkRectPos1, but the copy is scaled to height 180 and blurred with
    /// size 7 for pos2_FullSpark.
    /// </summary>
    Rect FindFullSparkPos2(Mat sparkMatForFind, Mat sparkMatForFindDebug)
    {
        var smallSparkMat = OpenCvUtils.GetResizeMatByHeight(sparkMatForFind, 180);
        AddDisposeMat(smallSparkMat);
        var sparkBlur = OpenCvUtils.GetBlureMat(smallSparkMat, 7);
        AddDisposeMat(sparkBlur);

        var sparkResult = pos2_FullSpark.FindOnlyOne(sparkBlur);

        if (sparkResult == null)
        {
            return null;
        }

        _bnkAnalyser.DebugDetectorResults.Add(sparkResult);

        var absoluteSparkPosition = OpenCvUtils.ResizeRectByMat(sparkResult.Rect, sparkMatForFind, smallSparkMat);

        OpenCvUtils.DrawRectOnMat(absoluteSparkPosition, sparkMatForFindDebug);

        return absoluteSparkPosition;
    }

    /// <summary>
    /// Serp search for position 2. It uses padding values slightly different from Pos1's, a 220 px
    /// width and pos2_Serp, and its result is shifted into sparkMatForFind coordinates by the
    /// window's top-left.
    /// </summary>
    Rect FindSerpRectPos2(Mat sparkMatForFind, Mat sparkMatForFindDebug, Rect sparkRect)
    {
        var serpFindRectForCrop = OpenCvUtils.AddPaddingToRect(sparkRect, pos1_FullSpark, -25, -2, -2, -35);

        OpenCvUtils.DrawRectOnMat(serpFindRectForCrop, sparkMatForFindDebug);

        var serpFindCropMat = OpenCvUtils.GetCropMat(sparkMatForFind, serpFindRectForCrop);
        AddDisposeMat(serpFindCropMat);

        var resizedSerpMat = OpenCvUtils.GetResizeMatByWidth(serpFindCropMat, 220);
        AddDisposeMat(resizedSerpMat);

        var blurSerpMat = OpenCvUtils.GetBlureMat(resizedSerpMat, 11);
        AddDisposeMat(blurSerpMat);

        var serpResult = pos2_Serp.FindOnlyOne(blurSerpMat);

        if (serpResult == null)
        {
            return null;
        }

        _bnkAnalyser.DebugDetectorResults.Add(serpResult);

        var resizedSerpRect = OpenCvUtils.ResizeRectByMat(serpResult.Rect, serpFindCropMat, resizedSerpMat);
        var absoluteSerpPosition = OpenCvUtils.TransportRectToPoint(resizedSerpRect, serpFindRectForCrop.tl());

        OpenCvUtils.DrawRectOnMat(absoluteSerpPosition, sparkMatForFindDebug);

        return absoluteSerpPosition;
    }

    /// <summary>
    /// Bottom search for position 2. It uses its own padding and pos2_Bottom on a window widened to
    /// 200 px and blurred with size 21.
    /// </summary>
    Rect FindBottomPartPos2(Mat sparkMatForFind, Mat sparkMatForFindDebug, Rect sparkRect)
    {
        var bottomFindRectForCrop = OpenCvUtils.AddPaddingToRect(sparkRect, pos1_FullSpark, -12, -9, -49, 11);

        OpenCvUtils.DrawRectOnMat(bottomFindRectForCrop, sparkMatForFindDebug);

        var bottomFindCropMat = OpenCvUtils.GetCropMat(sparkMatForFind, bottomFindRectForCrop);
        AddDisposeMat(bottomFindCropMat);

        var resizedBottomMat = OpenCvUtils.GetResizeMatByWidth(bottomFindCropMat, 200);
        AddDisposeMat(resizedBottomMat);

        var blurBottomMat = OpenCvUtils.GetBlureMat(resizedBottomMat, 21);
        AddDisposeMat(blurBottomMat);

        var bottomResult = pos2_Bottom.FindOnlyOne(blurBottomMat);

        if (bottomResult == null)
        {
            return null;
        }

        _bnkAnalyser.DebugDetectorResults.Add(bottomResult);

        OpenCvUtils.DrawRectOnMat(bottomResult.Rect, blurBottomMat);

        var resizedBottomRect = OpenCvUtils.ResizeRectByMat(bottomResult.Rect, bottomFindCropMat, resizedBottomMat);
        // The rect from the window is shifted by the window's top-left into sparkMatForFind
        // coordinates, which is where FindSparkRectanglePos2 compares centres.
        var absoluteBottomPosition = OpenCvUtils.TransportRectToPoint(resizedBottomRect, bottomFindRectForCrop.tl());

        var bottomPartMat = OpenCvUtils.GetCropMat(sparkMatForFind, absoluteBottomPosition);
        AddDisposeMat(bottomPartMat);

        OpenCvUtils.DrawRectOnMat(absoluteBottomPosition, sparkMatForFindDebug);

        return absoluteBottomPosition;

    }

    /// <summary>
    /// Same geometry and checks as FindSparkRectanglePos1. Only the top and bottom corrections
    /// differ: 13/54 and 2/48 of yDelta. For example, yDelta 54 gives corrections 13 and
    /// Convert.ToInt32(2.25) = 2.
    /// </summary>
    Rect FindSparkRectanglePos2(Mat sparkMatForFind, Mat sparkMatForFindDebug, Rect serpRect, Rect bottomRect)
    {
        var serpCenter = OpenCvUtils.GetCenterOfRect(serpRect);
        var bottomCenter = OpenCvUtils.GetCenterOfRect(bottomRect);

        if (serpCenter.y > bottomCenter.y)
        {
            return null;
        }

        if (serpCenter.x < bottomCenter.x)
        {
            return null;
        }

        var yDelta = bottomCenter.y - serpCenter.y;

        //коэффициенты были выведены фотошопом на основе измерений на конкртеном примере
        var topCorrection = Convert.ToInt32(yDelta * (13.0 / 54.0));
        var bottomCorrection = Convert.ToInt32(yDelta * (2.0 / 48.0));

        var topY = Convert.ToInt32(serpCenter.y) - topCorrection;
        var bottomY = Convert.ToInt32(bottomCenter.y) - bottomCorrection;

        var xDelta = serpCenter.x - bottomCenter.x;

        var bottomX = bottomCenter.x + 0.08620689655172414 * xDelta;

        var halfSparkWidth = 0.30092592592592593 * yDelta;

        var leftX = Convert.ToInt32(bottomX - halfSparkWidth);
        var rightX = Convert.ToInt32(bottomX + halfSparkWidth);

        OpenCvUtils.DrawHorisontalLine(sparkMatForFindDebug, topY);
        OpenCvUtils.DrawHorisontalLine(sparkMatForFindDebug, bottomY);
        OpenCvUtils.DrawVerticalLine(sparkMatForFindDebug, leftX);
        OpenCvUtils.DrawVerticalLine(sparkMatForFindDebug, rightX);

        // Same edge check as in position 1. A rectangle outside the search mat is rejected after
        // its guide lines have already been drawn.
        if (leftX < 0
            || topY < 0
            || bottomY > sparkMatForFind.height() - 1
            || rightX > sparkMatForFind.width() - 1)
        {
            return null;
        }

        var resultSparkRect = new Rect(leftX, topY, rightX - leftX, bottomY - topY);

        OpenCvUtils.DrawRectOnMat(resultSparkRect, sparkMatForFindDebug, Color.yellow);

        return resultSparkRect;
    }

    /// <summary>
    /// Entry for position 2. It needs only the frame, because it finds the bnk itself before
    /// running the spark steps on a padded crop.
    /// </summary>
    public SparkResult FindSparkPos2(Mat inputMat)
    {
        // ==========================
        // step 1 - находим BNK
        // ==========================
        var foundBnk = FindBnkRectPos2(inputMat);

        // With no bnk, the result carries inputMat itself rather than a debug crop, because no
        // crop exists yet.
        if (foundBnk == null)
        {
            return new SparkResult("find bnk error", inputMat);
        }

        //расширяем область поиска немного, для того что бы гарантированно войти во все необходимые элементы
        var bnkRectPlusPadding =
            OpenCvUtils.AddPaddingToRect(
                foundBnk,
                pos2_FullBnk,
                49.0 * (-1.0),
                12.0,
                5.0,
                27.0 * (-1.0));

        // Crops with pos2's own padding around the bnk found by pos2_FullBnk. A clone follows for
        // drawing, as in position 1.
        var analyseMatByBnk = OpenCvUtils.GetCropMat(inputMat, bnkRectPlusPadding);
        AddDisposeMat(analyseMatByBnk);

        var analyseMatDebug = analyseMatByBnk.clone();
        AddDisposeMat(analyseMatDebug);

        // ==========================
        // step 2 - работаем на поиск Spark
        // ==========================

        var result = FindSparkPos2(analyseMatByBnk, analyseMatDebug);

        // Negative codes from the inner overload become "Error -N" messages that carry the debug
        // crop.
        if (result < 0)
        {
            return new SparkResult("Error " + result, analyseMatDebug);
        }

        // The bnk outlines are drawn on the caller's inputMat only on success and only after the
        // spark search has finished.
        OpenCvUtils.DrawRectOnMat(foundBnk, inputMat);
        OpenCvUtils.DrawRectOnMat(bnkRectPlusPadding, inputMat);

        return new SparkResult((double)result, analyseMatDebug);
    }

    /// <summary>
    /// Public Pos2 pipeline. The order and dependencies match position 1, but the codes start at
    /// -2: -2 (spark), -3 (serp), -4 (bottom), -5 (rectangle) and -6 (value). The same code
    /// therefore means a different failure in each position.
    /// </summary>
    public float FindSparkPos2(Mat sparkMatForFind, Mat sparkMatForFindDebug)
    {
        var sparkWithArea = FindFullSparkPos2(sparkMatForFind, sparkMatForFindDebug);

        if (sparkWithArea == null)
        {
            return -2;
        }

        var serpPosition = FindSerpRectPos2(sparkMatForFind, sparkMatForFindDebug, sparkWithArea);

        if (serpPosition == null)
        {
            return -3;
        }

        var bottomPosition = FindBottomPartPos2(sparkMatForFind, sparkMatForFindDebug, sparkWithArea);

        if (bottomPosition == null)
        {
            return -4;
        }

        var greenRectangle = FindSparkRectanglePos2(sparkMatForFind, sparkMatForFindDebug, serpPosition, bottomPosition);

        if (greenRectangle == null)
        {
            return -5;
        }

        //определяем значение спарка
        var sparkCropMat = OpenCvUtils.GetCropMat(sparkMatForFind, greenRectangle);
        _bnkAnalyser._matsForDispose.Add(sparkCropMat);

        var sparkValue = SparkUtils.GetGreenSparkValueUseMask(sparkCropMat, _bnkAnalyser);

        if (sparkValue != null)
        {
            // Same mapping as in position 1: the fraction times the crop height, plus the
            // rectangle's top, gives the row for the red marker on the debug mat.
            var sparkValueInCamResolution = Convert.ToInt32(sparkCropMat.height() * sparkValue + greenRectangle.y);
            OpenCvUtils.DrawHorisontalLine(sparkMatForFindDebug, sparkValueInCamResolution, Color.red);
        }
        else
        {
            return -6;
        }

        return (float)sparkValue;
    }

    #endregion
}
