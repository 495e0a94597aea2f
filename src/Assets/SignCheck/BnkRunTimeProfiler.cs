/*
 * Collects named timings in milliseconds, in the order they were recorded. TickTime measures from
 * StartDateTime, which InitDt or the previous tick set, and then moves StartDateTime forward, so
 * each entry is the time since the last mark. AddValue and AddProfiler append values measured
 * elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.SignCheck
{
    public class BnkRunTimeProfiler
    {
        public DateTime StartDateTime;
        public List<Pair<string, int>> RunTimes;

        public BnkRunTimeProfiler()
        {
            InitDt();
        }

        public void InitDt()
        {
            StartDateTime = DateTime.Now;
            RunTimes = new List<Pair<string, int>>();
        }

        public void TickTime(string eventName)
        {
            var currentTime = DateTime.Now;
            // Convert.ToInt32 rounds the elapsed milliseconds to the nearest integer, with ties
            // going to the even value.
            int ms = Convert.ToInt32((currentTime - StartDateTime).TotalMilliseconds);
            StartDateTime = DateTime.Now;
            RunTimes.Add(new Pair<string, int>(eventName, ms));
        }

        internal void AddProfiler(BnkRunTimeProfiler profiler)
        {
            RunTimes.AddRange(profiler.RunTimes);
        }

        public void AddValue(string eventName, int runTime)
        {
            RunTimes.Add(new Pair<string, int>(eventName, runTime));
        }

        public string GetDebugProfile()
        {
            // Example: entries load 12 and detect 30 give "load: [12ms]: detect: [30ms]".
            return string.Join(": ", RunTimes.Select(item => string.Format("{0}: [{1}ms]", item.Obj1, item.Obj2)).ToArray());
        }
    }
}
