/*
 * Runs a background pass that grabs the current frame, finds the whole note with one HOG cascade,
 * finds a nominal inside a padded crop of it, and then finds a year mark inside a padded crop
 * around the nominal. A small value of the nominal width divided by the year's horizontal centre
 * picks Year2010. Otherwise two more cascades run over another crop of the note, and the stronger
 * score chooses Year2004 or Year1997. Find1000Modification starts the pass; the getters report
 * NotComplete while the thread is alive, and Stop or Clear drop the reference so polls give
 * Unknown.
 */
using System;
using System.Linq;
using System.Threading;
using Assets.Scenes.DetectScene.Cascades;
using Assets.Scenes.DetectScene.Utils;
using Assets.Scripts;
using Assets.Utils;
using OpenCVForUnity;
using Point = OpenCVForUnity.Point;
using Rect = OpenCVForUnity.Rect;
using Size = OpenCVForUnity.Size;

namespace Assets.Scenes.DetectScene.Banknote.Back1000
{
    public class Back1000Detector
    {
        // SetUp
        private DetectSceneController _detectSceneController;
        // Main detecting data

        private Thread _hogThread;
        // Result data
        private Modification _findedModification = Modification.Unknown;
        /// <summary>
        /// Not reset at the start of a pass, so while a pass runs the debug getter wraps the
        /// previous pass's text.
        /// </summary>
        private string _findedModificationDebugInfo = string.Empty;

        #region Tracking

        public void Find1000Modification(DetectSceneController detectSceneController)
        {
            _detectSceneController = detectSceneController;
            // One pass at a time; a pass replaced before it begins is skipped.
            _hogThread = new Thread(() => { lock (this) { if (_hogThread == Thread.CurrentThread) FindModificationThread(); } });
            _hogThread.Start();
        }

