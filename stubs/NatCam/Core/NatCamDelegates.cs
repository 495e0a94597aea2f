// Part of the NatCam plug-in carried with the scripts (enums and callbacks), compiled with its stand-in.
namespace NatCamU.Core
{
    using NatCamU.Core.Utilities;
    using OpenCVForUnity;

    /// <summary>
    /// Preview frame callback.
    /// If registered, this will be invoked when the camera preview becomes available.
    /// </summary>
    [CoreDoc(37)]
    public delegate void PreviewCallback ();

    /// <summary>
    /// Photo callback.
    /// If registered, this will be invoked when a photo is captured using the static `CapturePhoto` method.
    /// </summary>
    /// <param name="photo">Photo taken.</param>
    /// <param name="orientation">Camera orientation.</param>
    [CoreDoc(38)]
    public delegate void PhotoCallback (Mat photo, Orientation orientation);
}
