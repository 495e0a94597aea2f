/*
 * Holds one detector for each side of each of the seven nominals, fourteen in all, created with
 * the holder. StopDetectors and ClearDetectors pass the same call to all fourteen in one fixed
 * order. As Back5000Detector and Front10Detector show, Stop only drops a detector's thread
 * reference, while Clear also resets its stored result.
 */
using Assets.Scenes.DetectScene.Banknote.Back1000;
using Assets.Scenes.DetectScene.Banknote.Back10;
using Assets.Scenes.DetectScene.Banknote.Back100;
using Assets.Scenes.DetectScene.Banknote.Back5;
using Assets.Scenes.DetectScene.Banknote.Back5000;
using Assets.Scenes.DetectScene.Banknote.Back50;
using Assets.Scenes.DetectScene.Banknote.Back500;
using Assets.Scenes.DetectScene.Banknote.Front1000;
using Assets.Scenes.DetectScene.Banknote.Front10;
using Assets.Scenes.DetectScene.Banknote.Front100;
using Assets.Scenes.DetectScene.Banknote.Front5;
using Assets.Scenes.DetectScene.Banknote.Front5000;
using Assets.Scenes.DetectScene.Banknote.Front50;
using Assets.Scenes.DetectScene.Banknote.Front500;

namespace Assets.Scenes.DetectScene.Banknote
{
    public class BanknoteDetectors
    {
        /// <summary>
        /// Public fields: callers start a pass and read its result through each detector directly.
        /// </summary>
        public Back5000Detector Back5000Detector = new Back5000Detector();
        public Front5000Detector Front5000Detector = new Front5000Detector();
        public Front1000Detector Front1000Detector = new Front1000Detector();
        public Back1000Detector Back1000Detector = new Back1000Detector();
        public Back500Detector Back500Detector = new Back500Detector();
        public Front500Detector Front500Detector = new Front500Detector();
        public Front100Detector Front100Detector = new Front100Detector();
        public Back100Detector Back100Detector = new Back100Detector();
        public Front50Detector Front50Detector = new Front50Detector();
        public Back50Detector Back50Detector = new Back50Detector();
        public Front10Detector Front10Detector = new Front10Detector();
        public Back10Detector Back10Detector = new Back10Detector();
        public Front5Detector Front5Detector = new Front5Detector();
        public Back5Detector Back5Detector = new Back5Detector();

        /// <summary>
        /// For Back5000Detector and Front10Detector this returns without waiting; a running pass
        /// keeps going and still writes its fields.
        /// </summary>
        public void StopDetectors()
        {
            Back5000Detector.Stop();
            Front5000Detector.Stop();
            Front1000Detector.Stop();
            Back1000Detector.Stop();
            Back500Detector.Stop();
            Front500Detector.Stop();
            Front100Detector.Stop();
            Back100Detector.Stop();
            Front50Detector.Stop();
            Back50Detector.Stop();
            Front10Detector.Stop();
            Back10Detector.Stop();
            Front5Detector.Stop();
            Back5Detector.Stop();
        }

        /// <summary>
        /// Back5000Detector.Clear keeps its debug text while Front10Detector.Clear empties it, so
        /// after this call Get5000ModificationDebugInfo can still show an old result.
        /// </summary>
        public void ClearDetectors()
        {
            Back5000Detector.Clear();
            Front5000Detector.Clear();
            Front1000Detector.Clear();
            Back1000Detector.Clear();
            Back500Detector.Clear();
            Front500Detector.Clear();
            Front100Detector.Clear();
            Back100Detector.Clear();
            Front50Detector.Clear();
            Back50Detector.Clear();
            Front10Detector.Clear();
            Back10Detector.Clear();
            Front5Detector.Clear();
            Back5Detector.Clear();
        }
    }
}
