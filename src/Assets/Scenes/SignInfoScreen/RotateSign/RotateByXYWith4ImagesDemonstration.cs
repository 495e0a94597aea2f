/*
 * Four-image variant of the tilt crossfade. X tilt drives ImageX1 and ImageX2, Y tilt
 * independently drives ImageY1 and ImageY2, and each image fades in only for its own sign of
 * rotation, linearly over MaxAngle. Any alpha above 0.5 raises HelpsController.IsActionHappen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scenes.SignInfoScreen.RotateSign
{
    /// <summary>
    /// Демонстрация для эфектов типа
    /// Поворот OviMovingQuadrantSign
    /// с 4 изображениями
    /// </summary>
    public class RotateByXYWith4ImagesDemonstration : MonoBehaviour
    {
        private const float MaxAngle = 30;
        public RawImage ImageX1;
        public RawImage ImageX2;
        public RawImage ImageY1;
        public RawImage ImageY2;
        public BanknoteTransformer BanknoteTransformer;

        public void Update()
        {
            if (BanknoteTransformer == null) return;

            var normRotationX = BanknoteTransformer.GetNormRotationX(); // в [-30; 30]
            var normRotationY = BanknoteTransformer.GetNormRotationY(); // в [-30; 30]

            // Example: X tilt -12 and Y tilt 24 give ImageX1 0.4, ImageX2 0, ImageY1 0 and ImageY2
            // 0.8, which raises the flag.
            var imageXFrontAlpha = normRotationX >= 0 ? 0 : Math.Abs(normRotationX/MaxAngle);
            var imageXBackAlpha =  normRotationX <= 0 ? 0 : Math.Abs(normRotationX/MaxAngle);
            var imageYFrontAlpha = normRotationY >= 0 ? 0 : Math.Abs(normRotationY/MaxAngle);
            var imageYBackAlpha = normRotationY <= 0 ? 0 : Math.Abs(normRotationY/MaxAngle);
            
            if (imageXFrontAlpha > 0.5 || imageXBackAlpha > 0.5 || imageYFrontAlpha > 0.5 || imageYBackAlpha > 0.5) 
                HelpsController.IsActionHappen = true;

            ImageX1.color = new Color(ImageX1.color.r, ImageX1.color.g, ImageX1.color.b, imageXFrontAlpha);
            ImageX2.color = new Color(ImageX2.color.r, ImageX2.color.g, ImageX2.color.b, imageXBackAlpha);
            ImageY1.color = new Color(ImageY1.color.r, ImageY1.color.g, ImageY1.color.b, imageYFrontAlpha);
            ImageY2.color = new Color(ImageY2.color.r, ImageY2.color.g, ImageY2.color.b, imageYBackAlpha);

        }
    }
}
