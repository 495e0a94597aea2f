/*
 * Image helpers for OpenCV Mats: scaling a child cascade's window into frame coordinates, testing
 * a rectangle's size against a preferred fraction of the frame, resizing, cutting sub-regions with
 * margins, and averaging the first channel over a Mat, per row or per column. The resize helpers
 * dispose the Mat they are given and return a new one, so callers must switch to the returned Mat.
 * GetInsideMat and GetInsideMatWithPadding return views over the source's pixels, so the source
 * must stay alive while they are used.
 */
using System;
using System.Collections.Generic;
using Assets.Scenes.DetectScene.Cascades;
using OpenCVForUnity;

namespace Assets.Scenes.DetectScene.Utils
{
    public static class MatUtils
    {
        /// <summary>
        /// Maps insideCascadePosition, given in parent-window pixels, into the frame by the ratio
        /// of the found rect's width to WinSize.width. Example: WinSize width 64 and a found rect
        /// at (100,50) with width 128 give scale 2, so (8,4,16,16) becomes (116,58,32,32). A result
        /// reaching x 1279 is replaced by x 0, width 1278, and one reaching y 718 by y 0, height
        /// 718.
        /// </summary>
        public static Rect GetInsideFindRect(HogCascade hogCascade, Rect findedRect, Rect insideCascadePosition)
        {
            var scale = findedRect.width / hogCascade.WinSize.width;
            var newX = Convert.ToInt32(findedRect.x + insideCascadePosition.x * scale);
            var newY = Convert.ToInt32(findedRect.y + insideCascadePosition.y * scale);
            var newWidth = Convert.ToInt32(insideCascadePosition.width * scale);
            var newHeight = Convert.ToInt32(insideCascadePosition.height * scale);

            if (newX < 0) { newX = 0; }
            if (newY < 0) { newY = 0; }
            if (newX + newWidth >= 1279) { newX = 0; newWidth = 1278; }
            if (newY + newHeight >= 718) { newY = 0; newHeight = 718; }

            return new Rect(newX,  newY,  newWidth,  newHeight);
        }

