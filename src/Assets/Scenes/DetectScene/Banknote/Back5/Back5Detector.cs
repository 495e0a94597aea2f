/*
 * Runs a one-shot check on a background thread. It takes a frame from DetectSceneController and
 * finds a bnk region with one HOG cascade, then finds num and rub-word marks inside a crop of that
 * region. The frame is labelled Year1997 when the num mark sits far enough right of the rub word,
 * and Unknown otherwise. Find5Modification starts the pass, which writes a result and a debug
 * string into two fields. Get5Modification and Get5ModificationDebugInfo read those fields: they
 * report NotComplete while the thread is alive, and Unknown once Stop or Clear has dropped the
 * thread reference. The pass holds a lock on the detector for its whole run, so two passes never
 * overlap.
 */
using System.Linq;
using System.Threading;
using Assets.Scenes.DetectScene.Cascades;
using Assets.Scenes.DetectScene.Utils;
using Assets.Scripts;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Banknote.Back5
{
    public class Back5Detector
    {
        /// <summary>
        /// Set on each Find5Modification call and read by the pass once, for its single GetMat
        /// call.
        /// </summary>
        private DetectSceneController _detectSceneController;
        /// <summary>
        /// The latest pass's thread, and null before any call and after Stop or Clear. A pass runs
        /// only if it is still this field when it gets the lock, and the getters read null as
        /// Unknown.
        /// </summary>
        private Thread _hogThread;
        /// <summary>
        /// Written only by the pass. The getters read these two fields without taking the lock.
        /// </summary>
        private Modification _findedModification = Modification.Unknown;
        private string _findedModificationDebugInfo = string.Empty;

        public Back5Detector()
        {
        }

        public void Find5Modification(DetectSceneController detectSceneController)
        {
            _detectSceneController = detectSceneController;
            // A new thread is started on every call; an earlier one is not stopped, but it ends
            // before the new one begins, and one replaced before it began is skipped.
            _hogThread = new Thread(() => { lock (this) { if (_hogThread == Thread.CurrentThread) FindModificationThread(); } });
            _hogThread.Start();
        }

        private void FindModificationThread()
        {
            // This wait happens inside the lock, so a pass queued behind this one also waits for
            // this 500 ms and the whole search.
            Thread.Sleep(500);
            // Reset before the frame is read, so a null frame leaves Unknown as the result while
            // the earlier debug string stays.
            _findedModification = Modification.Unknown;

            var mat = _detectSceneController.GetMat();
            // Returns with nothing to dispose. Every later exit disposes each mat made up to that
            // point, and a new step must do the same on all its returns.
            if (mat == null)
            {
                return;
            }

            var hdMat = mat.GetNormHDMat();

            // Fresh cascades on every pass; each one is initialised only when its HogDescriptor is
            // still null.
            var bnkCascade = CascadesBack5.Get5_Bnk_Cascade();
            var numCascade = CascadesBack5.Get5_Num_Cascade();
            var rubWordCascade = CascadesBack5.Get5_RubWord_Cascade();

            if (bnkCascade.HogDescriptor == null)
            {
                bnkCascade.InitHogCascade();
            }

            if (numCascade.HogDescriptor == null)
            {
                numCascade.InitHogCascade();
            }

            if (rubWordCascade.HogDescriptor == null)
            {
                rubWordCascade.InitHogCascade();
            }

            // The whole normalised frame is searched for bnk first. The num and rub-word searches
            // only look inside the crop cut from its bordered rect.
            var bnkPartRez = bnkCascade.FindHogCascade(hdMat);
            if (bnkPartRez.IsEmptyRez)
            {
                mat.Dispose();
                hdMat.Dispose();
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"Bnk is NULL";
                return;
            }
            // Only the first hit is used. The bordered rect sets both the crop and the width that
            // x centres are divided by; the plain rect and its weight only feed the debug text.
            var bnkRawRect = bnkPartRez.RectsWithBorder.First();
            var bnkRect = bnkPartRez.Rects.First();
            var bnkWeight = bnkPartRez.Weights.First();

            var insideMat = hdMat.GetInsideMat(bnkRawRect);
            var numRez = numCascade.FindHogCascade(insideMat);
            if (numRez.Rects.Count == 0)
            {
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"bnk={bnkWeight}; num is NULL";

                mat.Dispose();
                hdMat.Dispose();
                insideMat.Dispose();

                return;
            }
            var numRect = numRez.Rects.FirstOrDefault();
            var numWeight = numRez.Weights.FirstOrDefault();

            var rubWordRez = rubWordCascade.FindHogCascade(insideMat);
            if (rubWordRez.Rects.Count == 0)
            {
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"bnk={bnkWeight}; num={numWeight}; rub is null";

                mat.Dispose();
                hdMat.Dispose();
                insideMat.Dispose();

                return;
            }

            var rubWordRect = rubWordRez.Rects.FirstOrDefault();
            var rubWordWeight = rubWordRez.Weights.FirstOrDefault();

            // Centres are in crop coordinates and are divided by bnkRawRect.width, and 2f keeps
            // the division fractional. With a width of 400, num at x 300 with width 40 gives
            // 320/400 = 0.8, rub at x 100 with width 60 gives 130/400 = 0.325, and the delta is
            // 0.475.
            var numXPosScale = (numRect.x + numRect.width / 2f) / bnkRawRect.width;
            var rubXPosScale = (rubWordRect.x + rubWordRect.width / 2f) / bnkRawRect.width;

            var deltaNumRubbXPosScale = numXPosScale - rubXPosScale;
            // Only a delta above 0.3 gives Year1997. A delta of exactly 0.3, a smaller gap, or num
            // left of rub (a negative delta) gives Unknown, with 1995! in the debug text.
            if (deltaNumRubbXPosScale > 0.3)
            {
                _findedModification = Modification.Year1997;
                _findedModificationDebugInfo = $"bnk={bnkWeight}; num={numWeight}; rub={rubWordWeight}; deltaNR={deltaNumRubbXPosScale}";
            }
            else
            {
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"1995! bnk={bnkWeight}; num={numWeight}; rub={rubWordWeight}; deltaNR={deltaNumRubbXPosScale}";
            }

            mat.Dispose();
            hdMat.Dispose();
            insideMat.Dispose();
        }

        /// <summary>
        /// Only drops the thread reference. A running pass still finishes and writes its fields,
        /// but the getters now report Unknown. A pass still waiting for the lock sees it is no
        /// longer current and skips.
        /// </summary>
        public void Stop()
        {
            if (_hogThread == null)
            {
                return;
            }
            _hogThread = null;
        }

        /// <summary>
        /// Drops the thread as Stop does. A pass that is still running can write new values after
        /// these resets.
        /// </summary>
        public void Clear()
        {
            _findedModification = Modification.Unknown;
            _findedModificationDebugInfo = string.Empty;
            _hogThread = null;
        }

        /// <summary>
        /// A thread still waiting for the lock counts as alive, so queued passes also read as
        /// NotComplete.
        /// </summary>
        public Modification Get5Modification()
        {
            if (_hogThread == null)
            {
                return Modification.Unknown;
            }

            if (_hogThread.IsAlive)
            {
                return Modification.NotComplete;
            }
            return _findedModification;
        }

        /// <summary>
        /// While the thread is alive, the stored text is wrapped in NotComplete (...). Until this
        /// pass writes it, that text comes from the earlier pass or is empty.
        /// </summary>
        public string Get5ModificationDebugInfo()
        {
            if (_hogThread != null && _hogThread.IsAlive)
            {
                return $"NotComplete ({_findedModificationDebugInfo ?? string.Empty})";
            }
            return _findedModificationDebugInfo;
        }
    }
}
