/*
 * OpenCVForUnity helpers that convert between Unity Texture2D and OpenCV Mat, and that flip,
 * resize, rotate, crop, blur, threshold and draw on images. Texture-in/texture-out methods build a
 * 4-channel Mat, process it, return a new texture and dispose the Mats in between. Methods that
 * return a Mat hand ownership of it to the caller. Several routines copy a Mat into a flat
 * row-major byte array sized for one byte per pixel. The profile helpers compute per-row or
 * per-column means, fill gaps by linear interpolation, and then find level crossings or runs of
 * values inside a range.
 */
using OpenCVForUnity;
using PedestrianDetection;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Rect = OpenCVForUnity.Rect;


public static class OpenCvUtils
{
    public static Mat GetOpenCVMat(Texture2D photo)
    {
        // The Mat is 8-bit with four channels and sized height by width, matching the texture, so
        // the pixel copy on the next line has a matching buffer.
        var rgbaMat = new Mat(photo.height, photo.width, CvType.CV_8UC4);
        rgbaMat = Utils.texture2DToMat(photo, rgbaMat);
        return rgbaMat;
    }

    public static Texture2D GetFlipTexture(Texture2D texture)
    {
        var mat = GetOpenCVMat(texture);

        Mat dst = new Mat();
        // flipCode 0 flips around the x-axis, which turns the image upside down.
        Core.flip(mat, dst, 0);

        // Both Mats are disposed only after the texture copy, because the copy reads from dst; the
        // caller owns the returned texture.
        var copyTexture = GetTextureFromMat(dst);

        mat.Dispose();
        dst.Dispose();

        return copyTexture;
    }
    internal static byte GetPixelInMatArray(byte[] allScaledInputMatValues, int inputWidth, int inputHeight, int row, int col)
    {
        // The array is row-major with one byte per pixel, so for width 100, row 2 and col 3 the
        // index is 2*100+3 = 203.
        return allScaledInputMatValues[row * inputWidth + col];
    }
    internal static void SetPixelInMatArray(byte[] allScaledInputMatValues, int inputWidth, int inputHeight, int row, int col, byte pixelValue)
    {
        allScaledInputMatValues[row * inputWidth + col] = pixelValue;
    }

    public static Mat GetFlipMatFromTexture(Texture2D texture)
    {
        var mat = GetOpenCVMat(texture);

        Mat dst = new Mat();
        // The vertically flipped dst is returned undisposed, so the caller must dispose it; only
        // the intermediate mat is released here.
        Core.flip(mat, dst, 0);

        mat.Dispose();

        return dst;
    }

    public static Texture2D GetTextureFromMat(Mat mat)
    {
        var copyTexture = new Texture2D(mat.width(), mat.height());
        Utils.matToTexture2D(mat, copyTexture);
        return copyTexture;
    }

    /// <summary>
    /// Resizes with bicubic interpolation to exactly w by h and does not keep the aspect ratio.
    /// </summary>
    public static Texture2D GetResizeTexture(Texture2D texture2D, int w, int h)
    {
        var mat = GetOpenCVMat(texture2D);

        Mat dst = new Mat();
        Imgproc.resize(mat, dst, new Size(w, h), 0, 0, Imgproc.INTER_CUBIC);

        var copyTexture = GetTextureFromMat(dst);
        mat.Dispose();
        dst.Dispose();

        return copyTexture;
    }

    public static Mat getRotatedMat(Mat inputMat, float angle)
    {
        Point center = new Point(inputMat.cols() / 2.0f, inputMat.rows() / 2.0f);
        // Rotates about the image centre with scale 1; in OpenCV a positive angle turns
        // counter-clockwise.
        Mat rotMat = Imgproc.getRotationMatrix2D(center, angle, 1);
        Mat dstMat = new Mat();
        // The output keeps the input size, so rotated corners that fall outside are cut off and
        // uncovered areas take the warp's default border fill.
        Imgproc.warpAffine(inputMat, dstMat, rotMat, inputMat.size(), Imgproc.INTER_CUBIC);
        rotMat.Dispose();
        return dstMat;
    }

