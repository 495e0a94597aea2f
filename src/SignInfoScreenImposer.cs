/*
 * Lays out the sign info screen for the current orientation and device safe area. Update polls the
 * orientation, or an inspector value in debug mode, and acts only when it changes. On a change it
 * fetches new safe-area insets and switches bar heights and description panel anchoring between
 * portrait and landscape. It then pushes elements in from the insets and tells the menu panel,
 * every status bar mover and every description panel controller in the scene to refresh. Start
 * applies the system sleep timeout and the auto-rotate setting.
 */
using System.Linq;
using Assets.Scenes.SettingsScene;
using Assets.Scripts;
using UnityEngine;

public class SignInfoScreenImposer : MonoBehaviour
{
    public RectTransform CanvasTop;
    public RectTransform CanvasDynamicTop;
    public RectTransform CanvasDynamicBottom;
    public RectTransform CanvasSignInfoScreen;
    public RectTransform TopPanelContent;
    public RectTransform DynamicTopPanelContent;
    public RectTransform CanvasBottom;
    public RectTransform CanvasLeftRightButtons;
    public RectTransform PanelDescriptionCanvas;
    public RectTransform PanelDescriptionContainer;
    public RectTransform DescriptionContent;
    public RectTransform HelpsCloseButton;
    public RectTransform AppHelpsPlaySignRound;
    public RectTransform AppHelpsDynamicModeRound;
    
    public MenuPanel MenuPanel;
    
    /// <summary>
    /// Last orientation laid out. It starts at the enum's default, so the first Update that sees a
    /// different orientation performs a full layout.
    /// </summary>
    public ScreenOrientation CurrentScreenOrientation;
    /// <summary>
    /// An integer cast to ScreenOrientation; it replaces the real screen orientation only when
    /// IsDebug is set.
    /// </summary>
    public int DeviceScreenOrientation;
    public bool IsIphoneX;
    public bool IsDebug;

    private SafeAreaValues currentSafeArea = new SafeAreaValues();
    
