/*
 * Runs a one-shot background pass over a frame from DetectSceneController. It finds a 9704 bnk
 * region and checks its proportions, then compares the x positions of a num mark and a rub word in
 * a resized crop of it. Finally it scores two ring cascades on a fixed patch of a second crop to
 * choose Year1997 or Year2004. Find500Modification starts the pass under a lock on the detector.
 * The result and a debug string land in two fields read by Get500Modification and
 * Get500ModificationDebugInfo, which report NotComplete while the thread is alive and Unknown once
 * Stop or Clear has dropped it. A failing step ends the pass with Unknown and a debug string
 * naming that step.
 */
using System.Linq;
using System.Threading;
using Assets.Scenes.DetectScene.Cascades;
using Assets.Scenes.DetectScene.Utils;
using Assets.Scripts;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Banknote.Back500
{
    public class Back500Detector
    {
        private DetectSceneController _detectSceneController;
        /// <summary>
        /// The latest pass's thread. A pass runs only while it still matches this field, and null
        /// reads as Unknown in the getters.
        /// </summary>
        private Thread _hogThread;
        private Modification _findedModification = Modification.Unknown;
        private string _findedModificationDebugInfo = string.Empty;

        public Back500Detector()
        {
        }

        internal void Find500Modification(DetectSceneController detectSceneController)
        {
            _detectSceneController = detectSceneController;
            // One pass at a time; a pass replaced before it begins is skipped.
            _hogThread = new Thread(() => { lock (this) { if (_hogThread == Thread.CurrentThread) FindModificationThread(); } });
            _hogThread.Start();
        }

        private void FindModificationThread()
        {
            // This wait happens inside the lock, so any queued pass waits behind it.
            Thread.Sleep(500);
            // Reset before the frame is read, so a null frame leaves Unknown and the older debug
            // string.
            _findedModification = Modification.Unknown;

            // A null frame returns with nothing to dispose. Each later exit disposes every mat
            // made up to that point.
            var mat = _detectSceneController.GetMat();
            if (mat == null)
            {
                return;
            }

            var normHDMat = mat.GetNormHDMat();

            // Six fresh cascades per pass, each initialised only while its HogDescriptor is null.
            var back9704BnkCascade = CascadesBack500.Get500_9704_Bnk_Cascade();
            var numCascade = CascadesBack500.Get500_Num_Cascade();
            var rubWordCascade = CascadesBack500.Get500_RubWord_Cascade();
            var back9704BnkPartCascade = CascadesBack500.Get500_9704_BnkPart_Cascade();
            var back97RingCascade = CascadesBack500.Get500_97_Back_Ring_Cascade();
            var back04RingCascade = CascadesBack500.Get500_04_Back_Ring_Cascade();

            if (back9704BnkCascade.HogDescriptor == null)
            {
                back9704BnkCascade.InitHogCascade();
            }

            if (numCascade.HogDescriptor == null)
            {
                numCascade.InitHogCascade();
            }

            if (rubWordCascade.HogDescriptor == null)
            {
                rubWordCascade.InitHogCascade();
            }

            if (back9704BnkPartCascade.HogDescriptor == null)
            {
                back9704BnkPartCascade.InitHogCascade();
            }

            if (back97RingCascade.HogDescriptor == null)
            {
                back97RingCascade.InitHogCascade();
            }

            if (back04RingCascade.HogDescriptor == null)
            {
                back04RingCascade.InitHogCascade();
            }

            //Find 500RUB Banknote
            var back9704BnkPartRez = back9704BnkCascade.FindHogCascade(normHDMat);
            // The bordered list is checked, but the first entry of both the plain and the bordered
            // lists is taken. The bordered rect drives the proportion check and the num/rub crop,
            // and the plain rect drives the ring crop.
            if (back9704BnkPartRez.RectsWithBorder.Count < 1)
            {
                mat.Dispose();
                normHDMat.Dispose();

                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"back 9704 bnk emptyRez";
                return;
            }
            var _9704bnkRect = back9704BnkPartRez.Rects.First();
            var _9704bnkweight = back9704BnkPartRez.Weights.First();
            var back9704BnkRect = back9704BnkPartRez.RectsWithBorder.First();

            // The cast keeps the ratio fractional. 220 x 90 gives 2.444 and passes, 240 x 90 gives
            // 2.667 and fails, and integer division would turn 220 / 90 into 2.
            if (System.Math.Abs((double)back9704BnkRect.width / back9704BnkRect.height - 2.4444444444444446) > 0.1)
            {
                mat.Dispose();
                normHDMat.Dispose();

                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"bad bnk proportions";
                return;
            }

            //Find Num500 in right part Banknote
            var filedByBnkSize = normHDMat.GetInsideMat(back9704BnkRect);
            var resFieldByBnk = filedByBnkSize.GetResizeMat(700);
            // num and rub are searched in the same resized crop, and both centres are divided by
            // its width. If it is 700 wide, a num centre of 500 and a rub centre of 300 give 0.714
            // - 0.429 = 0.286.
            var num500Rez = numCascade.FindHogCascade(resFieldByBnk);
            if (num500Rez.Rects.Count == 0)
            {
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"bnk={_9704bnkweight}; num is NULL";

                mat.Dispose();
                normHDMat.Dispose();
                filedByBnkSize.Dispose();
                resFieldByBnk.Dispose();
                return;
            }
            var num500Rect = num500Rez.Rects.FirstOrDefault();
            var num500Weight = num500Rez.Weights.FirstOrDefault();

            var rubWordRez = rubWordCascade.FindHogCascade(resFieldByBnk);
            if (rubWordRez.Rects.Count == 0)
            {
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"bnk={_9704bnkweight}; num={num500Weight}; rub is null";

                mat.Dispose();
                normHDMat.Dispose();
                filedByBnkSize.Dispose();
                resFieldByBnk.Dispose();
                return;
            }

            var rubWordRect = rubWordRez.Rects.FirstOrDefault();
            var rubWordWeight = rubWordRez.Weights.FirstOrDefault();


            var num500BnkXPosScale = (num500Rect.x + num500Rect.width / 2f) / resFieldByBnk.width();
            var rubXPosScale = (rubWordRect.x + rubWordRect.width / 2f) / resFieldByBnk.width();


            var deltaNumRubbXPosScale = num500BnkXPosScale - rubXPosScale;
            // A delta below 0.1, which includes num left of rub, ends the pass as Unknown, tagged
            // 1995!, before any ring search.
            if (deltaNumRubbXPosScale < 0.1)
            {
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"1995! bnk={_9704bnkweight}; num={num500Weight}; rub={rubWordWeight}; deltaNR={deltaNumRubbXPosScale}";

                mat.Dispose();
                normHDMat.Dispose();
                filedByBnkSize.Dispose();
                resFieldByBnk.Dispose();
                return;
            }

            // The ring crop is built around the plain first rect, not the bordered one, with
            // padding arguments 80, 26, 0, 4.
            var filedForRings = normHDMat.GetInsideMatWithPadding(_9704bnkRect, 80, 26, 0, 4);
            var normBnkRez = back9704BnkPartCascade.FindHogCascade(filedForRings);
            if (normBnkRez.RectsWithBorder.Count < 1)
            {
                mat.Dispose();
                normHDMat.Dispose();
                filedByBnkSize.Dispose();
                resFieldByBnk.Dispose();
                filedForRings.Dispose();

                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"back 9704 emptyRez";
                return;
            }
            // The bordered rect of this second search is cut out of the ring crop.
            var normBnkRect = normBnkRez.RectsWithBorder.First();
            var normBnkWeight = normBnkRez.Weights.First();

            var normBnk = filedForRings.GetInsideMat(normBnkRect);
            // The cut is resized with 192, 300, and a fixed 125 x 125 patch at 33, 23 is taken
            // from it. The patch ends at 158 and 148, which lies within 192 and 300 whichever way
            // the two sizes are read.
            var normBnkResized = normBnk.GetResizeMat(192, 300);
            var ringField = normBnkResized.GetInsideMat(new Rect(33, 23, 125, 125));

            // Both ring cascades score the same patch. Only their weights are used afterwards, so
            // every mat can be disposed straight after.
            var back97RingRez = back97RingCascade.FindHogCascade(ringField);
            var back04RingRez = back04RingCascade.FindHogCascade(ringField);

            mat.Dispose();
            normHDMat.Dispose();
            filedByBnkSize.Dispose();
            resFieldByBnk.Dispose();
            filedForRings.Dispose();
            normBnkResized.Dispose();
            normBnk.Dispose();
            ringField.Dispose();


            // An empty list counts as 0. No 97 hits and one 04 hit weighing 0.4 gives 0 and 0.4,
            // so the result is Year2004; weights of 0.5 against 0.4 give Year1997.
            var max97 = back97RingRez.Weights.DefaultIfEmpty(0).Max();
            var max04 = back04RingRez.Weights.DefaultIfEmpty(0).Max();

            // When neither ring scores 0.001 or more the result is Year1997; otherwise the
            // higher score wins and a tie goes to 2004.
            var modifi = max97 < 0.001 && max04 < 0.001 ? Modification.Year1997 :
                max97 > max04 ? Modification.Year1997 : Modification.Year2004;

            _findedModification = modifi;
            _findedModificationDebugInfo = $"9704={_9704bnkweight} deltaNR={deltaNumRubbXPosScale} (ring97={max97} ring04={max04})";
        }

        /// <summary>
        /// Only drops the thread reference. A running pass still writes its fields, but the getters
        /// return Unknown, and a queued pass skips its run.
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
        /// Drops the thread too, so a pass still running can overwrite these resets.
        /// </summary>
        public void Clear()
        {
            _findedModification = Modification.Unknown;
            _findedModificationDebugInfo = string.Empty;
            _hogThread = null;
        }

        /// <summary>
        /// A thread that is still waiting for the lock is alive, so it reports NotComplete.
        /// </summary>
        public Modification Get500Modification()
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
        /// While a pass is alive, the stored text, from an earlier pass or empty, is wrapped in
        /// NotComplete (...).
        /// </summary>
        public string Get500ModificationDebugInfo()
        {
            if (_hogThread != null && _hogThread.IsAlive)
            {
                return $"NotComplete ({_findedModificationDebugInfo ?? string.Empty})";
            }
            return _findedModificationDebugInfo;
        }
    }
}
