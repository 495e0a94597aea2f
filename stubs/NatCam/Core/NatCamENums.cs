// Part of the NatCam plug-in carried with the scripts (enums and callbacks), compiled with its stand-in.
namespace NatCamU.Core
{
    using System;
    using NatCamU.Core.Utilities;

    /// <summary>
    /// Enumeration specifying facing.
    /// </summary>
    [CoreDoc(42)]
    [Serializable]
    public enum Facing : byte
    {
        /// <summary>
        /// Rear is the zero value, so a default Facing is Rear.
        /// </summary>
        [CoreDoc(43)]
        Rear = 0,
        [CoreDoc(44)]
        Front = 1
    }

    /// <summary>
    /// Enumeration specifying exposure mode.
    /// </summary>
    [CoreDoc(39)]
    [Serializable]
    public enum ExposureMode : byte
    {
        [CoreDoc(40)]
        AutoExpose = 0,
        [CoreDoc(41)]
        Locked = 1,
    }

    /// <summary>
    /// Enumeration specifying resolution presets.
    /// These presets denote specific resolutions regardless of aspect.
    /// </summary>
    [CoreDoc(61)]
    public enum ResolutionPreset : byte
    {
        /// <summary>
        /// Not ordered by size: HighestResolution (2) sits between FullHD and MediumResolution, so
        /// compare presets by name, not by number.
        /// </summary>
        [CoreDoc(62)]
        HD = 0,
        [CoreDoc(63)]
        FullHD = 1,
        [CoreDoc(64)]
        HighestResolution = 2,
        [CoreDoc(65)]
        MediumResolution = 3,
        [CoreDoc(66)]
        LowestResolution = 4
    }

    /// <summary>
    /// Enumeration specifying switch state.
    /// </summary>
    [CoreDoc(67)]
    [Serializable]
    public enum Switch : byte
    {
        [CoreDoc(68)]
        Off = 0,
        [CoreDoc(69)]
        On = 1
    }

    /// <summary>
    /// Enumeration specifying zoom mode.
    /// </summary>
    [CoreDoc(185)]
    [Flags, Serializable]
    public enum ZoomMode : byte
    {
        /// <summary>
        /// No member is zero, so a default ZoomMode names neither; both together are 3.
        /// </summary>
        [CoreDoc(186)]
        DigitalZoom = 1,
        [CoreDoc(187)]
        OpticalZoom = 2
    }

    /// <summary>
    /// Enumeration specifying flash mode.
    /// </summary>
    [CoreDoc(45)]
    [Serializable]
    public enum FlashMode : byte
    {
        [CoreDoc(46)]
        Auto = 0,
        [CoreDoc(47)]
        On = 1,
        [CoreDoc(48)]
        Off = 2
    }

    /// <summary>
    /// Enumeration specifying focus mode.
    /// </summary>
    [CoreDoc(49)]
    [Flags, Serializable]
    public enum FocusMode : byte
    {
        /// <summary>
        /// Off is zero, so a flag test against Off is always true; compare for equality instead.
        /// </summary>
        [CoreDoc(50)]
        Off = 0,
        [CoreDoc(51)]
        TapToFocus = 1,
        [CoreDoc(52)]
        AutoFocus = 2,
        /// <summary>
        /// Values nest: SoftFocus 6 = AutoFocus 2 | 4, and MacroFocus 14 = SoftFocus | 8, so a flag
        /// test for AutoFocus also matches both.
        /// </summary>
        [CoreDoc(53, 1)]
        SoftFocus = 6,
        [CoreDoc(54, 2)]
        MacroFocus = 14
    }

    /// <summary>
    /// Enumeration specifying display scaling mode.
    /// </summary>
    [CoreDoc(179)]
    [Serializable]
    public enum ScaleMode : byte
    {
        /// <summary>
        /// Declared out of numeric order; None = 0 is the default.
        /// </summary>
        [CoreDoc(180)]
        AdjustHeight = 2,
        [CoreDoc(181)]
        AdjustWidth = 1,
        Letterbox = 3,
        [CoreDoc(182)]
        FillView = 4,
        [CoreDoc(183)]
        FillScreen = 5,
        [CoreDoc(184)]
        None = 0
    }

    /// <summary>
    /// Enumeration specifying framerate.
    /// Camera framerate range may vary between devices or streaming modes.
    /// The values at these presets are not guaranteed to be exact, but are what the camera hardware will attempt to use when in recording mode.
    /// </summary>
    [CoreDoc(55)]
    public enum FrameratePreset : byte
    {
        /// <summary>
        /// Values are frames per second; byte backing caps any preset at 255.
        /// </summary>
        [CoreDoc(56)]
        Default = 30,
        [CoreDoc(57)]
        Smooth = 60,
        [CoreDoc(58)]
        SlowMotion = 120,
        [CoreDoc(59)]
        HighestFramerate = 240,
        [CoreDoc(60)]
        LowestFramerate = 15
    }

    /// <summary>
    /// Used to describe the camera sensor orientation as well as the extent of camera sensor distortion.
    /// </summary>
    [ExtDoc(123)]
    [Flags]
    public enum Orientation : byte
    {
        [ExtDoc(124)]
        /// <summary>
        /// The camera's sensor orientation is within the same aspect as the display.
        /// </summary>
        Rotation_0 = 0,
        [ExtDoc(125)]
        /// <summary>
        /// The camera's sensor orientation is opposite the display in landscape mode.
        /// </summary>
        Rotation_90 = 0x01,
        [ExtDoc(126)]
        /// <summary>
        /// The camera's sensor orientation is opposite the display in portrait mode.
        /// </summary>
        Rotation_180 = 0x02,
        /// <summary>
        /// Rotation_270 = Rotation_90 | Rotation_180 = 0x03, so a flag test for Rotation_90 also
        /// matches it; Mirror 0x08 combines, e.g. Rotation_90 | Mirror = 0x09.
        /// </summary>
        [ExtDoc(127)]
        /// <summary>
        /// The camera's sensor orientation is within the same aspect as the display, but the sensor also produces mirror images.
        /// </summary>
        Rotation_270 = (Rotation_90 | Rotation_180),
        /// <summary>
        /// The camera's sensor produces mirrored images.
        /// </summary>
        Mirror = 0x08
    }
}
