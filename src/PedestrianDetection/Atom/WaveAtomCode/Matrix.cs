/*
 * Dense matrix whose cells hold boxed int, float, double or ComplexValue objects, stored as a list
 * of row lists and addressed with 1-based indices through Value and InitValue. Element-wise and
 * matrix arithmetic check each cell's runtime type to choose a complex path, where real cells are
 * promoted to zero-imaginary ComplexValues, or a real path whose result type follows the widest
 * input type. Submatrices are read and written through vectors of 1-based row and column indices.
 * Conversion methods copy the cells into OpenCV Mats, either as one float channel or as two float
 * channels holding real and imaginary parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OpenCVForUnity;

namespace PedestrianDetection.Atom.WaveAtomCode
{
    public class Matrix
    {
        /// <summary>
        /// Row count N and column count M are set by the constructor; the loops throughout use them
        /// rather than the sizes of Values.
        /// </summary>
        public int N;
        public int M;

        // ` N` rows, each with ` M` values.
        public List<List<object>> Values;

        public Matrix(int n, int m)
        {
            N = n;
            M = m;
            Values = new List<List<object>>();

            for (var i = 0; i < N; i++)
            {
                var list = new object[M];
                Values.Add(list.ToList());
            }
        }

        public string DebugStr
        {
            get
            {
                return string.Empty;
            }
        }

        public bool IsEmpty { get { return this.N == 0 || this.M == 0; } }

        //获取矩阵某元素的值
        public object Value(int N, int M)
        {
            // Indices are 1-based: Value(1, 1) reads Values[0][0]; zero or out-of-range indices
            // throw ArgumentOutOfRangeException from the list.
            return this.Values[N - 1][M - 1];
        }

        internal Matrix GetDivideMatrix(double divideCf)
        {
            // Each cell is divided according to its runtime type; int and float cells come back as
            // double (3 / 2.0 = 1.5), and a cell of any other type, including null, stays null in
            // the result.
            var matrix = new Matrix(N, M);
            for (var i = 1; i <= N; i++)
            {
                for (var j = 1; j <= M; j++)
                {
                    var valueobj = this.Value(i, j);
                    if (valueobj is ComplexValue)
                    {
                        matrix.InitValue(i, j, ((ComplexValue)valueobj).GetDivideValue(divideCf));
                    }
                    if (valueobj is float)
                    {
                        matrix.InitValue(i, j, ((float)valueobj) / divideCf);
                    }
                    if (valueobj is double)
                    {
                        matrix.InitValue(i, j, ((double)valueobj) / divideCf);
                    }
                    if (valueobj is int)
                    {
                        matrix.InitValue(i, j, ((int)valueobj) / divideCf);
                    }
                }
            }
            return matrix;
        }

        internal double Size(int v)
        {
            // 1 returns the row count and any other argument the column count, as a double.
            if (v == 1)
            {
                return this.N;
            }
            else
            {
                return this.M;
            }
        }

        public void InitValue(int row, int col, object value)
        {
            // 1-based like Value, so InitValue(2, 3, x) writes Values[1][2].
            this.Values[row - 1][col - 1] = value;
        }

        public void InitIntValues(List<List<int>> list)
        {
            // Copies with 0-based indices; list needs at least N rows of at least M items, and
            // extra items are ignored.
            for (var i = 0; i < this.N; i++)
            {
                for (var j = 0; j < this.M; j++)
                {
                    this.Values[i][j] = list[i][j];
                }
            }
        }
        public void InitDoubleValues(List<List<double>> list)
        {
            for (var i = 0; i < this.N; i++)
            {
                for (var j = 0; j < this.M; j++)
                {
                    this.Values[i][j] = list[i][j];
                }
            }
        }

        public void InitDoubleValues(double[] numbers)
        {
            for (var i = 0; i < this.N; i++)
            {
                for (var j = 0; j < this.M; j++)
                {
                    // Reads numbers in row-major order: in a 2 × 3 matrix, 0-based row 1, column 0
                    // takes numbers[1 * 3 + 0] = numbers[3]; numbers must hold at least N * M
                    // values.
                    this.Values[i][j] = numbers[i * M + j];
                }
            }
        }

        public Mat GetOpenCVMat()
        {
            // The fill value 1 is overwritten by copyToMat, which copies the row-major float array
            // into the single-channel CV_32F Mat.
            var mat = new Mat(N, M, CvType.CV_32F, new Scalar(1));
            var numbers = new float[N * M];
            for (var i = 0; i < N; i++)
            {
                for (var j = 0; j < M; j++)
                {
                    numbers[i * M+j] = (float)Convert.ToDouble(this.Values[i][j]);
                }
            }
            OpenCVForUnity.Utils.copyToMat(numbers, mat);
            return mat;
        }

        public Mat GetOpenCVComplexMat()
        {
            var matReals = new Mat(N, M, CvType.CV_32F, new Scalar(1));
            var matComplexs = new Mat(N, M, CvType.CV_32F, new Scalar(1));
            var numbersReal = new float[N * M];
            var numbersComplex = new float[N * M];
            for (var i = 0; i < N; i++)
            {
                for (var j = 0; j < M; j++)
                {
                    // Every cell must be a ComplexValue; real and imaginary parts go into two
                    // separate row-major float arrays.
                    numbersReal[i * M + j] = (float)((ComplexValue)this.Values[i][j]).Real;
                    numbersComplex[i * M + j] = (float)((ComplexValue)this.Values[i][j]).Complex;
                }
            }
            OpenCVForUnity.Utils.copyToMat(numbersReal, matReals);
            OpenCVForUnity.Utils.copyToMat(numbersComplex, matComplexs);

            var listMat = new List<Mat> { matReals, matComplexs };
            var mat = new Mat();
            // merge produces a two-channel Mat with the real part in channel 0 and the imaginary
            // part in channel 1, writing into its own storage, so the two single-channel planes
            // are released afterwards.
            OpenCVForUnity.Core.merge(listMat, mat);
            matReals.Dispose();
            matComplexs.Dispose();
            return mat;
        } 


        public Matrix GetInsideMatrix(Vector vectorI, Vector vectorJ)
        {
            // Result cell (i, j) is this(vectorI[i], vectorJ[j]), with index values rounded by
            // Convert.ToInt32; vectorI = [2, 3] and vectorJ = [1] give a 2 × 1 matrix of rows 2
            // and 3 from column 1, and repeated indices repeat rows or columns.
            var matrix = new Matrix(vectorI.Length, vectorJ.Length);
            for (var i = 1; i <= matrix.N; i++)
            {
                for (var j = 1; j <= matrix.M; j++)
                {
                    var ri = Convert.ToInt32(vectorI.Value(i));
                    var rj = Convert.ToInt32(vectorJ.Value(j));
                    var value = this.Value(ri, rj);
                    matrix.InitValue(i, j, value);
                }
            }
            return matrix;
        }


        //将部分数据插入到矩阵中
        public void InsertInsideValues(Vector vectorI, Vector vectorJ, Matrix values)
        {
            for (var i = 1; i <= vectorI.Length; i++)
            {
                for (var j = 1; j <= vectorJ.Length; j++)
                {
                    // Mirror of GetInsideMatrix: values(i, j) is written to this(vectorI[i],
                    // vectorJ[j]); values must be at least as large as the two index vectors, and
                    // with repeated indices the last write wins.
                    var ri = Convert.ToInt32(vectorI.Value(i));
                    var rj = Convert.ToInt32(vectorJ.Value(j));

                    var value = values.Value(i, j);
                    this.InitValue(ri, rj, value);
                }
            }
        }

        public Matrix GetConjMatrix()
        {
            var matrix = new Matrix(N, M);
            for (var i = 1; i <= N; i++)
            {
                for (var j = 1; j <= M; j++)
                {
                    // Non-complex cells are copied unchanged, since a real number is its own
                    // conjugate.
                    var value = this.Value(i, j);
                    if (value is ComplexValue)
                    {
                        value = ((ComplexValue)value).GetConjValue();
                    }
                    matrix.InitValue(i, j, value);
                }
            }
            return matrix;
        }

        public static Matrix GetMatrixMultFor2Matrix(Matrix matrix1, Matrix matrix2)
        {
            // The result is matrix1.N × matrix2.M; each cell's sum runs over the length of
            // matrix1's row, so matrix2 needs at least that many rows.
            var leftN = matrix1.N;
            var rightM = matrix2.M;

            var resultMatrix = new Matrix(leftN, rightM);

            for (var i = 1; i <= leftN; i++)
            {

                for (var j = 1; j <= rightM; j++)
                {
                    // The row is the stored list itself, while the column is built fresh; both are
                    // fetched again for every result cell.
                    var rowValue = matrix1.GetRowValues(i);
                    var colValue = matrix2.GetColValues(j);

                    // One ComplexValue anywhere in this row or column sends the whole dot product
                    // down the complex path, with real entries promoted to zero-imaginary values.
                    var isComplex = rowValue.Any(item => item is ComplexValue) || colValue.Any(item => item is ComplexValue);

                    if(isComplex)
                    {
                        var rowComplexValues = rowValue.Select(item =>
                        {
                            if(item is ComplexValue)
                            {
                                return (ComplexValue)item;
                            }
                            else
                            {
                                return new ComplexValue(Convert.ToDouble(item), 0);
                            }
                        }).ToList();

                        var colComplexValues = colValue.Select(item =>
                        {
                            if (item is ComplexValue)
                            {
                                return (ComplexValue)item;
                            }
                            else
                            {
                                return new ComplexValue(Convert.ToDouble(item), 0);
                            }
                        }).ToList();

                        ComplexValue sumComplex = new ComplexValue(0, 0);
                        
                        for(var k =0;k<rowComplexValues.Count;k++)
                        {
                            var rowList = rowComplexValues[k];
                            var colList = colComplexValues[k];

                            var multValue = rowList.GetMultValue(colList);
                            sumComplex = sumComplex.GetAddValue(multValue);
                        }

                        resultMatrix.InitValue(i, j, sumComplex);
                    }
                    else
                    {
                        var rowDoubles = rowValue.Select(item =>
                        {
                            return Convert.ToDouble(item);
                        }).ToList();

                        var colDoubles = colValue.Select(item =>
                        {
                            return Convert.ToDouble(item);
                        }).ToList();

                        var sum = 0.0;
                        for (var k = 0; k < rowDoubles.Count; k++)
                        {
                            var mult = rowDoubles[k] * colDoubles[k];
                            sum += mult;
                        }

                        // The result type follows the inputs: double if any double appears, else
                        // float if any float, else int if every entry is int, else double (for
                        // example when a null cell is present). Int rows [1, 2] and [3, 4] give
                        // 1·3 + 2·4 = 11 stored as int.
                        if(rowValue.Any(item => item is double) || colValue.Any(item => item is double))
                        {
                            resultMatrix.InitValue(i, j, sum);
                        }
                        else if (rowValue.Any(item => item is float) || colValue.Any(item => item is float))
                        {
                            resultMatrix.InitValue(i, j, (float)sum);
                        }
                        else if (rowValue.All(item => item is int) && colValue.All(item => item is int))
                        {
                            // Convert.ToInt32 throws OverflowException if the sum leaves the int
                            // range.
                            var resultInt = Convert.ToInt32(sum);
                            resultMatrix.InitValue(i, j, resultInt);
                        }
                        else
                        {
                            resultMatrix.InitValue(i, j, sum);
                        }
                    }
                }
            }
            return resultMatrix;
        }
        /// <summary>
        /// 2矩阵值相乘
        /// </summary>
        /// <param name="matrix1"></param>
        /// <param name="matrix2"></param>
        /// <returns></returns>
        public static Matrix GetElementsMultFor2Matrix(Matrix matrix1, Matrix matrix2)
        {
            // Shape comes from matrix1; matrix2 must have at least as many rows and columns, and
            // extra cells in it are ignored.
            var resultMatrix = new Matrix(matrix1.N, matrix1.M);

            for (var i = 1; i <= matrix1.N; i++)
            {
                for (var j = 1; j <= matrix1.M; j++)
                {
                    var val1 = matrix1.Value(i, j);
                    var val2 = matrix2.Value(i, j);

                    if (val1 is ComplexValue || val2 is ComplexValue)
                    {
                        var val1Complex = val1 is ComplexValue ? (ComplexValue)val1 : new ComplexValue(Convert.ToDouble(val1), 0);
                        var val2Complex = val2 is ComplexValue ? (ComplexValue)val2 : new ComplexValue(Convert.ToDouble(val2), 0);

                        var multComplexVal = val1Complex.GetMultValue(val2Complex);
                        resultMatrix.InitValue(i, j, multComplexVal);

                    }
                    else
                    {
                        var value1 = Convert.ToDouble(val1);
                        var value2 = Convert.ToDouble(val2);

                        var multVal = value1 * value2;
                        // Same type rule as the matrix product, applied to the two cells: int ×
                        // int stays int, int × float becomes float, and anything with a double
                        // becomes double.
                        if(val1 is double || val2 is double)
                        {
                            resultMatrix.InitValue(i, j, multVal);
                        }
                        else if(val1 is float || val2 is float)
                        {
                            resultMatrix.InitValue(i, j, (float)multVal);
                        }
                        else if(val1 is int && val2 is int)
                        {
                            // A product outside the int range makes Convert.ToInt32 throw
                            // OverflowException.
                            var intVal = Convert.ToInt32(multVal);
                            resultMatrix.InitValue(i, j, intVal);
                        }
                        else
                        {
                            resultMatrix.InitValue(i, j, multVal);
                        }
                    }
                }
            }
            return resultMatrix;
        }
        /// <summary>
        /// 2矩阵值相加
        /// </summary>
        /// <param name="matrix1"></param>
        /// <param name="matrix2"></param>
        /// <returns></returns>
        public static Matrix GetMatrixAddFor2Matrix(Matrix matrix1, Matrix matrix2)
        {
            // Same shape and promotion rules as GetElementsMultFor2Matrix, with addition: int 2
            // plus float 1.5f gives float 3.5, and a real r paired with a ComplexValue is added as
            // ComplexValue(r, 0).
            var resultMatrix = new Matrix(matrix1.N, matrix1.M);

            for (var i = 1; i <= matrix1.N; i++)
            {
                for (var j = 1; j <= matrix1.M; j++)
                {
                    var val1 = matrix1.Value(i, j);
                    var val2 = matrix2.Value(i, j);

                    if (val1 is ComplexValue || val2 is ComplexValue)
                    {
                        var val1Complex = val1 is ComplexValue ? (ComplexValue)val1 : new ComplexValue(Convert.ToDouble(val1), 0);
                        var val2Complex = val2 is ComplexValue ? (ComplexValue)val2 : new ComplexValue(Convert.ToDouble(val2), 0);

                        var multComplexVal = val1Complex.GetAddValue(val2Complex);
                        resultMatrix.InitValue(i, j, multComplexVal);

                    }
                    else
                    {
                        var value1 = Convert.ToDouble(val1);
                        var value2 = Convert.ToDouble(val2);

                        var multVal = value1 + value2;

                        if (val1 is double || val2 is double)
                        {
                            resultMatrix.InitValue(i, j, multVal);
                        }
                        else if (val1 is float || val2 is float)
                        {
                            resultMatrix.InitValue(i, j, (float)multVal);
                        }
                        else if (val1 is int && val2 is int)
                        {
                            var intVal = Convert.ToInt32(multVal);
                            resultMatrix.InitValue(i, j, intVal);
                        }
                        else
                        {
                            resultMatrix.InitValue(i, j, multVal);
                        }
                    }
                }
            }
            return resultMatrix;
        }

        //获取某列中所有行的值
        private List<object> GetColValues(int col)
        {
            // Builds a new list with one entry per stored row, so its length is Values.Count.
            var list = new List<object>();
            for (var i = 0; i < Values.Count; i++)
            {
                list.Add(Values[i][col - 1]);
            }
            return list;
        }

        //获取某行中所有列的值
        private List<object> GetRowValues(int row)
        {
            // Returns the stored row list, not a copy, so changes to the returned list change the
            // matrix.
            return Values[row - 1];
        }
    }

}