    public static byte[] GetCropByteArray(byte[] array, int startIndex, int endIndex)
    {
        // endIndex is inclusive: start 2 and end 5 take 4 bytes, and Take stops early if the array
        // is shorter.
        return array.ToList().Skip(startIndex).Take((endIndex - startIndex) + 1).ToArray();
    }

    public static List<object> GetCropList(List<object> list, int startIndex, int endIndex)
    {
        // Same inclusive range rule as GetCropByteArray, applied to a list.
        return list.Skip(startIndex).Take((endIndex - startIndex) + 1).ToList();
    }

    public static string GetFileName(string filePath)
    {
        // With no backslash, LastIndexOf returns -1, so the whole string is kept; a name with no
        // dot makes the next Substring throw ArgumentOutOfRangeException.
        var file = filePath.Substring(filePath.LastIndexOf('\\') + 1);
        file = file.Substring(0, file.LastIndexOf('.'));
        return file;
    }

    internal static Rect AddPaddingToRect(Rect rect, HogFinder hogFinder, double left, double right, double top, double bottom)
    {
        // The padding values are given in units of hogFinder's Width and Height and are scaled by
        // the rect's size relative to them; for Width 64 and a rect 128 wide, left 8 becomes 16
        // pixels.
        var percentW = (float)rect.width / (float)hogFinder.Width;
        var percentH = (float)rect.height / (float)hogFinder.Height;

        var leftPddng = Convert.ToInt32(left * percentW);
        var rightPddng = Convert.ToInt32(right * percentW);
        var topPddng = Convert.ToInt32(top * percentH);
        var bottomPddng = Convert.ToInt32(bottom * percentH);

        // The rect grows outward by the scaled padding on each side and may now extend past the
        // image; GetCropRect can clamp it.
        return new Rect()
        {
            x = rect.x - leftPddng,
            y = rect.y - topPddng,
            width = rect.width + leftPddng + rightPddng,
            height = rect.height + topPddng + bottomPddng
        };
    }

    internal static Rect GetCropRectForMatWithPercentPadding(Mat inputMat, double left, double right, double top, double bottom)
    {
        return GetCropRectForMatWithPercentPadding(new Rect(0, 0, inputMat.width(), inputMat.height()), left, right, top, bottom);
    }
    /// <summary>
    /// Padding here is a fraction of the rect's own size and shrinks it inward. For a rect
    /// (0,0,100,200) with left 0.1, right 0.2, top 0.05 and bottom 0, this gives x=10, width=70,
    /// y=10, height=190.
    /// </summary>
    internal static Rect GetCropRectForMatWithPercentPadding(Rect rect, double left, double right, double top, double bottom)
    {
        var x = Convert.ToInt32((rect.x + left * rect.width));
        var width = Convert.ToInt32((rect.width - left * rect.width - right * rect.width));
        var y = Convert.ToInt32((rect.y + top * rect.height));
        var height = Convert.ToInt32((rect.height - top * rect.height - bottom * rect.height));
        return new Rect()
        {
            x = x,
            y = y,
            width = width,
            height = height
        };
    }


    /// <summary>
    /// Clamps a rect so that new Mat(inputMat, rect) can use it. Negative origins are moved to 0
    /// and their overhang is taken from the size. The far edge is held to cols()-1 and rows()-1.
    /// Any size that ends at or below 0 becomes 1.
    /// </summary>
    internal static Rect GetCropRect(Mat inputMat, Rect rect)
    {
        // Example: x=-10 with width 50 becomes x=0 with width 40.
        if (rect.x < 0)
        {
            rect.width += rect.x;
            rect.x = 0;
        }
        if (rect.y < 0)
        {
            rect.height += rect.y;
            rect.y = 0;
        }

        // Example with 100 columns: x=80 with width 40 ends at 120, which is past 99, so the width
        // becomes 19.
        if (rect.x + rect.width > inputMat.cols() - 1)
        {
            rect.width = inputMat.cols() - 1 - rect.x;
        }

        if (rect.y + rect.height > inputMat.rows() - 1)
        {
            rect.height = inputMat.rows() - 1 - rect.y;
        }

        if (rect.width <= 0)
        {
            rect.width = 1;
        }

        if (rect.height <= 0)
        {
            rect.height = 1;
        }

        // After the earlier steps, this check only fires when x is at or past the last usable
        // column, and it forces the width to 1.
        if (rect.width + rect.x > inputMat.cols() - 1)
        {
            rect.width = 1;
        }

        if (rect.height + rect.y > inputMat.rows() - 1)
        {
            rect.height = 1;
        }
        return rect;
    }

