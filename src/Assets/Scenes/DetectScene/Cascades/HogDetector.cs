/*
 * Bundles a root cascade with the latest result HogRunnable publishes, replaced only while
 * DetectorResultMutex is held. ClearDetector sets that result to null under the same mutex and
 * walks the child cascades.
 */
using System;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Cascades
{
    public class HogDetector
    {
        [NonSerialized] // не сериализуется в файл
        public HogRunnable HogRunnable;
        public HogCascade HogCascade;
        public DetectorResult DetectorResult;

        public System.Threading.Mutex DetectorResultMutex = new System.Threading.Mutex();
        public Scalar Color = new Scalar(255, 0, 0, 255);

        public HogDetector()
        {
        }

        public void ClearDetector()
        {
            // With no cascade the stored result is left as it is.
            if (HogCascade == null)
                return;

            DetectorResultMutex.WaitOne();
            DetectorResult = null;
            DetectorResultMutex.ReleaseMutex();

            ClearCascade(HogCascade);
        }

        private void ClearCascade(SimpleCascade cascade)
        {
            foreach (var insideCascade in cascade.InsideCascades)
            {
                ClearCascade(insideCascade.Cascade);
            }
        }
    }
}
