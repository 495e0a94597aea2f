// Stand-in for the OpenCVForUnity plug-in: Utils (Texture2D and array copies), handed on to OpenCvSharp.
using System;
using UnityEngine;
using Cv = OpenCvSharp;

namespace OpenCVForUnity
{
    public static class Utils
    {
        // Unity's pixel rows start at the bottom, a Mat's at the top.
        public static Mat texture2DToMat(Texture2D tex, Mat mat)
        {
            var px = tex.GetPixels32();
            var b = new byte[px.Length * 4];
            for (int i = 0; i < px.Length; i++) { b[4 * i] = px[i].r; b[4 * i + 1] = px[i].g; b[4 * i + 2] = px[i].b; b[4 * i + 3] = px[i].a; }
            using var t = Cv.Mat.FromPixelData(tex.height, tex.width, Cv.MatType.CV_8UC4, b);
            // An empty Mat is taken as 4-channel, and any Mat is reallocated to the texture's
            // size, where OpenCVForUnity requires a Mat already of that size.
            var ch = mat.Native.Empty() ? 4 : mat.Native.Channels();
            if (ch == 4) Cv.Cv2.Flip(t, mat.Native, Cv.FlipMode.X);
            else
            {
                using var f = new Cv.Mat();
                Cv.Cv2.Flip(t, f, Cv.FlipMode.X);
                Cv.Cv2.CvtColor(f, mat.Native, ch == 3 ? Cv.ColorConversionCodes.RGBA2RGB : Cv.ColorConversionCodes.RGBA2GRAY);
            }
            return mat;
        }

        public static void matToTexture2D(Mat mat, Texture2D tex)
        {
            var ch = mat.Native.Channels();
            using var f = new Cv.Mat();
            using var rgba = new Cv.Mat();
            Cv.Cv2.Flip(mat.Native, f, Cv.FlipMode.X);
            if (ch == 4) f.CopyTo(rgba);
            else Cv.Cv2.CvtColor(f, rgba, ch == 3 ? Cv.ColorConversionCodes.RGB2RGBA : Cv.ColorConversionCodes.GRAY2RGBA);
            var b = new byte[rgba.Total() * 4];
            copyFromMat(new Mat(rgba), b);
            var px = new Color32[b.Length / 4];
            for (int i = 0; i < px.Length; i++) px[i] = new Color32(b[4 * i], b[4 * i + 1], b[4 * i + 2], b[4 * i + 3]);
            tex.SetPixels32(px);
            tex.Apply();
        }

        // The array holds the Mat's elements row by row, channels interleaved, of the Mat's depth.
        public static void copyToMat<T>(T[] array, Mat mat) where T : struct
        {
            using var t = Over(array, mat);
            if (t != null) t.CopyTo(mat.Native);
        }

        public static void copyFromMat<T>(Mat mat, T[] array) where T : struct
        {
            using var t = Over(array, mat);
            if (t != null) mat.Native.CopyTo(t);
        }

        static Cv.Mat Over(Array a, Mat mat)
        {
            var m = mat.Native;
            if (m.Empty()) return null;
            if (Buffer.ByteLength(a) < m.Total() * m.ElemSize()) throw new ArgumentException("array is smaller than the Mat");
            return Cv.Mat.FromPixelData(m.Rows, m.Cols, m.Type(), a);
        }
    }
}
