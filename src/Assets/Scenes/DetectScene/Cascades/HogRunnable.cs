/*
 * Repeatedly runs a cascade tree on a worker thread: every 500 ms it takes the controller's frame
 * and runs the root cascade over the whole normalised frame. Each child cascade is then run inside
 * the hits, recursively, and all results are gathered and published to the HogDetector under its
 * mutex. The thread starts in the constructor and loops while IsPlay is true.
 */
using System.Threading;
using Assets.Scenes.DetectScene.Utils;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Cascades
{
    public class HogRunnable
    {
        private HogDetector detector;
        private DetectSceneController detectSceneController;
        private System.Threading.Thread _hogThread;
        /// <summary>
        /// Read at each loop start; setting it false ends the loop after the current pass.
        /// </summary>
        public bool IsPlay = true;

        public HogRunnable(HogDetector detector, DetectSceneController detectSceneController)
        {
            this.detector = detector;
            this.detectSceneController = detectSceneController;
            _hogThread = new System.Threading.Thread(HogRunnableThread);
            _hogThread.Start();
        }

        /// <summary>
        /// Sets IsPlay back to true and replaces any running thread with a new one.
        /// </summary>
        public void RePlay()
        {
            IsPlay = true;
            if (_hogThread != null) Stop();
            _hogThread = new System.Threading.Thread(HogRunnableThread);
            _hogThread.Start();
        }

        public void Stop()
        {
            if (_hogThread == null) return;
            // Aborts the thread only if it is still running.
            if (_hogThread.IsAlive) _hogThread.Abort();
            _hogThread = null;
        }

        private void HogRunnableThread()
        {
            while (IsPlay)
            {
                System.Threading.Thread.Sleep(500);
                var rgbaMat = detectSceneController.GetMat();
                // No frame: try again after the next sleep.
                if (rgbaMat == null) continue;

                var hdMat = MatUtils.GetNormHDMat(rgbaMat);

                // A missing root cascade ends the thread for good; RePlay starts it again.
                if (detector.HogCascade == null) { hdMat.Dispose(); return; }
                CascadeUtils.ClearCascade(detector.HogCascade);

                StartHogDetect(detector.HogCascade, hdMat, new OpenCVForUnity.Rect(0, 0, hdMat.cols(), hdMat.rows()), null);

                var result = CascadeUtils.GetAllResultsForCascades(detector.HogCascade);

                hdMat.Dispose();
                detector.DetectorResultMutex.WaitOne();
                detector.DetectorResult = result;
                detector.DetectorResultMutex.ReleaseMutex();
            }
        }

        private void StartHogDetect(HogCascade hogCascade, Mat localRgbaMat, OpenCVForUnity.Rect fieldRect, Size preferedSize)
        {
            if (localRgbaMat == null) return;
            var result = hogCascade.FindHogCascade(localRgbaMat, fieldRect, preferedSize);
            // Each cascade keeps its own latest result, which GetAllResultsForCascades reads after
            // the recursion.
            hogCascade.DetectorResults = result;
            if (hogCascade.InsideCascades == null || hogCascade.InsideCascades.Count == 0) return;
            if (result == null) return;
            if (result.Rects == null || result.Rects.Count <= 0) return;

            // Children are searched inside every parent hit; children that are not HogCascade are
            // skipped.
            foreach (var r in result.Rects)
            {
                foreach (var insideCascade in hogCascade.InsideCascades)
                {
                    if (insideCascade.Cascade == null) continue;
                    if (!(insideCascade.Cascade is HogCascade)) continue;

                    var srcRect = MatUtils.GetInsideFindRect(hogCascade, r, insideCascade.CascadePosition);
                    StartHogDetect((HogCascade)insideCascade.Cascade, localRgbaMat, srcRect, insideCascade.PreferedSize);
                }
            }

            return;
        }
    }
}
