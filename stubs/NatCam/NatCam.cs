// Stand-in for the NatCam camera plug-in. No camera is here: CapturePhoto hands the callback a Mat
// (3-channel RGB, row 0 the top) of the image file that the host's part names (NatCam.PhotoPath),
// and NatCamBehaviour.Start starts the "preview" at once.
using System;
using OpenCVForUnity;
using UnityEngine;

namespace NatCamU.Core.Utilities
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class CoreDocAttribute : Attribute { public CoreDocAttribute(int descriptionKey, int auxKey = -1) { } }
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ExtDocAttribute : Attribute { public ExtDocAttribute(int descriptionKey, int auxKey = -1) { } }
}

namespace NatCamU.Core
{
    public class DeviceCamera
    {
        public bool IsFlashSupported { get; set; } = true;
        public FlashMode FlashMode { get; set; } = FlashMode.Auto;
        public Switch TorchMode { get; set; } = Switch.Off;
    }

    public static class NatCam
    {
        // The photo file the host's part shows the camera.
        public static string PhotoPath { get; set; }
        public static Texture Preview { get; } = new Texture2D(16, 16);
        public static DeviceCamera Camera { get; } = new DeviceCamera();
        public static bool IsPlaying { get; private set; }

        internal static void Play() => IsPlaying = true;
        public static void Pause() => IsPlaying = false;
        public static void Release() => IsPlaying = false;

        public static void CapturePhoto(PhotoCallback callback)
        {
            var bgr = OpenCvSharp.Cv2.ImRead(PhotoPath ?? "", OpenCvSharp.ImreadModes.Color);
            var rgb = new OpenCvSharp.Mat();
            if (!bgr.Empty()) OpenCvSharp.Cv2.CvtColor(bgr, rgb, OpenCvSharp.ColorConversionCodes.BGR2RGB);
            bgr.Dispose();
            callback(new Mat(rgb), Orientation.Rotation_0);
        }
    }

    public class NatCamBehaviour : MonoBehaviour
    {
        public virtual void Start() { NatCam.Play(); OnStart(); }
        public virtual void OnStart() { }
    }
}

namespace NatCamU.Core.UI
{
    public class NatCamPreview : MonoBehaviour
    {
        public Texture Texture { get; private set; }
        public void Apply(Texture preview, Orientation orientation, ScaleMode scaleMode) => Texture = preview;
    }

    public class NatCamFocuser : MonoBehaviour
    {
        public FocusMode focusMode { get; set; }
        public bool IsTracking { get; private set; }
        public void StartTracking() => IsTracking = true;
    }
}
