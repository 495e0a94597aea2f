/*
 * Base for analysers: collects each detector hit for debugging and tracks intermediate OpenCV Mats
 * so that DisposeMats can release them together and start a fresh list.
 */
using OpenCVForUnity;
using System.Collections.Generic;

public class BnkAnalyser
{
    internal List<PedestrianDetection.HogDetectorResultItem> DebugDetectorResults = new List<PedestrianDetection.HogDetectorResultItem>();
    internal List<Mat> _matsForDispose = new List<Mat>();

    public void DisposeMats()
    {
        if (_matsForDispose == null)
        {
            return;
        }
        foreach (var item in _matsForDispose)
        {
            item.Dispose();
        }
        _matsForDispose = new List<Mat>();
    }
}
