/*
 * Checks the front of a 5 note on a background thread. The worker grabs a frame, locates the note,
 * crops its bordered rectangle and looks for the number there. A number hit sets Year1997, and
 * anything else leaves Unknown. The result and a debug string sit in shared fields, which
 * Get5Modification and Get5ModificationDebugInfo poll against the thread state.
 */
using System;
using System.Linq;
using System.Threading;
using Assets.Scenes.DetectScene.Utils;
using Assets.Scenes.DetectScene.Utils.Utils;
using Assets.Scripts;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Banknote.Front5
{
    public class Front5Detector
    {
        private DetectSceneController _detectSceneController;
        /// <summary>
        /// Null when no pass is active; a thread started after this field has been replaced skips
        /// its work.
        /// </summary>
        private Thread _hogThread;

        private Modification _findedModification = Modification.Unknown;
        private String _findedModificationDebugInfo = String.Empty;

        public Front5Detector()
        {
        }

        /// <summary>
        /// Each call starts a new thread, which waits on the lock for any earlier pass to finish.
        /// </summary>
        public void Find5Modification(DetectSceneController detectSceneController)
        {
            _detectSceneController = detectSceneController;
            // One pass at a time; a pass replaced before it begins is skipped.
            _hogThread = new Thread(() => { lock (this) { if (_hogThread == Thread.CurrentThread) FindModificationThread(); } });
            _hogThread.Start();
        }

        private void FindModificationThread()
        {
            // Delays the frame read by half a second, and polls return NotComplete meanwhile.
            Thread.Sleep(500);
            _findedModification = Modification.Unknown;
            Mat srcImage = _detectSceneController.GetMat();
            // With no frame, the result stays Unknown and the debug text from the previous pass is
            // kept.
            if (srcImage == null)
            {
                return;
            }
            Mat src = srcImage.GetNormHDMat();

            var bnkCascade = CascadesFront5.Get5_Bnk_Cascade();
            var numCascade = CascadesFront5.Get5_Num_Cascade();
            if (bnkCascade.HogDescriptor == null) bnkCascade.InitHogCascade();
            if (numCascade.HogDescriptor == null) numCascade.InitHogCascade();

            var bnkRez = bnkCascade.FindHogCascade(src);
            if (bnkRez.Rects.Count < 1)
            {
                srcImage.Dispose();
                src.Dispose();
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"Bnk is NULL";
                return;
            }

            // The bordered rectangle is used directly; unlike the other front detectors, there is
            // no separate tight crop.
            Rect rectSrcBnk = bnkRez.RectsWithBorder.First();
            double valF = bnkRez.Weights.First();

            Mat cutNum = src.GetInsideMat(rectSrcBnk);
            
            var numRes = numCascade.FindHogCascade(cutNum);
            // No year cascades run here: the number check alone decides between Unknown and
            // Year1997.
            if (numRes.Rects.Count == 0)
            {
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"bnk={valF}; num is NULL";
            }
            else
            {
                double valNum = numRes.Weights.FirstOrDefault();

                _findedModification = Modification.Year1997;
                _findedModificationDebugInfo = $"bnk={valF}; num={valNum}";
            }

            // Reached on both branches, so the three Mats are released whether or not the number
            // was found.
            srcImage.Dispose();
            src.Dispose();
            cutNum.Dispose();
        }

        /// <summary>
        /// Only drops the reference, after which Get5Modification reports Unknown.
        /// </summary>
        public void Stop()
        {
            if (_hogThread == null) return;
            _hogThread = null;
        }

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
        public Modification Get5Modification()
        {
            if (_hogThread == null) return Modification.Unknown;
            if (_hogThread.IsAlive) return Modification.NotComplete;
            return _findedModification;
        }

        public String Get5ModificationDebugInfo()
        {
            if (_hogThread != null && _hogThread.IsAlive) return $"NotComplete ({_findedModificationDebugInfo ?? String.Empty})";
            return _findedModificationDebugInfo;
        }
    }
}
