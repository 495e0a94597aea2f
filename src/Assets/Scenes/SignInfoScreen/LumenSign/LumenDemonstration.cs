/*
 * Drives a lumen effect from BanknoteTransformer.LumenValue each frame. A back-side banknote
 * image, a gray mask and every child RawImage under BackImages and FrontImages get alpha tied to
 * that value. Nothing happens until the transformer, its SignInfoScreen and BanknoteData are all
 * present.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scenes.SignInfoScreen.LumenSign
{
    public class LumenDemonstration : MonoBehaviour
    {
        public GameObject BackImages;
        public GameObject FrontImages;
        public RawImage BackBanknote;
        public RawImage GrayMask;
        public BanknoteTransformer BanknoteTransformer;

        public void Update()
        {
            if (BanknoteTransformer == null || BanknoteTransformer.SignInfoScreen == null || BanknoteTransformer.SignInfoScreen.BanknoteData == null)
                return;

            var lumenValue = 0f;
            
            if (BanknoteTransformer != null)
            {
                lumenValue = BanknoteTransformer.LumenValue;
                
            }

            // The back image reaches at most 0.2 opacity at |lumen| = 1; a lumen of -0.5 gives
            // 0.1.
            var backImgOpacity = 0.2f * Math.Abs(lumenValue);
            BackBanknote.color = new Color(BackBanknote.color.r, BackBanknote.color.g, BackBanknote.color.b,
                backImgOpacity);
            // The mask uses the signed value, not its magnitude, for RGB and alpha. It is switched
            // off for polymer notes.
            GrayMask.color = new Color(lumenValue, lumenValue, lumenValue, lumenValue);
            if (BanknoteTransformer.SignInfoScreen.BanknoteData.modification_polymer)
            {
                GrayMask.enabled = false;
            }
            else
            {
                GrayMask.enabled = true;
            }

            // Children use the magnitude, and a magnitude above 0.5 raises the shared action flag.
            var intensity = Math.Abs(lumenValue);
            
            if (intensity > 0.5) 
                HelpsController.IsActionHappen = true;

            UpdateRawImageAComp(BackImages, intensity);
            UpdateRawImageAComp(FrontImages, intensity);
        }

        /// <summary>
        /// Sets alpha on each direct child that has a RawImage and keeps its RGB. Children without
        /// one, and deeper descendants, are left alone.
        /// </summary>
        private void UpdateRawImageAComp(GameObject images, float lumenAComp)
        {
            var count = images.transform.childCount;
            for (int childIndex = 0; childIndex < count; childIndex++)
            {
                var currentImg = images.transform.GetChild(childIndex);
                var currentRawImage = currentImg.GetComponent<RawImage>();
                if (currentRawImage == null) continue;
                currentRawImage.color = new Color(currentRawImage.color.r, currentRawImage.color.g,
                    currentRawImage.color.b, lumenAComp);
            }
        }
    }
}