    internal static Mat GetCropMat(Mat inputMat, Rect rect)
    {
        var newRect = GetCropRect(inputMat, rect);
        var croppedMat = new Mat(inputMat, newRect);
        // The clone gives the result its own pixel data apart from inputMat, so the submatrix
        // header can be disposed at once.
        var clonedCrop = croppedMat.clone();
        croppedMat.Dispose();
        return clonedCrop;
    }

    internal static void DrawRectOnMat(Rect rect, Mat inputMat)
    {
        // Draws a green outline of thickness 2 and leaves the interior unfilled.
        Imgproc.rectangle(inputMat, rect.tl(), rect.br(), new Scalar(0, 255, 0, 255), 2);
    }
    internal static void DrawRectOnMat(Rect rect, Mat inputMat, Scalar color)
    {
        Imgproc.rectangle(inputMat, rect.tl(), rect.br(), color, 2);
    }
    internal static void DrawRectOnMat(Rect rect, Mat inputMat, Color color)
    {
        // Unity colour channels run from 0 to 1 and are scaled to 0..255; this overload builds the
        // Scalar in r,g,b order.
        var r = Convert.ToDouble(color.r * 255);
        var g = Convert.ToDouble(color.g * 255);
        var b = Convert.ToDouble(color.b * 255);
        Imgproc.rectangle(inputMat, rect.tl(), rect.br(), new Scalar(r, g, b, 255), 2);
    }

    internal static Rect ResizeRectByMat(Rect rect, Mat inputMat, Mat resizedInputMat)
    {
        // The factors map a rect from resizedInputMat coordinates back to inputMat coordinates;
        // for a 1000-wide input resized to 250, x=10 becomes 40.
        float percentW = inputMat.width() / (float)resizedInputMat.width();
        float percentH = inputMat.height() / (float)resizedInputMat.height();

        return new Rect()
        {
            x = Convert.ToInt32(rect.x * percentW),
            y = Convert.ToInt32(rect.y * percentH),
            width = Convert.ToInt32(rect.width * percentW),
            height = Convert.ToInt32(rect.height * percentH)
        };
    }

    /// <summary>
    /// Keeps the aspect ratio: for a 640x480 input and newWidth 320, ratio is 1.333 and the new
    /// height is 240. Each size is held to at least 1, and INTER_AREA is used.
    /// </summary>
    internal static Mat GetResizeMatByWidth(Mat inputMat, int newWidth)
    {
        var width = inputMat.width();
        var height = inputMat.height();
        var ratio = width / (float)height;

        float newW = newWidth;
        float newH = newW / ratio;

        int w = Convert.ToInt32(newW);
        int h = Convert.ToInt32(newH);

        if(w <= 0)
        {
            w = 1;
        }

        if(h <= 0)
        {
            h = 1;
        }

        var newSize = new Size(w, h);

        Mat mat = new Mat();
        Imgproc.resize(inputMat, mat, newSize,0,0,Imgproc.INTER_AREA);

        return mat;
    }

    /// <summary>
    /// Same as the overload above, except that the caller picks the interpolation flag.
    /// </summary>
    internal static Mat GetResizeMatByWidth(Mat inputMat, int newWidth, int interpolation)
    {
        var width = inputMat.width();
        var height = inputMat.height();
        var ratio = width / (float)height;

        float newW = newWidth;
        float newH = newW / ratio;

        int w = Convert.ToInt32(newW);
        int h = Convert.ToInt32(newH);

        if(w <= 0)
        {
            w = 1;
        }

        if(h <= 0)
        {
            h = 1;
        }

        var newSize = new Size(w, h);


        Mat mat = new Mat();
        Imgproc.resize(inputMat, mat, newSize, 0, 0, interpolation);

        return mat;
    }

