/*
 * Checks camera and storage permissions before opening the detection flow, and shows a warning
 * panel when access is missing. OpenAutoDetectScene saves the scene to return to and reads both
 * permission states. It then loads the detection scene, requests the missing permissions, or shows
 * a warning naming what cannot be granted. Each request callback re-reads both states and either
 * loads or warns. IsWarningActivated stays true for half a second after the warning closes, timed
 * in Update from the close time.
 */
using System;
using Assets.Scripts;
using static Assets.Scripts.DataTransferer;
using Assets.Resources.StringResources;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public class AutoDetectLoadController: MonoBehaviour
{
    public Text WarningTextEl;
    public GameObject AutoDetectWarning;
    public PermissionProvider PermissionProvider;
    private Scenes _backScene;
    public bool IsWarningActivated;
    private DateTime? _warningDeActivatedTime;

    void Start()
    {
        // Closing here also starts the 500 ms timer, so IsWarningActivated ends false shortly
        // after the scene starts.
        CloseWarning();
    }

    public void OpenAutoDetectScene(Scenes backScene)
    {
        // _backScene is kept until a load happens, since permission results can arrive later
        // through callbacks.
        _backScene = backScene;
        OpenAutoDetectSceneForAndroid();
    }

    private void OpenAutoDetectSceneForAndroid()
    {
        var cameraPermissionState = AndroidPermissionHelper.GetPermissionState(AndroidPermission.Camera);
        var filesPermissionState = AndroidPermissionHelper.GetPermissionState(AndroidPermission.Files);

        // Example: camera Accepted with files NotAccepted requests only Files; camera NotPossible
        // with files Accepted shows the camera-only warning.
        if (cameraPermissionState == PermissionState.Accepted && filesPermissionState == PermissionState.Accepted)
        {
            LoadAutoDetectScene();
        }
        else if (cameraPermissionState == PermissionState.Accepted)
        {
            if (filesPermissionState == PermissionState.NotAccepted)
            {
                AndroidPermissionHelper.RequestPermission(PermissionProvider, OnAndroidPermissionRequestResult, AndroidPermission.Files);
            }
            else if (filesPermissionState == PermissionState.NotPossible)
            {
                ActivateWarning(false, true);
            }
        }
        else if (filesPermissionState == PermissionState.Accepted)
        {
            if (cameraPermissionState == PermissionState.NotAccepted)
            {
                AndroidPermissionHelper.RequestPermission(PermissionProvider, OnAndroidPermissionRequestResult, AndroidPermission.Camera);
            }
            else if (cameraPermissionState == PermissionState.NotPossible)
            {
                ActivateWarning(true, false);
            }
        }
        else if (cameraPermissionState == PermissionState.NotAccepted && filesPermissionState == PermissionState.NotAccepted)
        {
            AndroidPermissionHelper.RequestPermission(PermissionProvider, OnAndroidPermissionRequestResult, AndroidPermission.Camera);
            AndroidPermissionHelper.RequestPermission(PermissionProvider, OnAndroidPermissionRequestResult2, AndroidPermission.Files);
        }
        else if (cameraPermissionState == PermissionState.NotPossible || filesPermissionState == PermissionState.NotPossible)
        {
            ActivateWarning(true, true);
        }
    }

    public void OnAndroidPermissionRequestResult(PermissionState state)
    {
        OpenAutoDetectSceneForAndroidIfCheck();
    }

    public void OnAndroidPermissionRequestResult2(PermissionState state)
    {
        OpenAutoDetectSceneForAndroidIfCheck();
    }

    private void OpenAutoDetectSceneForAndroidIfCheck()
    {
        var cameraPermissionState = AndroidPermissionHelper.GetPermissionState(AndroidPermission.Camera);
        var filesPermissionState = AndroidPermissionHelper.GetPermissionState(AndroidPermission.Files);

        if (cameraPermissionState == PermissionState.Accepted && filesPermissionState == PermissionState.Accepted)
        {
            LoadAutoDetectScene();
        }
        else
        {
            // Any permission not yet Accepted after the request, whether NotAccepted or
            // NotPossible, is named in the warning.
            ActivateWarning(cameraPermissionState != PermissionState.Accepted, filesPermissionState != PermissionState.Accepted);
        }
    }

    private void OpenAutoDetectSceneForIOS()
    {
        iOSCameraPermission.VerifyPermission(gameObject.name, "IOSCameraPermissionCallback");
    }

    private void IOSCameraPermissionCallback(string permissionWasGranted)
    {
        // The native side reports the result as a string, and only the exact value "true" counts
        // as granted.
        if (permissionWasGranted == "true")
        {
            LoadAutoDetectScene();
        }
        else
        {
            ActivateWarning(true, false);
        }
    }

    public void CloseWarning()
    {
        AutoDetectWarning.gameObject.SetActive(false);
        InitWarningText(false, false);
        _warningDeActivatedTime = DateTime.Now;
    }

    public void OpenAppSettings()
    {
        CloseWarning();
        AndroidPermissionHelper.OpenAppSettings();
    }

    private void ActivateWarning(bool isCameraWarning, bool isFilesWarning)
    {
        InitWarningText(isCameraWarning, isFilesWarning);
        AutoDetectWarning.gameObject.SetActive(true);
        _warningDeActivatedTime = null;
        IsWarningActivated = true;
    }

    private void InitWarningText(bool isCameraWarning, bool isFilesWarning)
    {
        if (isCameraWarning && isFilesWarning)
        {
            WarningTextEl.text = StringResourcesHelper.GetResource(StringResources.NotAccesToCameraAndFiles);
        }
        else if (isCameraWarning)
        {
            WarningTextEl.text = StringResourcesHelper.GetResource(StringResources.NotAccesToCamera);
        }
        else if (isFilesWarning)
        {
            WarningTextEl.text = StringResourcesHelper.GetResource(StringResources.NotAccesToFiles);
        }
        else
        {
            WarningTextEl.text = string.Empty;
        }
    }

    private void LoadAutoDetectScene()
    {
        // Vuforia is initialized and BackScene is set before the scene load, which passes false as
        // the back-action flag.
        VuforiaRuntime.Instance.InitVuforia();
        BackScene = _backScene;
        AutoDetectSceneOpen.OpenAutoDetectScene(false);
    }

    public void Update()
    {
        if (_warningDeActivatedTime == null)
            return;

        // Example: if the warning closes at time t, the flag clears on the first frame after t
        // plus 500 ms. ActivateWarning nulls the timer, so the flag stays set while the panel is
        // open.
        if ((DateTime.Now - _warningDeActivatedTime.Value).TotalMilliseconds > 500)
        {
            _warningDeActivatedTime = null;
            IsWarningActivated = false;
        }
    }
}
