/*
 * A 1-based vector of boxed values, which may be int, float, double, bool or ComplexValue, with
 * element-wise arithmetic that returns new vectors and leaves the original unchanged. Each method
 * checks the runtime type of every entry and picks the matching operation. Entries of a type a
 * method does not handle stay null in its result. Two static helpers combine vectors: one element
 * by element, one as an outer product into a Matrix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PedestrianDetection.Atom.WaveAtomCode;
using UnityEngine;

namespace PedestrianDetection.Atom.WaveAtomCode
{
    public class Vector
    {
        /// <summary>
        /// Entries are stored at 0-based positions but read and written by 1-based index through
        /// Value and SetValue.
        /// </summary>
        public List<object> Values = new List<object>();

        public Vector(List<bool> values)
        {
            Values = new List<object>();
            foreach (var value in values)
            {
                Values.Add(value);
            }
        }

        public Vector(int n)
        {
            // Creates n null slots, which the methods below fill with SetValue.
            Values = new object[n].ToList();
        }

        public object Value(int index)
        {
            // Index 1 is the first entry, and index 0 throws ArgumentOutOfRangeException.
            return Values[index-1];
        }

        public void SetValue(int index, object value)
        {
            // Writing past the end grows the list with null slots first. Example: SetValue(5, x)
            // on 3 entries adds two nulls, then stores x at position 5.
            if (index > Values.Count)
            {
                Values.AddRange(new object[index - Values.Count]);
            }
                Values[index-1] = value;
        }

        public int Count
        {
            get { return Values.Count; }
        }

        /// <summary>
        /// Handles float, double and int, each keeping its type. Any other entry, such as
        /// ComplexValue, leaves a null slot.
        /// </summary>
        internal Vector GetAbsVector()
        {
            var result = new Vector(Count);
            for (int i = 1; i <= Count; i++)
            {
                var value = Value(i);
                if (value is float)
                {
                    result.SetValue(i, Math.Abs((float)value));
                }
				
                if (value is double)
                {
                    result.SetValue(i, Math.Abs((double)value));
                }
				
                if (value is int)
                {
                    result.SetValue(i, Math.Abs((int)value));
                }
            }
            return result;
        }


        public int Length
        {
            get { return Count; }
        }

        /// <summary>
        /// int entries are divided as double, so 3 divided by 2 gives 1.5, not 1. ComplexValue
        /// entries are divided by their own method.
        /// </summary>
        internal Vector GetDivideVector(double divideCf)
        {
            var result = new Vector(Count);
            for (int i = 1; i <= Count; i++)
            {
                var value = Value(i);
                if(value is ComplexValue)
                    result.SetValue(i, ((ComplexValue)value).GetDivideValue(divideCf));
                if (value is float)
                    result.SetValue(i, ((float)value) / divideCf);
                if (value is double)
                    result.SetValue(i, ((double)value) / divideCf);
                if (value is int)
                    result.SetValue(i, Convert.ToDouble(value) / divideCf);
            }
            return result;
        }

        /// <summary>
        /// Every real entry is first turned into a ComplexValue with imaginary part 0, so the
        /// result holds only ComplexValue entries, or nulls for unhandled types.
        /// </summary>
        internal Vector GetMultipleComplexVector(ComplexValue multComplexValue)
        {
            var result = new Vector(Count);
            for (int i = 1; i <= Count; i++)
            {
                var value = Value(i);
                if (value is ComplexValue)
                    result.SetValue(i, ((ComplexValue)value).GetMultValue(multComplexValue));
                if (value is float)
                    result.SetValue(i, new ComplexValue((float)value, 0).GetMultValue(multComplexValue));
                if (value is double)
                    result.SetValue(i, new ComplexValue((double)value, 0).GetMultValue(multComplexValue));
                if (value is int)
                    result.SetValue(i, new ComplexValue((int)value, 0).GetMultValue(multComplexValue));
            }
            return result;
        }

        /// <summary>
        /// Scaling an int or float by the double factor stores a double. Example: int 3 times 0.5
        /// gives 1.5.
        /// </summary>
        internal Vector GetMultipleVector(double multCf)
        {
            var result = new Vector(Count);
            for (int i = 1; i <= Count; i++)
            {
                var value = Value(i);
                if (value is ComplexValue)
                    result.SetValue(i, ((ComplexValue)value).GetMultValue(multCf));
                if (value is float)
                    result.SetValue(i, ((float)value)*multCf);
                if (value is double)
                    result.SetValue(i, ((double)value) * multCf);
                if (value is int)
                    result.SetValue(i, ((int)value) * multCf);
            }
            return result;
        }

        /// <summary>
        /// ComplexValue entries are not matched, so their slots stay null. Sums are always stored
        /// as double.
        /// </summary>
        internal Vector GetAddVector(double addValue)
        {
            var result = new Vector(Count);
            for (int i = 1; i <= Count; i++)
            {
                var value = Value(i);
                if (value is float)
                    result.SetValue(i, ((float)value) + addValue);
                if (value is double)
                    result.SetValue(i, ((double)value) + addValue);
                if (value is int)
                    result.SetValue(i, ((int)value) + addValue);
            }
            return result;
        }

      

        /// <summary>
        /// Adds |modValue| until the value is non-negative, then takes the remainder, giving a
        /// result from 0 up to, but not including, |modValue|. Example: −7 mod 3 goes −4, −1, 2,
        /// giving 2.
        /// </summary>
        internal Vector GetModVector(double modValue)
        {
            var result = new Vector(Count);
            for (int i = 1; i <= Count; i++)
            {
                double value = Convert.ToDouble(Value(i));
                while (value < 0)
                {
                    value = value + Math.Abs(modValue);
                }
                var val = value % (Math.Abs(modValue));
                
                result.SetValue(i, val);
            }
            return result;
        }

        /// <summary>
        /// The length comes from vector1 only, so vector2 must have at least that many entries.
        /// </summary>
        public static Vector GetElementsMultFor2Vectors(Vector vector1, Vector vector2)
        {
            int m = vector1.Length;
			var result = new Vector(m);
			for (int i = 1; i <= m; i++)
			{
			   var vectVal1 = vector1.Value(i);
               var vectVal2 = vector2.Value(i);
                // If either side is a ComplexValue, the other is promoted and a complex product is
                // stored.
                if(vectVal1 is ComplexValue || vectVal2 is ComplexValue)
                {
                    ComplexValue comp1 = vectVal1 is ComplexValue ? (ComplexValue)vectVal1 : new ComplexValue(Convert.ToDouble(vectVal1), 0);
                    ComplexValue comp2 = vectVal2 is ComplexValue ? (ComplexValue)vectVal2 : new ComplexValue(Convert.ToDouble(vectVal2), 0);
                    var mrez = comp1.GetMultValue(comp2);
                    result.SetValue(i, mrez);
                }
                else   
                {
                    double tmp1 = Convert.ToDouble(vectVal1);
                    double tmp2 = Convert.ToDouble(vectVal2);
                    double mulVal = tmp1 * tmp2;
                    // For real values the result type follows the operands: double if either is
                    // double, then float if either is float, then int if both are int, otherwise
                    // double. Example: int 3 times float 2.5 gives float 7.5.
                    if (vectVal1 is double || vectVal2 is double)
                    {
                        result.SetValue(i, mulVal);
                        continue;
                    }
                    if (vectVal1 is float || vectVal2 is float)
                    {
                        result.SetValue(i, (float)mulVal);
                        continue;
                    }
                    if(vectVal1 is int && vectVal2 is int)
                    {
                        // The product is computed in double, so Convert.ToInt32 returns it exactly
                        // while it stays within int range. Beyond that, it throws
                        // OverflowException.
                        int intVal = Convert.ToInt32(mulVal);
                        result.SetValue(i, intVal);
                        continue;
                    }
                    result.SetValue(i, mulVal);
                    
                }
            }
            return result;
        }

        /// <summary>
        /// Outer product: entry (i, j) is vector1[i] times vector2[j], using the same type rules as
        /// above. Example: [1, 2] and [3, 4, 5] give a 2×3 Matrix whose rows are 3 4 5 and 6 8 10.
        /// </summary>
        public static Matrix GetMatrixMultFor2Vectors(Vector vector1, Vector vector2)
        {
            int m = vector1.Length;
			int n = vector2.Length;
			var result = new Matrix(m, n);
			   
            for (int i = 1; i <= m; i++)
			{
                for (int j = 1; j <= n; j++)
                {
                    var vectVal1 = vector1.Value(i);
                    var vectVal2 = vector2.Value(j);
                    if (vectVal1 is ComplexValue || vectVal2 is ComplexValue)
                    {
                        ComplexValue comp1 = vectVal1 is ComplexValue ? (ComplexValue)vectVal1 : new ComplexValue(Convert.ToDouble(vectVal1), 0);
                        ComplexValue comp2 = vectVal2 is ComplexValue ? (ComplexValue)vectVal2 : new ComplexValue(Convert.ToDouble(vectVal2), 0);
                        var mrez = comp1.GetMultValue(comp2);
                        result.InitValue(i, j, mrez);
                    }
                    else
                    {
                        double tmp1 = Convert.ToDouble(vectVal1);
                        double tmp2 = Convert.ToDouble(vectVal2);
                        double mulVal =  tmp1 * tmp2;
                        if (vectVal1 is double || vectVal2 is double)
                        {
                            result.InitValue(i, j, mulVal);
                            continue;
                        }
                        if (vectVal1 is float || vectVal2 is float)
                        {
                            result.InitValue(i, j, (float) mulVal);
                            continue;
                        }
                        if (vectVal1 is int && vectVal2 is int)
                        {
                            {
                                int intVal = Convert.ToInt32(mulVal);
                                result.InitValue(i, j, intVal);
                                continue;
                            }
                        }
                        result.InitValue(i, j, mulVal);
                    }
                }
            }
			return result;
        }
    }

	
}
