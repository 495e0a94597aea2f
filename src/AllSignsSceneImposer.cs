/*
 * Lays out a banknote viewer for the current screen orientation and keeps its zoom and pan in
 * range. Update checks the orientation each frame, from Screen.orientation or, with IsDebug, from
 * DeviceScreenOrientation, and acts only on a change: it reloads the safe area, runs the landscape
 * or portrait setup, then has each StatusBarUiMover, the MenuPanel and each SignButton child
 * adapt. Both setups call InitBnkSizes first to turn and scale the note images. Every write to
 * ZoomCf, DeltaX or DeltaY re-clamps the pan to a range that grows with zoom, and UpdateBnkOffsets
 * turns those values into the touch area's offsets.
 */
using System.Linq;
using Assets.Scripts;
using static Assets.Scripts.DataTransferer;
using TMPro;
using UnityEngine;
using Image = UnityEngine.UI.Image;
using Button = UnityEngine.UI.Button;
using ZXing.Aztec;
using UnityEngine.UI;

public class AllSignsSceneImposer : MonoBehaviour
{

    /// <summary>
    /// Unity serializes these public references from the scene; the layout methods dereference them
    /// directly, so each must be assigned before the first Update.
    /// </summary>
    public RectTransform ButtonsPanel;
    public RectTransform CanvasTop;
    public RectTransform TopPanelContent;
    public RectTransform PanelDescriptionContainer;
    public RectTransform PanelDescriptionCanvas;
    public GameObject SignButtons;
    public GameObject CanvasTouchContent;
    public GameObject FrontImage;
    public GameObject ReverseImage;
    public GameObject FrontImageShadow;
    public GameObject ReverseImageShadow;
    public GameObject BanknoteCanvas;
    public GameObject MenuPanel;
    public RectTransform ButtonBnkInfo;
    public GameObject RotateButton;
    public GameObject RotateIcon;
    public GameObject StaticRotateButton;
    public GameObject StaticRotateIcon;
    public RectTransform CloseModificationBottomBtn;
    public RectTransform CloseModificationTopBtn;
    public RectTransform ModificationsContainer;
    public RectTransform SignTypesContainer;
    public GameObject CloseForIosButton;
    public GameObject BnkNameText;
    public GameObject ModificationButton;
    public RectTransform DescriptionContent;
    public RectTransform ModHelpRoundTransform;
    public RectTransform SignTypeHelpRoundTransform;
    public RectTransform BnkBgHelpTransform;

    /// <summary>
    /// Only the ratio of this size is used: IsVerticalBnk compares its sides and InitBnkSizes
    /// derives aspect ratios from it, e.g. the default 1800 by 800 gives 2.25 and an inverse of
    /// about 0.444.
    /// </summary>
    public Vector2 BnkSize = new Vector2(1800, 800);

    /// <summary>
    /// Replaced on each orientation change in Update; the layout methods read its Left, Right and
    /// Bottom insets.
    /// </summary>
    private SafeAreaValues currentSafeArea = new SafeAreaValues();
    /// <summary>
    /// Base margins of the touch area in UpdateBnkOffsets; the orientation setups overwrite
    /// offsetTop and offsetBottom (320 and 270 in portrait, 300 and 300 in landscape), so the
    /// initial values here last only until the first Update.
    /// </summary>
    private float offsetLeft = 50f;
    private float offsetRight = 50f;
    private float offsetTop = 324f;
    private float offsetBottom = 270f;

    /// <summary>
    /// Starts as null so the first Update always sees a change and lays the scene out.
    /// </summary>
    private ScreenOrientation? currentScreenOrientation = null;

    public int DeviceScreenOrientation; // 1 - Portrait, 3 - LandscapeLeft, 4 - Landscape Right

    /// <summary>
    /// Upper bound for ZoomCf; NormalizeDeltaXY divides by it to get a zoom ratio from 0 to 1.
    /// </summary>
    private float maxZoomCf = 1500f; 

    /// <summary>
    /// Pan limits at full zoom, reset by the orientation setups to ±1050 and ±2250 in portrait and
    /// ±1350 and ±2750 in landscape.
    /// </summary>
    private float minDeltaX = -1050f;

    private float maxDeltaX = 1050f;

    private float minDeltaY = -2250f;

    private float maxDeltaY = 2250f;

    /// <summary>
    /// True only when the note is taller than wide; a square size counts as not vertical.
    /// </summary>
    public bool IsVerticalBnk
    {
        get
        {
            return BnkSize.x < BnkSize.y;
        }

    }

