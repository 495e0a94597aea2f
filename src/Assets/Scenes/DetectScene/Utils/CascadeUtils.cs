/*
 * Walks a tree of cascades, where each SimpleCascade lists its children in InsideCascades, in
 * three ways: resetting each node's detector results, gathering the results of the whole tree into
 * one DetectorResult, and building the HOG descriptor of each HogCascade from a text file of SVM
 * coefficients. All three recurse depth-first in InsideCascades order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Assets.Scripts;
using OpenCVForUnity;
using Assets.Scenes.DetectScene.Cascades;

namespace Assets.Scenes.DetectScene.Utils
{
    public static class CascadeUtils
    {
      /// <summary>
      /// Gives each node a new empty DetectorResult, parent before children, so results from an
      /// earlier run do not reach the next GetAllResultsForCascades.
      /// </summary>
      public static void ClearCascade(SimpleCascade hogCascade)
      {
          hogCascade.DetectorResults = new DetectorResult();

          foreach (var insideCascade in hogCascade.InsideCascades)
          {
              ClearCascade(insideCascade.Cascade);
          }
      }

      /// <summary>
      /// Appends this node's four lists first, then each child's gathered lists in turn, so a
      /// parent's entries come before its children's. A null DetectorResults adds nothing here, but
      /// its children are still visited.
      /// </summary>
      public static DetectorResult GetAllResultsForCascades(SimpleCascade hogCascade)
      {
          var areaRects = new List<Rect>();
          var rects = new List<Rect>();
          var rectsWithBorder = new List<Rect>();
          var weights = new List<double>();

          if (hogCascade.DetectorResults != null)
          {
              areaRects.AddRange(hogCascade.DetectorResults.AreaRects);
              rects.AddRange(hogCascade.DetectorResults.Rects);
              rectsWithBorder.AddRange(hogCascade.DetectorResults.RectsWithBorder);
              weights.AddRange(hogCascade.DetectorResults.Weights);
          }
          foreach (var insideCascade in hogCascade.InsideCascades)
          {
              var resultOfInsideCascades = GetAllResultsForCascades(insideCascade.Cascade);
              areaRects.AddRange(resultOfInsideCascades.AreaRects);
              rects.AddRange(resultOfInsideCascades.Rects);
              rectsWithBorder.AddRange(resultOfInsideCascades.RectsWithBorder);
              weights.AddRange(resultOfInsideCascades.Weights);
          }

          return new DetectorResult(areaRects, rects, rectsWithBorder, weights);
      }

        public static void InitHogCascade(HogCascade hogCascade)
        {
            var hogDescriptor = new HOGDescriptor(hogCascade.WinSize, hogCascade.BlockSize, hogCascade.BlockStride,
                hogCascade.CellSize, hogCascade.Nbins);

            var hogProto = AssetPath.GetFileText(hogCascade.CascadePath);

            var floatArray = new List<float>();
            var hogProtoStrings = hogProto.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var protoString in hogProtoStrings)
            {
                var proto = Convert.ToDouble(protoString, CultureInfo.InvariantCulture);
                floatArray.Add((float)proto);
            }

            var mat = new MatOfFloat();
            mat.fromArray(floatArray.ToArray());
            hogDescriptor.setSVMDetector(mat);
            mat.Dispose();

            hogCascade.HogDescriptor = hogDescriptor;

            foreach (var insideCascade in hogCascade.InsideCascades)
            {
                // Only HogCascade children are initialised. A child of another type is skipped,
                // along with its whole subtree.
                if(!(insideCascade.Cascade is HogCascade)) { continue; }

                InitHogCascade((HogCascade)insideCascade.Cascade);
            }
        }
    }
}
