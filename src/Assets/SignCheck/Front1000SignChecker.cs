/*
 * Runs the full check of a 1000 front. The top photo is cropped into fields, then spark readings
 * are taken from the top photo inside the found rectangle and from the bottom photo. The wave-atom
 * and pattern vectors computed from the result are then scored by their networks. Every stage
 * writes into one FindResult that is returned, a cropping error returns it at once, and each stage
 * ticks a shared profiler stored on the result.
 */
using OpenCVForUnity;
using PedestrianDetection;
using PedestrianDetection.Atom;

namespace Assets.SignCheck
{
  public static class Front1000SignChecker
  {
    public static FindResult CheckSign(Mat photoMatTop, Mat photoMatBottom, SignChecker signChecker)
    {
      var bnkProfiler = new BnkRunTimeProfiler();

      // The cropper and the first spark finder each get their own profiler, merged into the outer
      // one so its debug output covers both.
      var bnkRp = new BnkRunTimeProfiler();
      var result = signChecker.BnkCropper.Bnk1000Front.FindFieldsForFile(photoMatTop, false, 1, bnkRp);
      result.OnlyAtomCalc = false;
      result.BnkRunTimeProfiler = bnkProfiler;
      bnkProfiler.AddProfiler(bnkRp);

      bnkProfiler.TickTime("crop fields");
      if (result.IsError)
      {
        return result;
      }

      var sparkRp = new BnkRunTimeProfiler();
      var sparkValue1 = signChecker.SparkSolver.Front1000Spark.FindSparkPos1(photoMatTop, signChecker.BnkCropper.Bnk1000Front.bnkHogFinder, result.BnkRect, sparkRp);
      result.SparkValuePos1 = sparkValue1;
      bnkProfiler.AddProfiler(sparkRp);

      bnkProfiler.TickTime("find spark1");
      var sparkValue2 = signChecker.SparkSolver.Front1000Spark.FindSparkPos2(photoMatBottom);
      result.SparkValuePos2 = sparkValue2;
      bnkProfiler.TickTime("find spark2");

      result.IsSparkCalculate = true;
      result.SparkMinDiff = 0.05;
      result.SparkMaxDiff = 10;

      var vect = WaveAtom.GetWaveAtomVector("1000Front", result, signChecker);
      result.WaveAtomVect = vect;
      bnkProfiler.TickTime("find atom vect");
      var resultValue = signChecker.WaveAtomNetworks.Front1000Network.GetResult(vect);
      result.WaveAtomResult = resultValue;
      bnkProfiler.TickTime("find atom result");

      var vect2 = PatternCalculator.CalculatePatternVector("1000Front", result);
      result.PatternVect = vect2;
      bnkProfiler.TickTime("find pattern vect");
      var resultValue2 = signChecker.PatternNetworks.Front1000Network.GetResult(vect2);
      result.PatternResult = resultValue2;
      bnkProfiler.TickTime("find pattern result");

      return result;
    }
  }
}
