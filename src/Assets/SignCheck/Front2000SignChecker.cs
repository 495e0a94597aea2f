/*
 * Checks a 2000 front in the same order as the 1000 checker: crop fields from the top photo, stop
 * on error, read spark at the found rectangle and in the bottom photo, then score the wave-atom
 * and pattern vectors with the 2000 networks. No profiler is attached, so the result's profiler
 * debug text reads null.
 */
using PedestrianDetection;
using PedestrianDetection.Atom;
using OpenCVForUnity;

namespace Assets.SignCheck
{
  public static class Front2000SignChecker
  {
    public static FindResult CheckSign(Mat photoMatTop, Mat photoMatBottom, SignChecker signChecker)
    {
      var result = signChecker.BnkCropper.Bnk2000Front.FindFieldsForFile(photoMatTop, false, 1);
      result.OnlyAtomCalc = false;

      if (result.IsError)
      {
        return result;
      }

      result.OnlyAtomCalc = false;
      var sparkValue1 = signChecker.SparkSolver.Front2000Spark.FindSparkPos1(photoMatTop, signChecker.BnkCropper.Bnk2000Front.bnkHogFinder, result.BnkRect);
      result.SparkValuePos1 = sparkValue1;
      var sparkValue2 = signChecker.SparkSolver.Front2000Spark.FindSparkPos2(photoMatBottom);
      result.SparkValuePos2 = sparkValue2;

      // A spark passes when the second reading minus the first lies between 0.05 and 10 inclusive;
      // e.g. 0.30 - 0.20 = 0.10 passes.
      result.IsSparkCalculate = true;
      result.SparkMinDiff = 0.05;
      result.SparkMaxDiff = 10;

      var vect = WaveAtom.GetWaveAtomVector("2000Front", result, signChecker);
      result.WaveAtomVect = vect;
      var resultValue = signChecker.WaveAtomNetworks.Front2000Network.GetResult(vect);
      result.WaveAtomResult = resultValue;
      var vect2 = PatternCalculator.CalculatePatternVector("2000Front", result);
      result.PatternVect = vect2;
      var resultValue2 = signChecker.PatternNetworks.Front2000Network.GetResult(vect2);
      result.PatternResult = resultValue2;

      return result;
    }
  }
}
