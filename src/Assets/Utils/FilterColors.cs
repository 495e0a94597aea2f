/*
 * Turns an RGBA OpenCV Mat into a single-channel image chosen by a Filter value: gray, one RGB
 * channel, or one channel of HSV, Lab, XYZ, YUV or YCrCb. GetFilterMat either converts the whole
 * image, or converts it and splits it into channels. It keeps the requested channel and disposes
 * the others and any temporary Mat, so the caller owns only the returned Mat. The input is also
 * disposed when isNeedDispose is set, which lets a caller chain conversions without keeping the
 * source. AllFilters lists the selectable filters in a fixed order, and two helpers build
 * three-channel RGB or BGR copies of an input Mat.
 */
using System.Collections.Generic;
using OpenCVForUnity;

namespace Assets.Utils
{
    public static class FilterColors
    {
        /// <summary>
        /// Filled once by the static constructor with every filter GetFilterMat handles except
        /// None, grouped by colour space: gray, then RGB, HSV, Lab, XYZ, YUV and YCrCb, nineteen
        /// entries in all.
        /// </summary>
        public static List<Filter> AllFilters;
        /// <summary>
        /// A static constructor runs before the class is first used, so AllFilters is already
        /// populated when any caller reads it.
        /// </summary>
        static FilterColors()
        {
            List<Filter> allFilters = new List<Filter>();
            allFilters.Add(Filter.Gray);
            allFilters.Add(Filter.RGB_R);
            allFilters.Add(Filter.RGB_G);
            allFilters.Add(Filter.RGB_B);
            allFilters.Add(Filter.HSV_H);
            allFilters.Add(Filter.HSV_S);
            allFilters.Add(Filter.HSV_V);
            allFilters.Add(Filter.LAB_L);
            allFilters.Add(Filter.LAB_A);
            allFilters.Add(Filter.LAB_B);
            allFilters.Add(Filter.XYZ_X);
            allFilters.Add(Filter.XYZ_Y);
            allFilters.Add(Filter.XYZ_Z);
            allFilters.Add(Filter.YUV_Y);
            allFilters.Add(Filter.YUV_U);
            allFilters.Add(Filter.YUV_V);
            allFilters.Add(Filter.YCrCb_Y);
            allFilters.Add(Filter.YCrCb_Cr);
            allFilters.Add(Filter.YCrCb_Cb);
            AllFilters = allFilters;
        }

