/*
 * Runs a background pass that grabs the current frame, locates part of a note with a HOG cascade,
 * and rejects the hit unless its bordered box has the expected aspect ratio. Inside a fixed-size
 * copy of that box it finds two features and compares their horizontal centres. If they are far
 * enough apart, a second stage crops the raw detection, finds an inner strip, and compares the
 * red-filtered averages of two small patches to choose Year1997 or Year2004. Find100Modification
 * starts the pass, the getters poll the thread, and Stop or Clear drop its reference.
 */
using System;
using System.Linq;
using System.Threading;
using Assets.Scenes.DetectScene.Cascades;
using Assets.Scenes.DetectScene.Utils;
using Assets.Scripts;
using Assets.Utils;
using OpenCVForUnity;
using Rect = OpenCVForUnity.Rect;
using Size = OpenCVForUnity.Size;

namespace Assets.Scenes.DetectScene.Banknote.Back100
{
    public class Back100Detector
    {
        // SetUp
        private DetectSceneController _detectSceneController;
        // Main detecting data
        private Thread _hogThread;
        // Result data
        private Modification _findedModification = Modification.Unknown;
        /// <summary>
        /// Not reset at the start of a pass, so while a pass runs the debug getter wraps the
        /// previous pass's text.
        /// </summary>
        private string _findedModificationDebugInfo = string.Empty;

        #region Tracking

        public void Find100Modification(DetectSceneController detectSceneController)
        {
            _detectSceneController = detectSceneController;
            // One pass at a time; a pass replaced before it begins is skipped.
            _hogThread = new Thread(() => { lock (this) { if (_hogThread == Thread.CurrentThread) FindModificationThread(); } });
            _hogThread.Start();
        }