    // Use this for initialization
    void Start()
    {
        // The screen dims as the device's own setting says.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        // Unity runs Start once before the first Update, so this setup happens before the
        // orientation is first read.
        AutoRotateInitier.InitAutoRotate();
    }

    public bool IsIos = false;

    public bool IsIphoneX = false;

    /// <summary>
    /// IsDebug swaps the real orientation and safe area for DeviceScreenOrientation and the
    /// IsIphoneX values; together with IsIos it also shows the close button.
    /// </summary>
    public bool IsDebug = false;

    /// <summary>
    /// Public backing fields for ZoomCf, DeltaX and DeltaY; writing them directly skips the
    /// clamping the properties do.
    /// </summary>
    public float zoomCf = 0f;

    public float deltaX = 0f;

    public float deltaY = 0f;

    public float ZoomCf
    {
        get
        {
            return zoomCf;
        }
        // Clamps zoom to 0..maxZoomCf, then re-clamps the pan because its limits scale with zoom:
        // setting 2000 stores 1500, and setting -5 stores 0, which shrinks both pan ranges to zero
        // and so resets deltaX and deltaY to 0.
        set
        {
            if (value >= maxZoomCf)
            {
                zoomCf = maxZoomCf;
                NormalizeDeltaXY(IsHorisontal);
                return;
            }
            if (value <= 0)
            {
                zoomCf = 0;
                NormalizeDeltaXY(IsHorisontal);
                return;
            }
            zoomCf = value;
            NormalizeDeltaXY(IsHorisontal);
        }
    }

    /// <summary>
    /// True for either landscape orientation; false in portrait and while currentScreenOrientation
    /// is still null.
    /// </summary>
    public bool IsHorisontal
    {
        get
        {
            return (currentScreenOrientation == ScreenOrientation.LandscapeLeft || currentScreenOrientation == ScreenOrientation.LandscapeLeft || currentScreenOrientation == ScreenOrientation.LandscapeRight);
        }
    }

    /// <summary>
    /// Scales the full-zoom pan limits by ZoomCf / maxZoomCf and clamps both deltas; when
    /// isHorisontal is true deltaX takes the Y limits and deltaY the X limits. In portrait at
    /// ZoomCf 750 the ratio is 0.5, so deltaX stays within ±525 and deltaY within ±1125; in
    /// landscape at 750, deltaX stays within ±1375 and deltaY within ±675.
    /// </summary>
    private void NormalizeDeltaXY(bool isHorisontal)
    {
        float zoomRatio = ZoomCf / maxZoomCf;
        float minX = (isHorisontal ? minDeltaY : minDeltaX) * zoomRatio;
        float maxX = (isHorisontal ? maxDeltaY : maxDeltaX) * zoomRatio;
        float minY = (isHorisontal ? minDeltaX : minDeltaY) * zoomRatio;
        float maxY = (isHorisontal ? maxDeltaX : maxDeltaY) * zoomRatio;
        if (deltaX <= minX) deltaX = minX;
        if (deltaX >= maxX) deltaX = maxX;
        if (deltaY <= minY) deltaY = minY;
        if (deltaY >= maxY) deltaY = maxY;
    }

    public float DeltaX
    {
        get
        {
            return deltaX;
        }
        // Each pan write is clamped at once against the current zoom, so any value set at zero
        // zoom is stored as 0.
        set
        {
            deltaX = value;
            NormalizeDeltaXY(IsHorisontal);
        }
    }

    public float DeltaY
    {
        get
        {
            return deltaY;
        }
        // Same clamping as DeltaX.
        set
        {
            deltaY = value;
            NormalizeDeltaXY(IsHorisontal);
        }
    }

