/*
 * Fades the OVI overlay in proportion to X tilt: alpha is |GetNormRotationX()| / 30, so a tilt of
 * ±15 gives 0.5, and anything beyond that raises HelpsController.IsActionHappen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scenes.SignInfoScreen.OVISign
{
    /// <summary>
    /// OVI демонстрация
    /// </summary>
    public class OviDemonstration : MonoBehaviour
    {
        public RawImage OviRawImage;
        public BanknoteTransformer BanknoteTransformer;
        
        public void Update()
        {
            if (BanknoteTransformer == null) return;

            var oviRawImage = OviRawImage.GetComponent<RawImage>();
            var alphaValue = Math.Abs(BanknoteTransformer.GetNormRotationX() / 30); // в [0-1]
            if (alphaValue > 0.5) 
                HelpsController.IsActionHappen = true;
            oviRawImage.color = new Color(oviRawImage.color.r, oviRawImage.color.g, oviRawImage.color.b, alphaValue);
        }
    }
}
