using System;
using Assets.Scripts.Db;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scenes.SignInfoScreen.SecurityThread
{
    /// <summary>
    /// Security thread: the two image sets in the thread's windows slide against each other with
    /// the note's tilt, by their resources' move ranges; the "with image" modes also fade in a third
    /// image.
    /// </summary>
    public class SecurityThreadDemonstration : MonoBehaviour
    {
        /// <summary>
        /// Tilt that gives the full move range.
        /// </summary>
        private const float MaxAngle = 30;

        public BanknoteTransformer BanknoteTransformer;
        public SignShowType SignShowType;
        public SignResource Set1SignResource;
        public SignResource Set2SignResource;
        public RawImage BgRawImage;
        public RawImage MaskRawImage;
        public RawImage Set1RawImage;
        public RawImage Set2RawImage;
        public RawImage Set3RawImage;

        public void Update()
        {
            if (BanknoteTransformer == null) return;

            // As in OVMI the axes are crossed: Y rotation moves the sets along x (2D modes only) and
            // X rotation along y. The value is capped at 1.
            var is2D = SignShowType == SignShowType.SecurityThread2DMode || SignShowType == SignShowType.SecurityThread2DModeWithImage;
            var normX = is2D ? Math.Max(-1, Math.Min(1, BanknoteTransformer.NormRotationY / MaxAngle)) : 0;
            var normY = Math.Max(-1, Math.Min(1, BanknoteTransformer.NormRotationX / MaxAngle));

            // The second set moves the opposite way.
            UpdateSetPosition(Set1RawImage, Set1SignResource, normX, normY);
            UpdateSetPosition(Set2RawImage, Set2SignResource, -normX, -normY);

            var intensity = Math.Max(Math.Abs(normX), Math.Abs(normY));
            if (intensity > 0.5)
                HelpsController.IsActionHappen = true;

            // The third image shows only in the "with image" modes, fading in with the tilt.
            var withImage = SignShowType == SignShowType.SecurityThread1DModeWithImage || SignShowType == SignShowType.SecurityThread2DModeWithImage;
            Set3RawImage.color = new Color(Set3RawImage.color.r, Set3RawImage.color.g, Set3RawImage.color.b, withImage ? intensity : 0);
        }

        private void UpdateSetPosition(RawImage setRawImage, SignResource setSignResource, float normX, float normY)
        {
            if (setSignResource == null) return;

            // Non-positive x values add move_max_x, positive ones subtract move_min_x (as in OVMI);
            // y adds move_max_y when positive and subtracts move_min_y when negative. Missing
            // values count as 0.
            var posX = normX <= 0
                ? (setSignResource.pos_x ?? 0) + (setSignResource.move_max_x ?? 0) * Math.Abs(normX)
                : (setSignResource.pos_x ?? 0) - (setSignResource.move_min_x ?? 0) * normX;
            var posY = normY >= 0
                ? (setSignResource.pos_y ?? 0) + (setSignResource.move_max_y ?? 0) * normY
                : (setSignResource.pos_y ?? 0) - (setSignResource.move_min_y ?? 0) * Math.Abs(normY);

            setRawImage.transform.localPosition = new Vector3(posX, posY, setSignResource.pos_z ?? 0);
        }
    }
}
