/*
 * Works out which modification of the 5000 note's back is in view, on a worker thread.
 * Find5000Modification keeps the controller and starts a pass that waits half a second, takes a
 * frame, finds the whole back with one HOG cascade, cuts a fixed window from it and weighs two
 * inside cascades against each other. The pass leaves its answer in two fields.
 * Get5000Modification reports NotComplete while the pass runs, Unknown once Stop or Clear has
 * dropped the thread, and the stored answer otherwise.
 */
using System.Linq;
using System.Threading;
using Assets.Scenes.DetectScene.Cascades;
using Assets.Scenes.DetectScene.Utils;
using Assets.Scripts;
using Assets.Utils;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Banknote.Back5000
{
    public class Back5000Detector
    {
        private DetectSceneController _detectSceneController;
        /// <summary>
        /// Null means no pass, and Get5000Modification then reports Unknown whatever the stored
        /// result says.
        /// </summary>
        private Thread _hogThread = null;
        private Modification _findedModification = Scripts.Modification.Unknown;
        private string _findedModificationDebugInfo = string.Empty;

        public void Find5000Modification(DetectSceneController detectSceneController)
        {
            _detectSceneController = detectSceneController;
            // One pass at a time; a pass replaced before it begins is skipped.
            _hogThread = new Thread(() => { lock (this) { if (_hogThread == Thread.CurrentThread) FindModificationThread(); } });
            _hogThread.Start();
        }

        /// <summary>
        /// Runs on the worker thread. Results are written to plain fields that readers do not lock,
        /// so readers rely on IsAlive turning false before they read them.
        /// </summary>
        private void FindModificationThread()
        {
            //банкнота и ячейка приема могут приезжать к нам одновременно
            //что бы их отсечь останавливаюсь на пол секунды, вдруг оно упадет и появится банкнота
            Thread.Sleep(500);

            // Reset before the frame check, so a pass that gets no frame ends as Unknown but keeps
            // the previous debug text.
            _findedModification = Scripts.Modification.Unknown;
            Mat mat = _detectSceneController.GetMat();
            if(mat == null)
                return;
            Mat normMat = MatUtils.GetNormHDMat(mat);

            // These cascades are shared statics, so each descriptor is built on the first pass and
            // reused after that; ClearCascades makes the next pass build them again.
            HogCascade backCascade = CascadesBack5000.Get5000_Back_Cascade();
            if(backCascade.HogDescriptor == null)
                CascadeUtils.InitHogCascade(backCascade);

            HogCascade back2010Cascade =  CascadesBack5000.Get5000_2010_Inside_Cascade();
            if(back2010Cascade.HogDescriptor == null)
                CascadeUtils.InitHogCascade(back2010Cascade);

            HogCascade back1997Cascade = CascadesBack5000.Get5000_1997_Inside_Cascade();
            if(back1997Cascade.HogDescriptor == null)
                CascadeUtils.InitHogCascade(back1997Cascade);

            // Only the first rect is used. With no hit the pass ends as Unknown after releasing
            // the two mats it made.
            DetectorResult backResult = backCascade.FindHogCascade(normMat);
            if(backResult.Rects.Count < 1)
            {
                _findedModification = Scripts.Modification.Unknown;
                _findedModificationDebugInfo = "back 9710 emptyRez";
                mat.Dispose();
                normMat.Dispose();
                return;
            }
            Rect r = backResult.Rects.First();
            Mat insideMat = MatUtils.GetInsideMat(normMat, r);
            // Scaling to 500 by 296 lets the fixed window below land on the same part of the note
            // whatever its size in the frame; that window spans x 197 to 407 and y 34 to 262,
            // inside those bounds.
            Mat resizeMat = MatUtils.GetResizeMat(insideMat, 500, 296);

            Mat inside = MatUtils.GetInsideMat(resizeMat, new Rect(197, 34, 210, 228));

            DetectorResult _1997_result = back1997Cascade.FindHogCascade(inside);
            DetectorResult _2010_result = back2010Cascade.FindHogCascade(inside);

            mat.Dispose();
            normMat.Dispose();
            insideMat.Dispose();
            resizeMat.Dispose();
            inside.Dispose();

            // DefaultIfEmpty(0) gives weight 0 to a cascade with no hits, where Max on an empty
            // sequence would throw.
            double _97Weight  = _1997_result.Weights.DefaultIfEmpty(0).Max();
            double _2010Weight = _2010_result.Weights.DefaultIfEmpty(0).Max();

            // Below 0.001 on both sides counts as no match. On a tie the result is Year2010, for
            // example 0.4 and 0.4.
            Modification _finalModification = (_97Weight < 0.001 && _2010Weight < 0.001) ? Scripts.Modification.Unknown : (_97Weight > _2010Weight)
                    ? Scripts.Modification.Year1997
                    : Scripts.Modification.Year2010;
            _findedModification = _finalModification;
            _findedModificationDebugInfo = string.Format("9710={0} (rez97={1} rez10={2})",
                backResult.Weights.First(),
                _97Weight,
                _2010Weight);
        }

        /// <summary>
        /// Does not interrupt a running pass, which still finishes and writes its fields, but
        /// Get5000Modification reports Unknown until the next pass starts.
        /// </summary>
        public void Stop()
        {
            if(_hogThread == null)
                return;
            _hogThread = null;
        }

        /// <summary>
        /// Also resets the result, though not the debug text.
        /// </summary>
        public void Clear()
        {
            _findedModification = Modification.Unknown;
            _hogThread = null;
        }

        public Modification Get5000Modification()
        {
            if(_hogThread == null)
                return Modification.Unknown;
            if(_hogThread.IsAlive)
                return Modification.NotComplete;
            return _findedModification;
        }

        public string Get5000ModificationDebugInfo()
        {
            // While a pass runs this shows the previous pass's text, since a pass writes the text
            // only when it ends.
            if(_hogThread != null && _hogThread.IsAlive)
                return string.Format("NotComplete ({0})", _findedModificationDebugInfo ?? string.Empty);
            return _findedModificationDebugInfo;
        }
    }
}
