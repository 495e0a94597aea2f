/*
 * Drives a two-shot capture flow on a NatCam preview. The first photo goes to
 * BnkModificationChecker.CheckBnkModification, and if it passes, a second photo is taken and both
 * go to SignChecker.CheckSign. The Show/Hide helpers switch between three UI states: first capture
 * button, second capture button, and no capture buttons. Each of these helpers also updates the
 * SignCheckerUI borders and restarts autofocus. The two captured Mats are held in photoPos1 and
 * photoPos2 between callbacks and are disposed when replaced or on reset. The ScanDebug methods
 * feed a stored test image into the same handlers without using the camera.
 */
using NatCamU.Core;
using NatCamU.Core.UI;
using Assets.SignCheck;
using Assets.SignCheck.BnkModificationCheck;
using OpenCVForUnity;
using UnityEngine;
using UnityEngine.UI;
using ScaleMode = NatCamU.Core.ScaleMode;

namespace NatCamU.Examples
{
    public class MiniCam : NatCamBehaviour
    {
        #region --Inspector--

        /// <summary>
        /// The Show/Hide helpers enable only one capture button at a time; ResetButton appears only
        /// in the final state and only when SignCheckerUI.IsDebug is set.
        /// </summary>
        [Header("UI")]
        public GameObject CapturePos1Button, CapturePos2Button, ResetButton;
        /// <summary>
        /// Receives the live NatCam preview in OnStart and again on every reset.
        /// </summary>
        public NatCamPreview panel;
        /// <summary>
        /// Set to AutoFocus and restarted on start and on each UI state change.
        /// </summary>
        public NatCamFocuser focuser;
        /// <summary>
        /// Shows the debug test image; only the ScanDebug methods activate it.
        /// </summary>
        public RawImage EditorPreview;

        public SignChecker SignChecker;
        public BnkModificationChecker BnkModificationChecker;

        /// <summary>
        /// Selects which side of the test image the first-position and one-shot debug scans load;
        /// the second-position scan uses the opposite value.
        /// </summary>
        public bool IsOrigDebugImg;

        #endregion
        /// <summary>
        /// Own the Mats handed to the capture callbacks. Each is disposed before being replaced and
        /// in ResetButtonClick, so the first-position Mat stays alive until the sign check uses it.
        /// </summary>
        Mat photoPos1 = null, photoPos2 = null;
        /// <summary>
        /// Texture currently shown in EditorPreview by the debug scans.
        /// </summary>
        Texture2D _editorTexture = null;

        #region --NatCamBehaviour / MonoBehaviour--

        /// <summary>
        /// Runs the base start first, then puts the UI into the first-capture state, which also
        /// clears the debug previews.
        /// </summary>
        public override void Start()
        {
            base.Start();
            SignChecker.SignCheckerUI.OnResetClick();
            ShowCapturePos1Button();
        }

        public override void OnStart()
        {
            // Fills the view with the preview at no rotation; ResetButtonClick repeats the same
            // call.
            panel.Apply(NatCam.Preview, Orientation.Rotation_0, ScaleMode.FillView);
            UpdateFocus();
            // Flash is switched on only when the camera reports support for it; otherwise
            // FlashMode is left unchanged.
            if(NatCam.Camera.IsFlashSupported)
                NatCam.Camera.FlashMode = FlashMode.On;
        }

        private void UpdateFocus()
        {
            // Called from OnStart and from every UI state change, so focus tracking restarts in
            // autofocus mode each time.
            focuser.focusMode = FocusMode.AutoFocus;
            focuser.StartTracking();
        }

        #endregion

        #region Canvas

        /// <summary>
        /// First-capture state: only CapturePos1Button is visible, and it is re-enabled because its
        /// click handler disabled it; the debug previews are cleared.
        /// </summary>
        private void ShowCapturePos1Button()
        {
            CapturePos1Button.gameObject.SetActive(true);
            CapturePos1Button.GetComponent<Button>().interactable = true;
            CapturePos2Button.gameObject.SetActive(false);
            ResetButton.gameObject.SetActive(false);
            SignChecker.SignCheckerUI.UpdateTopBnkBorder();
            UpdateFocus();
            ClearPreviewImages();
        }

        /// <summary>
        /// Second-capture state, entered only after the first photo passes the modification check.
        /// </summary>
        private void ShowCapturePos2Button()
        {
            CapturePos1Button.gameObject.SetActive(false);
            CapturePos2Button.gameObject.SetActive(true);
            CapturePos2Button.GetComponent<Button>().interactable = true;
            ResetButton.gameObject.SetActive(false);
            SignChecker.SignCheckerUI.ShowAngleBorderForBnk();
            UpdateFocus();
        }

        /// <summary>
        /// Final state after a failed first check or a passed sign check; outside debug mode no
        /// button of this class stays active.
        /// </summary>
        private void HideAllButtons()
        {
            CapturePos1Button.gameObject.SetActive(false);
            CapturePos2Button.gameObject.SetActive(false);
            if (SignChecker.SignCheckerUI.IsDebug)
            {
                ResetButton.gameObject.SetActive(true);
            }
            SignChecker.SignCheckerUI.HideAllBnkBorders();
            UpdateFocus();
        }