    /// <summary>
    /// Keeps the aspect ratio by height: for 640x480 and newHeight 240, the new width is 320; each
    /// size is at least 1.
    /// </summary>
    internal static Mat GetResizeMatByHeight(Mat inputMat, int newHeight)
    {
        var width = inputMat.width();
        var height = inputMat.height();
        var ratio = height / (float)width;

        float newH = newHeight;
        float newW = newH / ratio;

        int w = Convert.ToInt32(newW);
        int h = Convert.ToInt32(newH);

        if(w <= 0)
        {
            w = 1;
        }

        if(h <= 0)
        {
            h = 1;
        }

        var newSize = new Size(w, h);

        Mat mat = new Mat();
        Imgproc.resize(inputMat, mat, newSize, 0, 0, Imgproc.INTER_AREA);

        return mat;
    }

    /// <summary>
    /// Same as the height overload above, except that the caller picks the interpolation flag.
    /// </summary>
    internal static Mat GetResizeMatByHeight(Mat inputMat, int newHeight, int interpolation)
    {
        var width = inputMat.width();
        var height = inputMat.height();
        var ratio = height / (float)width;

        float newH = newHeight;
        float newW = newH / ratio;

        int w = Convert.ToInt32(newW);
        int h = Convert.ToInt32(newH);

        if (w <= 0)
        {
            w = 1;
        }

        if (h <= 0)
        {
            h = 1;
        }

        var newSize = new Size(w, h);


        Mat mat = new Mat();
        Imgproc.resize(inputMat, mat, newSize, 0, 0, interpolation);

        return mat;
    }

    internal static Mat GetBlureMat(Mat inputMat, int blureValue)
    {
        Mat bluerMat = new Mat();
        // OpenCV requires the kernel size to be positive and odd; a sigma of 0 makes OpenCV derive
        // it from the kernel size.
        Imgproc.GaussianBlur(inputMat, bluerMat, new Size(blureValue, blureValue), 0);
        return bluerMat;
    }

    internal static Point GetCenterOfRect(Rect rect)
    {
        // Convert.ToInt32 rounds half to even, so x=10 with width 5 gives 12.5, which becomes 12.
        var x = Convert.ToInt32(rect.x + (rect.width / 2.0));
        var y = Convert.ToInt32(rect.y + (rect.height / 2.0));
        return new Point(x, y);
    }

    internal static Point GetCenterOfLine(Point p1, Point p2)
    {
        // Halves are rounded to even here as well: x values of 3 and 6 give a midpoint of 4.5,
        // which becomes 4.
        var x = Convert.ToInt32((p1.x + p2.x) / 2.0);
        var y = Convert.ToInt32((p1.y + p2.y) / 2.0);
        return new Point(x, y);
    }

    internal static void DrawHorisontalLine(Mat mat, double linePos)
    {
        DrawHorisontalLine(mat, Convert.ToInt32(linePos));
    }

    internal static void DrawHorisontalLine(Mat mat, int linePos)
    {
        // Draws a line of thickness 2 across the full width at row linePos, coloured by
        // Scalar(0,0,255,255).
        Imgproc.line(mat, new Point(0, linePos), new Point(mat.cols(), linePos), new Scalar(0, 0, 255, 255), 2);
    }
    internal static void DrawHorisontalLine(Mat mat, double linePos, Color color)
    {
        DrawHorisontalLine(mat, Convert.ToInt32(linePos), color);
    }
    internal static void DrawHorisontalLine(Mat mat, int linePos, Color color)
    {
        DrawHorisontalLine(mat, linePos, color, 2);
    }
    internal static void DrawHorisontalLine(Mat mat, int linePos, Color color, int thickness)
    {
        var r = Convert.ToDouble(color.r * 255);
        var g = Convert.ToDouble(color.g * 255);
        var b = Convert.ToDouble(color.b * 255);
        // Unlike DrawRectOnMat, the Scalar here is built in b,g,r order.
        Imgproc.line(mat, new Point(0, linePos), new Point(mat.cols(), linePos), new Scalar(b, g, r, 255), thickness);
    }

