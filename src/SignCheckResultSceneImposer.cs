/*
 * Lays out the result screen for portrait or landscape and keeps elements clear of the device safe
 * area. Update checks orientation every frame: an orientation change or a set IsNeedUpdate relays
 * out at once, otherwise the safe area is re-read at most every 200 ms and a relayout happens only
 * when it differs. A relayout applies the portrait or landscape anchors, then the safe-area
 * offsets, then passes orientation and safe area to MenuPanel and reinitialises every
 * StatusBarUiMover. With IsDebug set, orientation comes from CurrentOrientation and the safe area
 * from GetIPhoneXSafeAreaValues or is empty.
 */
using System;
using System.Linq;
using Assets.Resources.StringResources;
using Assets.Scenes.FirstScene;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SignCheckResultSceneImposer : MonoBehaviour {
    public bool IsDebug;
    public bool IsIphoneX;
    /// <summary>
    /// Cast to ScreenOrientation in Update when IsDebug is set.
    /// </summary>
    public int CurrentOrientation;

    /// <summary>
    /// Setting this forces a full relayout on the next Update; Update clears it afterwards.
    /// </summary>
    public bool IsNeedUpdate;
    ScreenOrientation currentScreenOrientation;
    SafeAreaValues currentSafeArea = new SafeAreaValues();

    public MenuPanel MenuPanel;

    public RectTransform AppNotGarantText;

    public RectTransform ResultTopPanel;
    public RectTransform ResultTopPanelElements;
    public RectTransform CanvasTouchPanel;
    public RectTransform ButtonsContainer;

    public RectTransform GoToSignsButtonContainer;
    public RectTransform ReturnButtonContainer;
    public RectTransform RepeatButton;
    public GameObject DebugPanel;
    public RectTransform SignCheckResult;
    public RectTransform AudioButtons;
	public RectTransform NegResultInfoPanelPadding;


    void Start() {
        // The device sleeps by its own system setting.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        InitDebugPanel();
    }

    void InitDebugPanel() {
        // GetInt returns 0 for a missing key, so the panel stays hidden unless the stored value is
        // exactly 1.
        int isDebug = PlayerPrefs.GetInt("IsDebug");
        if (DebugPanel != null) {
            DebugPanel.SetActive(isDebug==1);
        }
    }

    /// <summary>
    /// Portrait: a 270 high top panel, the touch panel inset 100 on each side, Go to signs in the
    /// top 30% and Return in the bottom 30% of their area, and the result a 650 wide column between
    /// 17.5% and 57.5% of the height.
    /// </summary>
    void SetVerticalOrientation() {
        ResultTopPanel.sizeDelta = new Vector2(ResultTopPanel.sizeDelta.x, 270);
        CanvasTouchPanel.offsetMin = new Vector2(100, 0);
        CanvasTouchPanel.offsetMax = new Vector2(-100, 0);


        ButtonsContainer.anchorMin = new Vector2(0,0);
        ButtonsContainer.anchorMax = new Vector2(1, 1);

        AppNotGarantText.anchorMin = new Vector2(0, 0.575f);
        AppNotGarantText.anchorMax = new Vector2(1, 1);
        AppNotGarantText.offsetMin = new Vector2(250, 0);
        AppNotGarantText.offsetMax = new Vector2(-250, 0);

        GoToSignsButtonContainer.anchorMin = new Vector2(0, 0.7f);
        GoToSignsButtonContainer.anchorMax = new Vector2(1, 1);
        ReturnButtonContainer.anchorMin = new Vector2(0,0);
        ReturnButtonContainer.anchorMax = new Vector2(1, .3f);

        SignCheckResult.anchorMin = new Vector2(0.5f,.175f);
        SignCheckResult.anchorMax = new Vector2(0.5f, .575f);
        SignCheckResult.sizeDelta = new Vector2(650, SignCheckResult.sizeDelta.y);
		
		NegResultInfoPanelPadding.offsetMin = new Vector2(120, 0);
		NegResultInfoPanelPadding.offsetMax = new Vector2(-120, 0);
    }

    /// <summary>
    /// Landscape: a 180 high top panel, the touch panel shortened 200 at the top, buttons in the
    /// lower half split left 38% and right 38%, the result stretched over the bottom 46% with zero
    /// offsets, and wider 520 panel padding.
    /// </summary>
    void SetHorisontalOrientation() {
        ResultTopPanel.sizeDelta = new Vector2(ResultTopPanel.sizeDelta.x, 180);
        CanvasTouchPanel.offsetMin = new Vector2(0, 0);
        CanvasTouchPanel.offsetMax = new Vector2(0, -200); 



        ButtonsContainer.anchorMin = new Vector2(0,0);
        ButtonsContainer.anchorMax = new Vector2(1, .5f);



        AppNotGarantText.anchorMin = new Vector2(0, 0.575f);
        AppNotGarantText.anchorMax = new Vector2(1, 1);
        AppNotGarantText.offsetMin = new Vector2(250, 0);
        AppNotGarantText.offsetMax = new Vector2(-250, 0);

        GoToSignsButtonContainer.anchorMin = new Vector2(0, 0);
        GoToSignsButtonContainer.anchorMax = new Vector2(.38f, 1);
        ReturnButtonContainer.anchorMin = new Vector2(.62f, 0);
        ReturnButtonContainer.anchorMax = new Vector2(1, 1);


        SignCheckResult.anchorMin = new Vector2(0, 0);
        SignCheckResult.anchorMax = new Vector2(1, .46f);
		SignCheckResult.offsetMin = new Vector2(0, 0);
        SignCheckResult.offsetMax = new Vector2(0, 0);
	
		NegResultInfoPanelPadding.offsetMin = new Vector2(520, 0);
		NegResultInfoPanelPadding.offsetMax = new Vector2(-520, 0);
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
        ResultTopPanelElements.offsetMin = new Vector2(currentSafeArea.Left, 0);
        ResultTopPanelElements.offsetMax = new Vector2(-currentSafeArea.Right, 0);


        // Keeps the audio buttons 35 units inside the right safe edge.
        AudioButtons.anchoredPosition = new Vector2(-currentSafeArea.Right - 35, AudioButtons.anchoredPosition.y);
       
    }
    #endregion

    /// <summary>
    /// MinValue makes the first throttle check pass at once.
    /// </summary>
    private DateTime lastUpdDt = DateTime.MinValue;

    void Update() {

        DateTime now = DateTime.Now;
        var sOrientation = IsDebug ? (ScreenOrientation)CurrentOrientation : Screen.orientation;

        // Example: same orientation and 150 ms since the last check returns early; at 250 ms the
        // safe area is re-read and, if changed, the code falls through to a full relayout.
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
        // Read again here because the orientation branch above may not have read it.
        currentSafeArea = GetSafeAreaValues();
        lastUpdDt = now;
        IsNeedUpdate = false;

        // Only the two portrait values count as vertical; every other orientation value takes the
        // landscape layout.
        if (sOrientation == ScreenOrientation.Portrait || sOrientation == ScreenOrientation.PortraitUpsideDown) {
            SetVerticalOrientation();
        }
        else {
            SetHorisontalOrientation();
        }

        UpdateElementsSafeArea();
        MenuPanel.UpdateOrientation(currentScreenOrientation, currentSafeArea);

        // Status bar movers are reinitialised after the layout so they see the new positions.
        var statusBars = FindObjectsOfType<StatusBarUiMover>().ToList();
        statusBars.ForEach(item => {
            item.InitStatusBar();
        });
    }
}