        /// <summary>
        /// Accepts the rect when its width and height, each taken as a fraction of the gray Mat's
        /// size, are within 25% of the matching fraction in preferedSize. Example: a 1280-wide Mat
        /// and a 640-wide rect give 0.5. A preferred 0.4 gives a ratio of 1.25, which still passes;
        /// 0.39 gives 1.28 and fails.
        /// </summary>
        public static bool IsRectInPreferedSize(Rect rect, Mat grayMat, Size preferedSize)
        {

            var grayMatWidth = Convert.ToDouble(grayMat.width());
            var grayMatHeight = Convert.ToDouble(grayMat.height());

            var maxPercentDeviation = 0.25;

            var scaleX = rect.width / grayMatWidth;
            var delimiterScaleX = scaleX / preferedSize.width;
            if (Math.Abs(delimiterScaleX - 1) > maxPercentDeviation)
            {
                return false;
            }

            var scaleY = rect.height / grayMatHeight;
            var delimiterScaleY = scaleY / preferedSize.height;
            if (Math.Abs(delimiterScaleY - 1) > maxPercentDeviation)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Scales the frame to 1280 wide while keeping the aspect ratio, so 1920x1080 becomes
        /// 1280x720. The input Mat is disposed.
        /// </summary>
        public static Mat GetNormHDMat(Mat rgbaMat)
        {
            var resultMat = new Mat();
            float width = rgbaMat.width();
            float height = rgbaMat.height();
            var newSize = new Size(1280, Convert.ToInt32(1280f / width * height));
            Imgproc.resize(rgbaMat, resultMat, newSize);
            rgbaMat.Dispose();

            return resultMat;
        }

        public static Mat GetInsideMat(Mat rgbaMat, Rect rect)
        {
            return new Mat(rgbaMat, rect);
        }

        /// <summary>
        /// Margins are measured at a scale where the rect is preferedWidth wide, then converted
        /// back to source pixels. Example: rect (100,0,200,100) with preferedWidth 100 gives scale
        /// 0.5. A marginLeft and marginRight of 10 make x 60 and width 80, which divide back to x
        /// 120 and width 160, so 20 source pixels come off each side.
        /// </summary>
        public static Mat GetInsideMatWithPadding(Mat rgbaMat, Rect rect, int preferedWidth,
            int marginLeft, int marginTop, int marginRight, int marginBottom)
        {

            var scale = Convert.ToDouble(preferedWidth) / Convert.ToDouble(rect.width);
            var recvalculateRect = new Rect
            {
                x = Convert.ToInt32(rect.x * scale + marginLeft),
                y = Convert.ToInt32(rect.y * scale + marginTop),
                width = Convert.ToInt32(rect.width * scale - marginLeft - marginRight),
                height = Convert.ToInt32(rect.height * scale - marginTop - marginBottom),
            };

            var scaledRect = new Rect
            {
                x = Convert.ToInt32(Convert.ToDouble(recvalculateRect.x) / scale),
                y = Convert.ToInt32(Convert.ToDouble(recvalculateRect.y) / scale),
                width = Convert.ToInt32(Convert.ToDouble(recvalculateRect.width) / scale),
                height = Convert.ToInt32(Convert.ToDouble(recvalculateRect.height) / scale)
            };

            // A negative x or y is moved to 0, and the width or height shrinks by the same amount,
            // so the right or bottom edge stays where it was.
            if (scaledRect.x < 0)
            {
                scaledRect.width += scaledRect.x;
                scaledRect.x = 0;
            }

            if (scaledRect.y < 0)
            {
                scaledRect.height += scaledRect.y;
                scaledRect.y = 0;
            }

            var matWidth = rgbaMat.width();
            var matHeight = rgbaMat.height();

            // An overhang past the right or bottom edge is trimmed so the region ends one pixel
            // short of the Mat's edge.
            if (scaledRect.x + scaledRect.width > matWidth)
            {
                scaledRect.width = matWidth - scaledRect.x - 1;
            }

            if (scaledRect.y + scaledRect.height > matHeight)
            {
                scaledRect.height = matHeight - scaledRect.y - 1;
            }

            // A region left with no width or height falls back to a single pixel at the left or
            // top, so the Mat constructor gets a positive size.
            if (scaledRect.width <= 0)
            {
                scaledRect.x = 0;
                scaledRect.width = 1;
            }

            if (scaledRect.height <= 0)
            {
                scaledRect.y = 0;
                scaledRect.height = 1;
            }

            return new Mat(rgbaMat, scaledRect);
        }

        public static Mat GetResizeMat(Mat rgbaMat, int newWidth, int newHeight)
        {
            var resultMat = new Mat();
            var size = new Size(newWidth, newHeight);

            Imgproc.resize(rgbaMat, resultMat, size);
            rgbaMat.Dispose();

            return resultMat;
        }

        /// <summary>
        /// Keeps the aspect ratio, so a 640x480 Mat with newWidth 320 becomes 320x240. Like the
        /// other overload, it disposes the input.
        /// </summary>
        public static Mat GetResizeMat(Mat rgbaMat, int newWidth)
        {
            var resultMat = new Mat();
            var newHeight = Convert.ToInt32(newWidth * ((double)rgbaMat.height() / (double)rgbaMat.width()));
            var size = new Size(newWidth, newHeight);

            Imgproc.resize(rgbaMat, resultMat, size);
            rgbaMat.Dispose();

            return resultMat;
        }

        /// <summary>
        /// Averages channel 0 over every pixel and ignores the other channels. An empty Mat divides
        /// 0 by 0 and yields NaN.
        /// </summary>
        internal static double GetAveredgeColor(Mat mat)
        {
            double result = 0;
            for (int i = 0; i < mat.rows(); i++)
            {
                for (int j = 0; j < mat.cols(); j++)
                {
                    var color = mat.get(i, j);
                    result += color[0];
                }
            }

            result = result / Convert.ToDouble(mat.rows() * mat.cols());

            return result;
        }

        /// <summary>
        /// Gives one channel-0 average per row, in row order.
        /// </summary>
        internal static List<double> GetAveredgeColorsByRows(Mat mat)
        {
            var result = new List<double>();
            for (int i = 0; i < mat.rows(); i++)
            {
                double sum = 0;
                for (int j = 0; j < mat.cols(); j++)
                {
                    var color = mat.get(i, j);
                    sum += color[0];
                }

                var averedgeColor = sum / Convert.ToDouble(mat.cols());
                result.Add(averedgeColor);
            }

            return result;
        }

        /// <summary>
        /// Gives one entry per column, with get taking (row, column).
        /// </summary>
        internal static List<double> GetAveredgeColorsByCols(Mat mat)
        {
            var result = new List<double>();
            for (int i = 0; i < mat.cols(); i++)
            {
                double sum = 0;
                for (int j = 0; j < mat.rows(); j++)
                {
                    var color = mat.get(j, i);
                    sum += color[0];
                }

                var averedgeColor = sum / Convert.ToDouble(mat.rows());
                result.Add(averedgeColor);
            }

            return result;
        }
    }
}