    internal static void DrawVerticalLine(Mat mat, double linePos)
    {
        // Draws a line of thickness 2 across the full height at column linePos, coloured by
        // Scalar(0,0,255,255).
        Imgproc.line(mat, new Point(linePos, 0), new Point(linePos, mat.rows()), new Scalar(0, 0, 255, 255), 2);
    }
    internal static void DrawVerticalLine(Mat mat, double linePos, Color color)
    {
        var r = Convert.ToDouble(color.r * 255);
        var g = Convert.ToDouble(color.g * 255);
        var b = Convert.ToDouble(color.b * 255);
        // Builds the Scalar in b,g,r order, the same as the horizontal line overloads.
        Imgproc.line(mat, new Point(linePos, 0), new Point(linePos, mat.rows()), new Scalar(b, g, r, 255), 2);
    }
    internal static Mat GetRotatedMat(Mat inputMat, float angle)
    {
        return getRotatedMat(inputMat, angle);
    }


    public static float BytesToFloat(byte[] bytes)
    {
        float[] asFloat = new float[1];
        Buffer.BlockCopy(bytes, 0, asFloat, 0, sizeof(float));
        // Reads the first four bytes in the machine's byte order, so the array must hold at least
        // four bytes.
        return BitConverter.ToSingle(bytes, 0);
    }

    public static int BytesToInt(byte[] bytes)
    {
        float[] asFloat = new float[1];
        Buffer.BlockCopy(bytes, 0, asFloat, 0, sizeof(float));
        // Reads the first four bytes as an Int32 in the machine's byte order.
        return BitConverter.ToInt32(bytes, 0);
    }

    public static byte[] FloatToBytes(float value)
    {
        return BitConverter.GetBytes(value);
    }

    /// <summary>
    /// Measures how far the image is from grey. For each pixel it takes the largest pairwise
    /// difference among the first three channels and averages these over all pixels. A grey pixel
    /// such as (80,80,80) scores 0, and (200,50,50) scores 150.
    /// </summary>
    internal static double GetBlackWhiteCf(Mat mat)
    {
        var listDiffs = new List<double>();

        try
        {
            // The channel count comes from the first pixel and sets the stride of the flat copy.
            int countChanels = mat.get(0, 0).Count();
            var allPixelsArray = new byte[mat.rows() * mat.cols() * countChanels];
            Utils.copyFromMat(mat, allPixelsArray);
            int width = mat.cols();

            for (int row = 0; row < mat.rows(); row++)
            {
                for (int col = 0; col < mat.cols(); col++)
                {
                    var rgba = new byte[] { allPixelsArray[(row * width + col) * countChanels],
                                            allPixelsArray[(row * width + col) * countChanels + 1],
                                            allPixelsArray[(row * width + col) * countChanels + 2]};

                    var rgbDiff1 = Math.Abs(rgba[0] - rgba[1]);
                    var rgbDiff2 = Math.Abs(rgba[0] - rgba[2]);
                    var rgbDiff3 = Math.Abs(rgba[1] - rgba[2]);
                    var diff = Math.Max(rgbDiff3, Math.Max(rgbDiff1, rgbDiff2));
                    listDiffs.Add(diff);
                }
            }

            if (listDiffs.Count == 0)
            {
                // An empty image, or any exception during the copy or the scan, yields 100.
                return 100;
            }

            return listDiffs.Average();
        }
        catch
        {
            return 100;
        }
    }

    public static void SaveMatToFile(string subfolder, string fileAddName, Mat mat)
    {
        if (mat == null || mat.IsDisposed)
        {
            UnityEngine.Debug.Log(string.Format("Save mat error. Mat is disposed. ({0})", fileAddName));
            return;
        }

        var texture = GetTextureFromMat(mat);
        SaveTexture2DToFile(true, subfolder, fileAddName, texture);
        texture.LoadImage(new byte[0]);
        UnityEngine.Object.Destroy(texture);
    }

