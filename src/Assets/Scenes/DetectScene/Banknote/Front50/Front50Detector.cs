/*
 * Classifies the front of a 50 note as the 2004 or 1997 issue, using a background thread. The
 * worker grabs a frame, finds the note and requires a number hit inside the bordered rectangle. It
 * then resizes the plain rectangle to 288 by 192 and compares the best weights of the two year
 * cascades. The outcome and debug text go to shared fields, which the Get50 methods poll against
 * the thread state; Stop and Clear drop the thread reference.
 */
using System;
using System.Linq;
using System.Threading;
using Assets.Scenes.DetectScene.Utils;
using Assets.Scenes.DetectScene.Utils.Utils;
using Assets.Scripts;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Banknote.Front50
{
    public class Front50Detector
    {
        private DetectSceneController _detectSceneController;
        /// <summary>
        /// Null when no pass exists; replacing it makes a thread that has not yet entered its lock
        /// skip the work.
        /// </summary>
        private Thread _hogThread;

        private Modification _findedModification = Modification.Unknown;
        private String _findedModificationDebugInfo = String.Empty;

        public Front50Detector()
        {
        }

        /// <summary>
        /// Starts a new thread on each call, and that thread waits on the lock while an earlier
        /// pass runs.
        /// </summary>
        public void Find50Modification(DetectSceneController detectSceneController)
        {
            _detectSceneController = detectSceneController;
            // One pass at a time; a pass replaced before it begins is skipped.
            _hogThread = new Thread(() => { lock (this) { if (_hogThread == Thread.CurrentThread) FindModificationThread(); } });
            _hogThread.Start();
        }

        private void FindModificationThread()
        {
            // A half-second wait comes before the frame read, and polls return NotComplete during
            // it.
            Thread.Sleep(500);
            _findedModification = Modification.Unknown;
            Mat srcImage = _detectSceneController.GetMat();
            // With no frame, the pass ends with Unknown and leaves the previous debug text.
            if (srcImage == null)
            {
                return;
            }
            Mat src = srcImage.GetNormHDMat();

            var frontfullCascade = CascadesFront50.Get50_Front_Cascade();
            var hog_50_2004_Cascade = CascadesFront50.Get50_2004_Cascade();
            var hog_50_1997_Cascade = CascadesFront50.Get50_1997_Cascade();
            var numCascade = CascadesFront50.Get50_Num_Cascade();
            if (frontfullCascade.HogDescriptor == null) frontfullCascade.InitHogCascade();
            if (hog_50_2004_Cascade.HogDescriptor == null) hog_50_2004_Cascade.InitHogCascade();
            if (hog_50_1997_Cascade.HogDescriptor == null) hog_50_1997_Cascade.InitHogCascade();
            if (numCascade.HogDescriptor == null) numCascade.InitHogCascade();

            var leftBnkPartRez = frontfullCascade.FindHogCascade(src);
            // Without a note hit, the pass releases both images and ends as Unknown.
            if (leftBnkPartRez.Rects.Count < 1)
            {
                srcImage.Dispose();
                src.Dispose();
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = "leftBnkPartRez is NULL";
                return;
            }

            // The first hit's plain rectangle goes to the year check, and its bordered rectangle
            // goes to the number search.
            Rect hogFullRez = leftBnkPartRez.Rects.First();
            double valF = leftBnkPartRez.Weights.First();

            Mat insideMat = src.GetInsideMat(leftBnkPartRez.RectsWithBorder.First());
            var numRez = numCascade.FindHogCascade(insideMat);

            // Only whether the number was found and its first weight are used, not where it was
            // found.
            if (numRez.Rects.Count == 0)
            {
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"1995! bnk={valF}; num is NULL";

                srcImage.Dispose();
                src.Dispose();
                insideMat.Dispose();
                return;
            }

            var numWeight = numRez.Weights.FirstOrDefault();

            Mat insideCutBnkMat = src.GetInsideMat(hogFullRez);
            // Scaling to a fixed 288 by 192 lets both year cascades score identical input.
            Mat insideCutBnkMatResized = insideCutBnkMat.GetResizeMat(width: 288, height: 192);
            var matHog_50_2004_128_Rez = hog_50_2004_Cascade.FindHogCascade(insideCutBnkMatResized);
            var matHog_50_1997_128_Rez = hog_50_1997_Cascade.FindHogCascade(insideCutBnkMatResized);

            // Every Mat of the pass is released before scoring, and only the weight lists remain.
            srcImage.Dispose();
            insideCutBnkMat.Dispose();
            insideCutBnkMatResized.Dispose();
            src.Dispose();
            insideMat.Dispose();


            // An empty weight list counts as 0. For example, best weights of 0.8 for 2004 and 0.3
            // for 1997 give Year2004, while 0.0005 and 0 give Unknown.
            double mat_2004_128_Val = matHog_50_2004_128_Rez.Weights.DefaultIfEmpty(0).Max();
            double mat_1997_128_Val = matHog_50_1997_128_Rez.Weights.DefaultIfEmpty(0).Max();
            // Unknown only if both scores are below 0.001; a tie gives Year1997.
            Modification result = mat_2004_128_Val < 0.001 && mat_1997_128_Val < 0.001 ? Modification.Unknown
                : mat_2004_128_Val > mat_1997_128_Val ? Modification.Year2004 : Modification.Year1997;
            _findedModification = result;
            _findedModificationDebugInfo = $"9704={valF}; num={numWeight}; 04={mat_2004_128_Val}; 97={mat_1997_128_Val}";
        }


        /// <summary>
        /// Only clears the reference: Get50Modification then returns Unknown, while a thread
        /// already past its check still stores its result.
        /// </summary>
        public void Stop()
        {
            if (_hogThread == null) return;
            _hogThread = null;
        }

        /// <summary>
        /// Returns the detector to its initial state: Unknown result, empty debug text and no pass.
        /// </summary>
        public void Clear()
        {
            _findedModification = Modification.Unknown;
            _findedModificationDebugInfo = String.Empty;
            _hogThread = null;
        }

        /// <summary>
        /// Returns Unknown with no pass, NotComplete while the thread is alive, and otherwise the
        /// stored result.
        /// </summary>
        public Modification Get50Modification()
        {
            if (_hogThread == null) return Modification.Unknown;
            if (_hogThread.IsAlive) return Modification.NotComplete;
            return _findedModification;
        }

        /// <summary>
        /// While the thread runs, the previous pass's debug text is shown inside NotComplete.
        /// </summary>
        public String Get50ModificationDebugInfo()
        {
            if (_hogThread != null && _hogThread.IsAlive) return $"NotComplete ({_findedModificationDebugInfo ?? String.Empty})";
            return _findedModificationDebugInfo;
        }
    }
}
