/*
 * Runs a background pass that grabs the current frame from a DetectSceneController and finds a
 * note region with one HOG cascade. It then searches that region for two smaller features and
 * classifies the note by how far apart their horizontal centres are. Find10Modification starts the
 * pass. Get10Modification and Get10ModificationDebugInfo poll it and report NotComplete while the
 * thread is alive. Stop or Clear drop the thread reference, after which polling reports Unknown.
 */
using System.Linq;
using System.Threading;
using Assets.Scenes.DetectScene.Cascades;
using Assets.Scenes.DetectScene.Utils;
using Assets.Scripts;
using Assets.Utils;
using OpenCVForUnity;
using Rect = OpenCVForUnity.Rect;

namespace Assets.Scenes.DetectScene.Banknote.Back10
{
    public class Back10Detector
    {
        // SetUp
        private DetectSceneController _detectSceneController;
        // Main detecting data
        private Thread _hogThread;
        // Result data
        private Modification _findedModification = Modification.Unknown;
        /// <summary>
        /// Text describing how far the last pass got and the weights it saw. It is not reset when a
        /// pass starts, so while a pass runs the debug getter shows the previous pass's text
        /// wrapped in NotComplete (...).
        /// </summary>
        private string _findedModificationDebugInfo = string.Empty;

        #region Tracking

        /// <summary>
        /// Each call starts a new thread and replaces the reference; a thread already running
        /// still writes the result fields, but ends before the new one begins.
        /// </summary>
        public void Find10Modification(DetectSceneController detectSceneController)
        {
            _detectSceneController = detectSceneController;
            // lock(this) lets only one pass run at a time across calls. The identity check runs
            // after the lock is taken, so a thread that was superseded while waiting, or whose
            // reference Stop or Clear set to null, exits without doing any work.
            _hogThread = new Thread(() => { lock (this) { if (_hogThread == Thread.CurrentThread) FindModificationThread(); } });
            _hogThread.Start();
        }

        private void FindModificationThread()
        {
            // This wait happens inside the lock, so it also delays any newer pass that is queued
            // behind this one.
            Thread.Sleep(500);
            // Resetting here means any pass that returns early, including on a null frame, leaves
            // the result as Unknown.
            _findedModification = Modification.Unknown;

            Mat srcMat = _detectSceneController.GetMat();
            // With no frame the pass ends here without touching the debug text.
            if (srcMat == null) return;
            Mat normMat = srcMat.GetNormHDMat();

            // cascades name
            var hog_10_bnk = CascadesBack10.Get10_Bnk_Cascade();
            var hog_10_num = CascadesBack10.Get10_Num_Cascade();
            var hog_10_rubword = CascadesBack10.Get10_RubWord_Cascade();

            if (hog_10_bnk.HogDescriptor == null) CascadeUtils.InitHogCascade(hog_10_bnk);
            if (hog_10_num.HogDescriptor == null) CascadeUtils.InitHogCascade(hog_10_num);
            if (hog_10_rubword.HogDescriptor == null) CascadeUtils.InitHogCascade(hog_10_rubword);

            // Only the first detection and its weight are used; Rects and Weights are read in step
            // at the same index.
            DetectorResult bnkRezult = hog_10_bnk.FindHogCascade(normMat);

            // Bnk
            if (bnkRezult.Rects.Count < 1)
            {
                srcMat.Dispose();
                normMat.Dispose();
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"Bnk is NULL";
                return;
            }
            Rect bnkRect = bnkRezult.Rects.First();
            double bnkWeights = bnkRezult.Weights.First();

            // Num
            Mat insideMat = normMat.GetInsideMat(bnkRect);
            DetectorResult numRezult = hog_10_num.FindHogCascade(insideMat);
            if (numRezult.Rects.Count == 0)
            {
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"bnk={bnkWeights}; num is NULL";
                srcMat.Dispose();
                normMat.Dispose();
                insideMat.Dispose();
                return;
            }
            Rect numRect = numRezult.Rects.FirstOrDefault();
            double numWeights = numRezult.Weights.FirstOrDefault();

            // Rubword
            DetectorResult rubRezult = hog_10_rubword.FindHogCascade(insideMat);
            if (rubRezult.Rects.Count == 0)
            {
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"bnk={bnkWeights}; num={numWeights}; rub is null";
                srcMat.Dispose();
                normMat.Dispose();
                insideMat.Dispose();
                return;
            }
            Rect rubRect = rubRezult.Rects.FirstOrDefault();
            double rubWeights = rubRezult.Weights.FirstOrDefault();

            // Compare
            var ratioNX = (numRect.x + numRect.width/2f)/bnkRect.width;
            var ratioRX = (rubRect.x + rubRect.width/2f)/bnkRect.width;
            var deltaNR = ratioNX - ratioRX;
            // Only a delta strictly above 0.30 gives Year2004. Anything else, including negative
            // deltas where the number lies left of the word, gives Unknown with the "1995!" marker
            // in the debug text.
            if (deltaNR > 0.30)
            {
                _findedModification = Modification.Year2004;
                _findedModificationDebugInfo = $"(10) bnk={bnkWeights}; num={numWeights}; rub={rubWeights}; deltaNR={deltaNR}";
            }
            else
            {
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"(10) 1995! bnk={bnkWeights}; num={numWeights}; rub={rubWeights}; deltaNR={deltaNR}";
            }

            // These releases run only on the full path; each early return above releases only the
            // mats it had created by then.
            srcMat.Dispose();
            normMat.Dispose();
            insideMat.Dispose();
        }

        #endregion

        public void Stop()
        {
            // Only the reference is cleared. A running pass keeps going and still writes the
            // result fields, but the getters report Unknown until the next Find10Modification.
            if (_hogThread == null) return;
            _hogThread = null;
        }

        public void Clear()
        {
            // Wipes the stored result and, like Stop, drops the thread reference.
            _findedModification = Modification.Unknown;
            _findedModificationDebugInfo = string.Empty;
            _hogThread = null;
        }

        public Modification Get10Modification()
        {
            // No thread gives Unknown, a live thread gives NotComplete, and a finished thread
            // gives the stored result.
            if (_hogThread == null) return Modification.Unknown;
            return _hogThread.IsAlive ? Modification.NotComplete : _findedModification;
        }

        public string Get10ModificationDebugInfo()
        {
            return _hogThread != null && _hogThread.IsAlive 
                ? "NotComplete (" + _findedModificationDebugInfo + ")" 
                : _findedModificationDebugInfo;
        }
    }
}
