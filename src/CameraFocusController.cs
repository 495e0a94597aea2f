/*
 * Shows a black screen until Vuforia has started or reports a pause, and restores continuous
 * autofocus when the app resumes. The pause flag comes from a callback registered in Start, while
 * Update checks Vuforia's started state every frame.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraFocusController : MonoBehaviour
{
    public GameObject BlackScreen;
    private bool mVuforiaStarted = false;
    
    private bool IsVuforiaPause;

    // Use this for initialization
    public void Start()
    {
        var ctrl = Vuforia.VuforiaARController.Instance;
        if (ctrl != null) ctrl.RegisterOnPauseCallback(OnPauseCallBack);
    }

    private void OnPauseCallBack(bool isPause)
    {
        IsVuforiaPause = isPause;
    }

    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            // Only after Vuforia has started, as seen by the last Update; earlier resumes leave
            // focus unchanged.
            if (mVuforiaStarted)
            {
                SetAutofocus();
            }
        }

    }

    public void SetAutofocus()
    {
        Vuforia.CameraDevice.Instance.SetFocusMode(Vuforia.CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }

    public void Update()
    {
        var vuforiaStarted = Vuforia.VuforiaARController.Instance != null && Vuforia.VuforiaARController.Instance.HasStarted;
        mVuforiaStarted = vuforiaStarted;
        var isBlackScreenActive = BlackScreen.gameObject.activeSelf;

        // Not paused and not started: show it once; paused or started: hide it if shown.
        if (!IsVuforiaPause && !vuforiaStarted && !isBlackScreenActive)
        {
            BlackScreen.gameObject.SetActive(true);
            return;
        }
        if (IsVuforiaPause || vuforiaStarted)
        {
            if (isBlackScreenActive) 
                BlackScreen.gameObject.SetActive(false);
        }
    }
}
