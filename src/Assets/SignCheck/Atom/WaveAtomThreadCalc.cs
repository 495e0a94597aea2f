/*
 * Runs one wave-atom computation per (Mat, int) pair, each on its own thread, and joins all their
 * outputs into one list of doubles. RunThreads wraps every pair in an AtomThread whose
 * StartAtomThread is the thread body. It starts all threads before joining any, so the
 * computations overlap, and it reads each AtomThread's result only after every join has returned.
 */
using OpenCVForUnity;
using PedestrianDetection;
using PedestrianDetection.Atom;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Assets.SignCheck.Atom
{
    public class WaveAtomThreadCalc
    {
        private List<Pair<Mat, int>> _matsVfFreqs;
        private List<AtomThread> atomThreads;
        private List<Thread> threads;

        public WaveAtomThreadCalc(List<Pair<Mat, int>> matsVfFreqs)
        {
            this._matsVfFreqs = matsVfFreqs;
            this.atomThreads = new List<AtomThread>();
            this.threads = new List<Thread>();
        }

        public List<double> RunThreads()
        {
            foreach (var matsVfFreq in _matsVfFreqs)
            {
                var mat = matsVfFreq.Obj1;
                var freq = matsVfFreq.Obj2;
                var atomThread = new AtomThread(mat, freq);
                atomThreads.Add(atomThread);
                var thread = new Thread(atomThread.StartAtomThread);
                threads.Add(thread);
            }
            // Every thread is started before any is joined. Joining inside this loop would make
            // each calculation wait for the previous one to finish.
            foreach (var thread in threads)
            {
                thread.Start();
            }
            foreach (var thread in threads)
            {
                thread.Join();
            }

            // The output follows the input order, not the order in which threads finish, because
            // atomThreads was filled in the same order as _matsVfFreqs.
            var result = new List<double>();
            foreach (var atomThread in atomThreads)
            {
                result.AddRange(atomThread.result);
            }
            return result;
        }

    }

    public class AtomThread
    {
        private Mat localMat;
        private int localFreq;
        public List<double> result;

        public AtomThread(Mat mat, int freq)
        {
            // These five zeros are a placeholder. StartAtomThread replaces the whole list with the
            // list that WaveAtom returns, so a thread that has finished never exposes them.
            result = new List<double>()
            {
                0,0,0,0,0
            };
            this.localMat = mat;
            this.localFreq = freq;
        }

        public void StartAtomThread()
        {
            result = WaveAtom.GetWaveAtomRezForMat(localMat, localFreq);
        }
    }
}
