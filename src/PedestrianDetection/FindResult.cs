/*
 * Holds everything one sign check produces and turns it into a verdict. A checker fills it in
 * stages: cropped field images, the black-and-white coefficient, wave-atom and pattern vectors
 * with their network outputs, microelement counts and two spark readings.
 * SignCheckResultPatialValue gives one point per passed test, and SignCheckResultInt maps that
 * score to original, imitation or undecided. The enum, the colour and several strings derive from
 * that mapping. OnlyAtomCalc limits scoring to colour and atom, and DisposeResultMats releases the
 * referenced matrices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.SignCheck;
using OpenCVForUnity;
using Rect = OpenCVForUnity.Rect;
using PedestrianDetection.Atom.WaveAtomCode;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace PedestrianDetection
{
  public class FindResult
  {
    public string Error;
    public BnkRunTimeProfiler BnkRunTimeProfiler;

    /// <summary>
    /// Starts empty so DebugDetectorResultString always has a list to join; the constructor taking
    /// detector results replaces it.
    /// </summary>
    public List<HogDetectorResultItem> DebugDetectorResults = new List<HogDetectorResultItem>();

    public List<Mat> FieldMats;
    public List<Mat> FieldMatsSquare;

    public string FileName;

    public double BlackWhiteCf;

    public List<double> WaveAtomVect;
    public List<double> PatternVect;

    public int? MicroelementsCount;
    public int? MicroelementsAvailableCount;

    public TimeSpan RunTime;

    public string FieldMatsDebugStr;

    public Mat DebugMat;

    public string CurrentBnk = string.Empty;
    /// <summary>
    /// Defaults to atom-only scoring out of 2; the front checkers set it to false so that all five
    /// tests are scored.
    /// </summary>
    public bool OnlyAtomCalc = true;

    public double? WaveAtomResult;
    public double? PatternResult;

    public Rect BnkRect;

    public bool IsSparkCalculate;
    public double SparkMinDiff;
    public double SparkMaxDiff;
    public SparkResult SparkValuePos1;
    public SparkResult SparkValuePos2;

    /// <summary>
    /// Threshold for IsBlackWhiteImage: a coefficient at or below it counts as black and white and
    /// loses the colour point.
    /// </summary>
    public double BlackWhiteMinValue = 15;

    /// <summary>
    /// Builds one square atom input per field mat with GetMatForAtom, so both lists share indexes.
    /// </summary>
    public FindResult(List<Mat> rezMats)
    {
      FieldMats = rezMats;
      FieldMatsSquare = rezMats.Select(AtomCode.GetMatForAtom).ToList();
    }

    /// <summary>
    /// This constructor and the next three leave FieldMatsSquare null, which DisposeResultMats
    /// tolerates.
    /// </summary>
    public FindResult(string error, Mat rezmat)
    {
      Error = error;
      FieldMats = new List<Mat>() { rezmat };
    }

    public FindResult(string error)
    {
      Error = error;
      FieldMats = new List<Mat>();
    }
    public FindResult(string error, List<HogDetectorResultItem> debugDetectorResults)
    {
      Error = error;
      FieldMats = new List<Mat>();
      DebugDetectorResults = debugDetectorResults;
    }
    public FindResult(Mat rezmat)
    {
      FieldMats = new List<Mat>() { rezmat };
    }

    /// <summary>
    /// Merges per-field results by taking the first field mat of each. A result with no mats leaves
    /// a null at its index, so positions still match the input list.
    /// </summary>
    public FindResult(List<FindResult> list)
    {
      var mats = new Mat[list.Count];
      var squareMats = new Mat[list.Count];

      for (int i = 0; i < list.Count; i++)
      {
        if (list[i].FieldMats.Count > 0)
        {
          mats[i] = list[i].FieldMats[0];
          squareMats[i] = AtomCode.GetMatForAtom(list[i].FieldMats[0]);
        }
      }

      FieldMats = mats.ToList();
      FieldMatsSquare = squareMats.ToList();

      // Null slots print as [-:-]; e.g. two inputs where the second had no mat give "[120:40],
      // [-:-]".
      FieldMatsDebugStr = string.Join(", ", FieldMats.Select(item =>
                                                             {
                                                               return $"[{item?.width().ToString() ?? "-"}:{item?.height().ToString() ?? "-"}]";
                                                             }).ToArray());

      // Only non-empty errors are joined, so the merged result counts as an error only if some
      // input had one.
      Error = string.Join(": ", list.Where(item => !string.IsNullOrEmpty(item.Error)).Select(item => item.Error).ToArray());
    }

    public FindResult()
    {
      FieldMats = new List<Mat>();
      FieldMatsSquare = new List<Mat>();
    }
    /// <summary>
    /// E.g. BlackWhiteCf 12 with the default threshold 15 gives true, and the colour point becomes
    /// 0.
    /// </summary>
    public bool IsBlackWhiteImage { get { return BlackWhiteCf <= BlackWhiteMinValue; } }

    public double? SparkDiff
    {
      get
      {
        // Second reading minus first; e.g. spark1 0.20 and spark2 0.30 give 0.10. The result is
        // null if either reading or its value is missing.
        return this.SparkValuePos1?.SparkValue != null && SparkValuePos2?.SparkValue != null
                   ? SparkValuePos2.SparkValue - SparkValuePos1.SparkValue
                   : (float?)null;
      }
    }

    public bool IsError { get { return !string.IsNullOrEmpty(Error); } }

    public string DebugBnkRunTimeProfiler { get { return BnkRunTimeProfiler != null ? BnkRunTimeProfiler.GetDebugProfile() : "null"; } }

    public string DebugDetectorResultString
    {
      get
      {
        if (DebugDetectorResults == null)
        {
          return string.Empty;
        }
        return string.Join(": ", DebugDetectorResults.Select(item =>
                                                             {
                                                               // Null detector entries become empty segments
                                                               // between separators; scores are rounded to two
                                                               // places and run times to whole milliseconds.
                                                               return (item != null ? $"{item.DetectorName}={Math.Round(item.Score, 2)}({Convert.ToInt32(item.RunTimeMs)}ms)" : string.Empty);
                                                             }).ToArray());
      }
    }

    public string WafeAtomVectString
    {
      get
      {
        if (WaveAtomVect == null || WaveAtomVect.Count == 0)
        {
          return string.Empty;
        }
        // Values are rounded to four places and separated by five spaces; a missing or empty
        // vector gives an empty string.
        return string.Format("{0}", string.Join("     ", WaveAtomVect.Select(item => Math.Round(item, 4).ToString()).ToArray()));
      }
    }

    public string PatternVectString
    {
      get
      {
        if (PatternVect == null || PatternVect.Count == 0)
        {
          return string.Empty;
        }
        return string.Format("{0}", string.Join("     ", PatternVect.Select(item => Math.Round(item, 4).ToString()).ToArray()));
      }
    }

    public void DisposeResultMats()
    {
      if (FieldMats != null)
      {
        // Null entries are skipped because the merging constructor can leave gaps in the list.
        FieldMats.Where(item => item != null).ToList().ForEach(mat => { mat.Dispose(); });
      }

      if (FieldMatsSquare != null)
      {
        FieldMatsSquare.Where(item => item != null).ToList().ForEach(mat => { mat.Dispose(); });
      }

      if (SparkValuePos1 != null && SparkValuePos1.DebugSparkMat != null)
      {
        SparkValuePos1.DebugSparkMat.Dispose();
      }
      if (SparkValuePos2 != null && SparkValuePos2.DebugSparkMat != null)
      {
        SparkValuePos2.DebugSparkMat.Dispose();
      }

      if (DebugMat != null)
      {
        DebugMat.Dispose();
      }
    }

    public int? SignCheckAtomResultInt
    {
      get
      {
        // Uses open ranges around 1 and 0: e.g. 1.1 gives 1, 0.1 or null gives 0, and 0.5 or 1.3
        // gives null (undecided).
        if (WaveAtomResult != null && WaveAtomResult > 0.75 && WaveAtomResult < 1.25)
        {
          return 1;
        }

        if (WaveAtomResult == null || (WaveAtomResult < 0.25 && WaveAtomResult > -0.25))
        {
          return 0;
        }

        return null;
      }
    }

    /// <summary>
    /// Если вообще не нужно проверять, например на 1000 новых или 2000 нет спарка в снимке.
    /// </summary>
    public bool SparkResult
    {
      get
      {
        if (!IsSparkCalculate)
        {
          return true;
        }
        var diff = SparkDiff;
        // E.g. with the checkers' range of 0.05 to 10, a diff of 0.10 passes, while 0.02 or a
        // missing reading fails.
        return diff != null && diff >= SparkMinDiff && diff <= SparkMaxDiff;
      }
    }

    public string SignCheckResultPartialString
    {
      get
      {
        // Error yields 0/0; otherwise the denominator is the number of scored tests: 2 in
        // atom-only mode and 5 otherwise.
        var pos = SignCheckResultPatialValue;

        if (IsError)
        {
          return string.Format("0/0");
        }

        if (OnlyAtomCalc)
        {
          return string.Format("{0}/{1}", pos, 2);
        }

        return string.Format("{0}/{1}", pos, 5);
      }
    }

    public int SignCheckResultPatialValue
    {
      get
      {
        var color = !IsBlackWhiteImage ? 1 : 0;
        // Comparisons against a null nullable double are false, so a missing network output scores
        // 0 here.
        var atom = WaveAtomResult > 0.75 && WaveAtomResult < 1.25 ? 1 : 0;
        var pattern = PatternResult > 0.75 && PatternResult < 1.25 ? 1 : 0;
        // Microelements pass when either count is unknown or when the found count reaches the
        // available count.
        var microelements = MicroelementsCount == null || MicroelementsAvailableCount == null || MicroelementsCount >= MicroelementsAvailableCount ? 1 : 0;
        var spark = SparkResult ? 1 : 0;

        if (IsError)
        {
          return 0;
        }

        if (OnlyAtomCalc)
        {
          return color + atom;
        }

        // E.g. a colour image with atom 1.0, pattern 0.3, unknown microelements and a spark diff
        // of 0.10 scores 1+1+0+1+1 = 4, which SignCheckResultInt turns into 1.
        return color + atom + pattern + microelements + spark;
      }
    }

    public string SignCheckResultIntStr
    {
      get
      {
        var result = SignCheckResultInt;
        return result != null ? result.Value.ToString() : "null";
      }
    }
    public SignCheckResult SignCheckResultEnum
    {
      get
      {
        // 1 maps to Original and 0 to Imitation; an undecided null falls through to TryAgain.
        var result = SignCheckResultInt;

        if (result != null)
        {
          var value = result.Value;
          if (value == 1)
          {
            return SignCheckResult.Original;
          }

          if (value == 0)
          {
            return SignCheckResult.Imitation;
          }
        }

        return SignCheckResult.TryAgain;

      }
    }
    /// <summary>
    /// A partial score under 3 means imitation (0), 4 or more means original (1), and exactly 3
    /// gives null, which means try again. In atom-only mode the score is out of 2: 2 means
    /// original and less means imitation.
    /// </summary>
    public int? SignCheckResultInt
    {
      get
      {
        var partialValue = SignCheckResultPatialValue;

        if (partialValue < (OnlyAtomCalc ? 2 : 3))
        {
          return 0;
        }

        if (partialValue >= (OnlyAtomCalc ? 2 : 4))
        {
          return 1;
        }

        return null;
      }
    }

    /// <summary>
    /// Rounded to four places with halves away from zero; # marks a missing value.
    /// </summary>
    public string AtomResultStr { get { return WaveAtomResult != null ? Math.Round(WaveAtomResult.Value, 4, MidpointRounding.AwayFromZero).ToString() : "#"; } }
    public string PatternResultStr { get { return PatternResult != null ? Math.Round(PatternResult.Value, 4, MidpointRounding.AwayFromZero).ToString() : "#"; } }

    public string MicroElsResultStr { get { return MicroelementsCount != null ? MicroelementsCount.ToString() : "#"; } }

    /// <summary>
    /// Whole milliseconds; Convert.ToInt32 rounds the double to the nearest integer instead of
    /// truncating it.
    /// </summary>
    public string RunTimeStr { get { return string.Format("{0}ms", Convert.ToInt32(RunTime.TotalMilliseconds).ToString()); } }

    public string SignCheckResultStr
    {
      get
      {
        var atomStr = WaveAtomResult != null ? Math.Round(WaveAtomResult.Value, 4, MidpointRounding.AwayFromZero).ToString() : "#";
        var patternStr = PatternResult != null ? Math.Round(PatternResult.Value, 4, MidpointRounding.AwayFromZero).ToString() : "#";
        var elsStr = MicroelementsCount != null ? MicroelementsCount.ToString() : "#";
        var sparkDiffS = SparkDiff != null ? Math.Round(SparkDiff.Value, 4, MidpointRounding.AwayFromZero).ToString() : "#";
        var sparkValue1S = SparkValuePos1?.SparkValue != null ? Math.Round(SparkValuePos1.SparkValue.Value, 4, MidpointRounding.AwayFromZero).ToString() : "#";
        var sparkValue2S = SparkValuePos2?.SparkValue != null ? Math.Round(SparkValuePos2.SparkValue.Value, 4, MidpointRounding.AwayFromZero).ToString() : "#";

        var sparkStr = string.Format("diff={0}: spark1={1}: spark2={2}", sparkDiffS, sparkValue1S, sparkValue2S);

        // The first field is -1 when undecided, and missing values show as #; e.g.
        // "1;[at=1.02];[bw=40.5];[pt=#];[els=#];[diff=0.1: spark1=0.2: spark2=0.3]".
        return string.Format("{0};[at={1}];[bw={2}];[pt={3}];[els={4}];[{5}]", SignCheckResultInt.HasValue ? SignCheckResultInt.Value : -1, atomStr, Math.Round(BlackWhiteCf, 4),
                             patternStr, elsStr, sparkStr);
      }
    }
    public Color SignCheckResultColor
    {
      get
      {
        // Green means original, red means imitation, and yellow means undecided.
        if (SignCheckResultInt.HasValue)
        {
          return SignCheckResultInt == 1 && SignCheckResultInt.HasValue ? Color.green : Color.red;
        }
        else
        {
          return Color.yellow;
        }
      }
    }

    public string FullError
    {
      get
      {
        var err = Error;
        // Spark errors are appended only when both spark results exist after a spark calculation.
        if (IsSparkCalculate && SparkValuePos1 != null && SparkValuePos2 != null)
        {
          err += string.Format(":[spark1={0}]:[spark2={1}]", SparkValuePos1.Error, SparkValuePos2.Error);
        }
        return err;
      }
    }

    public string DebugStr
    {
      get
      {
        var str = string.Format("weights=[{0}]\r\nerr={1}\r\nb&w={2}\r\nrunTime={3}\r\nprofiler={4}\r\n", DebugDetectorResultString, FullError, Math.Round(BlackWhiteCf, 4), RunTimeStr,
                                DebugBnkRunTimeProfiler);
        return str;
      }
    }

    internal string GetSparkDebugStr(int sparkNum)
    {
      if (!IsSparkCalculate)
      {
        return "not calc";
      }

      // 1 selects the first reading; any other number selects the second.
      var sparkValue = sparkNum == 1 ? SparkValuePos1 : SparkValuePos2;
      if (sparkValue == null)
      {
        return "sparkValue null";
      }

      if (sparkValue.IsError)
      {
        // An errored reading still prints its value if it has one, unrounded.
        return string.Format("err {0}", sparkValue.SparkValue != null ? sparkValue.SparkValue.ToString() : "null");
      }
      return sparkValue.SparkValue != null ? Math.Round(sparkValue.SparkValue.Value, 4, MidpointRounding.AwayFromZero).ToString() : "null double value";
    }

    internal string SparkDiffStr { get { return SparkDiff != null ? Math.Round(SparkDiff.Value, 4, MidpointRounding.AwayFromZero).ToString() : "null"; } }
  }
}
