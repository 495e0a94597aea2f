/*
 * Turns a cropped spark image into one fraction locating the row band with the strongest
 * green-filter response. Both methods scale the crop to height 400, keep 360 rows starting at row
 * 20, blur with size 59, build a per-row histogram and look for exactly one run of rows near its
 * maximum. The second variant also restricts the histogram with a red-threshold mask and applies
 * more rejection tests. Every Mat created here is disposed before returning, and the input mat is
 * left to the caller.
 */
using System.Linq;
using Assets.SignCheck;
using Assets.Utils;
using OpenCVForUnity;
using UnityEngine;
using Rect = OpenCVForUnity.Rect;

public static class SparkUtils
{
    /// <summary>
    /// Returns null unless the green histogram has exactly one run of rows in the top 15% of its
    /// range and the range spans at least 18. Otherwise it returns the run's center divided by 400,
    /// plus 0.05.
    /// </summary>
    public static float? GetGreenSparkValue(Mat sparkMat, BnkAnalyser bnkAnalyser)
    {
        var resizeHeight = 400;

        Mat resizedSparkMat = OpenCvUtils.GetResizeMatByHeight(sparkMat, resizeHeight);
        // Rows 0 to 19 and 380 to 399 are dropped, and later row indexes count from the top of
        // this crop.
        Mat resizedCroppedSparkMat = OpenCvUtils.GetCropMat(resizedSparkMat, new Rect(0, 20, resizedSparkMat.width(), 360));
        Mat resizedSparkMatBlure = OpenCvUtils.GetBlureMat(resizedCroppedSparkMat, 59);

        Mat sparkFilterMat = FilterColors.GetFilterMat(resizedSparkMatBlure, Filter.RGB_G, false);
        Mat sparkFilterMat3Channels = FilterColors.GetRgbMatFromGray(sparkFilterMat);

        var historgam = OpenCvUtils.GetHistogramByRowsForMat(sparkFilterMat);
        var min = historgam.Min();
        var max = historgam.Max();
        // Example: min 40 and max 140 give a lower bound of 125; the upper bound, max + 1, keeps
        // the maximum row itself inside the range.
        var diapasons = OpenCvUtils.GetDiapasonsIndexesBetween(
            historgam,
            min + (max - min) * 0.85,
            max + 1);
        foreach (var diapason in diapasons)
        {
            OpenCvUtils.DrawHorisontalLine(sparkFilterMat3Channels, diapason.Obj1, Color.yellow);
            OpenCvUtils.DrawHorisontalLine(sparkFilterMat3Channels, diapason.Obj2, Color.yellow);
        }

        // Debug plot: each row's histogram value is scaled so that 255 spans the mat width and
        // drawn as a polyline, with min and max marked by yellow verticals.
        float rowsCoef = sparkFilterMat3Channels.cols() / 255f;
        for (int i = 1; i < sparkFilterMat3Channels.rows(); i++)
        {
            Imgproc.line(
                sparkFilterMat3Channels,
                new Point(System.Convert.ToInt32(historgam[i - 1] * rowsCoef), i - 1),
                new Point(System.Convert.ToInt32(historgam[i] * rowsCoef), i),
                new Scalar(0, 0, 255), 1);
        }
        OpenCvUtils.DrawVerticalLine(sparkFilterMat3Channels, System.Convert.ToInt32(min * rowsCoef), Color.yellow);
        OpenCvUtils.DrawVerticalLine(sparkFilterMat3Channels, System.Convert.ToInt32(max * rowsCoef), Color.yellow);

        resizedSparkMat.Dispose();
        resizedCroppedSparkMat.Dispose();
        resizedSparkMatBlure.Dispose();
        sparkFilterMat.Dispose();
        sparkFilterMat3Channels.Dispose();


        // Tested after the disposals, so a null return leaves no Mat undisposed.
        if (diapasons.Count != 1 || max - min < 18) return null;
        else
        {
            var increaseCenterRatio = 0.05f;
            // Example: a run from row 150 to 190 has center 170, 170 / 400 = 0.425, and adding
            // 0.05 gives 0.475.
            var centerRows = diapasons[0].Obj1 + ((diapasons[0].Obj2 - diapasons[0].Obj1)) / 2f;
            var sparkValue = centerRows / resizeHeight;
            sparkValue += increaseCenterRatio; // смещаем центр, так как думаю,что лучше если он будет чуть выше
            return sparkValue;
        }
    }