    public static void SaveTexture2DToFile(bool isPng, string subfolder, string fileAddName, Texture2D texture)
    {
        var bytes = isPng ? texture.EncodeToPNG() : texture.EncodeToJPG(90);

        var timestamp = $"{DateTime.Now.Year}-{DateTime.Now.Month}-{DateTime.Now.Day}--{DateTime.Now.Hour}-{DateTime.Now.Minute}-{DateTime.Now.Second}";
        var guid = Guid.NewGuid().ToString().Substring(0, 10);

        var file = $"image{fileAddName}[{timestamp}][{guid}].{(isPng ? "png" : "jpg")}";
        var folder = Application.persistentDataPath;
        if(!string.IsNullOrEmpty(subfolder))
        {
            folder += $"/{subfolder}";
        }
        var path = $"{folder}/{file}";

        if (!Directory.Exists(folder))
        {
            Directory.CreateDirectory(folder);
        }

        UnityEngine.Debug.Log(string.Format("Save file to: {0}", path));
        FileStream fs;
        if (File.Exists(path))
        {
            fs = File.OpenWrite(path);
        }
        else
        {
            fs = File.Create(path);
        }

        fs.Write(bytes, 0, bytes.Length);
        fs.Close();
    }

    /// <summary>
    /// Finds where the profile crosses a level set a fraction of the way between the mean of its
    /// lowest 10% and the mean of its highest 10% (at least one value each). Example: means 10 and
    /// 50 with minmaxValue 0.25 give a level of 20. Returns -1 for an empty array or when no
    /// crossing is found.
    /// </summary>
    internal static int GetValueIndexFromHistogram(float[] numbers, double minmaxValue, bool reverceScan)
    {
        if (numbers.Length == 0)
        {
            return -1;
        }

        var avgMin = numbers.OrderBy(item => item).Take(Math.Max(1, Convert.ToInt32(numbers.Length * 0.1))).Average();
        var avgMax = numbers.OrderByDescending(item => item).Take(Math.Max(1, Convert.ToInt32(numbers.Length * 0.1))).Average();

        var a = avgMin;
        var b = avgMax - avgMin;

        double needValue = a + b * minmaxValue;

        if (!reverceScan)
        {
            for (int i = 1; i < numbers.Length; i++)
            {
                // Both comparisons include equality, so a value that exactly meets the level
                // counts as a crossing; the index returned is the later one of the pair. For
                // [10,15,25,50] with a level of 20, the forward scan returns 2.
                if ((numbers[i] >= needValue && numbers[i - 1] <= needValue) || 
                    (numbers[i] <= needValue && numbers[i - 1] >= needValue))
                {
                    return i;
                }
            }
        }
        else
        {
            // The reverse scan finds the last crossing, not the first.
            for (int i = numbers.Length - 1; i > 0; i--)
            {
                if ((numbers[i] >= needValue && numbers[i - 1] <= needValue) ||
                    (numbers[i] <= needValue && numbers[i - 1] >= needValue))
                {
                    return i;
                }
            }
        }

        return -1;
    }

    internal static double[] GetHistogramByRowsForMat(Mat grayTopMat)
    {
        // Each entry is the mean of one row; indexing assumes one byte per pixel.
        double[] values = new double[grayTopMat.rows()];
        var allPixels = OpenCvUtils.GetAllBytePixelsFromMat(grayTopMat);
        int width = grayTopMat.cols();
        for (int y = 0; y < grayTopMat.rows(); y++)
        {
            for (int x = 0; x < grayTopMat.cols(); x++)
            {
                values[y] += allPixels[y * width + x];
            }
            values[y] = values[y] / width;
        }
        return values;
    }

    internal static double[] GetHistogramByColsForMat(Mat grayTopMat)
    {
        // Each entry is the mean of one column, and rows are still stepped by the column count.
        double[] values = new double[grayTopMat.cols()];
        var allPixels = OpenCvUtils.GetAllBytePixelsFromMat(grayTopMat);
        int width = grayTopMat.cols();
        for (int x = 0; x < grayTopMat.cols(); x++)
        {
            for (int y = 0; y < grayTopMat.rows(); y++)
            {
                values[x] += allPixels[y * width + x];
            }
            values[x] = values[x] / grayTopMat.rows();
        }
        return values;
    }

