/*
 * Fades two overlay images in and out each frame according to the banknote's tilt or compass
 * heading. Update picks the path. When BanknoteTransformer.IsImageStatic is false, the alphas come
 * from the X and Y tilt. Otherwise they come from the compass reading if
 * SignInfoScreen.IsCompassEnabled is set, and with the compass off both overlays are hidden.
 * RoationZAngle is an inspector value passed, negated, to the tilt getters and added to the
 * compass heading. Whenever an alpha passes 0.5 the shared HelpsController.IsActionHappen flag is
 * raised.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scenes.SignInfoScreen.KippSign
{
    public class KippDemonstration : MonoBehaviour
    {
        public RawImage KippRawImageX;
        public RawImage KippRawImageY;
        public BanknoteTransformer BanknoteTransformer;
        public float RoationZAngle;

        /// <summary>
        /// Tilt path: an axis contributes nothing until its absolute tilt passes 52.5, then grows
        /// by 1 for every further 22.5, with no upper clamp. For example, a tilt of 64 gives (64 -
        /// 52.5) / 22.5 ≈ 0.51, which is enough to raise the action flag.
        /// </summary>
        private void UpdateByAutoMode()
        {

            var imageXFront = KippRawImageX.GetComponent<RawImage>();
            var imageYFront = KippRawImageY.GetComponent<RawImage>();

            var normRotationX = BanknoteTransformer.GetNormRotationX(-RoationZAngle);
            var normRotationY = BanknoteTransformer.GetNormRotationY(-RoationZAngle);

            var normRotationXMod = Math.Abs(normRotationX) - 52.5f;
            var normRotationYMod = Math.Abs(normRotationY) - 52.5f;

            if (normRotationXMod < 0) normRotationXMod = 0f;
            if (normRotationYMod < 0) normRotationYMod = 0f;

            var xValue = Math.Abs(normRotationXMod / 22.5f);
            var yValue = Math.Abs(normRotationYMod / 22.5f);

            if (xValue > 0.5 || yValue > 0.5)
            {
                HelpsController.IsActionHappen = true;
            }

            // The alphas are crossed: the X image takes the value from the Y tilt and the Y image
            // takes the value from the X tilt. Only alpha changes; RGB is kept.
            imageXFront.color = new Color(imageXFront.color.r, imageXFront.color.g, imageXFront.color.b, yValue);
            imageYFront.color = new Color(imageYFront.color.r, imageYFront.color.g, imageYFront.color.b, xValue);
        }

        /// <summary>
        /// Returns 1 when the angle sits exactly on 0, ±180 or ±360 and falls linearly to 0 at
        /// delta degrees away. The windows are open, so an angle exactly delta off or further
        /// yields 0, and when delta exceeds 90 the windows overlap and the later check wins.
        /// Example: angle 190 with delta 40 matches the 180 window, giving offset 10 and 1 - 10/40
        /// = 0.75.
        /// </summary>
        private float GetYRotatedValue(float angle, float delta)
        {
            float yValue = float.NaN;

            // проходит при угле в [0, +-delta]
            if (angle > -delta && angle < delta)
                yValue = angle;

            // проходит при угле в [-delta - 180, +delta - 180]
            if (angle > -delta - 180 && angle < delta - 180)
                yValue = angle + 180;

            // проходит при угле в [-delta - 360, +delta - 360]
            if (angle > -delta - 360 && angle < delta - 360)
                yValue = angle + 360;

            // проходит при угле в [-delta + 180, +delta + 180]
            if (angle > -delta + 180 && angle < delta + 180)
                yValue = angle - 180;

            // проходит при угле в [-delta + 360, +delta + 360]
            if (angle > -delta + 360 && angle < delta + 360)
                yValue = angle - 360;


            // No window matched, so the image stays hidden. A NaN angle also ends here because it
            // fails every comparison.
            if (float.IsNaN(yValue)) return 0;

            yValue = Math.Abs(yValue) / delta;

            // обратное значение к Value
            yValue = 1 - yValue;

            if (yValue < 0) yValue = 0;
            if (yValue > 1) yValue = 1;

            return yValue;
        }

        /// <summary>
        /// Same falloff as GetYRotatedValue, but centred on ±90, ±270 and ±450. Example: angle 100
        /// with delta 40 is 10 from 90 and gives 0.75; angle 45 lies outside every window and gives
        /// 0.
        /// </summary>
        private float GetXRotatedValue(float angle, float delta)
        {
            float xValue = float.NaN;

            // проходит при угле в [90 - delta, 90 + delta]
            if (angle > 90 - delta && angle < 90 + delta)
                xValue = angle - 90;

            // проходит при угле в [90 - delta + 180, 90 + delta + 180]
            if (angle > 90 - delta + 180 && angle < 90 + delta + 180)
                xValue = angle - 90 - 180;

            // проходит при угле в [90 - delta + 360, 90 + delta + 360]
            if (angle > 90 - delta + 360 && angle < 90 + delta + 360)
                xValue = angle - 90 - 360;


            // проходит при угле в [90 - delta - 180, 90 + delta - 180]
            if (angle > 90 - delta - 180 && angle < 90 + delta - 180)
                xValue = angle - 90 + 180;
            // проходит при угле в [90 - delta - 360, 90 + delta - 360]
            if (angle > 90 - delta - 360 && angle < 90 + delta - 360)
                xValue = angle - 90 + 360;

            // проходит при угле в [-90 - delta, -90 + delta]
            if (angle > -90 - delta && angle < -90 + delta)
                xValue = angle + 90;

            // проходит при угле в [-90 - delta + 180, -90 + delta + 180]
            if (angle > -90 - delta + 180 && angle < -90 + delta + 180)
                xValue = angle + 90 - 180;

            // проходит при угле в [-90 - delta + 360, -90 + delta + 360]
            if (angle > -90 - delta + 360 && angle < -90 + delta + 360)
                xValue = angle + 90 - 360;


            // проходит при угле в [-90 - delta - 180, -90 + delta - 180]
            if (angle > -90 - delta - 180 && angle < -90 + delta - 180)
                xValue = angle + 90 + 180;
            // проходит при угле в [-90 - delta - 360, -90 + delta - 360]
            if (angle > -90 - delta - 360 && angle < -90 + delta - 360)
                xValue = angle + 90 + 360;


            if (float.IsNaN(xValue)) return 0;

            xValue = Math.Abs(xValue) / delta;

            // обратное значение к Value
            xValue = 1 - xValue;

            if (xValue < 0) xValue = 0;
            if (xValue > 1) xValue = 1;

            return xValue;
        }

        /// <summary>
        /// Compass mode runs only when the screen reports the compass on; otherwise the
        /// accelerometer branch hides both overlays.
        /// </summary>
        private void UpdateByDynamicMode()
        {
            if (BanknoteTransformer.SignInfoScreen.IsCompassEnabled)
            {
                UpdateByDynamicWithCompass();
            }
            else
            {
                UpdateByDynamicWithAccelerometr();
            }
        }

        private void UpdateByDynamicWithCompass()
        {
            var imageXFront = KippRawImageX.GetComponent<RawImage>();
            var imageYFront = KippRawImageY.GetComponent<RawImage>();
            var normRotationX = BanknoteTransformer.GetNormRotationX(-RoationZAngle);
            if (normRotationX > 60) normRotationX = 60;
            if (normRotationX <= 0) normRotationX = 0;

            // Tilt acts as a gain: X tilt is clamped to [0, 60] and scaled to [0, 1], so a flat or
            // backward-tilted note keeps both images hidden.
            var aComp = normRotationX / 60;
            var compass = BanknoteTransformer.CompassValue;

            // The heading, shifted by RoationZAngle, is matched against 40-degree windows. The x
            // result peaks at quarter turns and the y result at half turns.
            var compasAngle = compass + RoationZAngle;
            var delta = 40;
            var xValue = GetXRotatedValue(compasAngle, delta);
            var yValue = GetYRotatedValue(compasAngle, delta);

            // The product is doubled and capped at 1. Example: tilt 30 gives gain 0.5 and heading
            // 95 gives xValue 0.875, so alphaValueY = 0.875, which is applied to the X image.
            var alphaValueY = xValue * aComp * 2;
            var alphaValueX = yValue * aComp * 2;

            if (alphaValueY > 1) alphaValueY = 1;
            if (alphaValueX > 1) alphaValueX = 1;

            if (alphaValueY > 0.5 || alphaValueX > 0.5)
            {
                HelpsController.IsActionHappen = true;
            }

            imageXFront.color = new Color(imageXFront.color.r, imageXFront.color.g, imageXFront.color.b, alphaValueY);
            imageYFront.color = new Color(imageYFront.color.r, imageYFront.color.g, imageYFront.color.b, alphaValueX);
        }

        /// <summary>
        /// Accelerometer mode shows neither overlay; alpha is forced to 0 on both every frame.
        /// </summary>
        private void UpdateByDynamicWithAccelerometr()
        {
            var imageXFront = KippRawImageX.GetComponent<RawImage>();
            var imageYFront = KippRawImageY.GetComponent<RawImage>();
            imageXFront.color = new Color(imageXFront.color.r, imageXFront.color.g, imageXFront.color.b, 0);
            imageYFront.color = new Color(imageYFront.color.r, imageYFront.color.g, imageYFront.color.b, 0);
        }

        /// <summary>
        /// Does nothing until BanknoteTransformer is assigned. The tilt path runs when
        /// IsImageStatic is false, and the compass/accelerometer path runs when it is true.
        /// </summary>
        public void Update()
        {
            if (BanknoteTransformer == null) return;

            if (!BanknoteTransformer.IsImageStatic)
            {
                UpdateByAutoMode();
            }
            else
            {
                UpdateByDynamicMode();
            }
        }
    }
}
