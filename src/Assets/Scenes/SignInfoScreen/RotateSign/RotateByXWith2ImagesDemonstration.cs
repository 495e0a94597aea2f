/*
 * Crossfades two images according to tilt. Update uses the X-tilt preview path unless both
 * IsImageStatic and IsLumenSign are true, in which case the accelerometer's averaged Z reading
 * picks the blend. Either path raises HelpsController.IsActionHappen once an alpha passes 0.5.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scenes.SignInfoScreen.RotateSign
{
    /// <summary>
    /// Демонстрация для эффектов типа
    /// Поворот LumenSign
    /// Поворот OviSign
    /// Поворот HighlightSign
    /// Изображения 2 штуки
    /// </summary>
    public class RotateByXWith2ImagesDemonstration : MonoBehaviour
    {
        
        private const float MaxAngle = 30;
        public RawImage ImageX1;
        public RawImage ImageX2;
        public BanknoteTransformer BanknoteTransformer;

        public bool IsLumenSign;

        public void Update()
        {
            if (BanknoteTransformer == null) return;

            // В режиме Превью
            if (!BanknoteTransformer.IsImageStatic || !IsLumenSign)
            {
                TrasformInPreviewMode();
            }
            // Режим Динамика
            else
            {
                TrasformInDynamicMode();
            }
        }

        private void TrasformInPreviewMode()
        {
            var normRotationX = BanknoteTransformer.GetNormRotationX(); // в [-30; 30]
            // Negative tilt fades in ImageX1 and positive tilt fades in ImageX2, linearly over
            // MaxAngle; at zero both are hidden. A tilt of -15 gives ImageX1 0.5 and ImageX2 0.
            var imageXFrontAlpha = normRotationX >= 0 ? 0 : Math.Abs(normRotationX/MaxAngle);
            var imageXBackAlpha =  normRotationX <= 0 ? 0 : Math.Abs(normRotationX/MaxAngle);
            
            if (imageXFrontAlpha > 0.5 || imageXBackAlpha > 0.5) 
                HelpsController.IsActionHappen = true;

            ImageX1.color = new Color(ImageX1.color.r, ImageX1.color.g, ImageX1.color.b, imageXFrontAlpha);
            ImageX2.color = new Color(ImageX2.color.r, ImageX2.color.g, ImageX2.color.b, imageXBackAlpha);
        }

        /// <summary>
        /// The blend is piecewise on Z: (0, 0.4) ramps ImageX1 up, (0.4, 0.6) holds it at 1, (0.6,
        /// 0.9) crossfades to ImageX2, and above 0.9 only ImageX2 shows. The bounds are open, so Z
        /// of exactly 0.4, 0.6 or 0.9, or any Z &lt;= 0, leaves both at 0.
        /// </summary>
        private void TrasformInDynamicMode()
        {
            var z = BanknoteTransformer.SignInfoScreen.AccelerometerInput.AveregeZ;
            float imageX1Alpha = 0;
            float imageX2Alpha = 0;

            // просчет альфца для imageX1
            if (z > 0 && z < 0.4)
            {
                imageX1Alpha = Math.Abs(z) / 0.4f;
            }

            if (z > 0.4 && z < 0.6)
            {
                imageX1Alpha = 1;
            }

            if (z > 0.6 && z < 0.9)
            {
                imageX1Alpha = Math.Abs(-z + 0.9f) / 0.3f;
                imageX2Alpha = Math.Abs(z - 0.6f) / 0.3f;
            }

            if (z > 0.9)
            {
                imageX2Alpha = 1;
            }
            
            // At z = 0.75 both alphas are 0.5, so the crossfade midpoint alone does not set the
            // flag.
            if (imageX1Alpha > 0.5 || imageX2Alpha > 0.5) 
                HelpsController.IsActionHappen = true;

            ImageX1.color = new Color(ImageX1.color.r, ImageX1.color.g, ImageX1.color.b, imageX1Alpha);
            ImageX2.color = new Color(ImageX2.color.r, ImageX2.color.g, ImageX2.color.b, imageX2Alpha);
            
        }
        
    }
}
