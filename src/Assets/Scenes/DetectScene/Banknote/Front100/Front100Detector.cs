/*
 * Classifies the front of a 100 note in a camera frame as the 2004 or 1997 issue, using a
 * background thread. Find100Modification stores the scene controller and starts the worker. The
 * worker grabs a frame and finds the left part of the note. It then requires a number hit inside a
 * bordered crop, scores the tight crop with the two year cascades, and writes the winner and a
 * debug string to shared fields. Callers poll Get100Modification and Get100ModificationDebugInfo,
 * which check the thread state to tell a running pass from a finished one. Stop and Clear drop the
 * thread reference.
 */
using System;
using System.Linq;
using System.Threading;
using Assets.Scenes.DetectScene.Utils;
using Assets.Scenes.DetectScene.Utils.Utils;
using Assets.Scripts;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Banknote.Front100
{
    public class Front100Detector
    {
        /// <summary>
        /// Source of frames; it is set on each Find100Modification call and read once by the worker
        /// after its delay.
        /// </summary>
        private DetectSceneController _detectSceneController;
        /// <summary>
        /// The pass this detector currently owns. Null means there is no pass, and replacing it
        /// makes a thread that has not yet entered its lock skip its work.
        /// </summary>
        private Thread _hogThread;

        /// <summary>
        /// Written by the worker thread and read by Get100Modification once that thread is no
        /// longer alive.
        /// </summary>
        private Modification _findedModification = Modification.Unknown;
        private String _findedModificationDebugInfo = String.Empty;

        public Front100Detector()
        {
        }

        /// <summary>
        /// Each call starts a new thread even if one is running; the new thread waits on the lock
        /// until the earlier pass ends.
        /// </summary>
        public void Find100Modification(DetectSceneController detectSceneController)
        {
            _detectSceneController = detectSceneController;
            // One pass at a time; a pass replaced before it begins is skipped.
            _hogThread = new Thread(() => { lock (this) { if (_hogThread == Thread.CurrentThread) FindModificationThread(); } });
            _hogThread.Start();
        }

        private void FindModificationThread()
        {
            // Keeps the thread alive for at least half a second before any frame is read, so polls
            // report NotComplete for that time.
            Thread.Sleep(500);
            _findedModification = Modification.Unknown;
            Mat srcImage = _detectSceneController.GetMat();
            // A missing frame ends the pass with Unknown and leaves the earlier debug text in
            // place.
            if (srcImage == null)
            {
                return;
            }
            Mat src = srcImage.GetNormHDMat();

            var leftBnkPartCascade = CascadesFront100.Get100_FrontLeftPart_Cascade();
            var numCascade = CascadesFront100.Get100_Num_Cascade();
            var hog_100_2004_Cascade = CascadesFront100.Get100_2004_Cascade();
            var hog_100_1997_Cascade = CascadesFront100.Get100_1997_Cascade();
            // The factory returns a new cascade object per call, and its descriptor is built here
            // before the first search.
            if (leftBnkPartCascade.HogDescriptor == null) leftBnkPartCascade.InitHogCascade();
            if (numCascade.HogDescriptor == null) numCascade.InitHogCascade();
            if (hog_100_2004_Cascade.HogDescriptor == null) hog_100_2004_Cascade.InitHogCascade();
            if (hog_100_1997_Cascade.HogDescriptor == null) hog_100_1997_Cascade.InitHogCascade();

            // The note must be found first; with no hit, both images are released and the pass
            // ends as Unknown.
            var leftBnkPartRez = leftBnkPartCascade.FindHogCascade(src);
            if (leftBnkPartRez.Rects.Count < 1)
            {
                srcImage.Dispose();
                src.Dispose();
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = "leftBnkPartRez is NULL";
                return;
            }

            // Only the first hit is used: its plain rectangle feeds the year check and its
            // bordered rectangle feeds the number search.
            Rect hogFullRez = leftBnkPartRez.Rects.First();
            double valF = leftBnkPartRez.Weights.First();

            Mat insideMat = src.GetInsideMat(leftBnkPartRez.RectsWithBorder.First());

            // The number cascade's position is not used, only whether it found anything and its
            // first weight.
            var numRez = numCascade.FindHogCascade(insideMat);

            if (numRez.Rects.Count == 0)
            {
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"1995! bnk={valF}; num is NULL";

                srcImage.Dispose();
                src.Dispose();
                insideMat.Dispose();
                return;
            }
            double valNum = numRez.Weights.FirstOrDefault();

            Mat insideCutBnkMat = src.GetInsideMat(hogFullRez);
            // The tight crop is scaled to 304 by 288 so both year cascades score the same image at
            // a fixed size.
            Mat insideCutBnkMatResized = insideCutBnkMat.GetResizeMat(width: 304, height: 288);
            var matHog_100_2004_Rez = hog_100_2004_Cascade.FindHogCascade(insideCutBnkMatResized);
            var matHog_100_1997_Rez = hog_100_1997_Cascade.FindHogCascade(insideCutBnkMatResized);

            // Every Mat made in this pass is released before scoring, because only the weight
            // lists are needed below.
            srcImage.Dispose();
            insideMat.Dispose();
            insideCutBnkMatResized.Dispose();
            insideCutBnkMat.Dispose();
            src.Dispose();


            // Each year's score is its best weight, or 0 when the cascade found nothing. For
            // example, 2004 weights 0.4 and 0.9 with no 1997 hit give 0.9 against 0, and the
            // result is Year2004.
            double mat_2004_128_Val = matHog_100_2004_Rez.Weights.DefaultIfEmpty(0).Max();
            double mat_1997_128_Val = matHog_100_1997_Rez.Weights.DefaultIfEmpty(0).Max();
            // Unknown only when both scores are under 0.001; on an exact tie the 1997 issue wins.
            Modification result = mat_2004_128_Val < 0.001 && mat_1997_128_Val < 0.001 ? Modification.Unknown
                : mat_2004_128_Val > mat_1997_128_Val ? Modification.Year2004 : Modification.Year1997;
            _findedModification = result;
            _findedModificationDebugInfo = $"9704={valF}; num={valNum}; 04={mat_2004_128_Val}; 97={mat_1997_128_Val}";
        }

        public void Stop()
        {
            // Only drops the reference: Get100Modification then returns Unknown, and a thread
            // already past its check still writes its result.
            if (_hogThread == null) return;
            _hogThread = null;
        }

        /// <summary>
        /// Resets the result, the debug text and the thread reference, so polls report Unknown and
        /// empty text until the next Find100Modification.
        /// </summary>
        public void Clear()
        {
            _findedModification = Modification.Unknown;
            _findedModificationDebugInfo = String.Empty;
            _hogThread = null;
        }

        /// <summary>
        /// Returns Unknown with no pass and NotComplete while the thread runs, including its delay
        /// and any wait on the lock; otherwise it returns the stored result.
        /// </summary>
        public Modification Get100Modification()
        {
            if (_hogThread == null) return Modification.Unknown;
            if (_hogThread.IsAlive) return Modification.NotComplete;
            return _findedModification;
        }

        /// <summary>
        /// While the thread runs, the text from the previous pass is shown inside the NotComplete
        /// wrapper.
        /// </summary>
        public String Get100ModificationDebugInfo()
        {
            if (_hogThread != null && _hogThread.IsAlive) return $"NotComplete ({_findedModificationDebugInfo ?? String.Empty})";
            return _findedModificationDebugInfo;
        }
    }
}
