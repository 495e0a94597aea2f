/*
 * Classifies the front of a 1000 note as the 2010, 2004 or 1997 issue, using a background thread.
 * Find1000Modification starts the worker, which grabs a frame, locates the note and crops a padded
 * region around the first hit. Three year cascades score that crop, and the highest score decides
 * the issue; the result and a debug string go to shared fields. Get1000Modification and
 * Get1000ModificationDebugInfo poll those fields against the thread state, while Stop and Clear
 * drop the thread reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Assets.Scenes.DetectScene.Utils;
using Assets.Scenes.DetectScene.Utils.Utils;
using Assets.Scripts;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Banknote.Front1000
{
    public class Front1000Detector
    {
        private DetectSceneController _detectSceneController;
        /// <summary>
        /// The current pass; null means none, and a thread that starts after this field has been
        /// replaced skips its work.
        /// </summary>
        private Thread _hogThread;

        private Modification _findedModification = Modification.Unknown;
        private String _findedModificationDebugInfo = String.Empty;

        public Front1000Detector()
        {
        }

        /// <summary>
        /// A new thread is started on every call; it blocks on the lock while an earlier pass is
        /// still running.
        /// </summary>
        public void Find1000Modification(DetectSceneController detectSceneController)
        {
            _detectSceneController = detectSceneController;
            // One pass at a time; a pass replaced before it begins is skipped.
            _hogThread = new Thread(() => { lock (this) { if (_hogThread == Thread.CurrentThread) FindModificationThread(); } });
            _hogThread.Start();
        }

        private void FindModificationThread()
        {
            // The half-second wait runs before the frame is read, so polls report NotComplete for
            // at least that long.
            Thread.Sleep(500);
            _findedModification = Modification.Unknown;
            Mat srcImage = _detectSceneController.GetMat();
            // With no frame, the pass ends with Unknown and keeps the earlier debug text.
            if (srcImage == null)
            {
                return;
            }
            Mat src = srcImage.GetNormHDMat();

            var frontfullCascade = CascadesFront1000.Get1000_Front_Cascade();
            var mat_2010_FullCascade = CascadesFront1000.Get1000_2010_Cascade();
            var mat_2004_FullCascade = CascadesFront1000.Get1000_2004_Cascade();
            var mat_1997_FullCascade = CascadesFront1000.Get1000_1997_Cascade();
            if (frontfullCascade.HogDescriptor == null) frontfullCascade.InitHogCascade();
            if (mat_2010_FullCascade.HogDescriptor == null) mat_2010_FullCascade.InitHogCascade();
            if (mat_2004_FullCascade.HogDescriptor == null) mat_2004_FullCascade.InitHogCascade();
            if (mat_1997_FullCascade.HogDescriptor == null) mat_1997_FullCascade.InitHogCascade();

            var hogFullRezToDispose = frontfullCascade.FindHogCascade(src);
            // This check uses the weight list rather than the rectangles; with no weight, the note
            // counts as not found and both images are released.
            if (hogFullRezToDispose.Weights.Count == 0)
            {
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = "hogFullRez = 0";
                srcImage.Dispose();
                src.Dispose();
                return;
            }


            // Only the first hit is used, both for the crop and for the debug score.
            Rect hogFullRez = hogFullRezToDispose.Rects.First();
            double valF = hogFullRezToDispose.Weights.First();

            // The crop is the first hit's rectangle adjusted by the five padding values given
            // here, and all three year cascades search this same Mat.
            Mat cutNum = src.GetInsideMatWithPadding(hogFullRez, 80, -20, 0, 40, -12);
            var mat_2010_fullRez = mat_2010_FullCascade.FindHogCascade(cutNum);
            var mat_2004_fullRez = mat_2004_FullCascade.FindHogCascade(cutNum);
            var mat_1997_fullRez = mat_1997_FullCascade.FindHogCascade(cutNum);

            // The Mats are released before scoring, because only the weight lists are used from
            // here on.
            srcImage.Dispose();
            src.Dispose();
            cutNum.Dispose();

            // Each year's score is its best weight, or 0 when the cascade found nothing.
            double mat_2010_128_Val = mat_2010_fullRez.Weights.DefaultIfEmpty(0).Max();
            double mat_2004_128_Val = mat_2004_fullRez.Weights.DefaultIfEmpty(0).Max();
            double mat_1997_128_Val = mat_1997_fullRez.Weights.DefaultIfEmpty(0).Max();
            double maxVal;
            {
                // maxVal is the largest of the three scores, and the checks below match each score
                // to it within 0.00001 instead of testing exact equality.
                List<double> valsList = new List<double>();
                valsList.Add(mat_2010_128_Val);
                valsList.Add(mat_2004_128_Val);
                valsList.Add(mat_1997_128_Val);
                // The Unknown test comes first, so scores of 0.0008, 0 and 0 give Unknown even
                // though 2010 holds the maximum.
                maxVal = valsList.Max();
            }

            // Ties resolve in order 2010, then 2004, then 1997; all three under 0.001 gives Unknown.
            // Example: 0.5, 0.5, 0.2 gives Year2010.
            Modification result = mat_2010_128_Val < 0.001 && mat_2004_128_Val < 0.001 && mat_1997_128_Val < 0.001 ? Modification.Unknown
                : Math.Abs(mat_2010_128_Val - maxVal) < 0.00001 ? Modification.Year2010
                : Math.Abs(mat_2004_128_Val - maxVal) < 0.00001 ? Modification.Year2004
                : Modification.Year1997;
            _findedModification = result;
            _findedModificationDebugInfo = $"full={valF}; 10={mat_2010_128_Val}; 04={mat_2004_128_Val}; 97={mat_1997_128_Val}";
        }


        /// <summary>
        /// Only clears the reference: Get1000Modification returns Unknown afterwards, and a thread
        /// already past its check still stores its result.
        /// </summary>
        public void Stop()
        {
            if (_hogThread == null) return;
            _hogThread = null;
        }

        /// <summary>
        /// Resets the result, the debug text and the thread reference, so polls read Unknown and
        /// empty text.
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
        public Modification Get1000Modification()
        {
            if (_hogThread == null) return Modification.Unknown;
            if (_hogThread.IsAlive) return Modification.NotComplete;
            return _findedModification;
        }

        /// <summary>
        /// During a pass, the previous debug text is wrapped in NotComplete.
        /// </summary>
        public String Get1000ModificationDebugInfo()
        {
            if (_hogThread != null && _hogThread.IsAlive) return $"NotComplete ({_findedModificationDebugInfo ?? String.Empty})";
            return _findedModificationDebugInfo;
        }
    }
}
