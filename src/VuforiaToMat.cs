/*
 * Fetches the current Vuforia camera frame and turns raw pixel bytes into a three-channel OpenCV
 * Mat.
 */
using OpenCVForUnity;

using UnityEngine;
using Vuforia;

public class VuforiaToMat : MonoBehaviour
{
    private Mat _rgbMat;
    private bool _isCameraActive;
    private bool _isDeinit;
    private Image.PIXEL_FORMAT _pixelFormat;
    Texture2D uTex2D;
    bool mRegisteredFormat = false;
    string mDebugMsg = string.Empty;
    string mImageInfo = string.Empty;
    bool mQCARInitialized = false;

    void Start()
    {
        _pixelFormat = Application.platform == RuntimePlatform.WindowsEditor
                  ? Vuforia.Image.PIXEL_FORMAT.RGBA8888
                  : Vuforia.Image.PIXEL_FORMAT.RGB888;
    }

    internal void Initialize()
    {
    }

    /// <summary>
    /// Returns null while the camera is inactive, or when no image in _pixelFormat is available.
    /// </summary>
    internal Vuforia.Image GetVuforiaImage()
    {
        var isCameraActive = CameraDevice.Instance.IsActive();

        if (!isCameraActive)
        {
            return null;
        }

        var vufImage = CameraDevice.Instance.GetCameraImage(_pixelFormat);

        if (vufImage == null)
        {
            return null;
        }

        if (!_isCameraActive)
        {
            _isCameraActive = true;
        }

        return vufImage;
    }

    /// <summary>
    /// Accepts only RGBA8888 and RGB888 and returns null for any other format. The bytes fill a
    /// height-by-width Mat row by row, so a 640x480 RGB888 frame takes 921600 bytes. RGBA input is
    /// converted to RGB and its temporary Mat disposed, so a non-null result has three channels for
    /// either format.
    /// </summary>
    internal static Mat ConvertImageToMat(byte[] vufPixels, int width, int height, Vuforia.Image.PIXEL_FORMAT pixelFormat)
    {
        if (pixelFormat != Vuforia.Image.PIXEL_FORMAT.RGBA8888 && pixelFormat != Vuforia.Image.PIXEL_FORMAT.RGB888)
        {
            return null;
        }

        var type = pixelFormat == Vuforia.Image.PIXEL_FORMAT.RGBA8888 ? CvType.CV_8UC4 : CvType.CV_8UC3;
        var iMat = new Mat(height, width, type);
        iMat.put(0, 0, vufPixels);

        if (type == CvType.CV_8UC4)
        {
            var resultMat = new Mat();
            Imgproc.cvtColor(iMat, resultMat, Imgproc.COLOR_RGBA2RGB);
            iMat.Dispose();

            return resultMat;
        }

        return iMat;
    }
}
