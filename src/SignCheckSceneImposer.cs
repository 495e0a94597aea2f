/*
 * Uses the same throttled orientation and safe-area polling as the result screen, but for the
 * check scene. Both orientation methods have empty bodies, so a relayout only moves the close
 * button, camera buttons, help area and the not-found warning by the safe-area insets, then
 * reinitialises every StatusBarUiMover.
 */
using System;
using System.Linq;
using Assets.Resources.StringResources;
using Assets.Scenes.FirstScene;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SignCheckSceneImposer : MonoBehaviour {
    public bool IsDebug;
    public bool IsIphoneX;
    public int CurrentOrientation;

    public bool IsNeedUpdate;
    ScreenOrientation currentScreenOrientation;
    SafeAreaValues currentSafeArea = new SafeAreaValues();

    public RectTransform CameraCloseButton;
    public RectTransform CameraButtons;
    public RectTransform AppHelps;

    public RectTransform BnkNotFoundWarningRect;
    
    void Start() {
        // The device sleeps by its own system setting.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    void SetVerticalOrientation() {
    }

    void SetHorisontalOrientation() {
    }

    #region Platform Depended

    SafeAreaValues GetSafeAreaValues() {
        if (IsDebug) {
            if (IsIphoneX) {
                return GetSafeAreaBounds.GetIPhoneXSafeAreaValues(currentScreenOrientation);
            }
            return SafeAreaValues.Empty;
        }
        return GetSafeAreaBounds.GetSafeAreaValues();
    }
    #endregion

    #region Update Safe Area
    void UpdateElementsSafeArea() {
        // Both button groups shift left by the right inset, keeping their vertical position.
        CameraCloseButton.anchoredPosition = new  Vector2(-currentSafeArea.Right, CameraCloseButton.anchoredPosition.y);
        CameraButtons.anchoredPosition = new Vector2(-currentSafeArea.Right, CameraButtons.anchoredPosition.y);

        AppHelps.offsetMin = new Vector2(currentSafeArea.Left, 0);
        AppHelps.offsetMax = new Vector2(-currentSafeArea.Right, 0);

        // The warning is raised by the bottom inset.
        BnkNotFoundWarningRect.anchoredPosition = new Vector2(0, currentSafeArea.Bottom);
    }
    #endregion

    DateTime lastUpdDt = DateTime.MinValue;
    void Update() {
        // Очень ресурсоемкая задача - решили стандартно опрашивать 1 раз в 200мс
        DateTime now = DateTime.Now;
        ScreenOrientation sOrientation = IsDebug ? (ScreenOrientation)CurrentOrientation : Screen.orientation;

        // An orientation change or a set IsNeedUpdate skips the 200 ms wait and relays out at
        // once.
        if (!IsNeedUpdate && sOrientation == currentScreenOrientation) {
            if ((now - lastUpdDt).TotalMilliseconds < 200) {
                return;
            }
            
            lastUpdDt = now;
            var safeArea = GetSafeAreaValues();
            if (SafeAreaValues.IsEquals(safeArea, currentSafeArea)) {
                return;
            }
            currentSafeArea = safeArea;
        }
        
        currentScreenOrientation = sOrientation;
        // Re-read so the full relayout uses fresh values after an orientation change.
        currentSafeArea = GetSafeAreaValues();
        lastUpdDt = now;
        IsNeedUpdate = false;

        if (sOrientation == ScreenOrientation.Portrait || sOrientation == ScreenOrientation.PortraitUpsideDown) {
            SetVerticalOrientation();
        }
        else {
            SetHorisontalOrientation();
        }

        UpdateElementsSafeArea();

        var statusBars = FindObjectsOfType<StatusBarUiMover>().ToList();
        statusBars.ForEach(item => {
            item.InitStatusBar();
        });
    }
}
