/*
 * Declares one method that takes a Mat and debug settings and returns a FindResult.
 */
using OpenCVForUnity;
using PedestrianDetection;

public interface IBnkAnalyser
{
    FindResult FindFieldsForFile(Mat inputMat, bool isViewImages, int currentDebugField);
}
