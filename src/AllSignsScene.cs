/*
 * Drives the Unity screen that shows one side of a banknote with round markers for its security
 * features, grouped into four kinds whose selector buttons filter them. On Start it reads the
 * shared TransferObject (nominal, modification, side, selected kind), loads that modification's
 * data and pictures, builds the modification list and the marker buttons, and registers swipe,
 * pinch, stretch and pan callbacks. Pan and zoom change offsets held by AllSignsSceneImposer,
 * while swipes and rotate buttons flip the side and rebuild the markers. With no kind resolved,
 * markers are shown one at a time in a loop that moves on each time a marker reports the end of
 * its dynamic animation. TransferObject is a static member, so the Side, Modification and
 * SelectedSignType written here stay visible to other scenes.
 */
using Assets.Resources.StringResources;
using Assets.Scenes.FirstScene;
using Assets.Scripts;
using Assets.Scripts.Db;
using static Assets.Scripts.DataTransferer;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

#pragma warning disable 474

/// <summary>
/// Экран с призками.
/// </summary>
public class AllSignsScene : MonoBehaviour
{
    public Text TitleText;

    public GameObject BanknoteCanvas;
    public GameObject SignButtonsObject;
    public GameObject SignTypes;
    public GameObject FrontImage;
    public GameObject BottomImage;

    /// <summary>
    /// Pictures and masks for the current modification; LoadData replaces them on every load or
    /// reload.
    /// </summary>
    public Texture2D _frontImageTexture;
    public Texture2D _bottomImageTexture;
    public Texture2D _frontTransparentMask;
    public Texture2D _bottomTransparentMask;

    public AllSignsSceneImposer AllSignsSceneImposer;

    public DescriptionPanelController DescriptionPanelController;

    public GameObject CloseModificationsListBtn;
    public Text ModificationName;
    public GameObject ModificationsList;
    public Animator ModificationsPanelAnimator;
    public Animator AllSignsSceneAnimator;

    public GameObject PanelDescription;

    /// <summary>
    /// True between OnMenuShowClick and OnMenuHideClick; while it is true, pinch and stretch are
    /// ignored, but panning is not.
    /// </summary>
    private bool _isMenuOpened;

    /// <summary>
    /// Признаки текущей стороны купюры.
    /// </summary>
    private Sign[] _signs;
    
    /// <summary>
    /// Все модификации для текущей купюры.
    /// </summary>
    private long[] _modifications;

    /// <summary>
    /// id текущей модификации.
    /// </summary>
    private long _modId;

    /// <summary>
    /// Все данные по модификации.
    /// </summary>
    private DbBanknoteData _banknoteData;

    /// <summary>
    /// Житить стартовую позицию касания для прилипания.
    /// </summary>
    private Vector2 _startTouchOnBanknoteImage;

    /// <summary>
    /// Index into _signs of the marker shown in the loop; -1 means none has been shown yet, so the
    /// first call starts at 0. ReloadData and side flips do not reset it.
    /// </summary>
    private int currentDynamicSignButtonIndex = -1;

    /// <summary>
    /// Becomes true on the first click on a kind button and stays true; from then on
    /// CurrentSignType returns SelectedSignType as it is, even NULL, instead of choosing a kind
    /// itself.
    /// </summary>
    private Boolean _isCurrentSignTypeModified;

    /// <summary>
    /// Sign shown by the loop marker, used to give its kind button the in-loop highlight; null
    /// while a kind is selected or no loop marker is showing.
    /// </summary>
    private Nullable<Sign> _dynamicSign; 

