/*
 * Restarts the Vuforia camera once Vuforia has started and again on each resume from pause. It
 * then sets focus over the next two frames: normal focus first, then continuous autofocus on the
 * following frame. After that, Update does nothing until the next restart.
 */
using UnityEngine;
using Vuforia;

public class VuforiaCameraController : MonoBehaviour
{
    bool mVuforiaStarted;
    private bool _isNeedFocused;
    private bool _isNORMALFocused;
    private bool _isCONTINUOUSAUTOFocused;

    void Start()
    {
        var vArc = VuforiaARController.Instance;

        if (vArc != null)
        {
            vArc.RegisterVuforiaStartedCallback(StartAfterVuforia);
        }
    }

    void StartAfterVuforia()
    {
        mVuforiaStarted = true;
        InitCamera();
    }

    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            if (mVuforiaStarted)
            {
                InitCamera();
            }
        }
    }

    private void InitCamera()
    {
        CameraDevice.Instance.Stop();
        CameraDevice.Instance.Deinit();

        // Uses RGBA8888 in the Windows editor and RGB888 elsewhere. VuforiaToMat requests images
        // with the same choice, so the two must stay in step.
        var pixelFormat = Application.platform == RuntimePlatform.WindowsEditor
            ? Vuforia.Image.PIXEL_FORMAT.RGBA8888
            : Vuforia.Image.PIXEL_FORMAT.RGB888;
        CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_DEFAULT);
        CameraDevice.Instance.SetFrameFormat(pixelFormat, false);
        CameraDevice.Instance.SetFrameFormat(pixelFormat, true);
        CameraDevice.Instance.Start();

        SetAutofocus();
    }

    private void SetAutofocus()
    {
        _isNORMALFocused = false;
        _isCONTINUOUSAUTOFocused = false;
        _isNeedFocused = true;

    }

    public void Update()
    {
        if (!_isNeedFocused) { return; }

        if (!_isNORMALFocused)
        {
            // The result of SetFocusMode is ignored; the step counts as done even if the mode is
            // refused.
            if (CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL)) { }

            _isNORMALFocused = true;

        }
        else if (!_isCONTINUOUSAUTOFocused)
        {
            if (CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO)) { }

            _isCONTINUOUSAUTOFocused = true;
            _isNeedFocused = false;
        }
    }
}
