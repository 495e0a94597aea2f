/*
 * Checks a 5000 front of the 2010 kind along the same path as the other front checkers: crop
 * fields, stop on error, take both spark readings, then score the wave-atom and pattern vectors.
 * Unlike them, it disposes both input photos once the spark readings are taken.
 */
using PedestrianDetection;
using PedestrianDetection.Atom;
using PedestrianDetection.Atom.WaveAtomCode;
using OpenCVForUnity;

namespace Assets.SignCheck
{
  public static class Front5000_2010_SignChecker
  {
    public static FindResult CheckSign(Mat photoMatTop, Mat photoMatBottom, SignChecker signChecker)
    {
      var result = signChecker.BnkCropper.Bnk5000_2010_Front.FindFieldsForFile(photoMatTop, false, 1);
      result.OnlyAtomCalc = false;

      if (result.IsError)
      {
        return result;
      }

      var sparkValue1 = signChecker.SparkSolver.Front5000Spark.FindSparkPos1(photoMatTop, signChecker.BnkCropper.Bnk5000_2010_Front.bnkHogFinder, result.BnkRect);
      result.SparkValuePos1 = sparkValue1;
      var sparkValue2 = signChecker.SparkSolver.Front5000Spark.FindSparkPos2(photoMatBottom);
      result.SparkValuePos2 = sparkValue2;

      result.IsSparkCalculate = true;
      result.SparkMinDiff = 0.05;
      result.SparkMaxDiff = 10;

      // Disposal happens only on the success path, so the caller must not use the photos
      // afterwards; an early error return leaves them undisposed.
      photoMatTop.Dispose();
      photoMatBottom.Dispose();

      result.OnlyAtomCalc = false;

      var vect = WaveAtom.GetWaveAtomVector("5000Front", result, signChecker);
      result.WaveAtomVect = vect;
      var resultValue = signChecker.WaveAtomNetworks.Front5000_2010Network.GetResult(vect);
      result.WaveAtomResult = resultValue;
      var vect2 = PatternCalculator.CalculatePatternVector("5000_2010Front", result);
      result.PatternVect = vect2;
      var resultValue2 = signChecker.PatternNetworks.Front5000Network.GetResult(vect2);
      result.PatternResult = resultValue2;

      return result;
    }
  }
}