    // Use this for initialization
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        AutoRotateInitier.InitAutoRotate();
    }

    public bool IsHorisontal
    {
        get { return CurrentScreenOrientation == ScreenOrientation.Landscape || CurrentScreenOrientation == ScreenOrientation.LandscapeLeft || CurrentScreenOrientation == ScreenOrientation.LandscapeRight; }
    }

    /// <summary>
    /// Outside debug the platform values are used. In debug, IsIphoneX simulates that device's
    /// insets for the current orientation; otherwise there are no insets.
    /// </summary>
    private SafeAreaValues GetSafeAreaValues()
    {
        if (!IsDebug)
        {
            return GetSafeAreaBounds.GetSafeAreaValues();
        }

        if (IsIphoneX)
        {
            return GetSafeAreaBounds.GetIPhoneXSafeAreaValues(CurrentScreenOrientation);
        }

        return SafeAreaValues.Empty;        
    }
    
    /// <summary>
    /// Portrait layout: bars are 270 tall, and the description panel is stretched along the bottom
    /// edge at 850 high.
    /// </summary>
    private void SetVerticalOrientation()
    {
        CanvasTop.sizeDelta = new Vector2(CanvasTop.sizeDelta.x, 270);
        CanvasDynamicTop.sizeDelta = new Vector2(CanvasDynamicTop.sizeDelta.x, 270);
        CanvasDynamicBottom.sizeDelta = new Vector2(CanvasDynamicBottom.sizeDelta.x, 270);

        PanelDescriptionCanvas.anchorMin = new Vector2(0f, 0f);
        PanelDescriptionCanvas.anchorMax = new Vector2(1f, 0f);
        PanelDescriptionCanvas.offsetMin = new Vector2(0, 0);
        PanelDescriptionCanvas.offsetMax = new Vector2(0, 0);
        PanelDescriptionCanvas.sizeDelta = new Vector2(PanelDescriptionCanvas.sizeDelta.x, 850);
        PanelDescriptionContainer.offsetMax = new Vector2(0, 0);
    }

    /// <summary>
    /// Landscape layout: bars are 180 tall, and the description panel is docked to the right edge
    /// at 1200 wide and full height. Its container's top edge is moved 180 down, the same as the
    /// bar height.
    /// </summary>
    private void SetHorisontalOrientation()
    {
        CanvasTop.sizeDelta = new Vector2(CanvasTop.sizeDelta.x, 180);
        CanvasDynamicTop.sizeDelta = new Vector2(CanvasDynamicTop.sizeDelta.x, 180);
        CanvasDynamicBottom.sizeDelta = new Vector2(CanvasDynamicBottom.sizeDelta.x, 180);

        PanelDescriptionCanvas.anchorMin = new Vector2(1f, 0f);
        PanelDescriptionCanvas.anchorMax = new Vector2(1f, 1f);
        PanelDescriptionCanvas.offsetMin = new Vector2(0, 0);
        PanelDescriptionCanvas.offsetMax = new Vector2(0, 0);
        PanelDescriptionCanvas.sizeDelta = new Vector2(1200, 0);
        PanelDescriptionContainer.offsetMax = new Vector2(0, -180);
    }

    /// <summary>
    /// Offsets are inset by the safe area: left and bottom go into offsetMin, and right is negated
    /// into offsetMax. A right inset of 44 puts the close button at x 15 - 44 = -29.
    /// </summary>
    private void UpdateElementsSafeArea()
    {
        TopPanelContent.offsetMin = new Vector2(currentSafeArea.Left, 0);
        TopPanelContent.offsetMax = new Vector2(-currentSafeArea.Right, 0);

        DynamicTopPanelContent.offsetMin = new Vector2(currentSafeArea.Left, 0);
        DynamicTopPanelContent.offsetMax = new Vector2(-currentSafeArea.Right, 0);

        CanvasBottom.offsetMin = new Vector2(currentSafeArea.Left, currentSafeArea.Bottom);
        CanvasBottom.offsetMax = new Vector2(-currentSafeArea.Right, 0);

        CanvasLeftRightButtons.offsetMin = new Vector2(currentSafeArea.Left, 0);
        CanvasLeftRightButtons.offsetMax = new Vector2(-currentSafeArea.Right, 0);

        DescriptionContent.offsetMax = new Vector2(-currentSafeArea.Right, 0);

        HelpsCloseButton.anchoredPosition = new Vector2(15 - currentSafeArea.Right, 15);
        
        CanvasDynamicBottom.anchoredPosition = new Vector2(CanvasDynamicBottom.anchoredPosition.x, currentSafeArea.Bottom);

        AppHelpsPlaySignRound.anchoredPosition = new Vector2(0, 30 + currentSafeArea.Bottom);
        AppHelpsDynamicModeRound.anchoredPosition = new Vector2(-currentSafeArea.Right, currentSafeArea.Bottom);
    }
    
    void Update ()
    {
        // In debug, the inspector value stands in for the device orientation.
        var newScrOrientation = (ScreenOrientation) (IsDebug ? DeviceScreenOrientation : (int)Screen.orientation);
        if (newScrOrientation == CurrentScreenOrientation)
        {
            return;
        }
        
        CurrentScreenOrientation = newScrOrientation;

        currentSafeArea = GetSafeAreaValues();
        
        // Every orientation other than the two portrait ones, including Unknown and AutoRotation,
        // gets the landscape layout.
        if (CurrentScreenOrientation == ScreenOrientation.Portrait || CurrentScreenOrientation == ScreenOrientation.PortraitUpsideDown)
        {
            SetVerticalOrientation();
        }
        else
        {
            SetHorisontalOrientation();
        }
        
        // The insets come from currentSafeArea, so it must be refreshed before this call.
        UpdateElementsSafeArea();        
        
        MenuPanel.UpdateOrientation(CurrentScreenOrientation, currentSafeArea);

        // These scene-wide searches run only on an orientation change, not every frame.
        FindObjectsOfType<StatusBarUiMover>().ToList().ForEach(item => item.InitStatusBar());
        FindObjectsOfType<DescriptionPanelController>().ToList().ForEach(item => item.UpdatePanelOffsets());
    }
   
}