    /// <summary>
    /// Stricter variant. It requires a green range of at least 35, at least 45% of rows below the
    /// range midpoint, a red spread of at least 18, and exactly one run that passes
    /// GetDiapasonsLengthsBetween with bounds 10 and 1000.
    /// </summary>
    public static float? GetGreenSparkValueUseMask(Mat sparkMat, BnkAnalyser bnkAnalyser)
    {
        var profiler = new BnkRunTimeProfiler();
        var resizeHeight = 400;

        Mat resizedSparkMat = OpenCvUtils.GetResizeMatByHeight(sparkMat, resizeHeight);
        Mat resizedCroppedSparkMat = OpenCvUtils.GetCropMat(resizedSparkMat, new Rect(0, 20, resizedSparkMat.width(), 360));
        Mat resizedSparkMatBlure = OpenCvUtils.GetBlureMat(resizedCroppedSparkMat, 59);
        profiler.TickTime("CALCSPARK blureMat");

        Mat greenFilterMat = FilterColors.GetFilterMat(resizedSparkMatBlure, Filter.RGB_G, false);
        Mat redFilterMat = FilterColors.GetFilterMat(resizedSparkMatBlure, Filter.RGB_R, false);
        profiler.TickTime("CALCSPARK filters");

        byte[] redPixels = OpenCvUtils.GetAllBytePixelsFromMat(redFilterMat);
        profiler.TickTime("CALCSPARK getallpixels");
        // redMin and redMax are taken from the red pixel values with parameters 0.15 and 0.4;
        // their difference is the red spread tested at the end.
        double redMin = OpenCvUtils.GetMinFromArray(redPixels, 0.15);
        profiler.TickTime("CALCSPARK GetMinFromArray");
        double redMax = OpenCvUtils.GetMaxFromArray(redPixels, 0.4);
        profiler.TickTime("CALCSPARK GetMaxFromArray");

        int redDiff = System.Convert.ToInt32(redMax - redMin);
        profiler.TickTime("CALCSPARK get Threshold value");

        // The red channel thresholded at redMax becomes the mask that restricts the green
        // histogram.
        Mat thresholdMat = OpenCvUtils.GetThresholdMat(redFilterMat, redMax);
        profiler.TickTime("CALCSPARK get Threshold mat");

        var historgam = OpenCvUtils.GetHistogramByRowsForMat(greenFilterMat, thresholdMat, 255);
        var min = historgam.Min();
        var max = historgam.Max();
        double maxMinDiff = max - min;
        // Fraction of rows below the midpoint of min and max; for example, 180 of 360 rows gives
        // 0.5, which passes the 0.45 test.
        double valuesLessCenter = (double)historgam.Count(item => item < min + (max - min) / 2) / historgam.Count();
        profiler.TickTime("CALCSPARK get histogram");

        string logLine = string.Format("maxminDiff;{0};valuesLessCenter;{1}\r\n", maxMinDiff, valuesLessCenter);
        // Both statistics are written to the console on every call, before any rejection.
        System.Console.WriteLine(logLine);

        var diapasons = OpenCvUtils.GetDiapasonsIndexesBetween(
            historgam,
            min + (max - min) * 0.85,
            max + 1);
        diapasons = OpenCvUtils.GetDiapasonsLengthsBetween(diapasons, 10, 1000);
        profiler.TickTime("CALCSPARK get diapasons");

        thresholdMat.Dispose();
        resizedSparkMat.Dispose();
        resizedCroppedSparkMat.Dispose();
        resizedSparkMatBlure.Dispose();
        greenFilterMat.Dispose();
        redFilterMat.Dispose();

        // The rejection tests run after all disposals, and any failing test yields null.
        if (maxMinDiff < 35 || valuesLessCenter < 0.45) return null;
        if (redDiff < 18 || diapasons.Count != 1 || max - min < 18) return null;

        var centerRows = diapasons[0].Obj1 + ((diapasons[0].Obj2 - diapasons[0].Obj1)) / 2f;
        var sparkValue = centerRows / resizeHeight;
        sparkValue += 0.05f;
        profiler.TickTime("CALCSPARK return value");
        return sparkValue;
    }
}