        private void FindModificationThread()
        {
            // The wait sits inside the lock, so a queued newer pass waits for it too.
            Thread.Sleep(500);
            _findedModification = Modification.Unknown;

            Mat srcMat = _detectSceneController.GetMat();
            // A missing frame ends the pass as Unknown and leaves the debug text unchanged.
            if (srcMat == null) return;
            Mat normMat = srcMat.GetNormHDMat();

            // find cascades 
            var hog_100 = CascadesBack100.Get100_BackRightPart_Cascade();
            var hog_inside = CascadesBack100.Get100_Back_Inside_Cascade();
            var hog_100_rb = CascadesBack100.Get100_Back_RubWord_Cascade();
            var hog_100_num = CascadesBack100.Get100_Back_Nominal_Cascade();

            if (hog_100.HogDescriptor == null) CascadeUtils.InitHogCascade(hog_100);
            if (hog_inside.HogDescriptor == null) CascadeUtils.InitHogCascade(hog_inside);
            if (hog_100_rb.HogDescriptor == null) CascadeUtils.InitHogCascade(hog_100_rb);
            if (hog_100_num.HogDescriptor == null) CascadeUtils.InitHogCascade(hog_100_num);
            
            // The first detection from this whole-frame search drives every later step.
            DetectorResult leftBnkPartRez = hog_100.FindHogCascade(normMat);
            
            // leftBnkPart
            if (leftBnkPartRez.Rects.Count < 1)
            {
                srcMat.Dispose();
                normMat.Dispose();
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = "leftBnkPartRez is NULL";
                return;
            }
            // Rects gives the raw detection and RectsWithBorder gives the same hit adjusted by the
            // Border values in CascadesBack100. The raw box feeds the second stage and the
            // bordered box feeds the first.
            Rect leftBnkPartRect = leftBnkPartRez.Rects.First();
            double leftBnkPartWeights = leftBnkPartRez.Weights.First();
            Rect bnkRect = leftBnkPartRez.RectsWithBorder.First();
            
            // Проверка на бракованные прямоугольники (слуачные или хрень какая)
            var proportions = bnkRect.width/(double) bnkRect.height;
            // 2.8901408450704227 equals 1026 / 355, the shape resizeMat is scaled to below, so
            // this check keeps that resize from distorting much. For example, a 578 by 200 box
            // gives 2.89 and passes, while a 500 by 200 box gives 2.5 and is rejected.
            if (Math.Abs(proportions - 2.8901408450704227) > 0.1)
            {
                srcMat.Dispose();
                normMat.Dispose();
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = "bad bnk proportions";
                return;
            }
            Mat insideMat = normMat.GetInsideMat(bnkRect);

            // A fixed size makes the nominal and word positions comparable between frames, and the
            // ratios below divide by this 1026 width.
            Mat resizeMat = insideMat.GetResizeMat(1026, 355);
            // Поиск цифр на инмутримате (nominal) - относится к 0497
            DetectorResult nomRezult = hog_100_num.FindHogCascade(resizeMat);
            if (nomRezult.Rects.Count == 0)
            {
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"bnk={leftBnkPartWeights}; num is NULL";
                srcMat.Dispose();
                normMat.Dispose();
                insideMat.Dispose();
                resizeMat.Dispose();
                return;
            }
            Rect numRect = nomRezult.Rects.FirstOrDefault();
            double numWeights = nomRezult.Weights.FirstOrDefault();

            // Поиск надписи на инмутримате (rubWord) - относится к 97-ым модификациям
            DetectorResult rubRezult = hog_100_rb.FindHogCascade(resizeMat);
            if (rubRezult.Rects.Count == 0)
            {
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"bnk={leftBnkPartWeights}; num={numWeights}; rub is null";
                srcMat.Dispose();
                normMat.Dispose();
                insideMat.Dispose();
                resizeMat.Dispose();
                return;
            }
            Rect rubRect = rubRezult.Rects.FirstOrDefault();
            double rubWeights = rubRezult.Weights.FirstOrDefault();
            
            // Определение модификации
            var ratioNX = (numRect.x + numRect.width/2f)/resizeMat.width();
            var ratioRX = (rubRect.x + rubRect.width/2f)/resizeMat.width();
            var deltaNR = ratioNX - ratioRX;
            
            // Below 0.45, including negative values, the pass ends as Unknown with the "1995!"
            // marker. Only at 0.45 or more does the second stage run.
            if (deltaNR < 0.45)
            {
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"(100) 1995! bnk={leftBnkPartWeights}; num={numWeights}; rub={rubWeights}; deltaNR={deltaNR}";
                srcMat.Dispose();
                normMat.Dispose();
                insideMat.Dispose();
                resizeMat.Dispose();
                return;
            }
            
            // Определение - 0497 модификации
            Mat insideMat0497 = normMat.GetInsideMat(leftBnkPartRect);
            Mat resizeMat0497 = insideMat0497.GetResizeMat(408, 432);
            // Rect(35, 0, 205, 344) spans x 35 to 240 and y 0 to 344, which fits inside 408 by
            // 432.
            Mat insideMat0497_resized = resizeMat0497.GetInsideMat(new Rect(35, 0, 205, 344));

            DetectorResult bnkInside = hog_inside.FindHogCascade(insideMat0497_resized);
            var findedInsideRect = bnkInside.Rects.FirstOrDefault();
            // When the inside cascade finds nothing, FirstOrDefault gives null. This path then
            // disposes all seven mats created so far.
            if (findedInsideRect == null)
            {
                srcMat.Dispose();
                normMat.Dispose();
                insideMat.Dispose();
                resizeMat.Dispose();
                insideMat0497.Dispose();
                resizeMat0497.Dispose();
                insideMat0497_resized.Dispose();
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"findedInsideRect is NULL (deltaNR={deltaNR})";
                return;
            }
            double insideWeights = bnkInside.Weights.FirstOrDefault();
            Mat insideInsideMat = insideMat0497_resized.GetInsideMat(findedInsideRect);

            // At 40 by 144, both 5 by 5 patches sit in columns 18 to 23: one at rows 61 to 66 and
            // one 14 rows lower at 75 to 80.
            Mat resizeInsideInsideMat = insideInsideMat.GetResizeMat(40, 144);
            Mat interestMat1 = resizeInsideInsideMat.GetInsideMat(new Rect(18, 61, 5, 5));
            Mat interestMat2 = resizeInsideInsideMat.GetInsideMat(new Rect(18, 75, 5, 5));

            Mat filt1Mat = FilterColors.GetFilterMat(interestMat1, Filter.RGB_R, true);
            Mat filt2Mat = FilterColors.GetFilterMat(interestMat2, Filter.RGB_R, true);

            double averedge1 = filt1Mat.GetAveredgeColor();
            double averedge2 = filt2Mat.GetAveredgeColor();
            // avg is patch 2 over patch 1. A zero first average with a nonzero second makes it
            // infinite, which counts as Year1997. Both zero gives NaN, which fails the comparison
            // and counts as Year2004.
            double avg = averedge2/averedge1;

            // All thirteen mats made on this path are released here, before the result fields are
            // written.
            srcMat.Dispose();
            normMat.Dispose();
            insideMat.Dispose();
            resizeMat.Dispose();
            insideMat0497.Dispose();
            resizeMat0497.Dispose();
            insideMat0497_resized.Dispose();
            insideInsideMat.Dispose();
            resizeInsideInsideMat.Dispose();
            interestMat1.Dispose();
            interestMat2.Dispose();
            filt1Mat.Dispose();
            filt2Mat.Dispose();

            var avgBound = 1.075;
            // Example: averages 100 and 110 give 1.10, which is at least 1.075, so Year1997.
            // Averages 100 and 105 give 1.05, so Year2004. Equality counts as 1997 even though the
            // debug text shows ">".
            var modification = avg >= avgBound ? Modification.Year1997 : Modification.Year2004;
            var modificationDebug = avg >= avgBound ? " > 1.075 => 1997" : " < 1.075 => 2004";
            _findedModification = modification;
            _findedModificationDebugInfo = $"0497={leftBnkPartWeights}; deltaNR={deltaNR} inside={insideWeights}; diff = {avg} ({modificationDebug})";
        }

        #endregion

        public void Stop()
        {
            // Only the reference is cleared. A running pass still finishes and writes its fields,
            // but the getters report Unknown.
            if (_hogThread == null) return;
            _hogThread = null;
        }

        public void Clear()
        {
            // Wipes the stored result and drops the thread reference, as Stop does.
            _findedModification = Modification.Unknown;
            _findedModificationDebugInfo = string.Empty;
            _hogThread = null;
        }

        public Modification Get100Modification()
        {
            // No thread gives Unknown, a live thread gives NotComplete, and a finished thread
            // gives the stored result.
            if (_hogThread == null) return Modification.Unknown;
            return _hogThread.IsAlive ? Modification.NotComplete : _findedModification;
        }

        public string Get100ModificationDebugInfo()
        {
            return _hogThread != null && _hogThread.IsAlive
                ? "NotComplete (" + _findedModificationDebugInfo + ")"
                : _findedModificationDebugInfo;
        }
    }
}