    private void Start()
    {
        FullScreenMode.SetStatusBarTextColor(true);

        // Start returns before loading anything if TitleText is unassigned or no nominal is set,
        // and in that case no gestures are registered.
        if (TitleText == null)
        {
            return;
        }

        if(string.IsNullOrEmpty(TransferObject.Nominal))
        {
            return;
        }

        LoadData();

        // Side "2" is the reverse: it starts on the R clip that matches the orientation, while
        // side "1" uses OnA in every orientation.
        if (TransferObject.Side == "2")
        {
            if (AllSignsSceneImposer.CurrentOrientation == ScreenOrientation.Portrait ||
                AllSignsSceneImposer.CurrentOrientation == ScreenOrientation.PortraitUpsideDown)
            {
                BanknoteCanvas.GetComponent<Animator>().Play("OnRVertical");
            }
            else
            {
                BanknoteCanvas.GetComponent<Animator>().Play("OnRHorisontal");
            }
        }
        else
        {
            BanknoteCanvas.GetComponent<Animator>().Play("OnA");
        }

        // Gesture callbacks are registered only when AppHelpsController.IsViewHelps is false at
        // Start; Update checks the same flag every frame before reacting to Escape.
        if (!AppHelpsController.IsViewHelps)
        {
            SimpleGesture.On4AxisSwipeUp(this.OnSwipeUp);
            SimpleGesture.On4AxisSwipeDown(this.OnSwipeDown);
            SimpleGesture.On4AxisSwipeLeft(this.OnSwipeLeft);
            SimpleGesture.On4AxisSwipeRight(this.OnSwipeRight);

            SimpleGesture.WhilePinching(this.CallbackPinching);
            SimpleGesture.WhileStretching(this.CallbackStretching);
            SimpleGesture.While1FingerPanning(this.CallbackPanning);
        }
    }

    // Landscape - 2560 x 1440
    // Portrait  - 1440 x 2560
    private float widthScreenCf 
    {
        get 
        {
            // Converts a screen-pixel distance into reference units. The reference width is 2560
            // in landscape and 1440 in portrait, so on a 1280-pixel-wide landscape screen the
            // factor is 2 and a 10 px drag adds 20 to DeltaX.
            var referenceWidth = AllSignsSceneImposer.IsHorisontal ? 2560.0f : 1440.0f;
            return referenceWidth / Screen.width; 
        } 
    }

    private float heightScreenCf 
    {
        get 
        {
            // Same conversion for height: on a 720-pixel-tall landscape screen 1440 / 720 gives 2.
            // ZoomBnk also scales the pinch distance by this factor.
            var referenceHeight = AllSignsSceneImposer.IsHorisontal ? 1440.0f : 2560.0f;
            return referenceHeight / Screen.height; 
        } 
    }

    public void CallbackPanning(GestureInfoPan pan)
    {
        // A pan is applied only when it starts at the point of the last pointer-down on the
        // banknote image (see IsTouchOnBanknoteImage). Unlike zoom, it does not check the menu or
        // the panels.
        if (!pan.firstPosition.HasValue || !IsTouchOnBanknoteImage(pan.firstPosition.Value))
        {
            return;
        }

        AllSignsSceneImposer.DeltaX += pan.deltaDirection.x * widthScreenCf;
        AllSignsSceneImposer.DeltaY += pan.deltaDirection.y * heightScreenCf;
        AllSignsSceneImposer.UpdateBnkOffsets();
   }

    private void ZoomBnk(Boolean isStretching, GestureInfoZoom zoom) 
   {
        if (!IfZoomOnBnk())
        {
            return;
        }

        // Converts the pinch distance into reference units. For a pinch the value is negated, so
        // the same change in finger distance shrinks ZoomCf by the same amount that stretching
        // grows it.
        var deltaZoomCf = zoom.deltaDistance * heightScreenCf;
        if (!isStretching)
        {
            deltaZoomCf *= -1;
        }

        var lastZoom = AllSignsSceneImposer.ZoomCf;
        
        AllSignsSceneImposer.ZoomCf += deltaZoomCf;

        // The change is measured after the assignment rather than taken from deltaZoomCf, so the
        // shift follows whatever value ZoomCf holds afterwards.
        var deltaZoom = AllSignsSceneImposer.ZoomCf - lastZoom;
        var posInScreen = zoom.center;
        var posInBnk = GetBnkPosByUI(posInScreen);
        // The pinch centre is mapped into banknote-canvas coordinates and turned into a shift
        // proportional to the zoom change. At 0.5 on an axis nothing is added. At x = 0.75,
        // deltaRaw.x is -0.5, so a zoom change of 0.2 adds -0.1 to DeltaX; at x = 0.25 it adds
        // +0.1.
        var deltaRaw = new Vector2(-(posInBnk.x - 0.5f) * 2, -(posInBnk.y - 0.5f) * 2);

        var deltaX = deltaZoom * deltaRaw.x;
        var deltaY = deltaZoom * deltaRaw.y;

        AllSignsSceneImposer.DeltaX += deltaX;
        AllSignsSceneImposer.DeltaY += deltaY;

        AllSignsSceneImposer.UpdateBnkOffsets();
    }

