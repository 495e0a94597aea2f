/*
 * Fades two overlay images of a sign in and out as the banknote picture is tilted, turned or lit,
 * reading angles from a BanknoteTransformer each frame. Update picks one of three modes. A static
 * lumen sign uses the accelerometer, a static sign with the compass on uses the compass, and every
 * other case uses a tilt preview. Each mode writes only the alpha of the two images and keeps
 * their RGB. Once either alpha passes 0.5, each mode raises the shared
 * HelpsController.IsActionHappen flag, which lets the help overlay hide.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scenes.SignInfoScreen.HMCSign
{
    public class HMCDemonstration : MonoBehaviour
    {
        /// <summary>
        /// Tilt in degrees at which the preview alpha reaches 1, so 25 degrees gives 0.5.
        /// </summary>
        private const float MaxAngle = 50f;

        public RawImage HMCRawImageTop;
        public RawImage HMCRawImageBottom;
        public BanknoteTransformer BanknoteTransformer;

        /// <summary>
        /// Passed negated as shiftByZ to GetNormRotationX, which turns the axis along which tilt is
        /// measured by this many degrees.
        /// </summary>
        public float RoationZAngle;
        public bool IsLumenSign;

        public void Update()
        {
            if (BanknoteTransformer == null)
            {
                return;
            }

            // The lumen path is taken only for a static image; a moving lumen sign falls back to
            // the tilt preview like any other sign.
            if (BanknoteTransformer.IsImageStatic && IsLumenSign)
            {
                TrasformLumenHMCInDynamicMode();
            }
            else
            {
                TrasformNotLumenHMC();
            }
        }

        private void TrasformNotLumenHMC()
        {
            if (!BanknoteTransformer.IsImageStatic)
            {
                TrasformHMCInPreviewMode();
                return;
            } 

            // A static image without the compass also uses the preview, and GetNormRotationX then
            // returns the plain RotationX.
            if (!BanknoteTransformer.SignInfoScreen.IsCompassEnabled)
            {
                TrasformHMCInPreviewMode();
                return;
            }

            TrasformHMCInDynamicByCompassMode();
        }

        private void TrasformHMCInPreviewMode()
        {
            var shiftedAngle = BanknoteTransformer.GetNormRotationX(-RoationZAngle);
            // Negative tilt shows only the top image and positive tilt only the bottom one; e.g.
            // -20 degrees gives top 0.4 and bottom 0.
            var topAlpha = shiftedAngle >= 0
                ? 0f
                : Math.Abs(shiftedAngle/MaxAngle);
            var bottomAlpha = shiftedAngle <= 0
                ? 0f
                : Math.Abs(shiftedAngle/MaxAngle);

            if (topAlpha > 0.5 || bottomAlpha > 0.5)
            {
                HelpsController.IsActionHappen = true;
            }

            HMCRawImageTop.color = new Color(HMCRawImageTop.color.r, HMCRawImageTop.color.g, HMCRawImageTop.color.b, topAlpha);
            HMCRawImageBottom.color = new Color(HMCRawImageBottom.color.r, HMCRawImageBottom.color.g, HMCRawImageBottom.color.b, bottomAlpha);

        }

        private void TrasformHMCInDynamicByCompassMode()
        {
            var shiftedAngle = BanknoteTransformer.GetNormRotationX(-RoationZAngle);

            // The image is static here, so this is plain RotationX. It is clamped to 0..60 and
            // then turned into a 0..1 share.
            if (shiftedAngle > 60)
            {
                shiftedAngle = 60;
            }

            if (shiftedAngle <= 0)
            {
                shiftedAngle = 0;
            }

            var shiftedAnglePrc = shiftedAngle/60;

            var centralAngle = BanknoteTransformer.CompassValue;
            var delta = 40; 

            // pos1 peaks when the compass reads 0 and pos2 when it reads 180, each falling to 0 at
            // 40 degrees away.
            var pos1Value = GetPos1RotatedValue(centralAngle, delta);
            var pos2Value = GetPos2RotatedValue(centralAngle, delta);

            // Doubling lets half the 60-degree range reach full opacity: tilt 30 with compass 10
            // gives 0.75 * 0.5 * 2 = 0.75 for the bottom image.
            var alphaOpacity1 = pos1Value*shiftedAnglePrc*2;
            var alphaOpacity2 = pos2Value*shiftedAnglePrc*2;

            if(alphaOpacity1 > 1) { alphaOpacity1 = 1; }
            if (alphaOpacity2 > 1) { alphaOpacity2 = 1; }

            if (alphaOpacity1 > 0.5 || alphaOpacity2 > 0.5)
            {
                HelpsController.IsActionHappen = true;
            }

            // The weight centred on 0 drives the bottom image and the one centred on 180 drives
            // the top.
            HMCRawImageBottom.color = new Color(HMCRawImageBottom.color.r, HMCRawImageBottom.color.g, HMCRawImageBottom.color.b, alphaOpacity1);
            HMCRawImageTop.color = new Color(HMCRawImageTop.color.r, HMCRawImageTop.color.g, HMCRawImageTop.color.b, alphaOpacity2);
        }

        /// <summary>
        /// Moves angle by a full turn if needed into the open range (-delta, delta) and returns 1 -
        /// |a|/delta. Angles outside that range, including exactly ±delta, give 0; e.g. 350 with
        /// delta 40 becomes -10 and yields 0.75.
        /// </summary>
        private float GetPos1RotatedValue(float angle, float delta)
        {
            var pAngle = float.NaN;
            if (angle > (-delta) && angle < (delta)) { pAngle = angle; }
            if (angle > (-delta) - 360 && angle < (delta - 360)) { pAngle = angle + 360; }
            if (angle > (-delta) + 360 && angle < (delta + 360)) { pAngle = angle - 360; }
            if (Single.IsNaN(pAngle))
            {
                return 0f;
            }

            pAngle = Math.Abs(pAngle)/delta;
            pAngle = 1 - pAngle;
            if (pAngle < 0) { pAngle = 0; }
            if (pAngle > 1) { pAngle = 1; }

            return pAngle;
        }


        /// <summary>
        /// Same falloff centred on 180: the four checks map angles near 180, -180, 540 and -540 to
        /// an offset from that centre, e.g. 200 gives 20 and then 0.5.
        /// </summary>
        private float GetPos2RotatedValue(float angle, float delta)
        {
            var pAngle = float.NaN;
            if (angle > (-delta) + 180 && angle < (delta + 180)) { pAngle = angle - 180; }
            if (angle > (-delta) + 180 - 360 && angle < (delta + 180 - 360)) { pAngle = angle - 180 + 360; }
            if (angle > (-delta) + 180 + 360 && angle < (delta + 180 + 360)) { pAngle = angle - 180 - 360; }
            if (angle > (-delta) - 180 - 360 && angle < (delta - 180 - 360)) { pAngle = angle + 180 + 360; }
            if (Single.IsNaN(pAngle))
            {
                return 0f;
            }

            pAngle = Math.Abs(pAngle)/delta;
            pAngle = 1 - pAngle;
            if (pAngle < 0) { pAngle = 0; }
            if (pAngle > 1) { pAngle = 1; }

            return pAngle;
        }

        /// <summary>
        /// Maps the averaged accelerometer Z to the two alphas. The top image ramps up over (0,
        /// 0.4), stays full up to 0.6, then crossfades to the bottom image by 0.9. At 0.75 both
        /// alphas are 0.5, which does not raise the action flag. The exact values 0, 0.4, 0.6 and
        /// 0.9, and negatives, match no range and leave both images hidden.
        /// </summary>
        private void TrasformLumenHMCInDynamicMode()
        {
            var value = BanknoteTransformer.SignInfoScreen.AccelerometerInput.AveregeZ;
            var alphaOpacity1 = 0f;
            var alphaOpacity2 = 0f;

            // первое положение - нормальное
            if (value > 0 && value < 0.4)
            {
                alphaOpacity1 = Math.Abs(value)/0.4f;
            }

            // второе положение - горизонтально
            if (value > 0.4 && value < 0.6)
            {
                alphaOpacity1 = 1f;
            }

            // третье положение - перевернутое
            if (value > 0.6 && value < 0.9)
            {
                alphaOpacity1 = Math.Abs((-value + 0.9f)/0.3f);
                alphaOpacity2 = Math.Abs((value - 0.6f) / 0.3f);
            }

            // четвертое положение - горизонтально
            if (value > 0.9)
            {
                alphaOpacity2 = 1;
            }

            if (alphaOpacity1 > 0.5 || alphaOpacity2 > 0.5)
            {
                HelpsController.IsActionHappen = true;
            }

            HMCRawImageTop.color = new Color(HMCRawImageTop.color.r, HMCRawImageTop.color.g, HMCRawImageTop.color.b, alphaOpacity1);
            HMCRawImageBottom.color = new Color(HMCRawImageBottom.color.r, HMCRawImageBottom.color.g, HMCRawImageBottom.color.b, alphaOpacity2);
        }
    }
}