    /// <summary>
    /// Collects runs of consecutive indices whose values lie in [min,max], both ends included. Each
    /// pair holds the inclusive start and end index. For [5,1,2,9,3] with min 1 and max 3, the
    /// result is (1,2) and (4,4).
    /// </summary>
    internal static List<Pair<int, int>> GetDiapasonsIndexesBetween(double[] values, double min, double max)
    {
        var diapasons = new List<Pair<int, int>>();
        Pair<int, int> currentDiapason = null;
        for (int i = 0; i < values.Length; i++)
        {
            var val = values[i];
            if (val < min || val > max)
            {
                currentDiapason = null;
            }
            else
            {
                if (currentDiapason == null)
                {
                    currentDiapason = new Pair<int, int>() { Obj1 = i, Obj2 = i };
                    diapasons.Add(currentDiapason);
                }
                // currentDiapason is the object already in the list, so moving its end here
                // extends that list entry.
                currentDiapason.Obj2 = i;
            }
        }
        return diapasons;
    }

    internal static Rect TransportRectToPoint(Rect inputRect, Point addPoint)
    {
        return new Rect(Convert.ToInt32(inputRect.x + addPoint.x), Convert.ToInt32(inputRect.y + addPoint.y), inputRect.width, inputRect.height);
    }

    internal static double GetMaxFromArray(List<int> values, double percent)
    {
        if (values.Count == 0) return 0;
        // Averages the largest fraction of the values. With 10 values and percent 0.25, the count
        // is 2.5, which rounds to 2. Empty input, or a count that rounds to 0, returns 0.
        var count = Convert.ToInt32(values.Count * percent);
        if (count == 0) return 0;
        return values.OrderByDescending(item => item).Take(count).Average();
    }

    internal static double GetMinFromArray(List<int> values, double percent)
    {
        if (values.Count == 0) return 0;
        // Mirror of GetMaxFromArray, taking the smallest values instead.
        var count = Convert.ToInt32(values.Count * percent);
        if (count == 0) return 0;
        return values.OrderBy(item => item).Take(count).Average();
    }

    internal static double GetMaxFromArray(byte[] values, double percent)
    {
        if (values.Length == 0) return 0;
        var count = Convert.ToInt32(values.Length * percent);
        if (count == 0) return 0;
        var orderedArray = values.OrderByDescending(item => item).ToArray();
        // An int sum cannot overflow here unless more than about 8 million bytes are summed at
        // 255.
        int sum = 0;
        for (int i = 0; i < count; i++)
        {
            sum += orderedArray[i];
        }
        return (double)sum / (double)count;
    }

    internal static double GetMinFromArray(byte[] values, double percent)
    {
        if (values.Length == 0) return 0;
        var count = Convert.ToInt32(values.Length * percent);
        if (count == 0) return 0;
        var orderedArray = values.OrderBy(item => item).ToArray();
        int sum = 0;
        for (int i = 0; i < count; i++)
        {
            sum += orderedArray[i];
        }
        return (double)sum / (double)count;
    }

    internal static List<int> GetAllPixelsFromMat(Mat mat)
    {
        // The buffer holds one byte per pixel, so the Mat is expected to be single-channel 8-bit.
        var pixels = new byte[mat.width() * mat.height()];
        OpenCVForUnity.Utils.copyFromMat(mat, pixels);
        return pixels.Select(item => (int)item).ToList();
    }

    internal static byte[] GetAllBytePixelsFromMat(Mat mat)
    {
        var pixels = new byte[mat.width() * mat.height()];
        OpenCVForUnity.Utils.copyFromMat(mat, pixels);
        return pixels;
    }

    internal static Mat GetThresholdMat(Mat inputMat, double value)
    {
        var thresholdMat = new Mat();
        // Pixels strictly above value become 255 and all others 0.
        Imgproc.threshold(inputMat, thresholdMat, value, 255, Imgproc.THRESH_BINARY);
        return thresholdMat;
    }

    /// <summary>
    /// Per-row mean of inputMat over only the pixels it keeps. A pixel is dropped when its value is
    /// within 1 of the mask's value at the same position. A row with no kept pixels becomes null,
    /// and GetContiniousArray fills those rows in. Both Mats must share a size and hold one byte
    /// per pixel.
    /// </summary>
    internal static double[] GetHistogramByRowsForMat(Mat inputMat, Mat maskMat, int maskValue)
    {
        var arr = new double?[inputMat.rows()];
        var allInputPixels = OpenCvUtils.GetAllBytePixelsFromMat(inputMat);
        var allMaskPixels = OpenCvUtils.GetAllBytePixelsFromMat(maskMat);
        var width = inputMat.cols();

        for (int row = 0; row < inputMat.rows(); row++)
        {
            var tmpList = new List<int>();
            for (int col = 0; col < inputMat.cols(); col++)
            {
                var pixel = allInputPixels[row * width + col];//value of input mat
                var maskPixel = allMaskPixels[row * width + col];//value of mask mat
                if (Math.Abs(pixel - maskPixel) <= 1)//if mask existing - no pixel
                {
                    continue;
                }
                tmpList.Add(pixel);
            }
            arr[row] = tmpList.Count > 0 ? tmpList.Average() : (double?)null;
        }

        return GetContiniousArray(arr);
    }