        /// <summary>
        /// Pos1Image and Pos2Image are only touched in debug mode.
        /// </summary>
        private void ClearPreviewImages()
        {
            //for desktop debug
            if (SignChecker.SignCheckerUI.IsDebug)
            {
                SignChecker.SignCheckerUI.Pos1Image.texture = null;
                SignChecker.SignCheckerUI.Pos2Image.texture = null;
            }
        }

        #endregion

        #region Button onClick Events

        // Capture Click
        public void CapturePhotoInFirstPosition()
        {
            // Stays disabled until the next ShowCapturePos1Button, so a second tap cannot start
            // another capture while one is pending.
            CapturePos1Button.GetComponent<Button>().interactable = false;
            // When SignChecker needs only one position, the photo goes to OnPhoto, whose body is
            // empty.
            if (SignChecker.IsNeedTwoPositionsForScan())
            {
                NatCam.CapturePhoto(OnPhotoInFirstPosition);
            }
            else 
            {
                NatCam.CapturePhoto(OnPhoto);
            }
        }

        // Photo capture event handler 
        private void OnPhotoInFirstPosition(Mat photo, Orientation orientation)
        {
            // Releases the previous first-position Mat before the new one takes its place; the
            // IsDisposed test skips one that is already freed.
            if (photoPos1 != null && ! photoPos1.IsDisposed)
            {
                photoPos1.Dispose();
            }

            photoPos1 = photo;

            if (SignChecker.SignCheckerUI.IsDebug)
            {
            }
            
            //проверка на модификацию купюры
            bool isBnkModification = BnkModificationChecker.CheckBnkModification(photo, SignChecker.CurrentBnkNominal);
            // A failed check ends the flow here. The Mat is disposed while photoPos1 still refers
            // to it, which is why later code tests IsDisposed before disposing.
            if (!isBnkModification)
            {
                HideAllButtons();
                photo.Dispose();
                return;
            }

            // Passed: the first photo stays in photoPos1 for CheckSign.
            ShowCapturePos2Button();
        }

        // Capture Click
        public void CapturePhotoInSecondPosition()
        {
            // Same guard as the first button; ShowCapturePos2Button re-enables it.
            CapturePos2Button.GetComponent<Button>().interactable = false;
            NatCam.CapturePhoto(OnPhotoInSecondPosition);
        }

        // Photo capture event handler 
        private void OnPhotoInSecondPosition(Mat photo, Orientation orientation)
        {
            // Replaces any previous second-position Mat in the same way as the first.
            if (photoPos2 != null && !photoPos2.IsDisposed)
            {
                photoPos2.Dispose();
            }

            photoPos2 = photo;

            if (SignChecker.SignCheckerUI.IsDebug)
            {
            }

            //проверка на два тона
            if (SignChecker.CheckSign(photoPos1, photoPos2))
            {
                // Both shots passed CheckSign: the flow stays in the final state with both Mats
                // still held.
                HideAllButtons();
            }
            else
            {
                // A failed sign check returns to the first-capture state and frees both Mats.
                ResetButtonClick();
            }

        }

        /// <summary>
        /// Restores the first-capture state and the preview, disposes and nulls both held Mats,
        /// then resets the SignCheckerUI; a failed sign check also lands here.
        /// </summary>
        public void ResetButtonClick()
        {
            ShowCapturePos1Button();
            panel.Apply(NatCam.Preview, Orientation.Rotation_0, ScaleMode.FillView);
            if (photoPos1 != null && !photoPos1.IsDisposed)
            {
                photoPos1.Dispose();
                photoPos1 = null;
            }
            if (photoPos2 != null && !photoPos2.IsDisposed)
            {
                photoPos2.Dispose();
                photoPos2 = null;
            }
            SignChecker.SignCheckerUI.OnResetClick();
        }

        // Photo capture event handler 
        private void OnPhoto(Mat photo, Orientation orientation)
        {
        }

        #endregion

        #region --Helper Methods