    /// <summary>
    /// Turns and scales the front and reverse images in one of four cases, by note shape and by
    /// currentScreenOrientation, which must be set first. A wide note on a portrait screen or an
    /// upright note on a landscape screen is rotated a quarter turn, and the canvas then takes the
    /// inverse aspect; otherwise no quarter turn is applied. The reverse image is flipped either by
    /// a half turn about the X or Y axis or by a negative scale.
    /// </summary>
    public void InitBnkSizes()
    {
        if (!IsVerticalBnk)
        {
            if (currentScreenOrientation == ScreenOrientation.LandscapeLeft || currentScreenOrientation == ScreenOrientation.LandscapeLeft || currentScreenOrientation == ScreenOrientation.LandscapeRight)
            {

                // Only when TransferObject.Side is "2" does the canvas Animator jump to a state;
                // the state name differs by branch.
                if (TransferObject.Side == "2") BanknoteCanvas.GetComponent<Animator>().Play("OnRHorisontal");
                FrontImage.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);
                ReverseImage.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 180, 0);
                float bnkAspect = BnkSize.x / BnkSize.y;
                BanknoteCanvas.GetComponent<UnityEngine.UI.AspectRatioFitter>().aspectRatio = bnkAspect;
                FrontImage.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                ReverseImage.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                FrontImage.GetComponent<UnityEngine.UI.AspectRatioFitter>().aspectRatio = bnkAspect;
                ReverseImage.GetComponent<UnityEngine.UI.AspectRatioFitter>().aspectRatio = bnkAspect;
            }
            else
            {
                // Portrait with a wide note: the images turn -90° about Z and scale by the inverse
                // aspect, e.g. 1800 by 800 gives a canvas ratio and image scale of about 0.444.
                if (TransferObject.Side == "2") BanknoteCanvas.GetComponent<Animator>().Play("OnRVertical");
                FrontImage.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, -90);
                ReverseImage.GetComponent<RectTransform>().localRotation = Quaternion.Euler(180, 0, -90);
                float bnkAspect = BnkSize.x / BnkSize.y;
                float bnkAspectInverse = BnkSize.y / BnkSize.x;
                BanknoteCanvas.GetComponent<UnityEngine.UI.AspectRatioFitter>().aspectRatio = bnkAspectInverse;
                FrontImage.GetComponent<RectTransform>().localScale = new Vector3(bnkAspectInverse, bnkAspectInverse, 1);
                ReverseImage.GetComponent<RectTransform>().localScale = new Vector3(bnkAspectInverse, bnkAspectInverse, 1);
                FrontImage.GetComponent<UnityEngine.UI.AspectRatioFitter>().aspectRatio = bnkAspect;
                ReverseImage.GetComponent<UnityEngine.UI.AspectRatioFitter>().aspectRatio = bnkAspect;
            }
            // Shadow scales are fixed numbers per note shape and do not follow BnkSize.
            FrontImageShadow.GetComponent<RectTransform>().localScale = new Vector3(1.074f, 2.4166f, 1);
            FrontImageShadow.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);
            ReverseImageShadow.GetComponent<RectTransform>().localScale = new Vector3(1.074f, 2.4166f, 1);
            ReverseImageShadow.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);
        } 
        else
        {

            if (currentScreenOrientation == ScreenOrientation.LandscapeLeft || currentScreenOrientation == ScreenOrientation.LandscapeLeft || currentScreenOrientation == ScreenOrientation.LandscapeRight)
            {
                // Landscape with an upright note: front turns +90° and reverse -90° about Z, the
                // reverse also gets a negative Y scale, and both scale by bnkAspect, which is
                // below 1 for an upright note.
                if (TransferObject.Side == "2") BanknoteCanvas.GetComponent<Animator>().Play("OnRVertical");
                FrontImage.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 90);
                ReverseImage.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, -90);
                float bnkAspect = BnkSize.x / BnkSize.y;
                float bnkAspectInverse = BnkSize.y / BnkSize.x;
                BanknoteCanvas.GetComponent<UnityEngine.UI.AspectRatioFitter>().aspectRatio = bnkAspectInverse;
                FrontImage.GetComponent<RectTransform>().localScale = new Vector3(bnkAspect, bnkAspect, 1);
                ReverseImage.GetComponent<RectTransform>().localScale = new Vector3(bnkAspect, -bnkAspect, 1);
                FrontImage.GetComponent<UnityEngine.UI.AspectRatioFitter>().aspectRatio = bnkAspect;
                ReverseImage.GetComponent<UnityEngine.UI.AspectRatioFitter>().aspectRatio = bnkAspect;
            }
            else
            {
                // Portrait with an upright note: no rotation, and the reverse is flipped by a -1 X
                // scale.
                if (TransferObject.Side == "2") BanknoteCanvas.GetComponent<Animator>().Play("OnRHorisontal");
                FrontImage.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);
                ReverseImage.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);
                float bnkAspect = BnkSize.x / BnkSize.y;
                BanknoteCanvas.GetComponent<UnityEngine.UI.AspectRatioFitter>().aspectRatio = bnkAspect;
                FrontImage.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                ReverseImage.GetComponent<RectTransform>().localScale = new Vector3(-1, 1, 1);
                FrontImage.GetComponent<UnityEngine.UI.AspectRatioFitter>().aspectRatio = bnkAspect;
                ReverseImage.GetComponent<UnityEngine.UI.AspectRatioFitter>().aspectRatio = bnkAspect;
            }

            FrontImageShadow.GetComponent<RectTransform>().localScale = new Vector3(2.47f, 1.05f, 1);
            FrontImageShadow.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 90);
            ReverseImageShadow.GetComponent<RectTransform>().localScale = new Vector3(2.47f, 1.05f, 1);
            ReverseImageShadow.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 90);
        }
    }

    /// <summary>
    /// Portrait layout. InitBnkSizes runs first, then bar sizes, margins and pan limits are set,
    /// and only then is the pan re-clamped with the new limits and the offsets recomputed, since
    /// UpdateBnkOffsets reads offsetTop, offsetBottom and the deltas.
    /// </summary>
    public void SetVerticalOrientation()
    {
        InitBnkSizes();
        RotateIcon.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);
        StaticRotateIcon.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);
        ButtonsPanel.sizeDelta = new Vector2(0, 220);
        // Lifts the bottom buttons by the safe area's bottom inset.
        ButtonsPanel.anchoredPosition = new Vector2(ButtonsPanel.anchoredPosition.x, currentSafeArea.Bottom);
        CanvasTop.sizeDelta = new Vector2(0, 270);
        CloseModificationBottomBtn.offsetMax = new Vector2(0, -420);
        CloseModificationTopBtn.sizeDelta = new Vector2(0, 270);
        TopPanelContent.offsetMin = new Vector2(currentSafeArea.Left, 0);
        TopPanelContent.offsetMax = new Vector2(-currentSafeArea.Right, 0);
        offsetTop = 320;
        offsetBottom = 270;
        minDeltaX = -1050;
        maxDeltaX = 1050;
        minDeltaY = -2250;
        maxDeltaY = 2250;
        
        // Moves the rotate buttons to the right edge, centred vertically; the static one is
        // pivoted on its right edge and nudged 25 right and 25 down.
        RotateButton.GetComponent<RectTransform>().anchorMin = new Vector2(1, 0.5f);
        RotateButton.GetComponent<RectTransform>().anchorMax = new Vector2(1, 0.5f);
        RotateButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        StaticRotateButton.GetComponent<RectTransform>().anchorMin = new Vector2(1, 0.5f);
        StaticRotateButton.GetComponent<RectTransform>().anchorMax = new Vector2(1, 0.5f);
        StaticRotateButton.GetComponent<RectTransform>().pivot = new Vector2(1, 0.5f);
        StaticRotateButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(25, -25);

        // Docks the description panel to the bottom edge at full width and 1500 high.
        PanelDescriptionCanvas.anchorMin = new Vector2(0, 0f);
        PanelDescriptionCanvas.anchorMax = new Vector2(1, 0f);

        PanelDescriptionCanvas.offsetMin = new Vector2(0, 0);
        PanelDescriptionCanvas.offsetMax = new Vector2(0, 0);

        PanelDescriptionCanvas.sizeDelta = new Vector2(PanelDescriptionCanvas.sizeDelta.x, 1500);

        PanelDescriptionContainer.offsetMax = new Vector2(0, 0);

        // false: portrait keeps the X limits on deltaX.
        NormalizeDeltaXY(false);
        UpdateBnkOffsets();
        // The close button appears only when both IsDebug and IsIos are set; in every other case
        // it is hidden and its neighbours moved back.
        if (IsDebug && IsIos)
        {
            ActivateIOSCloseButton(false);
        } else
        {
            DeActivateIOSCloseButton();
        }
        
    }

    /// <summary>
    /// Sets the touch area's edges from the base margins: ZoomCf pushes each edge out by its value
    /// and the deltas shift the whole area, DeltaX to the right and DeltaY upward. E.g. portrait
    /// with no insets, ZoomCf 300 and DeltaX 100: Left = 50 - 300 + 100 = -150 and Right = 50 - 300
    /// - 100 = -350, so offsetMin.x is -150 and offsetMax.x is 350, a width grown by 600 and
    /// centred 100 to the right.
    /// </summary>
    public void UpdateBnkOffsets()
    {
        float Bottom = (offsetBottom - ZoomCf + DeltaY + currentSafeArea.Bottom);
        float Top = (offsetTop - ZoomCf - DeltaY);
        float Left = (offsetLeft - ZoomCf + DeltaX);
        float Right = (offsetRight - ZoomCf - DeltaX);

        CanvasTouchContent.GetComponent<RectTransform>().offsetMin = new Vector2(Left, Bottom);
        // Margins are negated here because a positive offsetMax moves the top-right corner
        // outward.
        CanvasTouchContent.GetComponent<RectTransform>().offsetMax = new Vector2(-Right, -Top);

        // Above 0.5 zoom the static rotate button replaces the regular one; at or below it the
        // regular one is shown.
        if (ZoomCf > 0.5)
        {
            RotateButton.gameObject.SetActive(false);
            StaticRotateButton.gameObject.SetActive(true);
        }
        else
        {
            RotateButton.gameObject.SetActive(true);
            StaticRotateButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Landscape counterpart of SetVerticalOrientation, in the same order, with thinner bars, equal
    /// top and bottom margins and wider pan limits.
    /// </summary>
    private void SetHorisontalOrientation()
    {
        InitBnkSizes();
        RotateIcon.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 90);
        StaticRotateIcon.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 90);
        ButtonsPanel.sizeDelta = new Vector2(0, 180);
        ButtonsPanel.anchoredPosition = new Vector2(ButtonsPanel.anchoredPosition.x, currentSafeArea.Bottom);
        CanvasTop.sizeDelta = new Vector2(0, 180);
        TopPanelContent.offsetMin = new Vector2(currentSafeArea.Left, 0);
        TopPanelContent.offsetMax = new Vector2(-currentSafeArea.Right, 0);
        CloseModificationBottomBtn.offsetMax = new Vector2(0, -330);
        CloseModificationTopBtn.sizeDelta = new Vector2(0, 180);
        offsetTop = 300;
        offsetBottom = 300;
        minDeltaX = -1350;
        maxDeltaX = 1350;
        minDeltaY = -2750;
        maxDeltaY = 2750;

        // Rotate buttons move to the top centre; the static one hangs 148 below it.
        RotateButton.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1);
        RotateButton.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1);
        RotateButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        StaticRotateButton.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1);
        StaticRotateButton.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1);
        StaticRotateButton.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1);
        StaticRotateButton.GetComponent<RectTransform>().anchoredPosition= new Vector2(0, -148);

        // Docks the description panel to the right edge at full height and 1600 wide.
        PanelDescriptionCanvas.anchorMin = new Vector2(1, 0);
        PanelDescriptionCanvas.anchorMax = new Vector2(1, 1);

        PanelDescriptionCanvas.offsetMin = new Vector2(0, 0);
        PanelDescriptionCanvas.offsetMax = new Vector2(0, 0);

        PanelDescriptionCanvas.sizeDelta = new Vector2(1600, 0);

        // Keeps the description content 180 units below the panel's top.
        PanelDescriptionContainer.offsetMax = new Vector2(0, -180);

        // true: in landscape deltaX is clamped with the Y limits.
        NormalizeDeltaXY(true);
        UpdateBnkOffsets();
        if (IsDebug && IsIos)
        {
            ActivateIOSCloseButton(true);
        }
        else
        {
            DeActivateIOSCloseButton();
        }
    }

    /// <summary>
    /// Shows the close button and moves its neighbours left to make room: it is 270 wide in
    /// landscape and 200 in portrait, with the name text and help marker shifted by set amounts per
    /// case.
    /// </summary>
    private void ActivateIOSCloseButton(bool isHorisontal)
    {
        if (isHorisontal)
        {
            CloseForIosButton.gameObject.SetActive(true);
            CloseForIosButton.GetComponent<RectTransform>().sizeDelta = new Vector2(270, CloseForIosButton.GetComponent<RectTransform>().sizeDelta.y);
            ModificationButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-270, ModificationButton.GetComponent<RectTransform>().anchoredPosition.y);
            BnkNameText.GetComponent<RectTransform>().offsetMax = new Vector2(-270, 0);
            ModHelpRoundTransform.anchoredPosition = new Vector2(-330, ModHelpRoundTransform.anchoredPosition.y);
        } else
        {
            CloseForIosButton.gameObject.SetActive(true);
            CloseForIosButton.GetComponent<RectTransform>().sizeDelta = new Vector2(200, CloseForIosButton.GetComponent<RectTransform>().sizeDelta.y);
            ModificationButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-200, ModificationButton.GetComponent<RectTransform>().anchoredPosition.y);
            BnkNameText.GetComponent<RectTransform>().offsetMax = new Vector2(-650, 0);
            ModHelpRoundTransform.anchoredPosition = new Vector2(-255, ModHelpRoundTransform.anchoredPosition.y);
        }
    }

    /// <summary>
    /// Hides the close button and returns the modification button to x 0 and the name text's right
    /// edge to -270.
    /// </summary>
    private void DeActivateIOSCloseButton()
    {
        CloseForIosButton.gameObject.SetActive(false);
        ModificationButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, ModificationButton.GetComponent<RectTransform>().anchoredPosition.y);
        BnkNameText.GetComponent<RectTransform>().offsetMax = new Vector2(-270, 0);
    }

    /// <summary>
    /// In debug the integer DeviceScreenOrientation is cast straight to the enum; any number that
    /// is not a landscape member falls through to the portrait layout in Update.
    /// </summary>
    public ScreenOrientation CurrentOrientation
    {
        get
        {
            return IsDebug ? (ScreenOrientation)DeviceScreenOrientation :  Screen.orientation;
        }
    }

    /// <summary>
    /// Real device values outside debug; in debug, iPhone X values for the current orientation when
    /// IsIphoneX is set, else SafeAreaValues.Empty. It reads currentScreenOrientation, so Update
    /// sets that first.
    /// </summary>
    SafeAreaValues GetSafeAreaValues() {
        if (!IsDebug)
        {
            return GetSafeAreaBounds.GetSafeAreaValues();
        }

        if (IsIphoneX)
        {
            return GetSafeAreaBounds.GetIPhoneXSafeAreaValues(currentScreenOrientation);
        }
        return SafeAreaValues.Empty;
    }

    /// <summary>
    /// Insets the info button, description, help markers and the modification and sign-type lists
    /// by the current safe area; Update calls it after the orientation layout.
    /// </summary>
    void ApplySafeArea() {
        ButtonBnkInfo.anchoredPosition = new Vector2(currentSafeArea.Left, 0);
        DescriptionContent.offsetMax = new Vector2(-currentSafeArea.Right, 0);
        SignTypeHelpRoundTransform.anchoredPosition = new Vector2(0, -20 + currentSafeArea.Bottom);
        BnkBgHelpTransform.offsetMin = new Vector2(50, 270 + currentSafeArea.Bottom);
        ModificationsContainer.offsetMin = new Vector2(currentSafeArea.Left, 0);
        ModificationsContainer.offsetMax = new Vector2(-currentSafeArea.Right, 0);

        SignTypesContainer.offsetMin = new Vector2(currentSafeArea.Left, 0);
        SignTypesContainer.offsetMax = new Vector2(-currentSafeArea.Right, 0);
    }
    

    /// <summary>
    /// Polls every frame but does the layout work only when the orientation differs from the last
    /// one seen.
    /// </summary>
    private void Update()
    {
        ScreenOrientation ort = CurrentOrientation;
        if (ort == currentScreenOrientation) return;
        // Stored before the safe area and layout calls because GetSafeAreaValues, InitBnkSizes and
        // IsHorisontal all read it.
        currentScreenOrientation = ort;
        currentSafeArea = GetSafeAreaValues();

        if (ort == ScreenOrientation.LandscapeLeft || ort == ScreenOrientation.LandscapeLeft || ort == ScreenOrientation.LandscapeRight)
        {
            SetHorisontalOrientation();
        } 
        else
        {
            SetVerticalOrientation();
        }

        // FindObjectsOfType scans the whole scene, which here happens only on an orientation
        // change.
        FindObjectsOfType<StatusBarUiMover>().ToList().ForEach(item => item.InitStatusBar());
        ApplySafeArea();
        // MenuPanel must carry a MenuPanel component; it receives the new orientation and safe
        // area.
        MenuPanel.GetComponent<MenuPanel>().UpdateOrientation(ort, currentSafeArea);
        // Children without a SignButton component are skipped.
        for (int i = 0; i < SignButtons.transform.childCount; i++)
        {
            var currentSignButton = SignButtons.transform.GetChild(i).GetComponent<SignButton>();
            if (currentSignButton == null) continue;
            currentSignButton.SetPivot(ort);
        }
    }
}
