/*
 * Slides a glossy highlight across OVMI layers each frame by writing shader properties from the
 * banknote's tilt. Update refreshes the blue layer only while its mask resource is set and its
 * RawImage is active, and refreshes the plain glossy layer whenever its mask exists.
 * UpdateGlossyLinePosition combines the resource's origin, its movement limits and the tilt into
 * an offset, raises HelpsController.IsActionHappen on large moves, and passes the result to the
 * material as _AlphaX and _AlphaY.
 */
using System;
using Assets.Scripts.Db;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scenes.SignInfoScreen.OVMISign
{
    public class OVMIDemonstration : MonoBehaviour
    {
        public BanknoteTransformer BanknoteTransformer;
        public RawImage EmptyBackgroundRawImage;
        public RawImage BackgroundOVMIRawImage;
        public RawImage BlueOVMIRawImage;
        public RawImage GlossyOVMIRawImage;
        public SignResource BlueGlossyMaskSignResource;
        public SignResource GlossyMaskSignResource;
        public SignShowType SignShowType;
        
        public void Update()
        {
            if (BlueGlossyMaskSignResource != null && BlueOVMIRawImage.gameObject.activeSelf)
            {
                UpdateGlossyLinePosition(BlueGlossyMaskSignResource, BlueOVMIRawImage);
            }

            UpdateGlossyLinePosition(GlossyMaskSignResource, GlossyOVMIRawImage);
 
        }

        private void UpdateGlossyLinePosition(SignResource glossyMaskSignResource, RawImage glossyOVMIRawImage)
        {
            
            if (glossyMaskSignResource == null) return;
            
            // Missing coordinates or limits count as 0, so a resource with no limits keeps the
            // highlight at its origin.
            var xOriginValue = glossyMaskSignResource.pos_x != null ? (float) glossyMaskSignResource.pos_x : 0;
            var xMoveMinValue = glossyMaskSignResource.move_min_x != null ? (float) glossyMaskSignResource.move_min_x : 0;
            var xMoveMaxValue = glossyMaskSignResource.move_max_x != null ? (float) glossyMaskSignResource.move_max_x : 0;

            var yOriginValue = glossyMaskSignResource.pos_y != null ? (float)glossyMaskSignResource.pos_y : 0;
            var yMoveMinValue = glossyMaskSignResource.move_min_y != null ? (float)glossyMaskSignResource.move_min_y : 0;
            var yMoveMaxValue = glossyMaskSignResource.move_max_y != null ? (float)glossyMaskSignResource.move_max_y : 0;


            // Tilt is normalised by 30 and capped at 1. Y tilt drives horizontal movement and X
            // tilt drives vertical movement.
            var absoluteNormRotateY = Math.Abs(BanknoteTransformer.NormRotationY / 30);
            if (absoluteNormRotateY > 1) absoluteNormRotateY = 1;

            var absoluteNormRotateX = Math.Abs(BanknoteTransformer.NormRotationX / 30);
            if (absoluteNormRotateX > 1) absoluteNormRotateX = 1;

            // The sign picks the limit: NormRotationY <= 0 adds move_max_x, and a positive value
            // subtracts move_min_x. Vertical movement follows the same pattern with X tilt, using
            // move_max_y when X tilt is >= 0. Example: pos_x 0.1, move_max_x 0.2 and NormRotationY
            // -18 give a factor of 0.6 and posX 0.22.
            var posXValue = BanknoteTransformer.NormRotationY <= 0
                ? xOriginValue + xMoveMaxValue * absoluteNormRotateY
                : xOriginValue - xMoveMinValue * absoluteNormRotateY;
            var posYValue = BanknoteTransformer.NormRotationX >= 0
                ? yOriginValue + yMoveMaxValue * absoluteNormRotateX
                : yOriginValue - yMoveMinValue * absoluteNormRotateX;

            var deltaX = Math.Abs(posXValue - xOriginValue);
            var deltaY = Math.Abs(posYValue - yOriginValue);

            // The threshold is always half of move_max, whichever limit produced the offset. In
            // the example, deltaX 0.12 > 0.1 raises the flag.
            if (deltaX > xMoveMaxValue / 2 || deltaY > yMoveMaxValue / 2)
                HelpsController.IsActionHappen = true;

            // In OVMI2DMode both offsets go to the shader. Otherwise the horizontal offset is
            // pinned to 0 and the vertical one is clamped to [-0.3, 0.3].
            if (SignShowType == SignShowType.OVMI2DMode)
            {
                glossyOVMIRawImage.material.SetFloat("_AlphaX", posXValue);
                glossyOVMIRawImage.material.SetFloat("_AlphaY", posYValue);
            }
            else
            {
                if (posYValue < -0.3f) posYValue = -0.3f;
                if (posYValue > 0.3f) posYValue = 0.3f;

                glossyOVMIRawImage.material.SetFloat("_AlphaX", 0);
                glossyOVMIRawImage.material.SetFloat("_AlphaY", posYValue);
            }

        }
       
     
    }
}