    /// <summary>
    /// Fills nulls in place and returns a copy with no gaps. For [null,4,null,null,10,null], the
    /// leading and trailing gaps take the nearest edge value, and the inner ones are interpolated,
    /// which gives [4,4,6,8,10,10]. An all-null input returns zeros.
    /// </summary>
    public static double[] GetContiniousArray(double?[] values)
    {
        var startArrayValue = -1;
        // The scan runs backwards, so the last assignment holds the lowest non-null index.
        for (int i = values.Count() - 1; i >= 0; i--)
        {
            var item = values[i];
            if (item != null)
            {
                startArrayValue = i;
            }
        }

        if (startArrayValue == -1)
        {
            return new double[values.Count()];
        }

        if (startArrayValue >= 1)
        {
            //make first values equals first not null value
            for (int c = 0; c <= startArrayValue - 1; c++)
            {
                values[c] = values[startArrayValue];
            }
        }

        var endArrayValue = -1;
        for (int i = 0; i < values.Count(); i++)
        {
            var item = values[i];
            if (item != null)
            {
                endArrayValue = i;
            }
        }

        // Trailing nulls copy the last non-null value; when it is the last element, there is
        // nothing to fill.
        if (endArrayValue <= values.Count() - 2)
        {
            for (int c = endArrayValue; c <= values.Count() - 1; c++)
            {
                values[c] = values[endArrayValue];
            }
        }

        for (int i = 0; i < values.Count(); i++)
        {
            var item = values[i];
            if (item == null)
            {
                if (i == 0)
                    continue;
                if (i == values.Count() - 1)
                    continue;

                // values[i-1] is never null here, because earlier indices were already filled as
                // the loop moved forward.
                var firstBeforeNull = values[i - 1];//not null item
                //find first not null item after
                int firstAfterIndex = -1;
                // This also runs backwards, so it ends at the nearest non-null index after i.
                for (int f = values.Count() - 1; f >= i + 1; f--)
                {
                    var tmpItem = values[f];
                    if (tmpItem != null)
                    {
                        firstAfterIndex = f;
                    }
                }

                if (firstAfterIndex == -1)
                    continue;
                var firstAfter = values[firstAfterIndex];

                double needValue = FindValueBetweenTwoPoints(i - 1, firstBeforeNull.Value, firstAfterIndex, firstAfter.Value, i);

                values[i] = needValue;
            }
        }

        return values.Select(item => item.HasValue ? item.Value : 0).ToArray();
    }

    /// <summary>
    /// Evaluates the straight line through (x1,y1) and (x2,y2) at needX; for (2,10), (6,30) and
    /// needX 4, a=5 and b=0, which gives 20. x1 must differ from x2.
    /// </summary>
    static double FindValueBetweenTwoPoints(double x1, double y1, double x2, double y2, double needX)
    {
        var a = (y1 - y2) / (x1 - x2);
        var b = y2 - a * x2;

        return a * needX + b;
    }


    internal static List<Pair<int, int>> GetDiapasonsLengthsBetween(List<Pair<int, int>> diapasons, int minValue, int maxValue)
    {
        // Keeps runs whose index span Obj2-Obj1 lies in [minValue,maxValue]; a single-index run
        // has span 0.
        return diapasons.Where(item => !(Math.Abs(item.Obj2 - item.Obj1) < minValue) && !(Math.Abs(item.Obj2 - item.Obj1) > maxValue)).ToList();
    }

    internal static Mat AddMaskToMat(Mat inputMat, Mat maskMat, int maskValue)
    {
        return inputMat.clone();
    }
}
