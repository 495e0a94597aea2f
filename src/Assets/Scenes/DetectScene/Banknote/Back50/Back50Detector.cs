/*
 * Runs a one-shot background pass over a frame from DetectSceneController. It finds a back region,
 * then a num mark inside a padded crop of it, and checks the sizes of two resized crops. It then
 * compares the x positions of the num mark and a rub word, and finally uses the height of a romb
 * mark to pick Year2004 or Year1997. Find50Modification starts the pass under a lock on the
 * detector. The result and debug string go into two fields read by Get50Modification and
 * Get50ModificationDebugInfo, which give NotComplete while the thread is alive and Unknown once
 * Stop or Clear has dropped it. A failed step ends the pass with Unknown and a debug string naming
 * that step.
 */
using System;
using System.Linq;
using System.Threading;
using Assets.Scenes.DetectScene.Cascades;
using Assets.Scenes.DetectScene.Utils;
using Assets.Scripts;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Banknote.Back50
{
    public class Back50Detector
    {
        private DetectSceneController _detectSceneController;
        /// <summary>
        /// The latest pass's thread. A pass runs only if it still matches this field, and a null
        /// value makes the getters return Unknown.
        /// </summary>
        private Thread _hogThread;
        private Modification _findedModification = Modification.Unknown;
        private string _findedModificationDebugInfo = string.Empty;

        public Back50Detector()
        {
        }

        public void Find50Modification(DetectSceneController detectSceneController)
        {
            _detectSceneController = detectSceneController;
            // One pass at a time; a pass replaced before it begins is skipped.
            _hogThread = new Thread(() => { lock (this) { if (_hogThread == Thread.CurrentThread) FindModificationThread(); } });
            _hogThread.Start();
        }

        private void FindModificationThread()
        {
            // This wait is inside the lock, so a pass queued behind this one waits too.
            Thread.Sleep(500);
            // Reset before the frame is read, so a null frame leaves Unknown while the older debug
            // string stays.
            _findedModification = Modification.Unknown;

            // A null frame returns with nothing to dispose. Every later exit disposes each mat
            // created so far, up to seven of them.
            var mat = _detectSceneController.GetMat();
            if (mat == null)
            {
                return;
            }

            var normHDMat = mat.GetNormHDMat();

            var back50BnkCascade = CascadesBack50.Get50_Back_Cascade();
            var numCascade = CascadesBack50.Get50_Num_Cascade();
            var rubWordCascade = CascadesBack50.Get50_RubWord_Cascade();
            var rombCascade = CascadesBack50.Get50_Romb_Cascade();

            if (back50BnkCascade.HogDescriptor == null)
            {
                back50BnkCascade.InitHogCascade();
            }

            if (numCascade.HogDescriptor == null)
            {
                numCascade.InitHogCascade();
            }

            if (rombCascade.HogDescriptor == null)
            {
                rombCascade.InitHogCascade();
            }

            if (rubWordCascade.HogDescriptor == null)
            {
                rubWordCascade.InitHogCascade();
            }

            //Find 50RUB Banknote
            var rightBnkPartRez = back50BnkCascade.FindHogCascade(normHDMat);
            // Only the plain Rects of this search are used, and only the first hit. This cascade
            // has no Border values.
            if (rightBnkPartRez.Rects.Count < 1)
            {
                mat.Dispose();
                normHDMat.Dispose();

                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = "rightBnkPartRez is NULL";
                return;
            }
            var back50Rect = rightBnkPartRez.Rects.First();
            var back50Weight = rightBnkPartRez.Weights.First();

            //Find Num50 in right part Banknote
            var filedForNum = normHDMat.GetInsideMatWithPadding(back50Rect, 68, 0, 0, 0, 0);
            // num is searched in a crop of normHDMat around back50Rect, made with padding
            // arguments 68, 0, 0, 0, 0. The num rect comes back in that crop's coordinates, which
            // the x-position step relies on.
            var num50Rez = numCascade.FindHogCascade(filedForNum);
            if (num50Rez.Rects.Count < 1)
            {
                mat.Dispose();
                normHDMat.Dispose();
                filedForNum.Dispose();
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = "num 50 is NULL";
                return;
            }
            var num50Rect = num50Rez.Rects.First();
            var num50Weight = num50Rez.Weights.First();

            // A second crop, taken inside the num crop around the num hit and resized with 230.
            // Its height must then be within 5 of 360, so 355 to 365 passes and 366 fails. The
            // romb search later runs on this resized mat.
            var insideNum50 = filedForNum.GetInsideMatWithPadding(num50Rect, 64, 32, -60, -32);
            var resNum50 = insideNum50.GetResizeMat(230);
            if (Math.Abs(resNum50.height() - 360) > 5)
            {
                mat.Dispose();
                normHDMat.Dispose();
                filedForNum.Dispose();
                insideNum50.Dispose();
                resNum50.Dispose();
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = "field for romb bad proportions";
                return;
            }

            // The rub word gets its own crop of normHDMat around back50Rect, resized with 600.
            // That crop must be 159 to 169 high before it is searched.
            var fieldForRubWord = normHDMat.GetInsideMatWithPadding(back50Rect, 68, -32, 28, 0, -8);
            var resFieldForRubWord = fieldForRubWord.GetResizeMat(600);
            if (Math.Abs(resFieldForRubWord.height() - 164) > 5)
            {
                mat.Dispose();
                normHDMat.Dispose();
                filedForNum.Dispose();
                insideNum50.Dispose();
                resNum50.Dispose();
                fieldForRubWord.Dispose();
                resFieldForRubWord.Dispose();
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = "field for rubword bad proportions";
                return;
            }

            var rubWordRez = rubWordCascade.FindHogCascade(resFieldForRubWord);
            if (rubWordRez.Rects.Count == 0)
            {
                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"bnk={back50Weight}; num={num50Weight}; rub is null";

                mat.Dispose();
                normHDMat.Dispose();
                filedForNum.Dispose();
                insideNum50.Dispose();
                resNum50.Dispose();
                fieldForRubWord.Dispose();
                resFieldForRubWord.Dispose();

                return;
            }
            var rubWordRect = rubWordRez.Rects.FirstOrDefault();
            var rubWordWeight = rubWordRez.Weights.FirstOrDefault();


            var num50BnkXPos = (num50Rect.x + num50Rect.width / 2f);
            // num's centre is in filedForNum coordinates and maps to (centre / width * 408 + 192)
            // / 600, which stays between 0.32 and 1 while the centre lies inside the crop. For
            // example, centre 180 in a 300-wide crop gives (0.6 * 408 + 192) / 600 = 0.728. If the
            // rub centre is 244 in a 600-wide field, that gives 0.407, and the delta is 0.321.
            var num50BnkXPosScale = (num50BnkXPos / filedForNum.width() * 408f + 192f) / 600f;
            var rubXPosScale = (rubWordRect.x + rubWordRect.width / 2f) / resFieldForRubWord.width();

            var deltaNumRubbXPosScale = num50BnkXPosScale - rubXPosScale;
            // A delta below 0.15 ends the pass as Unknown, tagged 1995!, before the romb search
            // runs. A delta of 0.15 or more goes on.
            if (deltaNumRubbXPosScale < 0.15)
            {
                mat.Dispose();
                normHDMat.Dispose();
                filedForNum.Dispose();
                insideNum50.Dispose();
                resNum50.Dispose();
                fieldForRubWord.Dispose();
                resFieldForRubWord.Dispose();

                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = $"(50) 1995! bnk={back50Weight}; num={num50Weight}; rub={rubWordWeight}; deltaNR={deltaNumRubbXPosScale}";
                return;
            }

            //Find romb
            var rombRez = rombCascade.FindHogCascade(resNum50);
            // The romb search runs on resNum50, so rombYPos is measured in that resized mat, whose
            // height was checked to be 355 to 365.
            if (rombRez.Rects.Count < 1)
            {
                mat.Dispose();
                normHDMat.Dispose();
                filedForNum.Dispose();
                insideNum50.Dispose();
                resNum50.Dispose();
                fieldForRubWord.Dispose();
                resFieldForRubWord.Dispose();

                _findedModification = Modification.Unknown;
                _findedModificationDebugInfo = "romb is NULL";
                return;
            }
            var rombRect = rombRez.Rects.First();
            var rombWeight = rombRez.Weights.First();
            // Convert.ToInt32 rounds halves to even. y 80 with height 48 gives 104, while y 85
            // with height 49 gives 109.5, which rounds to 110.
            var rombYPos = Convert.ToInt32(rombRect.y + Convert.ToDouble(rombRect.height) / 2);


            // All seven mats are released before the result fields are written, so a reader never
            // sees the final result while mats are still held.
            mat.Dispose();
            normHDMat.Dispose();
            filedForNum.Dispose();
            insideNum50.Dispose();
            resNum50.Dispose();
            fieldForRubWord.Dispose();
            resFieldForRubWord.Dispose();

            // Only a value below 110 gives Year2004: 104 gives Year2004, while 110 itself gives
            // Year1997.
            _findedModification = rombYPos < 110 ? Modification.Year2004 : Modification.Year1997;
            _findedModificationDebugInfo = $"bnk={back50Weight}; num50={num50Weight}; rub={rubWordWeight}; deltaNR={deltaNumRubbXPosScale} " +
                                           $"romb={rombWeight} rombYPos={rombYPos} [{(rombYPos < 110 ? "rombYPos < 110 => 2004" : "rombYPos > 110 => 1997")}]";
        }

        /// <summary>
        /// Only drops the thread reference. A running pass still writes its fields, but the getters
        /// now return Unknown, and a pass still waiting for the lock skips its run.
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
        /// Also drops the thread, so a pass that is still running may overwrite these resets.
        /// </summary>
        public void Clear()
        {
            _findedModification = Modification.Unknown;
            _findedModificationDebugInfo = string.Empty;
            _hogThread = null;
        }

        /// <summary>
        /// A thread blocked on the lock is alive too, so it reads as NotComplete.
        /// </summary>
        public Modification Get50Modification()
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
        /// While a pass is alive, the earlier pass's text, or an empty string, is wrapped in
        /// NotComplete (...).
        /// </summary>
        public string Get50ModificationDebugInfo()
        {
            if (_hogThread != null && _hogThread.IsAlive)
            {
                return $"NotComplete ({_findedModificationDebugInfo ?? string.Empty})";
            }
            return _findedModificationDebugInfo;
        }
    }
}
