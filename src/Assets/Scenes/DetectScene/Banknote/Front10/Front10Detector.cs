/*
 * Decides between two modifications of the 10 note's front on a worker thread, with the same
 * start, poll and stop pattern as Back5000Detector. After a half-second wait a pass takes a frame,
 * finds the whole note, looks for the number in the bordered note region, then finds the tower in
 * the plain note region. A fixed strip of the tower is enlarged, filtered with Filter.RGB_R,
 * blurred and passed through MatUtils.GetAveredgeColorsByCols. The spread between the largest and
 * smallest value then picks Year2004 or Year1997. A stage that finds nothing ends the pass as
 * Unknown with a debug string naming that stage.
 */
using System.Linq;
using System.Threading;
using Assets.Scenes.DetectScene.Cascades;
using Assets.Scenes.DetectScene.Utils;
using Assets.Scripts;
using Assets.Utils;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Banknote.Front10
{
    public class Front10Detector
    {
        private DetectSceneController _detectSceneController;
        /// <summary>
        /// Serves both as the identity the thread lambda checks and as the flag the getters poll;
        /// null means no pass, reported as Unknown.
        /// </summary>
        private Thread _hogThread = null;
        private Modification _findedModification = Scripts.Modification.Unknown;
        private string _findedModificationDebugInfo = string.Empty;

        public void Find10Modification(DetectSceneController detectSceneController)
        {
            _detectSceneController = detectSceneController;
            // One pass at a time; a pass replaced before it begins is skipped.
            _hogThread = new Thread(() => { lock (this) { if (_hogThread == Thread.CurrentThread) FindModificationThread(); } });
            _hogThread.Start();
        }

        /// <summary>
        /// Same thread and field rules as Back5000Detector: readers take no lock, and results are
        /// read only after the thread ends.
        /// </summary>
        private void FindModificationThread()
        {
            //банкнота и ячейка приема могут приезжать к нам одновременно
            //что бы их отсечь останавливаюсь на пол секунды, вдруг оно упадет и появится банкнота
            Thread.Sleep(500);

            // Reset before the frame check, so a pass with no frame ends as Unknown and keeps the
            // previous debug text.
            _findedModification = Scripts.Modification.Unknown;
            Mat mat = _detectSceneController.GetMat();
            if(mat == null)
                return;
            Mat normMat = MatUtils.GetNormHDMat(mat);

            // Each call gives a new cascade object, so any descriptor built below serves this pass
            // only and is built again on the next.
            HogCascade bnkCascade = CascadesFront10.Get10_Bnk_Cascade();
            HogCascade towerCascade =  CascadesFront10.Get10_Tower_Cascade();
            HogCascade numCascade = CascadesFront10.Get10_Num_Cascade();
            
            if(bnkCascade.HogDescriptor == null)
                CascadeUtils.InitHogCascade(bnkCascade);
            if(towerCascade.HogDescriptor == null)
                CascadeUtils.InitHogCascade(towerCascade);
            if(numCascade.HogDescriptor == null)
                CascadeUtils.InitHogCascade(numCascade);

            DetectorResult bnkRez = bnkCascade.FindHogCascade(normMat);
            if(bnkRez.Rects.Count < 1)
            {
                mat.Dispose();
                normMat.Dispose();
                _findedModification = Scripts.Modification.Unknown;
                _findedModificationDebugInfo = string.Format("Bnk is NULL");
                return;
            }
            Rect bnkRect = bnkRez.Rects.First();
            // First() on Weights relies on a weight existing for the first rect.
            double bnkWeight = bnkRez.Weights.First();

            // The number is searched in the rect with the borders applied, but the tower is
            // searched in the plain rect bnkRect.
            Mat _bnkMat = MatUtils.GetInsideMat(normMat, bnkRez.RectsWithBorder.First());
            DetectorResult _numRez = numCascade.FindHogCascade(_bnkMat);
            // A missing number gives Unknown. The debug text still carries the note weight, which
            // tells this case apart from a missing note.
            if(_numRez.Rects.Count == 0)
            {
                _findedModification = Scripts.Modification.Unknown;

                _findedModificationDebugInfo = string.Format("1995! bnk={0}; num is NULL",
                    bnkWeight);


                mat.Dispose();
                normMat.Dispose();
                _bnkMat.Dispose();

                return;
            }
            // FirstOrDefault yields 0 if Weights is empty, where the First() calls elsewhere would
            // throw.
            double _numWeight = _numRez.Weights.FirstOrDefault();
            // The tower rect is found inside this unbordered region, so its coordinates are
            // relative to _resMat, which is why innerMat is cut from _resMat rather than normMat.
            Mat _resMat = MatUtils.GetInsideMat(normMat, bnkRect);
            DetectorResult towerRez = towerCascade.FindHogCascade(_resMat);
            if(towerRez.Rects.Count < 1)
            {
                mat.Dispose();
                _bnkMat.Dispose();
                normMat.Dispose();
                _resMat.Dispose();

                _findedModification = Scripts.Modification.Unknown;

                _findedModificationDebugInfo = string.Format("bnk={0}; num={1}; towerIsNull",
                    bnkWeight,
                    _numWeight);


                return;
            }
            Rect towerR = towerRez.Rects.First();
            double towerWeight = towerRez.Weights.First();
            Mat innerMat = MatUtils.GetInsideMat(_resMat, towerR);
            // Scaling the tower to 160 by 320 makes the fixed strip below fall on the same place
            // at any note size; the strip spans x 108 to 160 and y 28 to 40, ending at the right
            // edge.
            Mat resizeMat = MatUtils.GetResizeMat(innerMat, 160, 320);
            Mat filterMat = FilterColors.GetFilterMat(resizeMat, Filter.RGB_R, true);
            Mat innear = MatUtils.GetInsideMat(filterMat, new Rect(108, 28, 52, 12));
            Mat blurMat = new Mat();
            // A 7 by 7 box blur over the 52 by 12 strip smooths single-pixel noise, so lone bright
            // or dark pixels move the maximum and minimum less.
            Imgproc.blur(innear, blurMat, new Size(7,7));
            var colors = MatUtils.GetAveredgeColorsByCols(blurMat);
            var maxCol = colors.Max();
            var minCol = colors.Min();
            var dif = maxCol - minCol;

            // Nine mats are released here; each early return releases only those made before it.
            mat.Dispose();
            _bnkMat.Dispose();
            normMat.Dispose();
            _resMat.Dispose();
            innerMat.Dispose();
            resizeMat.Dispose();
            filterMat.Dispose();
            innear.Dispose();
            blurMat.Dispose();

            // Spread below 22 gives Year2004, 22 or more gives Year1997. For example max 140 and min
            // 125 give 15, which is Year2004.
            int divider = 22;
            Modification _finalModification = dif < divider ? Scripts.Modification.Year2004 : Scripts.Modification.Year1997;
            var dbgInst = dif < divider ? string.Format("diffC < {0} => 2004", divider) : string.Format("diffC > {0} => 1997", divider);
            _findedModification = _finalModification;
            _findedModificationDebugInfo = string.Format("9704={0}; num={1}; tower={2}; maxCol={3} minCol={4} diffC={5} [{6}]",
                bnkWeight,
                _numWeight,
                towerWeight,
                maxCol,
                minCol,
                dif,
                dbgInst);
        }

        /// <summary>
        /// Does not interrupt a running pass, which still writes its result; Get10Modification
        /// hides that result by reporting Unknown.
        /// </summary>
        public void Stop()
        {
            if(_hogThread == null)
                return;
            _hogThread = null;
        }

        /// <summary>
        /// Unlike Back5000Detector.Clear, this also empties the debug text.
        /// </summary>
        public void Clear()
        {
            _findedModification = Modification.Unknown;
            _findedModificationDebugInfo = string.Empty;
            _hogThread = null;
        }

        public Modification Get10Modification()
        {
            if(_hogThread == null)
                return Modification.Unknown;
            if(_hogThread.IsAlive)
                return Modification.NotComplete;
            return _findedModification;
        }

        public string Get10ModificationDebugInfo()
        {
            // The text in parentheses comes from the previous pass, or is empty after Clear, since
            // the running pass writes it only when it ends.
            if(_hogThread != null && _hogThread.IsAlive)
                return string.Format("NotComplete ({0})", _findedModificationDebugInfo ?? string.Empty);
            return _findedModificationDebugInfo;
        }
    }
}
