/*
 * Builds a fixed 4×4 integer Matrix, row by row, from four lists passed to InitIntValues.
 */
using System.Collections.Generic;

namespace PedestrianDetection.Atom.WaveAtomCode
{
   public static partial class TestMatrix
    {
        public static Matrix GetTestSmallMatrix()
        {
            var a = new List<List<int>>();
            a.Add(new List<int>() { 23, 33, 34, 12 });
            a.Add(new List<int>() { 56, 78, 45, 61 });
            a.Add(new List<int>() { 78, 56, 12, 32 });
            a.Add(new List<int>() { 98, 32, 112, 220 });

            var matrix = new Matrix(4, 4);
            matrix.InitIntValues(a);
            return matrix;
        }
    }
}
