/*
 * Lays out the detection scene's UI for portrait or landscape and for the device safe area. Update
 * checks the orientation every frame and redoes the layout only when the orientation changes or
 * IsNeedUpdate is set. It refreshes the safe area first, then applies the vertical or horizontal
 * layout, then the safe-area offsets, the menu panel and every StatusBarUiMover. The camera
 * layouts also set DetectSceneController.CamRotY, the target Y rotation that OnFindBanknote
 * compares tracked poses against. With IsDebug on, CurrentOrientation and IsIphoneX replace the
 * device's orientation and safe area.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scenes.DetectScene;
using System.Linq;

public class DetectSceneImposer : MonoBehaviour
{

    public bool IsDebug;
    public bool IsIphoneX;
    public int CurrentOrientation;
    public bool IsNeedUpdate = false;
    /// <summary>
    /// Writing this field directly does not schedule a relayout; only the IsCheckSignEnabled setter
    /// sets IsNeedUpdate.
    /// </summary>
    public bool _isCheckSignEnabled  = false;

    public bool IsCheckSignEnabled  {
      get { return _isCheckSignEnabled;  }
      set { _isCheckSignEnabled = value; IsNeedUpdate = true; }
    }

    private ScreenOrientation currentScreenOrientation;
    private SafeAreaValues currentSafeArea = new SafeAreaValues();


    public DetectSceneController DetectSceneController;

    public RectTransform CameraTopPanel;
    public RectTransform CameraBottomPanel;
    public GameObject CameraAppNotGarantTextVertical;
    public GameObject CameraAppNotGarantTextHorisontal;
    public RectTransform CameraCloseButton;
    public RectTransform BnkBorderContainer;
    public AspectRatioFitter BnkBorderAspectRatio;
    public MenuPanel MenuPanel;
    public RectTransform NominalAndModificationFoundText;
    public RectTransform ResultTopPanel;
    public RectTransform ResultTopPanelElements;
    public RectTransform CanvasTouchPanel;
    public RectTransform RezInfoContainer;
    public GameObject RezAppNotGarantTextVertical;
    public GameObject RezAppNotGarantTextHorisontal;
    public RectTransform ButtonsContainer;
    public RectTransform GoToSignsButtonContainer;
    public RectTransform ReturnButtonContainer;
    public RectTransform CheckSignButton;
    public RectTransform BnkIcon;
    public GameObject DebugPanel;
    public RectTransform BnkNameText;

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        AutoRotateInitier.InitAutoRotate();
        InitDebugPanel();
    }

    private void InitDebugPanel() {
        // GetInt returns 0 for a key that was never saved, so the debug panel stays hidden unless
        // IsDebug was stored as 1.
        var save =  PlayerPrefs.GetInt("IsDebug");
        if(DebugPanel != null) {
            DebugPanel.SetActive(save == 1);
        }
    }

    private void SetVerticalOrientation()
    {
        // Without a border container the camera part is skipped, but the result-screen layout
        // below is still applied.
        if(BnkBorderContainer != null) {
            SetCameraVerticalOrientation();
        }

        ResultTopPanel.sizeDelta = new Vector2(ResultTopPanel.sizeDelta.x, 270);

        CanvasTouchPanel.offsetMin = new Vector2(100, 0);
        CanvasTouchPanel.offsetMax = new Vector2(-100, 0);

        RezInfoContainer.anchorMin = new Vector2(0, 0);
        RezInfoContainer.anchorMax = new Vector2(1, 1);
        RezInfoContainer.offsetMin = new Vector2(0, 0);
        RezInfoContainer.offsetMax = new Vector2(0, 0);

        RezAppNotGarantTextVertical.SetActive(true);
        RezAppNotGarantTextHorisontal.SetActive(false);

        ButtonsContainer.anchorMin = new Vector2(0, 0);
        ButtonsContainer.anchorMax = new Vector2(1, 1);

        NominalAndModificationFoundText.anchorMin = new Vector2(0, 0.175f);
        NominalAndModificationFoundText.anchorMax = new Vector2(1, 0.575f);

        // With check-sign enabled the two buttons take the top and bottom 30%, leaving the band
        // from 0.3 to 0.7 between them; otherwise they split the height at 0.5.
        GoToSignsButtonContainer.anchorMin = new Vector2(0, IsCheckSignEnabled  ? 0.7f : 0.5f);
        GoToSignsButtonContainer.anchorMax = new Vector2(1, 1);
        ReturnButtonContainer.anchorMin = new Vector2(0, 0);
        ReturnButtonContainer.anchorMax = new Vector2(1, IsCheckSignEnabled  ? 0.3f : 0.5f);

        CameraAppNotGarantTextVertical.SetActive(true);
        CameraAppNotGarantTextHorisontal.SetActive(false);

        BnkIcon.localRotation = Quaternion.Euler(0, 0, 0);
        BnkIcon.localScale = Vector3.one;

    }

/// <summary>
/// Portrait camera frame: 180-unit top and bottom panels, a border raised by the bottom inset, a
/// 4:9 aspect ratio (the inverse of landscape's 2.25) and a target Y rotation of 90 degrees.
/// </summary>
private void SetCameraVerticalOrientation() {
        CameraTopPanel.sizeDelta = new Vector2(CameraTopPanel.sizeDelta.x, 180);
        CameraBottomPanel.sizeDelta = new Vector2(CameraBottomPanel.sizeDelta.x, 180);
        BnkBorderContainer.GetComponent<RectTransform>().offsetMin = new Vector2(80, 30 + currentSafeArea.Bottom);
        BnkBorderContainer.GetComponent<RectTransform>().offsetMax = new Vector2(-80, -210);
        BnkBorderAspectRatio.aspectRatio = 0.44444445f;
          this.DetectSceneController.CamRotY = 90f;
}

    private void SetHorisontalOrientation() {
        if(BnkBorderContainer != null) {
            SetCameraHorisontalOrientation();
        }

        ResultTopPanel.sizeDelta = new Vector2(ResultTopPanel.sizeDelta.x, 180);

        CanvasTouchPanel.offsetMin = new Vector2(0, 0);
        CanvasTouchPanel.offsetMax = new Vector2(0, -200);

        RezInfoContainer.anchorMin = new Vector2(0, 0.5f);
        RezInfoContainer.anchorMax = new Vector2(1, 1);
        RezInfoContainer.offsetMin = new Vector2(0, 0);
        RezInfoContainer.offsetMax = new Vector2(0, 0);

        RezAppNotGarantTextVertical.SetActive(false);
        RezAppNotGarantTextHorisontal.SetActive(true);

        ButtonsContainer.anchorMin = new Vector2(0, 0f);
        ButtonsContainer.anchorMax = new Vector2(1, 0.5f);

        NominalAndModificationFoundText.anchorMin = new Vector2(0, 0f);
        NominalAndModificationFoundText.anchorMax = new Vector2(1f, 0.46f);

        GoToSignsButtonContainer.anchorMin = new Vector2(0, 0f);
        // In landscape the same buttons sit side by side: 0 to 0.38 and 0.62 to 1 with check-sign
        // enabled, and halves otherwise.
        GoToSignsButtonContainer.anchorMax = new Vector2(IsCheckSignEnabled  ? 0.38f : 0.5f, 1);
        ReturnButtonContainer.anchorMin = new Vector2(IsCheckSignEnabled  ? 0.62f : 0.5f, 0);
        ReturnButtonContainer.anchorMax = new Vector2(1, 1);

        CameraAppNotGarantTextVertical.SetActive(false);
        CameraAppNotGarantTextHorisontal.SetActive(true);

        // Turns the icon a quarter turn and enlarges it 1.2 times; the portrait layout resets
        // both.
        BnkIcon.localRotation = Quaternion.Euler(0, 0, 90);
        BnkIcon.localScale = new Vector3(1.2f, 1.2f, 1.2f);
    }

    private void SetCameraHorisontalOrientation() {
        CameraTopPanel.sizeDelta = new Vector2(CameraTopPanel.sizeDelta.x, 140);
        CameraBottomPanel.sizeDelta = new Vector2(CameraBottomPanel.sizeDelta.x, 140);
        BnkBorderContainer.GetComponent<RectTransform>().offsetMin = new Vector2(80, 30 + currentSafeArea.Bottom);
        BnkBorderContainer.GetComponent<RectTransform>().offsetMax = new Vector2(-80, -160);
        BnkBorderAspectRatio.aspectRatio = 2.25f;
        // LandscapeLeft or Landscape targets a Y rotation of 0. Any other orientation that reaches
        // here, such as LandscapeRight, targets -180.
        if(currentScreenOrientation == ScreenOrientation.LandscapeLeft || currentScreenOrientation == ScreenOrientation.Landscape) {
          this.DetectSceneController.CamRotY = 0f;
        } else {
          this.DetectSceneController.CamRotY = -180f;
        }
    }

    /// <summary>
    /// In debug, IsIphoneX chooses fixed iPhone X insets for the current orientation, and no insets
    /// otherwise. Outside debug, GetSafeAreaBounds.GetSafeAreaValues supplies them.
    /// </summary>
    private SafeAreaValues GetSafeAreaValues() {
        if(IsDebug) {
            return IsIphoneX ? GetSafeAreaBounds.GetIPhoneXSafeAreaValues(currentScreenOrientation) : SafeAreaValues.Empty;
        } else {
            return GetSafeAreaBounds.GetSafeAreaValues();
        }
    }

    /// <summary>
    /// Moves edge elements inward by the insets. The bottom panel rises by the bottom inset, the
    /// close button shifts left by the right inset, and the bank name keeps a 250-unit gap plus the
    /// side inset on each side.
    /// </summary>
    private void UpdateElementsSafeArea() {
        CameraBottomPanel.anchoredPosition = new Vector2(CameraBottomPanel.anchoredPosition.x, currentSafeArea.Bottom);
        CameraCloseButton.anchoredPosition = new Vector2(-currentSafeArea.Right, CameraCloseButton.anchoredPosition.y);

        ResultTopPanelElements.offsetMin = new Vector2(currentSafeArea.Left, 0);
        ResultTopPanelElements.offsetMax = new Vector2(-currentSafeArea.Right, 0);

        BnkNameText.offsetMin = new Vector2(250 + currentSafeArea.Left, 0);
        BnkNameText.offsetMax = new Vector2(-(250 + currentSafeArea.Right), 0);
    }

    private void Update()
    {
        // In debug the integer is cast to ScreenOrientation, so it must hold one of that enum's
        // values.
        var newScreenOrientation = (ScreenOrientation) (IsDebug ? CurrentOrientation : (int) Screen.orientation);
        if(!IsNeedUpdate && newScreenOrientation == currentScreenOrientation) { return; }

        currentScreenOrientation = newScreenOrientation;
        // Refreshed before the layout methods run, because the camera layouts read
        // currentSafeArea.Bottom.
        currentSafeArea = GetSafeAreaValues();

        CheckSignButton.gameObject.SetActive(IsCheckSignEnabled);

        // Only the two portrait values choose the vertical layout; every other value gets the
        // horizontal one.
        if (newScreenOrientation == ScreenOrientation.Portrait || newScreenOrientation == ScreenOrientation.PortraitUpsideDown)
        {
            SetVerticalOrientation();

        } else {
            SetHorisontalOrientation();
        }

        UpdateElementsSafeArea();

        MenuPanel.UpdateOrientation(currentScreenOrientation, currentSafeArea);

        var bars = FindObjectsOfType<StatusBarUiMover>().ToList();
        bars.ForEach(item => item.InitStatusBar());

        // Cleared only after every step, so later frames return early until the orientation
        // changes or the flag is set again.
        IsNeedUpdate = false;
    }
}
