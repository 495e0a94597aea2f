/*
 * Holds either a measured value or an error text, plus its own clone of the debug image, separate
 * from the mat passed in.
 */
using OpenCVForUnity;

public class SparkResult
{
    public double? SparkValue;
    /// <summary>
    /// An empty error string counts as no error.
    /// </summary>
    public bool IsError { get { return !string.IsNullOrEmpty(Error); } }
    public string Error;
    public Mat DebugSparkMat;

    public SparkResult(double sparkValue, Mat debugMat)
    {
        this.SparkValue = sparkValue;
        this.DebugSparkMat = debugMat.clone();
    }
    public SparkResult(string error, Mat debugMat)
    {
        this.Error = error;
        this.DebugSparkMat = debugMat.clone();
    }
}