        private void FindModificationThread()
        {
            // Any exception ends the pass quietly. The result then holds whatever was last stored,
            // which is normally Unknown from the reset below.
            try
            {
                // The wait sits inside the lock, so a queued newer pass also waits for it.
                Thread.Sleep(500);
                _findedModification = Modification.Unknown;

                Mat srcMat = _detectSceneController.GetMat();
                if (srcMat == null) return;
                Mat normMat = srcMat.GetNormHDMat();

                var hog_1000_back = CascadesBack1000.Get1000_Back_Cascade();
                var hog_1000_back_num = CascadesBack1000.Get1000_Num_Cascade();
                var hog_1000_back_year = CascadesBack1000.Get1000_Year_Cascade();
                var hog_1000_2004_back = CascadesBack1000.Get1000_2004_Cascade();
                var hog_1000_1997_back = CascadesBack1000.Get1000_1997_Cascade();

                if (hog_1000_back.HogDescriptor == null) CascadeUtils.InitHogCascade(hog_1000_back);
                if (hog_1000_back_num.HogDescriptor == null) CascadeUtils.InitHogCascade(hog_1000_back_num);
                if (hog_1000_back_year.HogDescriptor == null) CascadeUtils.InitHogCascade(hog_1000_back_year);
                if (hog_1000_2004_back.HogDescriptor == null) CascadeUtils.InitHogCascade(hog_1000_2004_back);
                if (hog_1000_1997_back.HogDescriptor == null) CascadeUtils.InitHogCascade(hog_1000_1997_back);

                DetectorResult hog_1000_back_fullResult = hog_1000_back.FindHogCascade(normMat);
                // Emptiness is judged by Weights here, with Rects and Weights read at the same
                // index.
                if (hog_1000_back_fullResult.Weights.Count == 0)
                {
                    srcMat.Dispose();
                    normMat.Dispose();
                    _findedModification = Modification.Unknown;
                    _findedModificationDebugInfo = $"fullRez = 0";
                    return;
                }

                var bankFullRect = hog_1000_back_fullResult.Rects.First();
                var bankFullWeight = hog_1000_back_fullResult.Weights.First();

                // The nominal search runs on this crop, so bankNumRect is in the crop's
                // coordinates. The numbers after the rect are padding values that
                // GetInsideMatWithPadding interprets.
                Mat bankFullMat = normMat.GetInsideMatWithPadding(bankFullRect, 76, 22, 19, -19, -16);
                DetectorResult hog_1000_back_numResult = hog_1000_back_num.FindHogCascade(bankFullMat);
                if (hog_1000_back_numResult.Weights.Count == 0)
                {
                    srcMat.Dispose();
                    normMat.Dispose();
                    bankFullMat.Dispose();
                    _findedModification = Modification.Unknown;
                    _findedModificationDebugInfo = $"full={bankFullWeight}; num=0";
                    return;
                }
                var bankNumRect = hog_1000_back_numResult.Rects.First();
                var bankNumWeight = hog_1000_back_numResult.Weights.First();

                // A second padded crop, placed around the nominal in bankFullMat's coordinates, is
                // where the year mark is searched.
                Mat bnkNumBigmat = bankFullMat.GetInsideMatWithPadding(bankNumRect, 72, 72, 0, -72, -20);
                const int height = 270;
                // Scales to height 270 while keeping the aspect ratio: a 180 by 90 crop gives
                // 180/90 × 270 = 540. Convert.ToInt32 rounds to the nearest integer, with halves
                // going to even.
                int width = Convert.ToInt32((bnkNumBigmat.width() / (double)bnkNumBigmat.height()) * height);
                if (width < 1) width = 10; // time out fix

                Mat bnkNumBigmatBilin = new Mat();
                Size sizeResize = new Size(width, height);
                Imgproc.resize(bnkNumBigmat, bnkNumBigmatBilin, sizeResize);

                DetectorResult hog_1000_back_yearResult = hog_1000_back_year.FindHogCascade(bnkNumBigmatBilin);
                if (hog_1000_back_yearResult.Weights.Count == 0)
                {
                    srcMat.Dispose();
                    normMat.Dispose();
                    bankFullMat.Dispose();
                    bnkNumBigmat.Dispose();
                    bnkNumBigmatBilin.Dispose();
                    _findedModification = Modification.Unknown;
                    _findedModificationDebugInfo = $"full={bankFullWeight}; num={bankNumWeight}; year=0";
                    return;
                }
                var bankYearRect = hog_1000_back_yearResult.Rects.First();
                var bankYearWeight = hog_1000_back_yearResult.Weights.First();

                // Continuing the example, resizeScale = 540/180 = 3. A year box at x=300 with
                // width 52 has centre 326, which maps back to 326/3 ≈ 108.7 in bnkNumBigmat. A
                // nominal 250 wide then gives 250/108.7 ≈ 2.30.
                double resizeScale = bnkNumBigmatBilin.width() / (double)bnkNumBigmat.width();
                double XOfYear = bankYearRect.x + bankYearRect.width / 2.0;

                double XOfYearInNominal = XOfYear / resizeScale;
                double numToYearRatio = bankNumRect.width / XOfYearInNominal;

                // normMat is not released here because the 97/04 branch crops it again; each
                // branch releases it on its own.
                srcMat.Dispose();
                bankFullMat.Dispose();
                bnkNumBigmat.Dispose();
                bnkNumBigmatBilin.Dispose();

                // 2010
                if (numToYearRatio < 2.6)
                {
                    normMat.Dispose();
                    _findedModification = Modification.Year2010;
                    _findedModificationDebugInfo = $"full={bankFullWeight}; num={bankNumWeight}; year={bankYearWeight}; [{bankNumRect.width} / {XOfYearInNominal} = {numToYearRatio}] < 2.6 => 2010";
                }
                // 97 or 04
                else
                {
                    // A different padding of the full note rect feeds both the 2004 and 1997
                    // cascades, so their scores are compared on the same crop.
                    Mat insideFullWithPadding = normMat.GetInsideMatWithPadding(bankFullRect, 76, 28, -6, 7, 0);
                    
                    var detector_1000_2004 = hog_1000_2004_back.FindHogCascade(insideFullWithPadding);
                    var detector_1000_1997 = hog_1000_1997_back.FindHogCascade(insideFullWithPadding);
                    normMat.Dispose();
                    insideFullWithPadding.Dispose();

                    // DefaultIfEmpty(0) makes an empty result count as weight 0, so Max never
                    // throws.
                    var max_2004_Weights = detector_1000_2004.Weights.DefaultIfEmpty(0).Max();
                    var max_1997_Weights = detector_1000_1997.Weights.DefaultIfEmpty(0).Max();
                    Modification modification;
                    // Example: maxima of 0.8 for 2004 and 0.5 for 1997 give Year2004. Equal
                    // nonzero maxima give Year1997 because the test is strict, and both below
                    // 0.001 give Unknown.
                    if (max_2004_Weights < 0.001 && max_1997_Weights < 0.001)
                        modification = Modification.Unknown;
                    else
                        modification = max_2004_Weights > max_1997_Weights ? Modification.Year2004 : Modification.Year1997;
                    
                    _findedModification = modification;

                    _findedModificationDebugInfo = $"full={bankFullWeight}; num={bankNumWeight}; year={bankYearWeight}; [{bankNumRect.width} / {XOfYearInNominal} = {numToYearRatio}] > 2.6 => 97={max_1997_Weights}; 04={max_2004_Weights}";
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        public void Stop()
        {
            // Only the reference is cleared. A running pass still finishes, but the getters report
            // Unknown.
            if (_hogThread == null) return;
            _hogThread = null;
        }

        public void Clear()
        {
            // Wipes the stored result and drops the thread reference, as Stop does.
            _findedModification = Modification.Unknown;
            _findedModificationDebugInfo = string.Empty;
            _hogThread = null;
        }

        public Modification Get1000Modification()
        {
            // No thread gives Unknown, a live thread gives NotComplete, and a finished thread
            // gives the stored result.
            if (_hogThread == null) return Modification.Unknown;
            return _hogThread.IsAlive ? Modification.NotComplete : _findedModification;
        }

        public string Get1000ModificationDebugInfo()
        {
            return _hogThread != null && _hogThread.IsAlive
                ? "NotComplete (" + _findedModificationDebugInfo + ")"
                : _findedModificationDebugInfo;
        }
    }
}
