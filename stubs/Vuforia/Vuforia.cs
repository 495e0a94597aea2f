// Stand-in for the Vuforia engine. No camera or tracker is here: CameraDevice gives, as its frame,
// the image file the host's part names (CameraDevice.FramePath), in the pixel format the code asks
// for, and a TrackableBehaviour reports the status the host's part sets (with the pose the host
// gives its transform). Starting Vuforia runs the callbacks registered for it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public class VuforiaARController
    {
        public static VuforiaARController Instance { get; } = new VuforiaARController();
        readonly List<Action> _started = new List<Action>();
        public bool HasStarted { get; private set; }

        public void RegisterVuforiaStartedCallback(Action callback) { _started.Add(callback); if (HasStarted) callback(); }
        // The app is never paused here.
        public void RegisterOnPauseCallback(Action<bool> callback) { }

        internal void Start() { HasStarted = true; foreach (var c in _started.ToArray()) c(); }
    }

    public class VuforiaRuntime
    {
        public static VuforiaRuntime Instance { get; } = new VuforiaRuntime();
        public bool HasInitialized { get; private set; }
        public void InitPlatform(IUnityPlayer player) { }
        public void InitVuforia() { if (HasInitialized) return; HasInitialized = true; VuforiaARController.Instance.Start(); }
    }

    public static class VuforiaUnity { public static void SetStandardInitializationParameters() { } }
    public static class VuforiaRuntimeUtilities
    {
        public static bool IsPlayMode() => false;
        public static bool IsWSARuntime() => false;
    }

    public interface IUnityPlayer { }
    public class NullUnityPlayer : IUnityPlayer { }
    public class AndroidUnityPlayer : IUnityPlayer { }
    public class IOSUnityPlayer : IUnityPlayer { }
    public class PlayModeUnityPlayer : IUnityPlayer { }
    public class WSAUnityPlayer : IUnityPlayer { }

    public class VuforiaAbstractConfiguration : ScriptableObjectLike
    {
        public class GenericVuforiaConfiguration { public bool DelayedInitialization { get; set; } }
        public static VuforiaAbstractConfiguration Instance { get; } = new VuforiaAbstractConfiguration();
        /// <summary>
        /// DelayedInitialization is fixed at true here, whatever the project's Vuforia
        /// configuration holds.
        /// </summary>
        public GenericVuforiaConfiguration Vuforia { get; } = new GenericVuforiaConfiguration { DelayedInitialization = true };
    }
    public class ScriptableObjectLike { }

    public class Image
    {
        public enum PIXEL_FORMAT { UNKNOWN_FORMAT = 0, RGB565 = 1, RGB888 = 2, GRAYSCALE = 4, RGBA8888 = 16 }
        public int Width { get; internal set; }
        public int Height { get; internal set; }
        public PIXEL_FORMAT PixelFormat { get; internal set; }
        // Row 0 is the top row of the frame.
        public byte[] Pixels { get; internal set; }
    }

    public class CameraDevice
    {
        public enum CameraDirection { CAMERA_DEFAULT, CAMERA_BACK, CAMERA_FRONT }
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }
        public static CameraDevice Instance { get; } = new CameraDevice();

        // The image file the host's part shows the camera.
        public string FramePath { get; set; }
        bool _inited, _active;
        readonly HashSet<Image.PIXEL_FORMAT> _formats = new HashSet<Image.PIXEL_FORMAT>();

        public bool Init(CameraDirection direction) => _inited = true;
        public bool Deinit() { _inited = false; _active = false; _formats.Clear(); return true; }
        public bool Start() => _active = _inited;
        public bool Stop() { _active = false; return true; }
        public bool IsActive() => _active;
        public bool SetFrameFormat(Image.PIXEL_FORMAT format, bool enabled) { if (enabled) _formats.Add(format); else _formats.Remove(format); return true; }
        public bool SetFocusMode(FocusMode mode) => true;

        public Image GetCameraImage(Image.PIXEL_FORMAT format)
        {
            if (!_active || !_formats.Contains(format) || FramePath == null) return null;
            using (var bgr = OpenCvSharp.Cv2.ImRead(FramePath, OpenCvSharp.ImreadModes.Color))
            using (var conv = new OpenCvSharp.Mat())
            {
                if (bgr.Empty()) return null;
                var rgba = format == Image.PIXEL_FORMAT.RGBA8888;
                // Every format other than RGBA8888 gets three-byte RGB pixels, so a GRAYSCALE or
                // RGB565 request yields Pixels in RGB888 layout while PixelFormat reports the
                // requested format. The file is also read again on each call.
                OpenCvSharp.Cv2.CvtColor(bgr, conv, rgba ? OpenCvSharp.ColorConversionCodes.BGR2RGBA : OpenCvSharp.ColorConversionCodes.BGR2RGB);
                var pixels = new byte[conv.Total() * conv.ElemSize()];
                System.Runtime.InteropServices.Marshal.Copy(conv.Data, pixels, 0, pixels.Length);
                return new Image { Width = conv.Width, Height = conv.Height, PixelFormat = format, Pixels = pixels };
            }
        }
    }

    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NO_POSE = -1, UNKNOWN = 0, UNDEFINED = 1, DETECTED = 2, TRACKED = 3, EXTENDED_TRACKED = 4, LIMITED = 5 }
        readonly List<ITrackableEventHandler> _handlers = new List<ITrackableEventHandler>();
        public string TrackableName { get; set; }
        public Status CurrentStatus { get; private set; } = Status.NO_POSE;

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler) => _handlers.Add(handler);

        // The host's part reports the target found or lost.
        public void SetStatus(Status status)
        {
            var previous = CurrentStatus;
            CurrentStatus = status;
            foreach (var h in _handlers.ToArray()) h.OnTrackableStateChanged(previous, status);
        }
    }

    public class WireframeBehaviour : MonoBehaviour { }
    public class VuMarkAbstractBehaviour : TrackableBehaviour { }
    public class WordAbstractBehaviour : TrackableBehaviour { }
}