        /// <summary>
        /// Loads the test image for the selected value, shows a resized copy in EditorPreview, and
        /// passes a flipped Mat of the full-size image to OnPhoto.
        /// </summary>
        private void ScanDebugImage()
        {
            // Dropdown index 0 selects 5000, index 1 selects 2000, and any other index selects
            // 1000.
            int nominal = SignChecker.SignCheckerUI.BnkDropdown.value == 0 ? 5000 : 
                SignChecker.SignCheckerUI.BnkDropdown.value == 1 ? 2000 : 1000;
            int coeff = 1;
            bool isOrigFront = IsOrigDebugImg;

            System.DateTime t1 = System.DateTime.Now;
            Texture2D origDebugImg = TestImage.GetBnkTexture(nominal, coeff, isOrigFront);
            System.DateTime t2 = System.DateTime.Now;

            int width = 1400;
            // Scales to a width of 1400 while keeping the aspect ratio: a 2800 by 1400 image has a
            // ratio of 2.0, so its height becomes 700.
            Texture2D origDebugImgScaled = OpenCvUtils.GetResizeTexture(origDebugImg, width, System.Convert.ToInt32(width / ((double)origDebugImg.width / (double)origDebugImg.height)));
            System.DateTime t3 = System.DateTime.Now;

            //drawTexture on EditorPreview
            EditorPreview.gameObject.SetActive(true);
            if (_editorTexture != null)
                _editorTexture.LoadImage(new byte[0]);
            _editorTexture = origDebugImgScaled;
            EditorPreview.texture = _editorTexture;

            //save mat by flip image
            Texture2D flipTexture = OpenCvUtils.GetFlipTexture(origDebugImg);
            // The Mat is built from the flipped texture, while the preview shows the unflipped,
            // resized one.
            Mat photo = OpenCvUtils.GetOpenCVMat(flipTexture);
            OnPhoto(photo, Orientation.Rotation_0);

            System.DateTime t4 = System.DateTime.Now;
            // Elapsed milliseconds for loading, resizing and the remaining steps are kept in
            // locals only.
            double a1 = (t2 - t1).TotalMilliseconds;//load orig image
            double a2 = (t3 - t2).TotalMilliseconds;//resize image
            double a3 = (t4 - t3).TotalMilliseconds;//other all actions
        }

        /// <summary>
        /// Feeds the test image of the side chosen by IsOrigDebugImg straight into
        /// OnPhotoInFirstPosition, bypassing the camera, so the modification check and state change
        /// run as for a real capture. EditorPreview gets a blank 1 by 1 texture instead of the
        /// image.
        /// </summary>
        private void ScanDebugImageInFrontPosition()
        {
            int nominal = SignChecker.SignCheckerUI.BnkDropdown.value == 0 ? 5000 :
        SignChecker.SignCheckerUI.BnkDropdown.value == 1 ? 2000 : 1000;
            int coeff = 1;
            bool isOrigFront = IsOrigDebugImg;

            System.DateTime t1 = System.DateTime.Now;
            Texture2D origDebugImg = TestImage.GetBnkTexture(nominal, coeff, isOrigFront);
            System.DateTime t2 = System.DateTime.Now;

            int width = 1400;
            System.DateTime t3 = System.DateTime.Now;

            //drawTexture on EditorPreview
            EditorPreview.gameObject.SetActive(true);
            if (_editorTexture != null)
                _editorTexture.LoadImage(new byte[0]);
            _editorTexture = new Texture2D(1, 1);
            EditorPreview.texture = _editorTexture;

            Mat photo = OpenCvUtils.GetOpenCVMat(origDebugImg);
            OnPhotoInFirstPosition(photo, Orientation.Rotation_0);

            System.DateTime t4 = System.DateTime.Now;
            double a1 = (t2 - t1).TotalMilliseconds;//load orig image
            double a2 = (t3 - t2).TotalMilliseconds;//resize image
            double a3 = (t4 - t3).TotalMilliseconds;//other all actions
        }

        /// <summary>
        /// Loads the side opposite to ScanDebugImageInFrontPosition and passes it to
        /// OnPhotoInSecondPosition, which reads photoPos1 as set by an earlier first-position scan
        /// or capture.
        /// </summary>
        private void ScanDebugImageInSecondPosition()
        {
            int nominal = SignChecker.SignCheckerUI.BnkDropdown.value == 0 ? 5000 :
        SignChecker.SignCheckerUI.BnkDropdown.value == 1 ? 2000 : 1000;
            int coeff = 1;
            bool isOrigFront = IsOrigDebugImg;

            System.DateTime t1 = System.DateTime.Now;
            Texture2D origDebugImg = TestImage.GetBnkTexture(nominal, coeff, !isOrigFront);
            System.DateTime t2 = System.DateTime.Now;

            int width = 1400;
            System.DateTime t3 = System.DateTime.Now;

            //drawTexture on EditorPreview
            EditorPreview.gameObject.SetActive(true);
            if (_editorTexture != null)
                _editorTexture.LoadImage(new byte[0]);
            _editorTexture = new Texture2D(1, 1);
            EditorPreview.texture = _editorTexture;

            Mat photo = OpenCvUtils.GetOpenCVMat(origDebugImg);
            OnPhotoInSecondPosition(photo, Orientation.Rotation_0);

            System.DateTime t4 = System.DateTime.Now;
            double a1 = (t2 - t1).TotalMilliseconds;//load orig image
            double a2 = (t3 - t2).TotalMilliseconds;//resize image
            double a3 = (t4 - t3).TotalMilliseconds;//other all actions
        }

        public void ToggleTorchMode()
        {
            // Any mode other than Off switches the torch off; only Off switches it on.
            NatCam.Camera.TorchMode = NatCam.Camera.TorchMode == Switch.Off ? Switch.On : Switch.Off;
        }

        public void Update()
        {
        }

        /// <summary>
        /// Pauses the camera before releasing it when the object is destroyed.
        /// </summary>
        public void OnDestroy()
        {
            NatCam.Pause();
            NatCam.Release();
        }
        #endregion
    }
}
