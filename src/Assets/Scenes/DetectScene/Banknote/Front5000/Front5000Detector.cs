/*
 * Decides whether a 5000 front is the 2010 or the 1997 modification on a background thread. A pass
 * waits 500 ms, takes the controller's current frame, runs both cascades over the whole normalised
 * frame and compares their best weights. The getters report NotComplete until the thread ends.
 * Stop and Clear drop the thread reference, so the result then reads as Unknown.
 */
using System.Linq;
using Assets.Scenes.DetectScene.Cascades;
using Assets.Scenes.DetectScene.Utils;
using Assets.Scripts;

namespace Assets.Scenes.DetectScene.Banknote.Front5000
{
    public class Front5000Detector
    {
        private DetectSceneController _detectSceneController;
        private System.Threading.Thread _hogThread;
        private Modification _findedModification = Modification.Unknown;
        private string _findedModificationDebugInfo = string.Empty;

        public Front5000Detector()
        {
        }

        public void Find5000Modification(DetectSceneController detectSceneController)
        {
            _detectSceneController = detectSceneController;
            // One pass at a time; a pass replaced before it begins is skipped.
            _hogThread = new System.Threading.Thread(() => { lock (this) { if (_hogThread == System.Threading.Thread.CurrentThread) FindModificationThread(); } });
            _hogThread.Start();
        }

        private void FindModificationThread()
        {
            System.Threading.Thread.Sleep(500);
            _findedModification = Modification.Unknown;

            var rgbaMat = _detectSceneController.GetMat();
            // Without a frame the pass ends with Unknown and the earlier debug text.
            if (rgbaMat == null) return;
            var hdMat = MatUtils.GetNormHDMat(rgbaMat);

            var cascade5000_2010 = CascadesFront5000.Get5000_2010_Cascade();
            var cascade5000_1997 = CascadesFront5000.Get5000_1997_Cascade();

            if (cascade5000_2010.HogDescriptor == null) CascadeUtils.InitHogCascade(cascade5000_2010);
            if (cascade5000_1997.HogDescriptor == null) CascadeUtils.InitHogCascade(cascade5000_1997);

            var rez10 = cascade5000_2010.FindHogCascade(hdMat);
            var rez97 = cascade5000_1997.FindHogCascade(hdMat);

            rgbaMat.Dispose();
            hdMat.Dispose();

            // A cascade with no hit counts as weight 0.
            double maxWeigth10 = rez10.Weights.DefaultIfEmpty(0).Max();
            double maxWeigth97 = rez97.Weights.DefaultIfEmpty(0).Max();
            // Both below 0.001 gives Unknown; otherwise the strictly larger weight wins and a tie
            // goes to Year1997. Example: 10=0.640 against 97=0.210 gives Year2010.
            var modification = (maxWeigth10 < 0.001 && maxWeigth97 < 0.001) ? Modification.Unknown :
                    (maxWeigth10 > maxWeigth97) ? Modification.Year2010 : Modification.Year1997;

            _findedModification = modification;
            // Three decimals, e.g. "10=0.640; 97=0.210".
            _findedModificationDebugInfo = $"10={maxWeigth10:f3}; 97={maxWeigth97:f3}";
        }

        /// <summary>
        /// Only drops the reference; a pass already running still finishes and writes the fields.
        /// </summary>
        public void Stop()
        {
            if (_hogThread == null) return;
            _hogThread = null;
        }

        /// <summary>
        /// Leaves the debug text, so Get5000ModificationDebugInfo still returns the last pass's
        /// text.
        /// </summary>
        public void Clear()
        {
            _findedModification = Modification.Unknown;
            _hogThread = null;
        }

        public Modification Get5000Modification()
        {
            if (_hogThread == null) return Modification.Unknown;
            if (_hogThread.IsAlive) return Modification.NotComplete;
            return _findedModification;
        }

        public string Get5000ModificationDebugInfo()
        {
            if (_hogThread != null && _hogThread.IsAlive) return $"NotComplete ({_findedModificationDebugInfo ?? string.Empty})";
            return _findedModificationDebugInfo;
        }
    }
}
