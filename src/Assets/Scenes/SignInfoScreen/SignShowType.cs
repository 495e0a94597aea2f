/*
 * Enumerates show modes for a sign, with values running from NULL at zero to RotateByXYWith4Images
 * at seventeen.
 */
namespace Assets.Scenes.SignInfoScreen
{
    public enum SignShowType
    {
        /// <summary>
        /// Because NULL is zero, an unset field of this type reads as NULL.
        /// </summary>
        NULL,
        Model3DMode,
        Model3DModeLong,
        WatermarkMode,
        PerforationMode,
        LoupeMode,
        KippMode,
        HMCMode,
        OVMI1DMode,
        OVMI2DMode,
        SecurityThread2DMode,
        SecurityThread2DModeWithImage,
        SecurityThread1DMode,
        SecurityThread1DModeWithImage,
        TouchSign,
        OVIMode,
        RotateByXWith2Images,
        RotateByXYWith4Images
    }
}