        /// <summary>
        /// Returns a new Mat that the caller must dispose, except for None and unknown values,
        /// where rgbaMat itself comes back undisposed whatever isNeedDispose says, so the result
        /// may be the same object as the input. The split cases return one channel at the input's
        /// size, e.g. a 640x480 input with HSV_S yields a 640x480 single-channel Mat of saturation.
        /// </summary>
        public static Mat GetFilterMat(Mat rgbaMat, Filter filter, bool isNeedDispose)
        {
            Mat filtered;
            List<Mat> channels;
            switch (filter)
            {
                // None leaves the image untouched and hands back the same instance.
                case Filter.None:
                    return rgbaMat;
                // Gray is a single conversion, so there is no split and no channel cleanup.
                case Filter.Gray:
                    filtered = new Mat();
                    Imgproc.cvtColor(rgbaMat, filtered, Imgproc.COLOR_RGBA2GRAY);
                    // The source is disposed only after cvtColor has read it; disposing it earlier
                    // would leave the conversion working on a released Mat.
                    if (isNeedDispose)
                    {
                        rgbaMat.Dispose();
                    }

                    return filtered;
                // The RGB cases need no conversion, because splitting the input directly gives R,
                // G and B at indices 0, 1 and 2 when the Mat is in RGBA order.
                case Filter.RGB_R:
                    channels = new List<Mat>();
                    // Splitting an RGBA Mat yields four channels; the alpha channel at index 3 is
                    // disposed along with the other channels not returned.
                    Core.split(rgbaMat, channels);
                    // rgbaMat can be released right after split, because each channel is a
                    // separate Mat holding its own copy of the plane.
                    if (isNeedDispose)
                    {
                        rgbaMat.Dispose();
                    }
                    channels[1].Dispose();
                    channels[2].Dispose();
                    // The count check keeps a three-channel input from indexing past the end of
                    // the list.
                    if (channels.Count > 3) channels[3].Dispose();
                    return channels[0];
                case Filter.RGB_G:
                    channels = new List<Mat>();
                    Core.split(rgbaMat, channels);
                    if (isNeedDispose)
                    {
                        rgbaMat.Dispose();
                    }
                    channels[0].Dispose();
                    channels[2].Dispose();
                    if (channels.Count > 3) channels[3].Dispose();
                    return channels[1];
                case Filter.RGB_B:
                    channels = new List<Mat>();
                    Core.split(rgbaMat, channels);
                    if (isNeedDispose)
                    {
                        rgbaMat.Dispose();
                    }
                    channels[0].Dispose();
                    channels[1].Dispose();
                    if (channels.Count > 3) channels[3].Dispose();
                    return channels[2];
                // Every colour-space case follows one pattern. It converts into a temporary Mat,
                // splits that into three channels, disposes the temporary and the two unused
                // channels, and returns the remaining one. Only the conversion code and the index
                // of the kept channel change between cases.
                case Filter.HSV_H:
                    channels = new List<Mat>();
                    filtered = new Mat();
                    Imgproc.cvtColor(rgbaMat, filtered, Imgproc.COLOR_RGB2HSV);
                    Core.split(filtered, channels);
                    if (isNeedDispose)
                    {
                        rgbaMat.Dispose();
                    }

                    // The temporary can go once split has copied its planes out; keeping it would
                    // leak its native memory on every call.
                    filtered.Dispose();
                    channels[1].Dispose();
                    channels[2].Dispose();
                    // Index 0 is hue, 1 is saturation and 2 is value, the order in which cvtColor
                    // writes them.
                    return channels[0];
                case Filter.HSV_S:
                    channels = new List<Mat>();
                    filtered = new Mat();
                    Imgproc.cvtColor(rgbaMat, filtered, Imgproc.COLOR_RGB2HSV);
                    Core.split(filtered, channels);
                    if (isNeedDispose)
                    {
                        rgbaMat.Dispose();
                    }
                    filtered.Dispose();
                    channels[0].Dispose();
                    channels[2].Dispose();
                    return channels[1];
                case Filter.HSV_V:
                    channels = new List<Mat>();
                    filtered = new Mat();
                    Imgproc.cvtColor(rgbaMat, filtered, Imgproc.COLOR_RGB2HSV);
                    Core.split(filtered, channels);
                    if (isNeedDispose)
                    {
                        rgbaMat.Dispose();
                    }
                    filtered.Dispose();
                    channels[0].Dispose();
                    channels[1].Dispose();
                    return channels[2];
                // Lab holds lightness at index 0 and the a and b colour axes at indices 1 and 2.
                case Filter.LAB_L:
                    channels = new List<Mat>();
                    filtered = new Mat();
                    Imgproc.cvtColor(rgbaMat, filtered, Imgproc.COLOR_RGB2Lab);
                    Core.split(filtered, channels);
                    if (isNeedDispose)
                    {
                        rgbaMat.Dispose();
                    }
                    filtered.Dispose();
                    channels[1].Dispose();
                    channels[2].Dispose();
                    return channels[0];
                case Filter.LAB_A:
                    channels = new List<Mat>();
                    filtered = new Mat();
                    Imgproc.cvtColor(rgbaMat, filtered, Imgproc.COLOR_RGB2Lab);
                    Core.split(filtered, channels);
                    if (isNeedDispose)
                    {
                        rgbaMat.Dispose();
                    }
                    filtered.Dispose();
                    channels[0].Dispose();
                    channels[2].Dispose();
                    return channels[1];
                case Filter.LAB_B:
                    channels = new List<Mat>();
                    filtered = new Mat();
                    Imgproc.cvtColor(rgbaMat, filtered, Imgproc.COLOR_RGB2Lab);
                    Core.split(filtered, channels);
                    if (isNeedDispose)
                    {
                        rgbaMat.Dispose();
                    }
                    filtered.Dispose();
                    channels[0].Dispose();
                    channels[1].Dispose();
                    return channels[2];
                // The XYZ channels come out as X, Y and Z at indices 0 to 2.
                case Filter.XYZ_X:
                    channels = new List<Mat>();
                    filtered = new Mat();
                    Imgproc.cvtColor(rgbaMat, filtered, Imgproc.COLOR_RGB2XYZ);
                    Core.split(filtered, channels);
                    if (isNeedDispose)
                    {
                        rgbaMat.Dispose();
                    }
                    filtered.Dispose();
                    channels[1].Dispose();
                    channels[2].Dispose();
                    return channels[0];
                case Filter.XYZ_Y:
                    channels = new List<Mat>();
                    filtered = new Mat();
                    Imgproc.cvtColor(rgbaMat, filtered, Imgproc.COLOR_RGB2XYZ);
                    Core.split(filtered, channels);
                    if (isNeedDispose)
                    {
                        rgbaMat.Dispose();
                    }
                    filtered.Dispose();
                    channels[0].Dispose();
                    channels[2].Dispose();
                    return channels[1];
                case Filter.XYZ_Z:
                    channels = new List<Mat>();
                    filtered = new Mat();
                    Imgproc.cvtColor(rgbaMat, filtered, Imgproc.COLOR_RGB2XYZ);
                    Core.split(filtered, channels);
                    if (isNeedDispose)
                    {
                        rgbaMat.Dispose();
                    }
                    filtered.Dispose();
                    channels[0].Dispose();
                    channels[1].Dispose();
                    return channels[2];
                // YUV puts luma at index 0 and the U and V chroma at indices 1 and 2.
                case Filter.YUV_Y:
                    channels = new List<Mat>();
                    filtered = new Mat();
                    Imgproc.cvtColor(rgbaMat, filtered, Imgproc.COLOR_RGB2YUV);
                    Core.split(filtered, channels);
                    if (isNeedDispose)
                    {
                        rgbaMat.Dispose();
                    }
                    filtered.Dispose();
                    channels[1].Dispose();
                    channels[2].Dispose();
                    return channels[0];
                case Filter.YUV_U:
                    channels = new List<Mat>();
                    filtered = new Mat();
                    Imgproc.cvtColor(rgbaMat, filtered, Imgproc.COLOR_RGB2YUV);
                    Core.split(filtered, channels);
                    if (isNeedDispose)
                    {
                        rgbaMat.Dispose();
                    }
                    filtered.Dispose();
                    channels[0].Dispose();
                    channels[2].Dispose();
                    return channels[1];
                case Filter.YUV_V:
                    channels = new List<Mat>();
                    filtered = new Mat();
                    Imgproc.cvtColor(rgbaMat, filtered, Imgproc.COLOR_RGB2YUV);
                    Core.split(filtered, channels);
                    if (isNeedDispose)
                    {
                        rgbaMat.Dispose();
                    }
                    filtered.Dispose();
                    channels[0].Dispose();
                    channels[1].Dispose();
                    return channels[2];
                // OpenCV orders this space as Y, Cr, Cb, so Cr is at index 1 and Cb at index 2.
                case Filter.YCrCb_Y:
                    channels = new List<Mat>();
                    filtered = new Mat();
                    Imgproc.cvtColor(rgbaMat, filtered, Imgproc.COLOR_RGB2YCrCb);
                    Core.split(filtered, channels);
                    if (isNeedDispose)
                    {
                        rgbaMat.Dispose();
                    }
                    filtered.Dispose();
                    channels[1].Dispose();
                    channels[2].Dispose();
                    return channels[0];
                case Filter.YCrCb_Cr:
                    channels = new List<Mat>();
                    filtered = new Mat();
                    Imgproc.cvtColor(rgbaMat, filtered, Imgproc.COLOR_RGB2YCrCb);
                    Core.split(filtered, channels);
                    if (isNeedDispose)
                    {
                        rgbaMat.Dispose();
                    }
                    filtered.Dispose();
                    channels[0].Dispose();
                    channels[2].Dispose();
                    return channels[1];
                case Filter.YCrCb_Cb:
                    channels = new List<Mat>();
                    filtered = new Mat();
                    Imgproc.cvtColor(rgbaMat, filtered, Imgproc.COLOR_RGB2YCrCb);
                    Core.split(filtered, channels);
                    if (isNeedDispose)
                    {
                        rgbaMat.Dispose();
                    }
                    filtered.Dispose();
                    channels[0].Dispose();
                    channels[1].Dispose();
                    return channels[2];
                // Unlisted values behave like None and return the input unchanged and undisposed.
                default:
                    return rgbaMat;
            }
        }

        /// <summary>
        /// Each output pixel repeats the gray value in all three channels, e.g. gray 120 becomes
        /// (120, 120, 120). The input is left for the caller to dispose, and the new Mat belongs to
        /// the caller.
        /// </summary>
        internal static Mat GetRgbMatFromGray(Mat grayMat)
        {
            Mat rgbMat = new Mat();
            Imgproc.cvtColor(grayMat, rgbMat, Imgproc.COLOR_GRAY2RGB);
            return rgbMat;
        }

        /// <summary>
        /// Swaps the first and third channels into a new Mat in BGR order; the input is not
        /// disposed, so the caller owns both Mats.
        /// </summary>
        internal static Mat ConvertRgbToBrg(Mat inputMat)
        {
            Mat bgrMat = new Mat();
            Imgproc.cvtColor(inputMat, bgrMat, Imgproc.COLOR_RGB2BGR);
            return bgrMat;
        }
    }
}
