/*
 * Works out which modification (Year2010, Year1997, Year2004 or Unknown) a 500 front shows, on a
 * background thread, from the frame the DetectSceneController supplies. A pass finds the left
 * part, requires a number hit inside it, then compares a 2010 cascade with a 1997/2004 cascade on
 * a cropped, resized copy of that part. If the 1997/2004 cascade wins, a thin strip of its matched
 * area is measured to split 1997 from 2004. The result and a debug line go into fields that the
 * getters read once the thread has ended; Stop and Clear make them report Unknown.
 */
using System;
using System.Linq;
using Assets.Scenes.DetectScene.Cascades;
using Assets.Scenes.DetectScene.Utils;
using Assets.Scripts;
using Assets.Utils;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Banknote.Front500
{
    public class Front500Detector
    {
        private DetectSceneController _detectSceneController;
        private System.Threading.Thread _hogThread;
        /// <summary>
        /// Written by the worker thread and reset to Unknown at the start of each pass, so a pass
        /// that ends early leaves Unknown.
        /// </summary>
        private Modification _findedModification = Modification.Unknown;
        /// <summary>
        /// Not cleared when a pass starts, so while a pass runs the debug getter shows the previous
        /// pass's text.
        /// </summary>
        private string _findedModificationDebugInfo = string.Empty;

        public Front500Detector()
        {
        }

        /// <summary>
        /// The controller's GetMat supplies the frame; the thread sleeps 500 ms before reading it.
        /// </summary>
        public void Find500Modification(DetectSceneController detectSceneController)
        {
            _detectSceneController = detectSceneController;
            // Each call starts a new thread, and the getters only look at the thread started last.
            // One pass at a time; a pass replaced before it begins is skipped.
            _hogThread = new System.Threading.Thread(() => { lock (this) { if (_hogThread == System.Threading.Thread.CurrentThread) FindModificationThread(); } });
            _hogThread.Start();
        }

        /// <summary>
        /// Each early exit disposes the mats made so far, and resizeLeftParMat is kept to the end
        /// because the 1997/2004 steps still read it.
        /// </summary>
        private void FindModificationThread()
        {
            System.Threading.Thread.Sleep(500);
            _findedModification = Modification.Unknown;

            var rgbaMat = _detectSceneController.GetMat();
            // No frame ends the pass with Unknown and the earlier debug text.
            if (rgbaMat == null) return;
            var hdMat = MatUtils.GetNormHDMat(rgbaMat);

            var leftBnkPart = CascadesFront500.Get500_LeftBnkPart_Cascade();
            var cascadeNum = CascadesFront500.Get500_Num_Cascade();

            var cascade2010 = CascadesFront500.Get500_2010_Cascade();
            var cascadeFront9704 = CascadesFront500.Get500_Front9704_Cascade();
            var cascadeFront9704Left = CascadesFront500.Get500_Front9704Left_Cascade();

            // Descriptors are initialised only while still null, so repeated passes reuse them.
            if (leftBnkPart.HogDescriptor == null) CascadeUtils.InitHogCascade(leftBnkPart);
            if (cascadeNum.HogDescriptor == null) CascadeUtils.InitHogCascade(cascadeNum);

            if (cascade2010.HogDescriptor == null) CascadeUtils.InitHogCascade(cascade2010);
            if (cascadeFront9704.HogDescriptor == null) CascadeUtils.InitHogCascade(cascadeFront9704);
            if (cascadeFront9704Left.HogDescriptor == null) CascadeUtils.InitHogCascade(cascadeFront9704Left);


            // FindHogCascade reduces weighted hits to the single strongest one, so First() is the
            // best left-part match.
            var leftBnkPartRez = leftBnkPart.FindHogCascade(hdMat);
            if (leftBnkPartRez.Rects.Count < 1)
            {
                rgbaMat.Dispose();
                hdMat.Dispose();

                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = "leftBnkPartRez is NULL";
                return;
            }
            var leftRect = leftBnkPartRez.Rects.First();
            var leftWeight = leftBnkPartRez.Weights.First();

            // The number is searched in the bordered rect, the hit adjusted by the cascade's
            // Border* margins.
            var bnkLeftPartMat = hdMat.GetInsideMat(leftBnkPartRez.RectsWithBorder.First());

            var numRez = cascadeNum.FindHogCascade(bnkLeftPartMat);

            // Without a number inside the left part the pass gives up with Unknown; the text keeps
            // the left-part weight.
            if (numRez.Rects.Count == 0)
            {
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"1995! bnk={leftWeight}; num is NULL";

                rgbaMat.Dispose();
                hdMat.Dispose();
                bnkLeftPartMat.Dispose();

                return;
            }

            var numWeigth = numRez.Weights.FirstOrDefault();

            // The year cascades run on a crop of the plain left-part rect with the fixed padding
            // arguments, resized by GetResizeMat(352), not on the bordered rect used for the
            // number.
            var cutLeftPartMat = hdMat.GetInsideMatWithPadding(leftRect, 76, left: -19, right: -12, top: 0, bottom: 0);
            var resizeLeftParMat = cutLeftPartMat.GetResizeMat(352);

            var cascade2010Result = cascade2010.FindHogCascade(resizeLeftParMat);
            var cascadeF9704Result = cascadeFront9704Left.FindHogCascade(resizeLeftParMat);

            // DefaultIfEmpty(0) turns "no hit" into weight 0, so Max never throws on an empty
            // list.
            var weight2010 = cascade2010Result.Weights.DefaultIfEmpty(0).Max();
            var weight9704 = cascadeF9704Result.Weights.DefaultIfEmpty(0).Max();

            rgbaMat.Dispose();
            hdMat.Dispose();
            bnkLeftPartMat.Dispose();
            cutLeftPartMat.Dispose();

            // Both near zero means neither year cascade matched.
            if (Math.Abs(weight2010) < 0.001 && Math.Abs(weight9704) < 0.001)
            {
                resizeLeftParMat.Dispose();
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"LeftPart={leftWeight};    10={weight2010}; 97_04={weight9704};";
                return;
            }

            // Strictly greater: 10=0.8 against 97_04=0.5 gives Year2010, while a tie such as 0.5
            // against 0.5 goes on to the 1997/2004 test.
            if (weight2010 > weight9704)
            {
                resizeLeftParMat.Dispose();
                _findedModification = Modification.Year2010;
                _findedModificationDebugInfo = $"LeftPart={leftWeight};    10={weight2010}; 97_04={weight9704};";
                return;
            }

            // This second 1997/2004 cascade locates the area to measure; its first rect is used.
            var cascadeF9704ResultTotal = cascadeFront9704.FindHogCascade(resizeLeftParMat);

            if (cascadeF9704ResultTotal.Rects.Count < 1)
            {
                resizeLeftParMat.Dispose();
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = "hog9704Cascade is NULL";
                return;
            }
            var rect97_04 = cascadeF9704ResultTotal.Rects.First();
            var weight97_04 = cascadeF9704ResultTotal.Weights.DefaultIfEmpty(0).Max();

            var inside97_04Mat = resizeLeftParMat.GetInsideMat(rect97_04);
            var resize97_04mat = inside97_04Mat.GetResizeMat(160, 72);

            // After resizing to 160 by 72, a strip 4 pixels wide starting at x=111 and spanning
            // all 72 rows is taken.
            var finalCutMat = resize97_04mat.GetInsideMat(
                new Rect(111, 0, 4, 72)
            );

            var fuilterMap = FilterColors.GetFilterMat(finalCutMat, Filter.RGB_G, true);
            // One averaged G-filtered value per row; the spread between the brightest and darkest
            // rows decides the year.
            var avedrgeRow = MatUtils.GetAveredgeColorsByRows(fuilterMap);

            var topPix = avedrgeRow.Max();
            var botPix = avedrgeRow.Min();
            var diffPix = topPix - botPix;

            resizeLeftParMat.Dispose();
            inside97_04Mat.Dispose();
            resize97_04mat.Dispose();
            finalCutMat.Dispose();
            fuilterMap.Dispose();

            // Over 40 gives Year1997, 40 or less Year2004. Example: rows from 150 down to 95 give
            // 55, so Year1997; rows from 120 to 90 give 30, so Year2004.
            var modif = diffPix > 40 ? Modification.Year1997 : Modification.Year2004;
            var diffDock = diffPix > 40 ? "diff > 40 => 97" : "diff < 40 => 04";
            _findedModification = modif;
            _findedModificationDebugInfo = $"LeftPart={leftWeight}; num={numWeigth}; 10={weight2010}; 97_04={weight9704}; 97_04[2]={weight97_04} [diffPix = {diffPix}]; {diffDock}";
        }

        /// <summary>
        /// Does not end the thread: dropping the reference makes Get500Modification return Unknown,
        /// and a pass still waiting on the lock skips its work. A pass already inside keeps running
        /// and still writes the fields.
        /// </summary>
        public void Stop()
        {
            if (_hogThread == null) return;
            _hogThread = null;
        }

        /// <summary>
        /// Like Stop, but also wipes the stored result and text; a pass still running may write
        /// them again afterwards.
        /// </summary>
        public void Clear()
        {
            _findedModification = Modification.Unknown;
            _findedModificationDebugInfo = string.Empty;
            _hogThread = null;
        }

        /// <summary>
        /// Null thread (never started, stopped or cleared) gives Unknown; a live thread, including
        /// its first 500 ms sleep, gives NotComplete; a finished one gives the stored result.
        /// </summary>
        public Modification Get500Modification()
        {
            if (_hogThread == null) return Modification.Unknown;
            if (_hogThread.IsAlive) return Modification.NotComplete;
            return _findedModification;
        }

        /// <summary>
        /// While running, wraps the previous pass's text in "NotComplete (...)"; otherwise returns
        /// the stored text, which may be empty.
        /// </summary>
        public string Get500ModificationDebugInfo()
        {
            if (_hogThread != null && _hogThread.IsAlive) return $"NotComplete ({_findedModificationDebugInfo ?? string.Empty})";                        
            return _findedModificationDebugInfo;
        }
    }
}