    private Vector2 GetBnkPosByUI(Vector2 posInScreen)
    {
        // Looks up the screen canvas by the object name "CanvasScreen" among all RectTransforms on
        // every call; if no object has that name, null is passed on.
        var screenCanvas = UnityEngine.Object.FindObjectsOfType<RectTransform>().FirstOrDefault(item => item.gameObject.name == "CanvasScreen");
        var bnkCanvas = AllSignsSceneImposer.CanvasTouchContent.GetComponent<RectTransform>();

        return UiUtils.GetPositionOnUi(posInScreen, screenCanvas, bnkCanvas);
    }

    public void CallbackPinching(GestureInfoZoom zoom)
    {
        ZoomBnk(false, zoom);
    }

    public void CallbackStretching(GestureInfoZoom zoom)
    {
        ZoomBnk(true, zoom);
    }

    private Boolean IfZoomOnBnk()
    {
        if (_isMenuOpened)
        {
            return false;
        }

        if (DescriptionPanelController.IsShow)
        {
            return false;
        }

        if (CloseModificationsListBtn.activeSelf)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Flips the banknote only while ZoomCf is not above zero, only when the swipe starts at the
    /// recorded pointer-down point, and only in landscape. A right swipe plays the reverse clip on
    /// side "1" and the plain clip on side "2".
    /// </summary>
    private void OnSwipeRight(GestureInfoSwipe gestureInfoSwipe)
    {
        if (AllSignsSceneImposer.ZoomCf > 0)
        {
            return;
        }

        if (IsTouchOnBanknoteImage(gestureInfoSwipe.firstPosition))
        {
            if (AllSignsSceneImposer.CurrentOrientation == ScreenOrientation.LandscapeLeft || AllSignsSceneImposer.CurrentOrientation == ScreenOrientation.LandscapeRight)
            {
                if (TransferObject.Side == "1")
                {
                    OnRotateButtonClick(BanknoteCanvas, true);
                }
                else
                {
                    OnRotateButtonClick(BanknoteCanvas, false);
                }
            }
        }
    }

    /// <summary>
    /// Mirror of OnSwipeRight: in landscape, a left swipe plays the plain clip on side "1" and the
    /// reverse clip on side "2".
    /// </summary>
    private void OnSwipeLeft(GestureInfoSwipe gestureInfoSwipe)
    {
        if (AllSignsSceneImposer.ZoomCf > 0)
        {
            return;
        }

        if (IsTouchOnBanknoteImage(gestureInfoSwipe.firstPosition))
        {
            if (AllSignsSceneImposer.CurrentOrientation == ScreenOrientation.LandscapeLeft || AllSignsSceneImposer.CurrentOrientation == ScreenOrientation.LandscapeRight)
            {
                if (TransferObject.Side == "1")
                {
                    OnRotateButtonClick(BanknoteCanvas, false);
                }
                else
                {
                    OnRotateButtonClick(BanknoteCanvas, true);
                }
            }
        }
    }

    /// <summary>
    /// Portrait counterpart of the horizontal swipes: a downward swipe plays the reverse clip from
    /// side "1" and the plain clip from side "2".
    /// </summary>
    private void OnSwipeDown(GestureInfoSwipe gestureInfoSwipe)
    {
        if (AllSignsSceneImposer.ZoomCf > 0)
        {
            return;
        }

        if (IsTouchOnBanknoteImage(gestureInfoSwipe.firstPosition))
        {
            if (AllSignsSceneImposer.CurrentOrientation == ScreenOrientation.Portrait || AllSignsSceneImposer.CurrentOrientation == ScreenOrientation.PortraitUpsideDown)
            {
                if (TransferObject.Side == "1")
                {
                    OnRotateButtonClick(BanknoteCanvas, true);
                }
                else
                {
                    OnRotateButtonClick(BanknoteCanvas, false);
                }
            }
        }
    }

    /// <summary>
    /// Mirror of OnSwipeDown: in portrait, an upward swipe plays the plain clip on side "1" and the
    /// reverse clip on side "2".
    /// </summary>
    private void OnSwipeUp(GestureInfoSwipe gestureInfoSwipe)
    {
        if (AllSignsSceneImposer.ZoomCf > 0)
        {
            return;
        }

        if (IsTouchOnBanknoteImage(gestureInfoSwipe.firstPosition))
        {
            if (AllSignsSceneImposer.CurrentOrientation == ScreenOrientation.Portrait || AllSignsSceneImposer.CurrentOrientation == ScreenOrientation.PortraitUpsideDown)
            {
                if (TransferObject.Side == "1")
                {
                    OnRotateButtonClick(BanknoteCanvas, false);
                }
                else
                {
                    OnRotateButtonClick(BanknoteCanvas, true);
                }
            }
        }
    }

    /// <summary>
    /// Records the start point that IsTouchOnBanknoteImage compares gestures against. One touch
    /// stores its own position, and two touches store their midpoint: (100,200) and (300,400) give
    /// (200,300). Any other touch count keeps the previous value.
    /// </summary>
    public void OnBanknoteImagePointerDown()
    {
        if (Input.touchCount == 1)
        {
            _startTouchOnBanknoteImage = Input.GetTouch(0).position;
            var t = GetBnkPosByUI(Input.GetTouch(0).position);
        }

        if (Input.touchCount == 2)
        {
            var touch1 = Input.GetTouch(0).position;
            var touch2 = Input.GetTouch(1).position;
            _startTouchOnBanknoteImage = new Vector2((touch1.x + touch2.x) / 2, (touch1.y + touch2.y) / 2);
        }
    }

    private Boolean IsTouchOnBanknoteImage(Vector2 position)
    {
        // Both axes must differ by less than 5 px. Until the first pointer-down, the stored point
        // is (0,0).
        return Math.Abs(_startTouchOnBanknoteImage.x - position.x) < 5 && Math.Abs(_startTouchOnBanknoteImage.y - position.y) < 5;
    }

    public void OnMenuShowClick() {
        AllSignsSceneAnimator.Play("AllSignsSceneShowMenu");
        _isMenuOpened = true;
    }

    public void OnMenuHideClick() {
        AllSignsSceneAnimator.Play("AllSignsSceneHideMenu");
        _isMenuOpened = false;
    }

    private void Update()
    {
        // In Unity, KeyCode.Escape also reports the Android back button; it returns to FirstScene
        // unless helps are being viewed.
        if (!AppHelpsController.IsViewHelps && Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackCall();
        }
    }

    /// <summary>
    /// Starts a change only when a different modification is chosen. It stores the new value, gives
    /// Animator layer 1 full weight and plays ChangeModificationStep1 from its start.
    /// ChangeModification then reloads the data and plays step 2, and ActivateBnkAnimator sets the
    /// layer weight back to 0. Choosing the current modification only closes the list.
    /// </summary>
    public void UpdateModification(string modification)
    {
        if(TransferObject.Modification != modification)
        {
            TransferObject.Modification = modification;
            BanknoteCanvas.GetComponent<Animator>().SetLayerWeight(1, 1);
            BanknoteCanvas.GetComponent<Animator>().Play("ChangeModificationStep1", 1, 0);
        }

        CloseModificationsList();
    }

    public void OpenModificationsList()
    {
        // The close button's active state doubles as the "list open" flag that IfZoomOnBnk checks.
        CloseModificationsListBtn.gameObject.SetActive(true);
        ModificationsPanelAnimator.Play("OpenModificationsPanel");
    }

    public void CloseModificationsList()
    {
        CloseModificationsListBtn.gameObject.SetActive(false);
        ModificationsPanelAnimator.Play("CloseModificationsPanel");
    }

    public void ChangeModification()
    {
        // ReloadData reads the new TransferObject.Modification; it runs before step 2 is played,
        // so the new pictures are assigned first.
        ReloadData();
        BanknoteCanvas.GetComponent<Animator>().Play("ChangeModificationStep2", 1, 0);
    }

    public void ActivateBnkAnimator()
    {
        BanknoteCanvas.GetComponent<Animator>().SetLayerWeight(1, 0);
    }

    /// <summary>
    /// Загрузка всех данных по купюре и сбора необходимой информации.
    /// </summary>
    private void LoadData()
    {
        if (string.IsNullOrEmpty(TransferObject.Nominal))
        {
            return;
        }

        // TransferObject is read as a BanknoteData; its Nominal, Modification and Side pick the
        // record and the side that BanknoteDbHelper returns.
        BanknoteData customBanknote = TransferObject;

        ModificationName.text = customBanknote.Modification;

        var banknoteData = BanknoteDbHelper.GetBanknoteData(customBanknote.Nominal, customBanknote.Modification, customBanknote.Side);
        var banknoteInfo = BanknoteDbHelper.GetBanknoteInfo(TransferObject.Nominal, TransferObject.Modification);

        DescriptionPanelController.InitDescription(
            banknoteInfo.modification_fullname,
            banknoteInfo.modification_description);

        // Values are stored in descending order, but the list below is built in ascending order:
        // 3, 1, 2 are stored as 3, 2, 1 and shown as 1, 2, 3.
        _modifications = banknoteData.Modifications.OrderByDescending(item => item).ToArray();
        _banknoteData = banknoteData;
        _modId = banknoteData.modification_id;

        TitleText.text = string.Format("{0} {1}", TransferObject.Nominal, StringResourcesHelper.GetResource(StringResources.Rubles));

        RawImage frontImageRawImage = FrontImage.GetComponent<RawImage>();
        RawImage bottomImageRawImage = BottomImage.GetComponent<RawImage>();
        if (_frontImageTexture != null) 
        {
            _frontImageTexture.LoadImage(new byte[]{});    
        }
        if (_bottomImageTexture != null) 
        {
             _bottomImageTexture.LoadImage(new byte[]{});    
        }
        _frontImageTexture =  TextureManager.GetTexture(banknoteData.pic_a);
        _bottomImageTexture = TextureManager.GetTexture(banknoteData.pic_r);

        frontImageRawImage.texture = _frontImageTexture;
        bottomImageRawImage.texture = _bottomImageTexture;

        if (_frontTransparentMask != null) 
        {
            _frontTransparentMask.LoadImage(new byte[]{});
        }

        if (_bottomTransparentMask != null) 
        {
            _bottomTransparentMask.LoadImage(new byte[]{});
        }

        // When the side has no mask name, _MaskTex is set to null so that a mask from the previous
        // modification does not stay on the material; the mask field itself keeps its old
        // reference.
        if(!string.IsNullOrEmpty(banknoteData.pic_a_transparentmask))
        {
            _frontTransparentMask = TextureManager.GetTexture(banknoteData.pic_a_transparentmask);
            frontImageRawImage.material.SetTexture("_MaskTex", _frontTransparentMask);
        }
        else
        {
            frontImageRawImage.material.SetTexture("_MaskTex", null);
        }
        
        if(!string.IsNullOrEmpty(banknoteData.pic_r_transparentmask))
        {
            _bottomTransparentMask = TextureManager.GetTexture(banknoteData.pic_r_transparentmask);
            bottomImageRawImage.material.SetTexture("_MaskTex", _bottomTransparentMask);
        }
        else
        {
            bottomImageRawImage.material.SetTexture("_MaskTex", null);
        }

        // Must run after _banknoteData is assigned above, because SetBnkImageSize returns early
        // while that field is null.
        SetBnkImageSize();

        Transform modificationsContent = ModificationsList.transform.Find("Modifications");
        // Old buttons are destroyed before new ones are added, so a reload does not duplicate
        // entries; the button whose value equals TransferObject.Modification is marked active.
        ClearElements(modificationsContent.transform);
        foreach (var item in _modifications.OrderBy(item => item)) {
            GameObject modificationButtonGameObject = (GameObject) Instantiate(Resources.Load("Prefabs/AllSignsScreen/BnkModificationButton"), modificationsContent.transform);
            var modificationButtonScript = modificationButtonGameObject.GetComponent<ModificationButton>();
            modificationButtonScript.AllSignsSceneScript = this;
            modificationButtonScript.Modification = item.ToString();

            modificationButtonScript.InitText();
            modificationButtonScript.IsActive = item.ToString() == TransferObject.Modification;
        }

        //изготавливаем кнопки призков
        CreateSignsButtons();

        // Runs after CreateSignsButtons, so availability is computed from the _signs of the side
        // now shown.
        UpdateSignTypesButtons();
    }

    /// <summary>
    /// Resolves the kind to display. An explicit selection wins, and so does any value once the
    /// user has clicked a kind. Otherwise the result is NULL (loop mode) while helps are enabled.
    /// When "HelpsDiasbled" is 1, it is the first kind present on this side in the order Lumen,
    /// Loupe, Incline, Touch, or NULL if none is present. Example: helps disabled, no click yet, a
    /// side with only Touch and Loupe signs gives LoupeSign. It reads _signs, so CreateSignsButtons
    /// must have filled that field.
    /// </summary>
    private SignType CurrentSignType
    {
        get 
        {
            if (TransferObject.SelectedSignType != SignType.NULL || _isCurrentSignTypeModified)
            {
                return TransferObject.SelectedSignType;
            }

            var isHelpsDisabled = PlayerPrefs.HasKey("HelpsDiasbled") && PlayerPrefs.GetInt("HelpsDiasbled") == 1;
            if (!isHelpsDisabled) 
            {
                return SignType.NULL;
            }

            var signTypeList = new List<SignType>();
            if (_signs.Count(item => item.SignType == SignType.LumenSign) > 0) 
            {
                signTypeList.Add(SignType.LumenSign);
            }
            if (_signs.Count(item => item.SignType == SignType.LoupeSign) > 0) 
            {
                signTypeList.Add(SignType.LoupeSign);
            }
            if (_signs.Count(item => item.SignType == SignType.InclineSign) > 0) 
            {
                signTypeList.Add(SignType.InclineSign);
            }
            if (_signs.Count(item => item.SignType == SignType.TouchSign) > 0) 
            {
                signTypeList.Add(SignType.TouchSign);
            }

            if (signTypeList.Count == 0) 
            {
                return SignType.NULL;
            } 

            return signTypeList.First();
        } 
    }

    private void SetBnkImageSize()
    {
        if (_banknoteData == null)
        {
            return;
        }

        AllSignsSceneImposer.BnkSize = _banknoteData.bnkSize;
        AllSignsSceneImposer.InitBnkSizes();
    }

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so childCount stays the same during
    /// the loop and every child is visited; the children still exist until then.
    /// </summary>
    public void ClearElements(Transform gameOgjectTransform)
    {
        //Удаляем старые данные
        for (int i = 0; i < gameOgjectTransform.transform.childCount; i++)
        {
            Destroy(gameOgjectTransform.transform.GetChild(i).gameObject);
        }
    }

    private void CreateSignsButtons()
    {
        // Existing markers are cleared first, so if _banknoteData is null the screen is left with
        // no markers.
        ClearElements(SignButtonsObject.transform);

        if (_banknoteData == null) 
        {
            return;
        }

        //массив данных кружков
        _signs = TransferObject.Side == "1" ? _banknoteData.SignsFront.ToArray() : _banknoteData.SignsBottom.ToArray();

        // With no kind resolved, a single looping marker is shown. Otherwise every sign of that
        // kind is created at once and plays its view animation, and the loop marker is dropped.
        if (CurrentSignType == SignType.NULL) 
        {
            CreateDynamicSignButton();
        }
        else 
        {
            _dynamicSign = null;
            var availableSigns = _signs.Where(o => o.SignType == CurrentSignType).ToList();
            foreach (var sign in availableSigns) 
            {
                var signButton = CreateSignsButton(sign);
                signButton.PlayViewAnimation();
            }
        }
    }

    private SignButton CreateSignsButton(Sign sign) 
    {
        //Генерируем круг
        GameObject signButtonGameObject = (GameObject) Instantiate(Resources.Load("Prefabs/AllSignsScreen/SignRoundButton"), SignButtonsObject.transform);
        //Находим и передаем скрипту нужный тип круга
        var signButtonScript = signButtonGameObject.GetComponent<SignButton>();
        // The button receives the resolved kind, not the sign's own SignType; in the filtered loop
        // of CreateSignsButtons these are equal.
        signButtonScript.SignType = CurrentSignType;
        signButtonScript.AllSignsScene = this;
        signButtonScript.sign_id = sign.Id;
        signButtonScript.PivotX = sign.Y;
        signButtonScript.PivotY = sign.X;
        signButtonScript.SetPivot(AllSignsSceneImposer.CurrentOrientation);

        return signButtonScript;
    }

    private void CreateDynamicSignButton() 
    {
        ClearElements(SignButtonsObject.transform);
        // No loop marker is shown when "HelpsDiasbled" is 1 or the side has no signs; existing
        // markers are still cleared first.
        var isHelpsDisabled = PlayerPrefs.HasKey("HelpsDiasbled") && PlayerPrefs.GetInt("HelpsDiasbled") == 1;
        if (isHelpsDisabled) 
        {
            return;
        } 

        if (_signs == null || _signs.Length == 0) 
        {
            return;
        }

        // Advances to the next sign and wraps to 0. The first call (index -1) gives 0. With 3
        // signs, index 1 gives 2, and index 2 gives 3, which the bound check below turns into 0.
        // That check also covers an index left over from a side or modification that had more
        // signs.
        int newIndex = -1;
        if (currentDynamicSignButtonIndex < 0) 
        {
            newIndex = 0;
        }
        else if (_signs.Count() <= currentDynamicSignButtonIndex - 1)
        {
            newIndex = 0;
        } 
        else 
        {
            newIndex = currentDynamicSignButtonIndex + 1;
        }

        if (newIndex >= _signs.Length)
        {
            newIndex = 0;
        }

        var newSign = _signs[newIndex];
        currentDynamicSignButtonIndex = newIndex;
        _dynamicSign = newSign;

        var signButton = CreateSignsButton(newSign);
        signButton.PlayDynamicAnimation();
        // Refreshes the kind buttons so the kind of the newly shown sign gets the in-loop
        // highlight.
        UpdateSignTypesButtons();
    }

    /// <summary>
    /// _banknoteData and the loop index are left as they are; LoadData overwrites _banknoteData.
    /// </summary>
    private void ClearData()
    {
        _signs = null;
        _modifications = null;
        _modId = 0;
    }

    public void ReloadData()
    {
        ClearData();
        LoadData();
    }

    #region Методы обработки нажатия на кнопки

    /// <summary>
    /// Переворачивание банкноты.
    /// </summary>
    /// <param name="objectToAnim">Разворачиваемый объект.</param>
    public void OnRotateButtonClick(GameObject objectToAnim)
    {
        // The one-argument form always plays the non-reverse clip.
        OnRotateButtonClick(objectToAnim, false);
    }

    /// <summary>
    /// Переворачивание банкноты.
    /// </summary>
    /// <param name="objectToAnim">Разворачиваемый объект.</param>
    /// <param name="isReverce">Если <code>true</code>, то купюра перевернется на другую сторону.</param>
    public void OnRotateButtonClick(GameObject objectToAnim, Boolean isReverce)
    {
        // For a banknote not marked vertical, the clip follows the screen orientation. For a
        // vertical banknote the horizontal and vertical names swap: in landscape, going to side 1
        // plays RotateToAVertical. Side then toggles between "1" and "2", and any value other than
        // "2" counts as side "1".
        if (!AllSignsSceneImposer.IsVerticalBnk) 
        {
            if (TransferObject.Side == "2") 
            {
                if (AllSignsSceneImposer.CurrentOrientation == ScreenOrientation.LandscapeLeft || AllSignsSceneImposer.CurrentOrientation == ScreenOrientation.LandscapeRight)
                {
                    objectToAnim.GetComponent<Animator>().Play(isReverce ? "RotateToAHorisontalReverce" : "RotateToAHorisontal");
                } 
                else 
                {
                    objectToAnim.GetComponent<Animator>().Play(isReverce ? "RotateToAVerticalReverce" : "RotateToAVertical");
                }
                TransferObject.Side = "1";
            } 
            else 
            {
                if (AllSignsSceneImposer.CurrentOrientation == ScreenOrientation.LandscapeLeft || AllSignsSceneImposer.CurrentOrientation == ScreenOrientation.LandscapeRight)
                {
                    objectToAnim.GetComponent<Animator>().Play(isReverce ? "RotateToRHorisontalReverce" : "RotateToRHorisontal");
                } 
                else 
                {
                    objectToAnim.GetComponent<Animator>().Play(isReverce ? "RotateToRVerticalReverce" : "RotateToRVertical");
                }
                TransferObject.Side = "2";
            }
        } 
        else 
        {
            if (TransferObject.Side == "2") 
            {
                if (AllSignsSceneImposer.CurrentOrientation == ScreenOrientation.LandscapeLeft || AllSignsSceneImposer.CurrentOrientation == ScreenOrientation.LandscapeRight)
                {
                    objectToAnim.GetComponent<Animator>().Play(isReverce ? "RotateToAVerticalReverce" : "RotateToAVertical");
                } 
                else
                {
                    objectToAnim.GetComponent<Animator>().Play(isReverce ? "RotateToAHorisontalReverce" : "RotateToAHorisontal");
                }
                TransferObject.Side = "1";
            } 
            else
            {
                if (AllSignsSceneImposer.CurrentOrientation == ScreenOrientation.LandscapeLeft || AllSignsSceneImposer.CurrentOrientation == ScreenOrientation.LandscapeRight)
                {
                    objectToAnim.GetComponent<Animator>().Play(isReverce ? "RotateToRVerticalReverce" : "RotateToRVertical");
                }
                else
                {
                    objectToAnim.GetComponent<Animator>().Play(isReverce ? "RotateToRHorisontalReverce" : "RotateToRHorisontal");
                }
                TransferObject.Side = "2";
            }
        }
        //изготавливаем кнопки призков
        CreateSignsButtons();

        // Markers and kind buttons are rebuilt for the new side in the same call that starts the
        // flip clip.
        UpdateSignTypesButtons();
    }

    public void OnBackCall()
    {
        // Loads FirstScene; TransferObject keeps Side, Modification and SelectedSignType for the
        // next visit.
        SceneManager.LoadScene("FirstScene");
    }

    public void OnBanknoteInfoCall() 
    {
        DescriptionPanelController.Show();
    }

    public void OnSignTypeButtonClick(SignTypeButton signTypeButton)
    {
        if (signTypeButton == null) 
        {
            return;
        }

        // Buttons for kinds missing on this side are ignored; IsAvailable is set in
        // UpdateSignTypesButtons.
        if (!signTypeButton.IsAvailable) 
        {
            return;
        }

        OnSignTypeClick(signTypeButton.SignType);
    }

    public void OnSignTypeClick(SignType signType)
    {
        // Clicking the active kind clears the selection to NULL, whether that kind was chosen
        // explicitly or picked by CurrentSignType; clicking any other kind selects it. Setting the
        // flag makes that NULL stick, so CurrentSignType does not choose a kind again when helps
        // are disabled.
        if (TransferObject.SelectedSignType == signType || CurrentSignType == signType)
        {
            TransferObject.SelectedSignType = SignType.NULL;
        } 
        else 
        {
            TransferObject.SelectedSignType = signType;
        }
        _isCurrentSignTypeModified = true;
        UpdateCurrentSignType();
    }

    /// <summary>
    /// Обновляет выбранный признак.
    /// </summary>
    public void UpdateCurrentSignType()
    {
        // The loop marker is dropped before the kind buttons are refreshed, so no button keeps the
        // in-loop highlight; CreateDynamicSignButton sets a new one if it shows a marker.
        _dynamicSign = null;
        UpdateSignTypesButtons();

        if (CurrentSignType == SignType.NULL) 
        {
            CreateDynamicSignButton();
        }
        else 
        {
            CreateSignsButtons();
        }   
    }

    /// <summary>
    /// Обновляет кнопки выбора типа призка.
    /// </summary>
    private void UpdateSignTypesButtons()
    {
        // The four kind buttons are found by child name under SignTypes; each button's own
        // SignType decides which signs it counts.
        var signTypeButtons = new List<GameObject>() {
            SignTypes.transform.Find("TouchSign").gameObject,
            SignTypes.transform.Find("InclineSign").gameObject,
            SignTypes.transform.Find("LoupeSign").gameObject,
            SignTypes.transform.Find("LumenSign").gameObject
        };

        foreach (var signTypeButton in signTypeButtons) 
        {
            var stbScript = signTypeButton.GetComponent<SignTypeButton>();
            var isSignTypeAvailabe = _signs != null && _signs.Any(item => item.SignType == stbScript.SignType);
            var isCurrentSignType = CurrentSignType == stbScript.SignType;

            // Unavailable kinds only get IsAvailable set to false, and their highlight is left as
            // it was. For available kinds the order is: the selected kind is activated, then the
            // loop marker's kind gets the in-loop highlight, and the rest are switched off.
            stbScript.IsAvailable = isSignTypeAvailabe;
            if (!isSignTypeAvailabe) 
            {
                continue;
            }

            if (isCurrentSignType)
            {
                stbScript.ActivateSignType();
            }
            else if (_dynamicSign != null && _dynamicSign.Value.SignType == stbScript.SignType)
            {
                stbScript.ActivateSignTypeInDynamic();
            }
            else 
            {
                stbScript.DeActivateSignType();
            }
        }
    }

    /// <summary>
    /// Replaces the finished marker with the next sign in _signs, so markers play one after another
    /// in a cycle until a kind is selected.
    /// </summary>
    internal void OnSignDynamicAnimationEnds(SignButton signButton)
    {
        _dynamicSign = null;
        CreateDynamicSignButton();
    }
    #endregion
}
