/*
 * Enumerates image filters: None and Gray, then one member for each channel of the RGB, HSV, LAB,
 * XYZ, YUV and YCrCb color spaces.
 */
namespace Assets.Utils {
    public enum Filter {
        None,
        Gray,
        RGB_R,
        RGB_G,
        RGB_B,
        HSV_H,
        HSV_S,
        HSV_V,
        LAB_L,
        LAB_A,
        LAB_B,
        XYZ_X,
        XYZ_Y,
        XYZ_Z,
        YUV_Y,
        YUV_U,
        YUV_V,
        YCrCb_Y,
        YCrCb_Cr,
        YCrCb_Cb
    }
}
