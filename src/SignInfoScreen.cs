/*
 * Shows one security feature of a banknote and animates the banknote picture onto it. The feature
 * records come from the database for the feature's banknote modification, and the images of both
 * sides are loaded with them. Start runs the setup in a fixed order: elements, parameters,
 * database lists, texture cache, then InitSign. InitSign fills BanknoteSignChanger with start and
 * target pivot, position, scale and rotation, then plays canvas animations that call back into the
 * side-change methods. Navigation buttons, swipes and sign marks write the next id to
 * DataTransferer.SignInfoObject and then call UpdateScreen, which reads it back. A dynamic mode
 * turns off the canvas animator and feeds accelerometer and compass readings to
 * BanknoteTransformer on every frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Assets.Scenes.SignInfoScreen;
using Assets.Scenes.SignInfoScreen.HMCSign;
using Assets.Scenes.SignInfoScreen.KippSign;
using Assets.Scenes.SignInfoScreen.LumenSign;
using Assets.Scenes.SignInfoScreen.OVISign;
using Assets.Scenes.SignInfoScreen.RotateSign;
using Assets.Scenes.SignInfoScreen.SecurityThread;
using Assets.Scenes.SignInfoScreen.OVMISign;
using Assets.Scripts;
using Assets.Scripts.Db;
using static Assets.Scripts.DataTransferer;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SignInfoScreen : MonoBehaviour
{
    /// <summary>
    /// Cache of textures keyed by path. LoadTextures fills it up front and GetLoadedTexture adds to
    /// it on a miss. Every image setup reads through GetLoadedTexture, so a path is fetched from
    /// TextureManager only once per screen.
    /// </summary>
    private List<LoadedTexture> _loadedTextures = new List<LoadedTexture>();
    /// <summary>
    /// Banknote images for sides "1" and "2", set by LoadSignsFromDb. _currentSideBnkImage picks
    /// the entry whose BnkSide equals TransferObject.Side.
    /// </summary>
    private List<BanknoteImage> _bnkImages = new List<BanknoteImage>();
    /// <summary>
    /// True until the first InitSignResources finishes. While it is true,
    /// ChangeSignPictureCanvasPosition and ChangeSignPictureCanvasRotation set the start values
    /// equal to the targets, so the first sign appears in place instead of being interpolated from
    /// the canvas's previous transform.
    /// </summary>
    private bool isFirstInit = true;

    public Canvas ContentCanvas;
    public Canvas SignPictureCanvas;

    public Canvas CanvasForSignMarks;
    public GameObject CanvasTop;
    public GameObject CanvasBottom;
    public GameObject StatusBarBg;

    public GameObject DynamicCanvasTop;
    public GameObject DynamicCanvasBottom;
    public RawImage DynamicModeIcon;

    public AccelerometerInput AccelerometerInput;
    public CompassInput CompassInput;

    public Image SignSelectionImage;
    public Image SignSelectionBackground;
    public GameObject TextTitle;
    public GameObject DynamicTextTitle;
    public HelpsController HelpsController;

    public bool IsSelectionMode = false;
    public float BanknotesScale = 0f;

    public DbBanknoteData BanknoteData;
    private RectTransform _banknoteElements;

    /// <summary>
    /// Id of the sign on screen. Start and UpdateScreen copy it from DataTransferer.SignInfoObject,
    /// and next/previous navigation looks it up in the sign lists to find its neighbours.
    /// </summary>
    private long _signId;
    /// <summary>
    /// True while the sensor-driven dynamic mode is on. Only ActivateAction and DeActivateAction
    /// change it. It switches what Update does, which list navigation cycles through, the swipe
    /// rules and the rotation handling.
    /// </summary>
    private bool _isActionActivated = false;
    private SignInfoResult _signInfo;

    private string _bnkSide;

    private bool _isTextShowed = false;

    public SignShowType CurrentSignShowType;
    /// <summary>
    /// Returns null when no loaded image has a BnkSide equal to TransferObject.Side. The result
    /// therefore depends on the side string that InitSignResources writes.
    /// </summary>
    private BanknoteImage _currentSideBnkImage
    {
        get
        {
            if (_bnkImages == null)
            {
                return null;
            }

            return _bnkImages.FirstOrDefault(item => item.BnkSide == TransferObject.Side);
        }
    }

    /// <summary>
    /// Every sign of the banknote modification, hidden ones included, ordered so that side-1 signs
    /// precede side-2 signs.
    /// </summary>
    private List<SignInfoResult> _allBanknoteSigns;

    /// <summary>
    /// Visible signs, filtered again on each read. Navigation stores the result in a local once per
    /// call, so the index it finds and the neighbour it reads come from the same list.
    /// </summary>
    private List<SignInfoResult> _notHideSigns
    {
        get
        {
            if (_allBanknoteSigns == null)
            {
                return new List<SignInfoResult>();
            }

            return _allBanknoteSigns.Where(item => !item.is_hide).ToList();
        }
    }

    /// <summary>
    /// Visible signs on the side named by TransferObject.Side. Because InitSignResources rewrites
    /// that string, the result switches to the other side as soon as a sign there is initialised.
    /// </summary>
    private List<SignInfoResult> _currentSideSigns
    {
        get
        {
            if (_notHideSigns == null)
            {
                return new List<SignInfoResult>();
            }

            return _notHideSigns.Where(item => item.sign_side.ToString() == TransferObject.Side).ToList();
        }
    }

    /// <summary>
    /// Hidden signs of the current side. Only InitOvmiSigns reads this list, so hidden OVMI signs
    /// are still drawn even though navigation and the marks skip them.
    /// </summary>
    private List<SignInfoResult> _currentSideHideSigns
    {
        get
        {
            if (_allBanknoteSigns == null)
            {
                return new List<SignInfoResult>();
            }

            return _allBanknoteSigns.Where(item => item.sign_side.ToString() == TransferObject.Side && item.is_hide).ToList();
        }
    }

    /// <summary>
    /// Visible signs allowed in dynamic mode. While _isActionActivated is set, next/previous cycle
    /// through this list instead of _notHideSigns, so Kipp signs are skipped on devices without a
    /// compass.
    /// </summary>
    private List<SignInfoResult> _dynamicModeSigns
    {
        get
        {
            if (_notHideSigns == null)
            {
                return new List<SignInfoResult>();
            }

            return _notHideSigns.Where(item => IsAvailableDynamicModeForSign(item)).ToList();
        }
    }

    private BanknoteSignChanger _banknoteSignChanger;
    /// <summary>
    /// State name last started on the SignPictureCanvas animator. ChangeSignPictureCanvasAnimation
    /// compares against it so that a state already playing is not restarted.
    /// </summary>
    private string _currentSignShowAnimation;

    private bool _isAlreadyShowHelp = false;

    public BanknoteTransformer BanknoteTransformer;
    public DescriptionPanelController DescriptionPanelController;

    private Vector2 _startTouchOnTextInfo;
    /// <summary>
    /// Type of the previous sign, captured by InitSign before _signInfo is replaced.
    /// InitSignResources rebuilds the banknote elements only when this differs from the new type or
    /// the side changes.
    /// </summary>
    private SignType _lastSignType;
    private SignType _currentSignType;

    public Animator SignInfoSceneAnimator;

    public GameObject PlaySignButton;
    public GameObject PauseSignButton;

    private bool _isMenuOpened = false;

    /// <summary>
    /// Time at which the canvas animation reported its end. SetPauseSignButtonActive resets it to
    /// DateTime.MaxValue, which keeps the 500 ms check in Update negative while an animation is
    /// running.
    /// </summary>
    private DateTime _bnkAnimationEndsTime;
    public Animator TryDynamicModeAnimator;
    private bool _isShowTryDynamicHelpAlready = false;

    private Vector2 _bnkSize;
    /// <summary>
    /// Whether the current sign allows dynamic mode. ActivateAction does nothing without it, and
    /// ShowTryDynamicModeHelp hides its hint instead of playing it.
    /// </summary>
    public bool _isDynamicModeEnabled = false;
    public GameObject DynamicModeButton;

    public bool IsCompassEnabled = false;

    public Text DebugTextEl;

    // Use this for initialization
    private void Start()
    {
        // Установить цвет статус бара
        SetWhiteStatusBar();

        // Редактор (не работает сцена)
        if (DataTransferer.SignInfoObject == null)
        {
            return;
        }

        // Read before any sign list is built, because IsAvailableDynamicModeForSign uses it to
        // filter the sign marks and the dynamic-mode list.
        IsCompassEnabled = AndroidSensorsHelper.GetSensorAvailableState(AndroidSensor.MAGNETIC_FIELD);

        // Order matters. InitElements finds the sign changer that InitSign writes to, and
        // InitParameters sets the BanknotesScale used for the zoom. LoadSignsFromDb fills the
        // lists that LoadTextures preloads and InitSign searches.
        InitElements();
        InitParameters();
        _signId = (long) DataTransferer.SignInfoObject;
        LoadSignsFromDb(_signId);
        LoadTextures();
        InitSign(_signId);
        SetPauseSignButtonActive();

        // Swipes are registered only when AppHelpsController.IsViewHelps is false, and each
        // handler still checks IsSwipeEnabled before navigating.
        if (!AppHelpsController.IsViewHelps)
        {
            SimpleGesture.On4AxisSwipeLeft(OnLeftSwipe);
            SimpleGesture.On4AxisSwipeRight(OnRightSwipe);
        }
    }

    /// <summary>
    /// Preloads the back image and back mask of each side, plus up to seven resource textures per
    /// sign, skipping resources that are null. Front images and front masks are loaded lazily by
    /// GetLoadedTexture on first use.
    /// </summary>
    private void LoadTextures()
    {
        if (_bnkImages != null)
        {
            foreach (var image in _bnkImages)
            {
                AddLoadedTexture(image.BackImagePath);

                if (!string.IsNullOrEmpty(image.BackTransparentMask))
                {
                    AddLoadedTexture(image.BackTransparentMask);
                }
            }
        }

        if (_allBanknoteSigns != null)
        {
            foreach (var item in _allBanknoteSigns)
            {
                if (item.sign_res1 != null)
                {
                    AddLoadedTexture(item.sign_res1.res_path);
                }

                if (item.sign_res2 != null)
                {
                    AddLoadedTexture(item.sign_res2.res_path);
                }

                if (item.sign_res3 != null)
                {
                    AddLoadedTexture(item.sign_res3.res_path);
                }

                if (item.sign_res4 != null)
                {
                    AddLoadedTexture(item.sign_res4.res_path);
                }

                if (item.sign_res5 != null)
                {
                    AddLoadedTexture(item.sign_res5.res_path);
                }

                if (item.sign_res6 != null)
                {
                    AddLoadedTexture(item.sign_res6.res_path);
                }

                if (item.sign_res7 != null)
                {
                    AddLoadedTexture(item.sign_res7.res_path);
                }
            }
        }
    }

    /// <summary>
    /// Empty paths and paths for which TextureManager returns null add nothing, so the cache holds
    /// only non-null textures. A duplicate path is added again, but GetLoadedTexture returns the
    /// first match.
    /// </summary>
    private void AddLoadedTexture(string texturePath)
    {
        if (string.IsNullOrEmpty(texturePath))
        {
            return;
        }

        var texture = TextureManager.GetTexture(texturePath);
        if (texture == null)
        {
            return;
        }

        _loadedTextures.Add(new LoadedTexture
        {
            TexturePath = texturePath,
            Texture = texture,
        });
    }

    public void SetWhiteStatusBar()
    {
        // The three status-bar methods differ only in the text flag passed to FullScreenMode and
        // in the background colour. The white variant uses a fixed dark colour when night mode is
        // on.
        Assets.Scenes.FirstScene.FullScreenMode.SetStatusBarTextColor(true);

        if (!Assets.Scenes.SettingsScene.AppSettings.NightMode)
        {
            StatusBarBg.GetComponent<RawImage>().color = Color.white;
        }
        else
        {
            StatusBarBg.GetComponent<RawImage>().color = new Color(23f / 255, 53f / 255, 66f / 255);
        }
    }

    public void SetGrayStatusBar()
    {
        Assets.Scenes.FirstScene.FullScreenMode.SetStatusBarTextColor(false);

        // Semi-transparent black at alpha 0.8. ActivateAction uses it while dynamic mode is shown,
        // and SetWhiteStatusBar restores the normal bar afterwards.
        StatusBarBg.GetComponent<RawImage>().color = new Color(0f, 0f, 0f, 0.8f);
    }

    public void SetBlackStatusBar()
    {
        Assets.Scenes.FirstScene.FullScreenMode.SetStatusBarTextColor(false);

        StatusBarBg.GetComponent<RawImage>().color = new Color(0f, 0f, 0f, 1f);
    }

    /// <summary>
    /// A right swipe goes to the previous sign and a left swipe to the next one, and both wrap
    /// around the ends of the list.
    /// </summary>
    private void OnRightSwipe(GestureInfoSwipe gestureInfoSwipe)
    {
        if (IsSwipeEnabled())
        {
            OnPrevBntClick();
        }
    }

    private void OnLeftSwipe(GestureInfoSwipe gestureInfoSwipe)
    {
        if (IsSwipeEnabled())
        {
            OnNextBntClick();
        }
    }

    /// <summary>
    /// Swipes are refused while the menu, the description panel or the helps are open, or when
    /// HelpsController is missing. In dynamic mode they are also refused for the loupe and touch
    /// show types; in every other case they are allowed.
    /// </summary>
    private bool IsSwipeEnabled()
    {
        if (_isMenuOpened)
        {
            return false;
        }

        if (DescriptionPanelController.IsShow)
        {
            return false;
        }

        if (HelpsController == null || HelpsController.IsShow)
        {
            return false;
        }

        if (_isActionActivated)
        {
            if (CurrentSignShowType == SignShowType.LoupeMode || CurrentSignShowType == SignShowType.TouchSign)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Перемещение текста с описанием бонкнота
    /// </summary>
    public void OnTextInfoPointerDown()
    {
        // Records the start point only for a single-finger touch. A multi-touch press leaves the
        // previous value in place.
        if (Input.touchCount == 1)
        {
            _startTouchOnTextInfo = Input.GetTouch(0).position;
        }
    }

    /// <summary>
    /// Инициализация элементов UI
    /// </summary>
    private void InitElements()
    {
        //Инициализация контейнера для игровых объектов бонкнота
        _banknoteElements = SignPictureCanvas.transform.Find("BanknoteElements").GetComponent<RectTransform>();
        // Both lookups must happen before InitSign. InitSign writes the changer's start and target
        // values and rebuilds the children of _banknoteElements.
        _banknoteSignChanger = ContentCanvas.GetComponent<BanknoteSignChanger>();
    }

    /// <summary>
    /// Загрузка данных о бонкноте из БД
    /// </summary>
    /// <param name="signId"></param>
    private void LoadSignsFromDb(long signId)
    {
        // The modification id is derived from the sign id, so all signs and both side images
        // belong to that sign's modification. BanknoteData instead uses the nominal, modification
        // and side from TransferObject.
        long bnkModification = SignDbHelper.GetSignModificationId(signId);

        //Получение картинок для бонкнота
        _bnkSide = TransferObject.Side;
        BanknoteData = BanknoteDbHelper.GetBanknoteData(TransferObject.Nominal, TransferObject.Modification, TransferObject.Side);

        // OrderBy is stable, so signs keep their database order within a side, and all side-1
        // signs come first. Next/previous navigation and the sign marks follow this order.
        _allBanknoteSigns = SignDbHelper.GetSignInfoItemsForBnkByType(bnkModification, signId)
            .OrderBy(item => item.sign_side).ToList();

        _bnkImages = new List<BanknoteImage>
        {
            BanknoteDbHelper.GetBanknoteImage(bnkModification, "1"),
            BanknoteDbHelper.GetBanknoteImage(bnkModification, "2")
        };

        // The size of side "1" sets the canvas size for both sides. For a landscape image (width
        // greater than height) the shadow stays unrotated; otherwise it is turned 90 degrees and
        // given the other pair of scale factors.
        _bnkSize = _bnkImages[0].BnkSize;

        BanknoteTransformer.SignPicture.GetComponent<RectTransform>().sizeDelta = _bnkSize;
        BanknoteTransformer.BnkImageShadow.eulerAngles = _bnkSize.x > _bnkSize.y ? new Vector3(0, 0, 0) : new Vector3(0, 0, 90);
        BanknoteTransformer.BnkImageShadow.localScale = _bnkSize.x > _bnkSize.y ? new Vector3(1.074074f, 2.416f, 1.0f) : new Vector3(2.46f, 1.045f, 1.0f);

        CreateSignMarks();
    }

    private void CreateSignMarks()
    {
        // Object.Destroy takes effect only at the end of the frame, so this index loop still
        // reaches every existing child.
        for (var i = 0; i < CanvasForSignMarks.transform.childCount; i++)
        {
            Destroy(CanvasForSignMarks.transform.GetChild(i).gameObject);
        }

        // Front marks come first, then a separator only when both sides have marks, then the back
        // marks. Hidden signs, and signs not available in dynamic mode, get no mark.
        var frontSigns = _notHideSigns.Where(item => item.sign_side == 1 && IsAvailableDynamicModeForSign(item)).ToList();
        AddSignButtons(frontSigns);

        var backSigns = _notHideSigns.Where(item => item.sign_side == 2 && IsAvailableDynamicModeForSign(item)).ToList();
        if (frontSigns.Count > 0 && backSigns.Count > 0)
        {
            var signsSeparator = (GameObject) Instantiate(Resources.Load("Prefabs/SignsSeparator"), CanvasForSignMarks.transform);
            signsSeparator.transform.SetParent(CanvasForSignMarks.transform, false);
        }

        AddSignButtons(backSigns);
    }

    /// <summary>
    /// Children without a SignMarkController, such as the separator, are skipped. Only the mark
    /// whose SignId equals currentSign ends up selected; every other mark is deselected.
    /// </summary>
    private void UpdateSignMarks(long currentSign)
    {
        for (var i = 0; i < CanvasForSignMarks.transform.childCount; i++)
        {
            var signMark = CanvasForSignMarks.transform.GetChild(i);

            var signMarkComponent = signMark.GetComponent<SignMarkController>();
            if (signMarkComponent == null)
            {
                continue;
            }

            signMarkComponent.IsSelected = signMarkComponent.SignId == currentSign;
        }
    }

    /// <summary>
    /// Each mark receives the sign id and a reference to this screen. Its initial selection follows
    /// _signId, which must therefore already be set when CreateSignMarks runs.
    /// </summary>
    private void AddSignButtons(List<SignInfoResult> signs)
    {
        foreach (var sign in signs)
        {
            var newObject = (GameObject)Instantiate(Resources.Load("Prefabs/Button [Sign mark]"), CanvasForSignMarks.transform);
            newObject.transform.SetParent(CanvasForSignMarks.transform, false);

            var script = newObject.GetComponent<SignMarkController>();
            script.SignId = sign.sign_id;
            script.SignInfoScreen = this;
            script.IsSelected = sign.sign_id == _signId;
        }
    }

    public void OnMenuShowClick()
    {
        SignInfoSceneAnimator.Play("SignInfoSceneShowMenu");
        // While the menu is open, IsSwipeEnabled refuses swipes, so the banknote does not change
        // behind the menu.
        _isMenuOpened = true;
    }

    public void OnMenuHideClick()
    {
        SignInfoSceneAnimator.Play("SignInfoSceneHideMenu");
        _isMenuOpened = false;
    }

    /// <summary>
    /// Вставляет настройки пользователя в соответствующие параметры
    /// </summary>
    private void InitParameters()
    {
        // A stored "RamkaToggle" of 1 turns on the selection frame around the sign. Any other
        // value, including a missing key (which PlayerPrefs.GetInt reads as 0), turns it off.
        var selectionMode = PlayerPrefs.GetInt("RamkaToggle");
        var reliefMode = PlayerPrefs.GetInt("ReliefToggle");

        // Base zoom factor. ChangeSignPictureCanvasPosition multiplies it by the sign's scale
        // value to get the canvas scale.
        BanknotesScale = 2.75f;
        IsSelectionMode = selectionMode == 1;

        SetPauseSignButtonActive();
    }

    /// <summary>
    /// Обновление главной сцены
    /// </summary>
    internal void UpdateScreen()
    {
        // Stops the current canvas animation at once, re-reads the settings, then initialises the
        // id that the caller has already written to DataTransferer.SignInfoObject.
        ChangeSignPictureCanvasAnimation("SignInfo Stopped", true);

        InitParameters();

        _signId = (long) DataTransferer.SignInfoObject;

        InitSign(_signId);
    }

    private void Update()
    {
        // Back key. In dynamic mode it first closes open helps and, on a second press, leaves
        // dynamic mode. Outside dynamic mode it returns to the sign list scene.
        if (!AppHelpsController.IsViewHelps && Input.GetKeyDown(KeyCode.Escape))
        {
            if (_isActionActivated)
            {
                if (HelpsController.IsShow)
                {
                    HelpsController.Hide();
                }
                else
                {
                    DeActivateAction();
                }
            }
            else
            {
                OnBackCall();
            }
        }

        // The try-dynamic hint waits until the canvas animation has been over for more than 500
        // ms. It plays at most once, because ShowTryDynamicModeHelp sets the flag only when it
        // actually plays.
        if (!_isShowTryDynamicHelpAlready)
        {
            if ((DateTime.Now - _bnkAnimationEndsTime).TotalMilliseconds > 500)
            {
                ShowTryDynamicModeHelp();
            }
        }

        if (_isActionActivated)
        {
            var bnkTransformer = SignPictureCanvas.GetComponent<BanknoteTransformer>();

            // In dynamic mode the averaged accelerometer angles drive the banknote on every frame,
            // with z rotation held at 0.
            bnkTransformer.RotationX = AccelerometerInput.AveregeRotX;
            bnkTransformer.RotationY = AccelerometerInput.AveregeRotY;
            bnkTransformer.RotationZ = 0;

            bnkTransformer.CompassValue = CompassInput.GetCurrentDiffrence();
            // Maps the averaged z reading to the range 0..1, reaching 1 at 0.7. For example, -0.2
            // gives 0, 0.35 gives 0.35/0.7 = 0.5, and 0.9 gives 1.
            bnkTransformer.LumenValue = AccelerometerInput.AveregeZ < 0 ? 0 : AccelerometerInput.AveregeZ > 0.7f ? 1f : AccelerometerInput.AveregeZ / 0.7f;

            // Only the two 3D model show types leave the image non-static.
            SignPictureCanvas.GetComponent<BanknoteTransformer>().IsImageStatic = _isActionActivated && CurrentSignShowType != SignShowType.Model3DMode && CurrentSignShowType != SignShowType.Model3DModeLong;
        }
        else
        {
            var bnkTransformer = SignPictureCanvas.GetComponent<BanknoteTransformer>();
            // Outside dynamic mode the compass input is zeroed, so the demonstrations get no
            // heading change.
            bnkTransformer.CompassValue = 0;
        }
    }

    /// <summary>
    /// Показ сообщения о возможности перейти в динамический режим. Если сообщение на экране - ничего не происходит
    /// </summary>
    private void ShowTryDynamicModeHelp()
    {
        // A stored "HelpsDiasbled" of 1, or dynamic mode being unavailable, stops the hint
        // animation without setting the flag. Update therefore keeps calling this method each
        // frame until the hint can play.
        bool hasBeenDisabled = PlayerPrefs.HasKey("HelpsDiasbled") && PlayerPrefs.GetInt("HelpsDiasbled") == 1;
        if (hasBeenDisabled)
        {
            HideTryDynamicModeHelp();
            return;
        }

        if (!_isDynamicModeEnabled)
        {
            HideTryDynamicModeHelp();
            return;
        }

        _isShowTryDynamicHelpAlready = true;
        TryDynamicModeAnimator.Play("TryDynamicModeAnimation");
    }

    /// <summary>
    /// Скрытие сообщения
    /// </summary>
    private void HideTryDynamicModeHelp()
    {
        TryDynamicModeAnimator.Play("TryDynamicModeStopState");
    }

    /// <summary>
    /// Возврат на предыдущую сцену
    /// </summary>
    public void OnBackCall()
    {
        // Stop compass input
        StopCompassInput();

        // The compass is stopped before the scene is replaced; OnDestroy and OnApplicationQuit
        // stop it again.
        SceneManager.LoadScene("AllSignsScreen");
    }

    private void StopCompassInput()
    {
        // Stop compass input
        if (CompassInput != null)
        {
            CompassInput.StopCompassInput();
        }
    }

    /// <summary>
    /// Событие при выходе из приложения
    /// </summary>
    public void OnApplicationQuit()
    {
        StopCompassInput();
    }

    /// <summary>
    /// Событие при выходе из активити
    /// </summary>
    public void OnDestroy()
    {
        StopCompassInput();
    }

    /// <summary>
    /// Initialization
    /// </summary>
    public void InitSign(long signId)
    {
        // The previous type is taken before _signInfo changes; on the first call no sign is loaded
        // yet and it is 0.
        _lastSignType = (SignType)(_signInfo != null ? _signInfo.sign_type_id : 0);

        var isFirstTime = _signInfo == null;

        // signId must be present in _allBanknoteSigns; the following lines read newSignInfo
        // directly. On the first call isChangeSide is false because there is no previous sign.
        var newSignInfo = _allBanknoteSigns.FirstOrDefault(s => s.sign_id == signId);
        var isChangeSide = _signInfo != null && _signInfo.sign_side != newSignInfo.sign_side;

        _signInfo = newSignInfo;
        _currentSignType = (SignType) _signInfo.sign_type_id;

        UpdateSignMarks(newSignInfo.sign_id);

        // Writes the changer's start and target pivot, position, scale and rotation before any
        // animation or changer update reads them.
        ChangeSignPictureCanvasPosition(false, 1);
        UpdateDynamicModeAvailableState();

        if (!isChangeSide)
        {
            // First display. The changer is stepped once with MoveValue 1, so the canvas jumps
            // straight to its targets. Then the resources load and the show animation starts
            // immediately.
            if (isFirstTime)
            {
                ContentCanvas.GetComponent<Animator>().Play("StopState");

                _banknoteSignChanger.MoveValue = 1.0f;
                _banknoteSignChanger.IsMove = true;
                _banknoteSignChanger.Update();
                _banknoteSignChanger.IsMove = false;
                _banknoteSignChanger.MoveValue = 0.0f;

                InitSignResources();

                ChangeSignPictureCanvasAnimation(true);
            }
            else
            {
                Animator animator = ContentCanvas.GetComponent<Animator>();

                // Longer pivot moves slow the "ChangeSign" transition. A delta of 0.5 gives speed
                // 0.25/0.5 = 0.5; a delta of 0.1 would give 2.5 and is capped at 1.
                var pivotDelta = _banknoteSignChanger.GetPivotDelta();
                var referenceDelta = 0.25;
                var speed = (float)(referenceDelta/pivotDelta);

                if (speed > 1.0)
                {
                    speed = 1.0f;
                }

                animator.speed = speed;
                animator.Play("ChangeSign");
            }
        }
        else
        {
            // Side change. Lumen and loupe elements are hidden and a two-step fade plays with its
            // speed reset to 1. OnChangeSignWithSideStep1Finished loads the new resources and
            // starts step two; OnChangeSignWithSideStep2Finished shows the elements and starts the
            // show animation.
            HideBnkElements();

            Animator animator = ContentCanvas.GetComponent<Animator>();
            animator.speed = 1;
            animator.Play("ChangeSignSideByTransparentStep1");
        }
    }

    private void HideBnkElements()
    {
        // Only lumen and loupe elements are hidden for the fade. Other types keep their elements
        // visible during step one.
        if (_currentSignType == SignType.LumenSign || _currentSignType == SignType.LoupeSign)
        {
            _banknoteElements.gameObject.SetActive(false);
        }
    }

    private bool IsAvailableDynamicModeForSign(SignInfoResult signInfo)
    {
        // A Kipp show type needs the magnetic-field sensor. Every other show type, and a null
        // sign, counts as available.
        var isAvailableWithoutCompass = signInfo?.sign_show_type == (int)SignShowType.KippMode;

        return IsCompassEnabled || isAvailableWithoutCompass == false;
    }

    private void UpdateDynamicModeAvailableState()
    {
        var isAvailable = IsAvailableDynamicModeForSign(_signInfo);

        UpdateDynamicModeAvailableState(isAvailable);
    }

    private void UpdateDynamicModeAvailableState(bool isAvailable)
    {
        // When the mode is unavailable, the button is dimmed to alpha 0.2, its click is disabled
        // and the hint animation is stopped.
        _isDynamicModeEnabled = isAvailable;
        DynamicModeButton.GetComponent<CanvasGroup>().alpha = isAvailable ? 1 : 0.2f;
        DynamicModeButton.GetComponent<Button>().enabled = isAvailable;

        if (!isAvailable)
        {
            HideTryDynamicModeHelp();
        }
    }

    public void OnChangeSignWithSideStep1Finished()
    {
        // Incline elements become visible again already here, while lumen and loupe elements stay
        // hidden until step two finishes.
        InitSignResources();

        if (_currentSignType == SignType.InclineSign)
        {
            _banknoteElements.gameObject.SetActive(true);
        }

        ChangeSignPictureCanvasAnimation("SignInfo Stopped", true);

        ContentCanvas.GetComponent<Animator>().Play("ChangeSignSideByTransparentStep2");
    }

    public void OnChangeSignWithSideStep2Finished()
    {
        // Returns without showing anything if no sign has been initialised.
        if (_signInfo == null)
        {
            return;
        }

        _banknoteElements.gameObject.SetActive(true);

        ChangeSignPictureCanvasAnimation(true);
    }

    private Texture2D GetLoadedTexture(string texturePath)
    {
        // Returns the cached texture for the path. On a miss, the current side's banknote image is
        // loaded instead and cached under the requested path, so later lookups of that path return
        // the same texture.
        var loadedTexture = _loadedTextures.FirstOrDefault(item => item.TexturePath == texturePath);

        if (loadedTexture != null && loadedTexture.Texture != null)
        {
            return loadedTexture.Texture;
        }

        var curSideTexture = TextureManager.GetTexture(_currentSideBnkImage.ImagePath);

        var newLoadedTexture = new LoadedTexture
        {
            Texture = curSideTexture,
            TexturePath = texturePath,
        };

        _loadedTextures.Add(newLoadedTexture);

        return curSideTexture;
    }

    /// <summary>
    /// Инициализация ресурсов описания
    /// </summary>
    public void InitSignResources()
    {
        var newSignType = (SignType) _signInfo.sign_type_id;

        if (_signInfo == null)
        {
            return;
        }

        // Compared before TransferObject.Side is overwritten. After the overwrite,
        // _currentSideBnkImage and _currentSideSigns refer to the new sign's side, and every later
        // step in this method depends on that.
        var changeSideWithDescription = TransferObject.Side != _signInfo.sign_side.ToString();

        TransferObject.SelectedSignType = newSignType;
        TransferObject.Side = _signInfo.sign_side.ToString();

        DescriptionPanelController.InitDescription(_signInfo.sign_name, _signInfo.sign_description);

        TextTitle.GetComponent<Text>().text = newSignType.GetSignTypeDescription();
        DynamicTextTitle.GetComponent<Text>().text = newSignType.GetSignTypeDynamicDescription();

        // The banknote texture comes from the current side. The material's mask is set from that
        // side's front mask, or cleared when the side has none, so a mask from the other side does
        // not remain.
        var bnkImage = SignPictureCanvas.transform.Find("RawImage [Banknote]").GetComponent<RawImage>();
        var curSideTexture = GetLoadedTexture(_currentSideBnkImage.ImagePath);

        bnkImage.texture = curSideTexture;

        if (!string.IsNullOrEmpty(_currentSideBnkImage.FrontTransparentMask))
        {
            bnkImage.material.SetTexture("_MaskTex", GetLoadedTexture(_currentSideBnkImage.FrontTransparentMask));
        }
        else
        {
            bnkImage.material.SetTexture("_MaskTex", null);
        }

        // Shows the selection frame only when the frame setting is on. SetBanknoteWindow then fits
        // the frame to the sign's bounds.
        ChangeBanknoteRamkaConfig(true);

        SetBanknoteWindow();

        // A missing show type is treated as 0.
        CurrentSignShowType = (SignShowType)(_signInfo.sign_show_type ?? 0);

        // Чистим элементы
        if (changeSideWithDescription || _lastSignType != newSignType)
        {
            ClearElements(_banknoteElements);

            switch (newSignType)
            {
                case SignType.LoupeSign:
                    InitLoupeSigns();
                    break;
                case SignType.InclineSign:
                    InitInclineSigns();
                    break;
                case SignType.LumenSign:
                    // For the lumen type, the HMC and two-image demonstrations are built with
                    // IsLumenSign set, before the layered lumen object.
                    InitHMCSigns();
                    Init2ImagesSigns();
                    InitLumenSigns();
                    break;
                case SignType.TouchSign:
                    InitTouchSign();
                    break;
            }

            // The small dynamic-mode icon is changed only together with a rebuild, since it
            // depends on the sign type alone.
            DynamicModeIcon.texture = HelpsController.GetDynamicModeSmallIcon(newSignType);
        }
        else if (newSignType == SignType.LoupeSign)
        {
            //обновление точного положения
            UpdateLoupePosition();
        }
        else if (newSignType == SignType.TouchSign)
        {
            UpdateTouchSign();
        }

        isFirstInit = false;

        // The transformer's starting z angle follows the sign, with a missing angle treated as 0.
        var zAngle = _signInfo.sign_view_rotate_angle ?? 0;

        BanknoteTransformer.StartRotZAngle = zAngle;
    }

    private void ChangeSignPictureCanvasAnimation(bool isImmediately)
    {
        // Maps the show type to a canvas animation state. HMC and two-image types use their "by
        // lumen" states unless the sign type is incline. Kipp goes right when the angle is above 1
        // and left otherwise, including null. TouchSign always restarts from the beginning, and
        // unlisted show types leave the animator unchanged.
        switch (CurrentSignShowType)
        {
            case SignShowType.LoupeMode:
                ChangeSignPictureCanvasAnimation("SignInfo Stopped", isImmediately);
                break;
            case SignShowType.HMCMode:
                if (_currentSignType == SignType.InclineSign)
                {
                    ChangeSignPictureCanvasAnimation("SignInfo HMC Demonstration", isImmediately);
                }
                else
                {
                    ChangeSignPictureCanvasAnimation("SignInfo HMC Demonstration by lumen", isImmediately);
                }
                break;
            case SignShowType.OVMI1DMode:
            case SignShowType.SecurityThread1DMode:
            case SignShowType.SecurityThread1DModeWithImage:
            case SignShowType.OVIMode:
                ChangeSignPictureCanvasAnimation("SignInfo RotateX", isImmediately);
                break;
            case SignShowType.RotateByXWith2Images:
                if (_currentSignType == SignType.InclineSign)
                {
                    ChangeSignPictureCanvasAnimation("SignInfo RotateX", isImmediately);
                }
                else
                {
                    ChangeSignPictureCanvasAnimation("SignInfo RotateX by lumen", isImmediately);
                }
                break;
            case SignShowType.KippMode:
                if (_signInfo.sign_view_rotate_angle != null && _signInfo.sign_view_rotate_angle > 1)
                {
                    ChangeSignPictureCanvasAnimation("SignInfo KippDemonstrationToRight", isImmediately);
                }
                else
                {
                    ChangeSignPictureCanvasAnimation("SignInfo KippDemonstrationToLeft", isImmediately);
                }
                break;
            case SignShowType.OVMI2DMode:
            case SignShowType.SecurityThread2DMode:
            case SignShowType.SecurityThread2DModeWithImage:
                ChangeSignPictureCanvasAnimation("SignInfo RotateXY", isImmediately);
                break;
            case SignShowType.RotateByXYWith4Images:
                ChangeSignPictureCanvasAnimation("SignInfo RotateByRound", isImmediately);
                break;
            case SignShowType.WatermarkMode:
            case SignShowType.PerforationMode:
                ChangeSignPictureCanvasAnimation("SignInfo Lumen", isImmediately);
                break;
            case SignShowType.Model3DModeLong:
                ChangeSignPictureCanvasAnimation("SignInfo RotateXAndMove", isImmediately);
                break;
            case SignShowType.Model3DMode:
                ChangeSignPictureCanvasAnimation("SignInfo RotateX", isImmediately);
                break;
            case SignShowType.TouchSign:
                ChangeSignPictureCanvasAnimationImmediately("SignInfo TouchSignShow");
                break;
        }
    }

    private void InitHelpImages(SignType lastSignType, SignType currentSignType)
    {
        // When helps have been disabled in PlayerPrefs, neither the icon nor the delayed help is
        // set up.
        bool hasBeenDisabled = PlayerPrefs.HasKey("HelpsDiasbled") && PlayerPrefs.GetInt("HelpsDiasbled") == 1;
        if (hasBeenDisabled)
        {
            return;
        }

        HelpsController.InitHelpIcon(currentSignType);
        HelpsController.ShowAfterTime();
    }

    private void UpdateLoupePosition()
    {
        // Finds the existing loupe by the "(Clone)" suffix that Instantiate adds to the prefab
        // name, so InitLoupeSigns must have run for this side first.
        var loupeTransform = SignPictureCanvas.transform.Find("BanknoteElements").Find("Canvas [Loupe](Clone)");

        // The inverse scale cancels the sign-dependent part of the canvas zoom. With a scale value
        // of 2 the canvas gets 2.75 × 2 = 5.5 and the loupe 0.5, so the loupe appears at 2.75 for
        // every sign.
        var scale = 1f / _signInfo.GetScaleValue();
        loupeTransform.localScale = new Vector3(scale, scale, scale);

        var loupeScript = loupeTransform.gameObject.GetComponent<LoupeScript>();

        // The loupe's movement bounds are the corners of the selection frame, each inset by 25
        // units.
        loupeScript.CoordsBl = SignSelectionImage.rectTransform.offsetMin + new Vector2(25, 25);
        loupeScript.CoordsTr = new Vector2(
            SignSelectionImage.rectTransform.offsetMin.x + SignSelectionImage.rectTransform.rect.width,
            SignSelectionImage.rectTransform.offsetMin.y + SignSelectionImage.rectTransform.rect.height) - new Vector2(25, 25);

        loupeScript.CenterLoupe();
        loupeScript.SignPictureScale = SignPictureCanvas.transform.localScale;
        loupeScript.ScaleValue = _signInfo.GetLoupeScale();
        loupeScript.IsPause = false;

        var scaledImageParent = loupeTransform.Find("Canvas").Find("Canvas [ScaledBanknote]");
        scaledImageParent.localScale = _signInfo.GetLoupeScale();
    }

    private void ChangeSignPictureCanvasPosition(bool isChangeSide, int step)
    {
        Vector2 newPivot = GetSignPictureCanvasPivot();

        // On the first init the start pivot equals the target; later it is read from the canvas's
        // current pivot.
        var lastPivot = isFirstInit
            ? newPivot
            : new Vector2(SignPictureCanvas.GetComponent<RectTransform>().pivot.x,
                SignPictureCanvas.GetComponent<RectTransform>().pivot.y);

        // For a side change, step 1 pushes the target pivot 1.1 past the new pivot (up for side 1,
        // down otherwise) and moves x halfway. Step 2 starts 2.2 the opposite way. Example: side 1
        // with current y 0.3 and new y 0.4 gives a step-1 target of 1.5; step 2 runs from -1.9 to
        // 0.4.
        if (isChangeSide)
        {
            if (step == 1)
            {
                if (_signInfo.sign_side == 1)
                {
                    newPivot.y += 1.1f;
                }
                else
                {
                    newPivot.y -= 1.1f;
                }

                newPivot.x = (lastPivot.x + newPivot.x)/2;
            }

            if (step == 2)
            {
                if (_signInfo.sign_side == 1)
                {
                    lastPivot.y -= 2.2f;
                }
                else
                {
                    lastPivot.y += 2.2f;
                }
            }
        }

        _banknoteSignChanger.LastPivot = lastPivot;
        _banknoteSignChanger.NewPivot = newPivot;

        // Position
        var newPosition = new Vector3(SignPictureCanvas.transform.localPosition.x, SignPictureCanvas.transform.localPosition.y, 0);

        if (!isFirstInit)
        {
            _banknoteSignChanger.LastPosition = SignPictureCanvas.transform.localPosition;
        }
        else
        {
            _banknoteSignChanger.LastPosition = newPosition;
        }
        _banknoteSignChanger.NewPosition = newPosition;

        // Scale
        var relativeScreenWidth = _signInfo.GetScaleValue();

        // Example: with a scale value of 2 and BanknotesScale 2.75, the target scale is 5.5 on all
        // three axes.
        var curScale = BanknotesScale * relativeScreenWidth;

        var newScale = new Vector3(curScale, curScale, curScale);

        if (!isFirstInit)
        {
            _banknoteSignChanger.LastScale = SignPictureCanvas.GetComponent<RectTransform>().localScale;
        }
        else
        {
            _banknoteSignChanger.LastScale = newScale;
        }
        _banknoteSignChanger.NewScale = newScale;

        //rotation
        ChangeSignPictureCanvasRotation();
    }

    private void ChangeSignPictureCanvasRotation()
    {
        float zAngle = _signInfo.sign_view_rotate_angle ?? 0;

        if (_signInfo == null)
        {
            zAngle = 0;
        }

        // In dynamic mode the sign's angle is dropped except for HMC signs and for Kipp signs on
        // devices without a compass; those keep their rotated view.
        if (_isActionActivated)
        {
            if (_signInfo.sign_show_type != (int)SignShowType.HMCMode && (_signInfo.sign_show_type != (int)SignShowType.KippMode || IsCompassEnabled))
            {
                zAngle = 0;
            }
        }

        var newRotation = new Quaternion
        {
            eulerAngles = new Vector3(0, 0, zAngle),
        };
        var lastRotation = new Quaternion(
            SignPictureCanvas.GetComponent<RectTransform>().localRotation.x,
            SignPictureCanvas.GetComponent<RectTransform>().localRotation.y,
            SignPictureCanvas.GetComponent<RectTransform>().localRotation.z,
            SignPictureCanvas.GetComponent<RectTransform>().localRotation.w);

        // On the first init the start rotation equals the target, so there is no spin from the
        // canvas's previous rotation.
        if (isFirstInit)
        {
            _banknoteSignChanger.LastRotation = newRotation;
        }
        else
        {
            _banknoteSignChanger.LastRotation = lastRotation;
        }
        _banknoteSignChanger.NewRotation = newRotation;
    }

    private Vector2 GetSignPictureCanvasPivot()
    {
        // The axes are swapped: pivot x comes from the sign's y bounds and pivot y from its x
        // bounds. When the bounds span the whole 0..1 range (within 0.0001), the sign's point
        // coordinate is used; otherwise the midpoint is. For example, min_y 0.2 and max_y 0.6 give
        // x 0.4.
        var x = Math.Abs(1 - _signInfo.sign_max_y) < 0.0001 && Math.Abs(_signInfo.sign_min_y) < 0.0001 ? _signInfo.sign_y : (_signInfo.sign_max_y + _signInfo.sign_min_y) / 2;
        var y = Math.Abs(1 - _signInfo.sign_max_x) < 0.0001 && Math.Abs(_signInfo.sign_min_x) < 0.0001 ? _signInfo.sign_x : (_signInfo.sign_max_x + _signInfo.sign_min_x) / 2;

        // Touch signs are centred on their first resource's pivot instead of the sign bounds.
        return (_signInfo.sign_show_type == (int)SignShowType.TouchSign) ? _signInfo.sign_res1.GetPivot() : new Vector2(x, y);
    }

    /// <summary>
    /// Анимация перемешения бонкнота
    /// </summary>
    /// <param name="animName"></param>
    private void ChangeSignPictureCanvasAnimation(string animName, bool isImmediately)
    {
        if (isImmediately)
        {
            ChangeSignPictureCanvasAnimationImmediately(animName);
            return;
        }

        var animator = SignPictureCanvas.GetComponent<Animator>();
        // If the same state is already playing, the rotation targets are nulled so the changer
        // leaves rotation alone, and the state is not restarted.
        if (_currentSignShowAnimation == animName)
        {
            _banknoteSignChanger.LastRotation = null;
            _banknoteSignChanger.NewRotation = null;

            return;
        }

        ChangeSignPictureCanvasRotation();

        _currentSignShowAnimation = animName;
        animator.Play(animName);
    }

    private void ChangeSignPictureCanvasAnimationImmediately(string animName)
    {
        var animator = SignPictureCanvas.GetComponent<Animator>();
        ChangeSignPictureCanvasRotation();
        _currentSignShowAnimation = animName;
        // Layer -1 with normalized time 0 restarts the state from its first frame, even when it is
        // already playing.
        animator.Play(animName, -1, 0);
    }

    #region Init signs
    private void InitInclineSigns()
    {
        // The incline type builds all seven demonstration kinds. Each builder filters the current
        // side's signs by its own show type, so only matching signs produce objects.
        InitKippSigns();
        InitOviSigns();
        InitHMCSigns();
        InitSecurityThread();
        InitOvmiSigns();

        Init2ImagesSigns();
        Init4ImagesSigns();
    }

    /// <summary>
    /// Сделать окно отображения рамки банкноты
    /// </summary>
    private void SetBanknoteWindow()
    {
        RectTransform transformSign = SignPictureCanvas.GetComponent<RectTransform>();
        // Padding from the sign bounds, with the same axis swap as the pivot. For a 1000-wide
        // canvas with min_y 0.2 and max_y 0.6: left padding 200, right padding 1000 - 600 = 400,
        // and offsetMax.x is -400.
        var minPadX = transformSign.rect.size.x * _signInfo.sign_min_y;
        var maxPadX = transformSign.rect.size.x - (transformSign.rect.size.x * _signInfo.sign_max_y);

        var minPadY = transformSign.rect.size.y * _signInfo.sign_min_x;
        var maxPadY = transformSign.rect.size.y - (transformSign.rect.size.y * _signInfo.sign_max_x);

        SignSelectionImage.GetComponent<RectTransform>().offsetMin = new Vector2(minPadX, minPadY);
        SignSelectionImage.GetComponent<RectTransform>().offsetMax = new Vector2(-maxPadX, -maxPadY);

        BanknoteTransformer banknoteTransformer = SignPictureCanvas.GetComponent<BanknoteTransformer>();
        // The transformer's horizontal move limits are the sign's y bounds, consistent with the
        // swapped axes.
        banknoteTransformer.MoveXMinValue = _signInfo.sign_min_y;
        banknoteTransformer.MoveXMaxValue = _signInfo.sign_max_y;
    }

    /// <summary>
    /// Удаление дочерних объектов
    /// </summary>
    /// <param name="gameOgjectTransform"></param>
    public void ClearElements(Transform gameOgjectTransform)
    {
        // Children are destroyed at the end of the frame, so new elements built right after this
        // call sit alongside the old ones until then.
        for (var i = 0; i < gameOgjectTransform.childCount; i++)
        {
            Destroy(gameOgjectTransform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Загружает префаб "Лупы"
    /// </summary>
    private void InitLoupeSigns()
    {
        var newObject = (GameObject)Instantiate(Resources.Load("Prefabs/Sign/Canvas [Loupe]"), _banknoteElements);
        newObject.transform.SetParent(_banknoteElements, false);

        // The inverse of the sign scale keeps the loupe the same size for every sign (see
        // UpdateLoupePosition).
        var scale = 1f / _signInfo.GetScaleValue();
        newObject.transform.localScale = new Vector3(scale, scale, scale);

        var script = newObject.gameObject.GetComponent<LoupeScript>();
        script.SignInfoScreen = this;

        script.CoordsBl = SignSelectionImage.rectTransform.offsetMin + new Vector2(25, 25);
        script.CoordsTr = new Vector2(
            SignSelectionImage.rectTransform.offsetMin.x + SignSelectionImage.rectTransform.rect.width,
            SignSelectionImage.rectTransform.offsetMin.y + SignSelectionImage.rectTransform.rect.height) - new Vector2(25, 25);

        script.SignPictureScale = SignPictureCanvas.transform.localScale;
        // The loupe moves on its own only outside dynamic mode; ActivateAction and
        // DeActivateAction switch this later.
        script.IsAutoMove = !_isActionActivated;

        var scaledImageParent = newObject.transform.Find("Canvas").Find("Canvas [ScaledBanknote]");
        var scaledImage = scaledImageParent.Find("RawImage [Banknote]");

        // The banknote copy inside the loupe is scaled by GetLoupeScale and sized like the
        // banknote. CenterLoupe runs after the bounds and scale are set.
        scaledImageParent.localScale = _signInfo.GetLoupeScale();
        scaledImageParent.GetComponent<RectTransform>().sizeDelta = _bnkSize;

        script.CenterLoupe();
        script.ScaleValue = _signInfo.GetLoupeScale();

        scaledImage.GetComponent<RawImage>().texture = GetLoadedTexture(_currentSideBnkImage.ImagePath);

        // Every non-null resource of each loupe-mode sign on the current side is added as an extra
        // image over the scaled copy.
        var signs = _currentSideSigns.Where(o =>
            o.sign_show_type == (int)SignShowType.LoupeMode && o.sign_show_type != null);

        foreach (var sign in signs)
        {
            var notNullSignResources = sign.NotNullSignResources;

            foreach (var signResource in notNullSignResources)
            {
                var go = new GameObject("hightDpiImage");
                var newRaw = go.AddComponent<RawImage>();

                SetRawImageParameters(newRaw, signResource);

                go.transform.SetParent(scaledImage, false);
            }
        }
    }

    /// <summary>
    /// Инициализирует данные знака "Кипп" для бонкнота
    /// </summary>
    private void InitKippSigns()
    {
        // One Kipp object per Kipp sign. Resource 1 feeds the Y image, resource 2 the X image, and
        // each object gets its own sign's angle.
        var signs = _currentSideSigns.Where(o =>
            o.sign_show_type == (int)SignShowType.KippMode && o.sign_show_type != null);
        foreach (var sign in signs)
        {
            var newObject = (GameObject)Instantiate(Resources.Load("Prefabs/Sign/KippSign"), _banknoteElements);
            newObject.transform.SetParent(_banknoteElements, false);

            var banknoteTransformer = SignPictureCanvas.GetComponent<BanknoteTransformer>();
            var imageController = newObject.GetComponent<KippDemonstration>();

            imageController.BanknoteTransformer = banknoteTransformer;

            var rawImageX = imageController.KippRawImageX;
            var rawImageY = imageController.KippRawImageY;

            SetRawImageParameters(rawImageY, sign.sign_res1);
            SetRawImageParameters(rawImageX, sign.sign_res2);

            imageController.RoationZAngle = sign.sign_view_rotate_angle ?? 0;
        }
    }

    /// <summary>
    /// Инициализирует данные знака OVI для бонкнота
    /// </summary>
    private void InitOviSigns()
    {
        // One OVI object per OVI sign, showing only the first resource.
        var signs = _currentSideSigns.Where(o =>
            o.sign_show_type == (int)SignShowType.OVIMode && o.sign_show_type != null);
        foreach (var sign in signs)
        {
            var newObject = (GameObject)Instantiate(Resources.Load("Prefabs/Sign/OVISign"), _banknoteElements);
            newObject.transform.SetParent(_banknoteElements, false);

            var banknoteTransformer = SignPictureCanvas.GetComponent<BanknoteTransformer>();
            var imageController = newObject.GetComponent<OviDemonstration>();

            imageController.BanknoteTransformer = banknoteTransformer;

            var rawImageX = imageController.OviRawImage;

            SetRawImageParameters(rawImageX, sign.sign_res1);
        }
    }

    /// <summary>
    /// Инициализация данных знака "Наклон" для бонкнота
    /// </summary>
    private void InitHMCSigns()
    {
        var signs = _currentSideSigns.Where(o => o.sign_show_type == (int)SignShowType.HMCMode && o.sign_show_type != null);
        foreach (var sign in signs)
        {
            // One HMC object per sign. It is flagged as lumen when the screen shows a lumen-type
            // sign, and takes its top and bottom images from resources 1 and 2.
            var newObject = (GameObject)Instantiate(Resources.Load("Prefabs/Sign/HMCSign"), _banknoteElements);
            newObject.transform.SetParent(_banknoteElements, false);

            var banknoteTransformer = SignPictureCanvas.GetComponent<BanknoteTransformer>();
            var controller = newObject.GetComponent<HMCDemonstration>();

            controller.BanknoteTransformer = banknoteTransformer;
            controller.IsLumenSign = _currentSignType == SignType.LumenSign;

            SetRawImageParameters(controller.HMCRawImageTop, sign.sign_res1);
            SetRawImageParameters(controller.HMCRawImageBottom, sign.sign_res2);

            controller.RoationZAngle = sign.sign_view_rotate_angle ?? 0;
        }
    }

    /// <summary>
    /// Инициализация дополнительных изображений для бонкнота
    /// </summary>
    private void Init2ImagesSigns()
    {
        // One object per two-image sign: resources 1 and 2 are the two X images, and IsLumenSign
        // follows the current sign type.
        var signs = _currentSideSigns.Where(o => o.sign_show_type == (int)SignShowType.RotateByXWith2Images && o.sign_show_type != null);
        foreach (var sign in signs)
        {
            var newObject = (GameObject)Instantiate(Resources.Load("Prefabs/Sign/TwoImagesSign"), _banknoteElements);
            newObject.transform.SetParent(_banknoteElements, false);

            var banknoteTransformer = SignPictureCanvas.GetComponent<BanknoteTransformer>();
            var demonstration = newObject.GetComponent<RotateByXWith2ImagesDemonstration>();

            demonstration.BanknoteTransformer = banknoteTransformer;
            demonstration.IsLumenSign = _currentSignType == SignType.LumenSign;

            SetRawImageParameters(demonstration.ImageX1, sign.sign_res1);
            SetRawImageParameters(demonstration.ImageX2, sign.sign_res2);
        }
    }

    /// <summary>
    /// Инициализация дополнительных изображений для бонкнота
    /// </summary>
    private void Init4ImagesSigns()
    {
        // One object per four-image sign: resources 1 and 2 feed the X images, resources 3 and 4
        // the Y images.
        var signs = _currentSideSigns.Where(o => o.sign_show_type == (int)SignShowType.RotateByXYWith4Images && o.sign_show_type != null);
        foreach (var sign in signs)
        {
            var newObject = (GameObject)Instantiate(Resources.Load("Prefabs/Sign/FourImagesSign"), _banknoteElements);
            newObject.transform.SetParent(_banknoteElements, false);

            var banknoteTransformer = SignPictureCanvas.GetComponent<BanknoteTransformer>();
            var demonstration = newObject.GetComponent<RotateByXYWith4ImagesDemonstration>();

            demonstration.BanknoteTransformer = banknoteTransformer;

            SetRawImageParameters(demonstration.ImageX1, sign.sign_res1);
            SetRawImageParameters(demonstration.ImageX2, sign.sign_res2);
            SetRawImageParameters(demonstration.ImageY1, sign.sign_res3);
            SetRawImageParameters(demonstration.ImageY2, sign.sign_res4);
        }
    }

    /// <summary>
    /// Инициализация защитной нити для бонкнота
    /// </summary>
    private void InitSecurityThread()
    {
        // Covers all four thread show types. Resources 3 and 4 are drawn and also handed to the
        // controller, and resource 5 is set only for the "WithImage" variants.
        var signs = _currentSideSigns.Where(o =>
            o.sign_show_type == (int)SignShowType.SecurityThread1DMode || o.sign_show_type == (int)SignShowType.SecurityThread1DModeWithImage || o.sign_show_type == (int)SignShowType.SecurityThread2DMode || o.sign_show_type == (int)SignShowType.SecurityThread2DModeWithImage);
        foreach (var sign in signs)
        {
            var newObject = (GameObject)Instantiate(Resources.Load("Prefabs/Sign/SecurityThread"), _banknoteElements);
            newObject.transform.SetParent(_banknoteElements, false);

            var banknoteTransformer = SignPictureCanvas.GetComponent<BanknoteTransformer>();

            var controller = newObject.GetComponent<SecurityThreadDemonstration>();
            controller.BanknoteTransformer = banknoteTransformer;
            controller.SignShowType = (SignShowType) sign.sign_show_type;
            controller.Set1SignResource = sign.sign_res3;
            controller.Set2SignResource = sign.sign_res4;

            SetRawImageParameters(controller.BgRawImage, sign.sign_res1);
            SetRawImageParameters(controller.MaskRawImage, sign.sign_res2);
            SetRawImageParameters(controller.Set1RawImage, sign.sign_res3);
            SetRawImageParameters(controller.Set2RawImage, sign.sign_res4);

            if (controller.SignShowType == SignShowType.SecurityThread1DModeWithImage
                || controller.SignShowType == SignShowType.SecurityThread2DModeWithImage)
            {
                SetRawImageParameters(controller.Set3RawImage, sign.sign_res5);
            }
        }
    }

    /// <summary>
    /// Инициализация знаков OVMI для бонкнота
    /// </summary>
    private void InitOvmiSigns()
    {
        // смотрим все сигны, сначала те, что не скрытые, потом скрытые
        var signs = _currentSideSigns.Where(o =>
                o.sign_show_type == (int)SignShowType.OVMI1DMode ||
                o.sign_show_type == (int)SignShowType.OVMI2DMode)
            .ToList();

        // Hidden OVMI signs are appended after the visible ones, so they are still drawn.
        var hiddenSigns = _currentSideHideSigns.Where(o =>
                o.sign_show_type == (int)SignShowType.OVMI1DMode ||
                o.sign_show_type == (int)SignShowType.OVMI2DMode);

        signs.AddRange(hiddenSigns);

        foreach (var sign in signs)
        {
            var newObject = (GameObject) Instantiate(Resources.Load("Prefabs/Sign/OVMISign"), _banknoteElements);
            newObject.transform.SetParent(_banknoteElements, false);

            var banknoteTransformer = SignPictureCanvas.GetComponent<BanknoteTransformer>();
            var imageController = newObject.GetComponent<OVMIDemonstration>();

            imageController.BanknoteTransformer = banknoteTransformer;
            imageController.SignShowType = (SignShowType) sign.sign_show_type;

            // Without a first resource the empty background is made fully transparent; with one it
            // is opaque and textured.
            if (sign.sign_res1 == null)
            {
                imageController.EmptyBackgroundRawImage.color = new Color(1, 1, 1, 0);
            }
            else
            {
                imageController.EmptyBackgroundRawImage.color = new Color(1, 1, 1, 1);
                SetRawImageParameters(imageController.EmptyBackgroundRawImage, sign.sign_res1);
            }

            SetRawImageParameters(imageController.BackgroundOVMIRawImage, sign.sign_res2);
            SetRawImageParameters(imageController.GlossyOVMIRawImage, sign.sign_res3);

            // после установки текстур необходимо для каждого отдельного холста поставить новый материал
            imageController.BackgroundOVMIRawImage.material = new Material(imageController.BackgroundOVMIRawImage.material);
            imageController.GlossyOVMIRawImage.material = new Material(imageController.GlossyOVMIRawImage.material);

            // Resource 4 is the mask for both the background and the glossy layer. Resources 3, 4
            // and 5 are read without a null check, so OVMI signs need them.
            imageController.BackgroundOVMIRawImage.material.SetTexture("_MaskTex", GetLoadedTexture(sign.sign_res4.res_path));
            imageController.GlossyOVMIRawImage.material.SetTexture("_MainTex", GetLoadedTexture(sign.sign_res3.res_path));
            imageController.GlossyOVMIRawImage.material.SetTexture("_MaskTex", GetLoadedTexture(sign.sign_res4.res_path));
            imageController.GlossyOVMIRawImage.material.SetTexture("_AlphaTex", GetLoadedTexture(sign.sign_res5.res_path));

            imageController.GlossyMaskSignResource = sign.sign_res5;

            // check 2nd glossy set
            if (sign.sign_res6 != null && sign.sign_res7 != null)
            {
                imageController.BlueOVMIRawImage.gameObject.SetActive(true);

                SetRawImageParameters(imageController.BlueOVMIRawImage, sign.sign_res6);
                imageController.BlueOVMIRawImage.material = new Material(imageController.BlueOVMIRawImage.material);

                imageController.BlueOVMIRawImage.material.SetTexture("_MainTex",GetLoadedTexture(sign.sign_res6.res_path));
                imageController.BlueOVMIRawImage.material.SetTexture("_MaskTex",GetLoadedTexture(sign.sign_res4.res_path));
                imageController.BlueOVMIRawImage.material.SetTexture("_AlphaTex",GetLoadedTexture(sign.sign_res7.res_path));
                imageController.BlueGlossyMaskSignResource = sign.sign_res7;
            }
            else
            {
                imageController.BlueOVMIRawImage.gameObject.SetActive(false);
                imageController.BlueGlossyMaskSignResource = null;
            }
        }
    }

    /// <summary>
    /// Инициализация lumen данных для бонкнота
    /// </summary>
    private void InitLumenSigns()
    {
        var banknoteTransformer = SignPictureCanvas.GetComponent<BanknoteTransformer>();
        var signs = _currentSideSigns.Where(o => o.sign_show_type == (int)SignShowType.WatermarkMode || o.sign_show_type == (int)SignShowType.PerforationMode);
        // A single lumen object is created for the side, however many watermark or perforation
        // signs it has. Its back image comes from the side's BackImagePath.
        var newObject = (GameObject) Instantiate(Resources.Load("Prefabs/Sign/LumenSign"), _banknoteElements);

        var controller = newObject.GetComponent<LumenDemonstration>();
        controller.BanknoteTransformer = banknoteTransformer;

        var backBnkImage = controller.BackBanknote;
        backBnkImage.texture = GetLoadedTexture(_currentSideBnkImage.BackImagePath);

        ClearElements(controller.BackImages.transform);
        ClearElements(controller.FrontImages.transform);

        foreach (var sign in signs)
        {
            var notNullSignResources = sign.NotNullSignResources;

            // Resources with a negative layer go behind and the rest in front. For example, layer
            // -1 goes to BackImages and layer 0 to FrontImages.
            var backSigns = notNullSignResources.Where(o => o.GetLayer() < 0).ToList();
            var frontSigns = notNullSignResources.Where(o => o.GetLayer() >= 0).ToList();

            // Both groups are added fully transparent (alpha 0).
            AddRawImagesToGameObject(controller.BackImages, backSigns, true);
            AddRawImagesToGameObject(controller.FrontImages, frontSigns, true);
        }
    }

    private void InitTouchSign()
    {
        var newObject = (GameObject)Instantiate(Resources.Load("Prefabs/Sign/TouchSign"), _banknoteElements);
        var demonstration = newObject.GetComponent<TouchSignDemonstration>();

        var banknoteTransformer = SignPictureCanvas.GetComponent<BanknoteTransformer>();
        demonstration.BanknoteTransformer = banknoteTransformer;

        // The touch object is anchored at the sign pivot, which for touch signs is the first
        // resource's pivot, and uses the same inverse scale as the loupe.
        newObject.GetComponent<RectTransform>().anchorMin = GetSignPictureCanvasPivot();
        newObject.GetComponent<RectTransform>().anchorMax = GetSignPictureCanvasPivot();

        var scale = 1f / _signInfo.GetScaleValue();
        newObject.GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);

        var reliefImage = demonstration.ReliefImage.GetComponent<RawImage>();
        reliefImage.texture = GetLoadedTexture(_signInfo.sign_res1.res_path);
        demonstration.TouchAreaImage = GetLoadedTexture(_signInfo.sign_res2.res_path);
        // When resource 3 is missing or has no path, a built-in transparent texture is used for
        // the background.
        demonstration.BgImage.texture = (_signInfo.sign_res3 == null || string.IsNullOrEmpty(_signInfo.sign_res3.res_path)) ? TextureManager.GetResourceTexture("Image/transparentImage") : GetLoadedTexture(_signInfo.sign_res3.res_path);
        // The hand moves horizontally for signs that are wider than they are tall.
        demonstration.HandMoveHorisontal = _signInfo.SignWidth > _signInfo.SignHeight;
    }

    private void UpdateTouchSign()
    {
        // Reuses the touch object built by InitTouchSign, found by its "(Clone)" name, and applies
        // the same settings for the new sign.
        var newObject = SignPictureCanvas.transform.Find("BanknoteElements").Find("TouchSign(Clone)");
        var demonstration = newObject.GetComponent<TouchSignDemonstration>();

        newObject.GetComponent<RectTransform>().anchorMin = GetSignPictureCanvasPivot();
        newObject.GetComponent<RectTransform>().anchorMax = GetSignPictureCanvasPivot();

        var reliefImage = demonstration.ReliefImage.GetComponent<RawImage>();
        reliefImage.texture = GetLoadedTexture(_signInfo.sign_res1.res_path);

        var scale = 1f / _signInfo.GetScaleValue();
        newObject.GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);

        demonstration.TouchAreaImage = GetLoadedTexture(_signInfo.sign_res2.res_path);
        demonstration.BgImage.texture = (_signInfo.sign_res3 == null || string.IsNullOrEmpty(_signInfo.sign_res3.res_path)) ? TextureManager.GetResourceTexture("Image/transparentImage") : GetLoadedTexture(_signInfo.sign_res3.res_path);
        demonstration.HandMoveHorisontal = _signInfo.SignWidth > _signInfo.SignHeight;
    }

    private void AddRawImagesToGameObject(GameObject gameObject, List<SignResource> notNullSignResources, bool isTransparent)
    {
        foreach (var signResource in notNullSignResources)
        {
            var go = new GameObject("rawImage");
            var newRaw = go.AddComponent<RawImage>();

            if (isTransparent)
            {
                // Keeps the default colour channels but sets alpha to 0.
                newRaw.color = new Color(newRaw.color.r, newRaw.color.g, newRaw.color.b, 0);
            }

            SetRawImageParameters(newRaw, signResource);

            go.transform.SetParent(gameObject.transform, false);
        }
    }

    private void SetRawImageParameters(RawImage rawImage, SignResource signResource)
    {
        // A null resource leaves the image unchanged.
        if (signResource == null)
        {
            return;
        }

        // Texture, local position, size and scale all come from the resource.
        rawImage.texture = GetLoadedTexture(signResource.res_path);

        rawImage.transform.localPosition = signResource.GetPosition();
        rawImage.rectTransform.sizeDelta = signResource.GetSize();
        rawImage.rectTransform.localScale = signResource.GetScale();
    }
    #endregion

    #region Banknote transform
    /// <summary>
    /// Масштабирует изображение банкноту в SignPictureCanvas
    /// </summary>
    private void SetBanknoteScale()
    {
        // Applies the base zoom alone, without the per-sign scale factor.
        SignPictureCanvas.GetComponent<RectTransform>().localScale = new Vector3(BanknotesScale, BanknotesScale, BanknotesScale);
    }

    private void ChangeBanknoteRamkaConfig(bool isActive)
    {
        // The frame and its background show only when the setting is on and the caller passes
        // true.
        SignSelectionImage.gameObject.SetActive(IsSelectionMode && isActive);
        SignSelectionBackground.gameObject.SetActive(IsSelectionMode && isActive);
    }
    #endregion

    #region Button events
    public void OnNextBntClick()
    {
        // Example: with signs [A, B, C], next from C gives A and previous from A gives C. If
        // _signId is not in the list, for instance a sign filtered out of the dynamic list,
        // SignInfoObject keeps its value and the same sign is reinitialised.
        var signInfoList = _isActionActivated ? _dynamicModeSigns : _notHideSigns;

        if (signInfoList == null)
        {
            return;
        }

        for (int i = 0; i < signInfoList.Count; i++)
        {
            var item = signInfoList[i];
            if (item.sign_id == _signId)
            {
                if (i == signInfoList.Count - 1)
                {
                    DataTransferer.SignInfoObject = signInfoList[0].sign_id;
                    break;
                }

                DataTransferer.SignInfoObject = signInfoList[i + 1].sign_id;
                break;
            }
        }

        // The mode and description state are copied to DataTransferer together with the new id.
        DataTransferer.IsActionActivated = _isActionActivated;
        DataTransferer.IsDescriptionActivated = _isTextShowed;

        // Resumes a paused animator before UpdateScreen loads the chosen sign.
        PlaySignButtonOnClick();

        UpdateScreen();
        UpdateSensors();
    }

    private void UpdateSensors()
    {
        // Обновляем показания датчика
        if (AccelerometerInput == null)
        {
            // The baselines are reset so tilt is measured from the new sign. The compass is reset
            // only when an accelerometer is also assigned.
            return;
        }
        AccelerometerInput.InitStartValue();

        if (CompassInput == null)
        {
            return;
        }
        CompassInput.InitStartValue();
    }

    public void OnSignButtonClick(long signId)
    {
        // Jumps straight to the chosen sign without wrapping, and does not resume a paused
        // animator as next/previous do.
        DataTransferer.SignInfoObject = signId;
        DataTransferer.IsActionActivated = _isActionActivated;
        DataTransferer.IsDescriptionActivated = _isTextShowed;

        UpdateScreen();
        UpdateSensors();
    }

    public void OnPrevBntClick()
    {
        var signInfoList = _isActionActivated ? _dynamicModeSigns : _notHideSigns;

        if (signInfoList == null)
        {
            return;
        }

        for (int i = 0; i < signInfoList.Count; i++)
        {
            var item = signInfoList[i];
            if (item.sign_id == _signId)
            {
                // Stepping back from the first sign wraps to the last one.
                if (i == 0)
                {
                    DataTransferer.SignInfoObject = signInfoList[signInfoList.Count - 1].sign_id;
                    break;
                }

                DataTransferer.SignInfoObject = signInfoList[i - 1].sign_id;
                break;
            }
        }

        DataTransferer.IsActionActivated = _isActionActivated;
        DataTransferer.IsDescriptionActivated = _isTextShowed;

        PlaySignButtonOnClick();

        UpdateScreen();
        UpdateSensors();
    }

    public void OnSignDescriptionClicked(GameObject textDescriptionCanvas)
    {
        // Toggles the text panel and recolours the description button's icon and label to show the
        // state.
        if (_isTextShowed)
        {
            textDescriptionCanvas.GetComponent<Animator>().Play("SignInfo Text Hide");
            _isTextShowed = false;

            var btn = transform.Find("Canvas [Bottom]").Find("Button [Description]").GetComponent<Button>();
            var rawImg = btn.transform.Find("RawImage").GetComponent<RawImage>();
            var lbl = btn.transform.Find("Text [lbl]").GetComponent<Text>();

            lbl.color = rawImg.color = new Color(255f, 255f, 255f, 255f);
        }
        else
        {
            textDescriptionCanvas.GetComponent<Animator>().Play("SignInfo Text Show");
            _isTextShowed = true;

            var btn = transform.Find("Canvas [Bottom]").Find("Button [Description]").GetComponent<Button>();
            var rawImg = btn.transform.Find("RawImage").GetComponent<RawImage>();
            var lbl = btn.transform.Find("Text [lbl]").GetComponent<Text>();

            lbl.color = rawImg.color = new Color(0, 255f, 234f, 255f);
        }
    }

    public void ActivateAction()
    {
        // Does nothing for signs that are unavailable in dynamic mode. Setting the hint flag keeps
        // the try-dynamic hint from appearing afterwards.
        if (!_isDynamicModeEnabled)
        {
            return;
        }

        _isActionActivated = true;
        _isShowTryDynamicHelpAlready = true;

        CanvasTop.gameObject.SetActive(false);
        CanvasBottom.gameObject.SetActive(false);
        DynamicCanvasTop.gameObject.SetActive(true);
        DynamicCanvasBottom.gameObject.SetActive(true);

        SetGrayStatusBar();

        // The canvas animator is switched off while the sensors drive the banknote through
        // BanknoteTransformer; DeActivateAction turns it back on.
        SignPictureCanvas.gameObject.GetComponent<Animator>().enabled = false;

        AccelerometerInput.IsPlay = true;
        CompassInput.IsPlay = true;

        if (CurrentSignShowType != SignShowType.Model3DMode && CurrentSignShowType != SignShowType.Model3DModeLong)
        {
            SignPictureCanvas.GetComponent<BanknoteTransformer>().IsImageStatic = true;
        }

        var loupeTransform = SignPictureCanvas.transform.Find("BanknoteElements").Find("Canvas [Loupe](Clone)");
        if (loupeTransform != null)
        {
            loupeTransform.gameObject.GetComponent<LoupeScript>().IsAutoMove = false;
        }

        // Screen auto-rotation is blocked only for incline signs; DeActivateAction restores it.
        if (DataTransferer.TransferObject.SelectedSignType == SignType.InclineSign)
        {
            BlockAutoRotation();
        }

        InitHelpImages(_lastSignType, DataTransferer.TransferObject.SelectedSignType);

        // Resets the sensor baselines, so the current device pose counts as neutral.
        UpdateSensors();

        HelpsController.IsActionHappen = false;
    }

    public void DeActivateAction()
    {
        // Reverses ActivateAction: the normal canvases, white status bar, canvas animator and
        // loupe auto-move come back, and sensor input stops.
        _isActionActivated = false;

        CanvasTop.gameObject.SetActive(true);
        CanvasBottom.gameObject.SetActive(true);
        DynamicCanvasTop.gameObject.SetActive(false);
        DynamicCanvasBottom.gameObject.SetActive(false);

        SetWhiteStatusBar();

        SignPictureCanvas.gameObject.GetComponent<Animator>().enabled = true;

        AccelerometerInput.IsPlay = false;
        CompassInput.IsPlay = false;

        SignPictureCanvas.GetComponent<BanknoteTransformer>().IsImageStatic = false;

        var loupeTransform = SignPictureCanvas.transform.Find("BanknoteElements").Find("Canvas [Loupe](Clone)");
        if (loupeTransform != null)
        {
            loupeTransform.gameObject.GetComponent<LoupeScript>().IsAutoMove = true;
        }

        UnBlockAutoRotation();
        // Resumes the animator, then restarts the show animation for the current sign from its
        // beginning.
        PlaySignButtonOnClick();

        ChangeSignPictureCanvasAnimation(true);

        HelpsController.Hide();
    }

    /// <summary>
    /// Клик по кнопке "Action mode"
    /// </summary>
    public void OnActionClicked()
    {
        if (_isActionActivated)
        {
            DeActivateAction();
        }
        else
        {
            ActivateAction();
        }
    }

    /// <summary>
    /// Изменение текста при смене бокнота    
    /// </summary>
    public void OnDescriptionPanelHided()
    {
        // A layer index of 0 is left alone; only a higher layer's weight is reset.
        if (DescriptionPanelController != null && DescriptionPanelController.AnimatorLayer > 0)
        {
            SignInfoSceneAnimator.SetLayerWeight(DescriptionPanelController.AnimatorLayer, 0);
        }
    }

    public void ShowDynamicModeHelps()
    {
        var selectedSignType = (SignType) _signInfo.sign_type_id;

        // Sets the help icon for the current sign's type without showing the help.
        HelpsController.InitHelpIcon(selectedSignType);
    }
    #endregion

    #region Auto rotation block
    private void BlockAutoRotation()
    {
        AutoRotateInitier.BlockAutoRotate();
    }

    private void UnBlockAutoRotation()
    {
        AutoRotateInitier.InitAutoRotate();
    }
    #endregion

    #region Play / Pause button
    private void SetLoupeScriptPause(bool isPause)
    {
        var loupeTransform = SignPictureCanvas.transform.Find("BanknoteElements").Find("Canvas [Loupe](Clone)");
        if (loupeTransform != null)
        {
            loupeTransform.gameObject.GetComponent<LoupeScript>().IsPause = isPause;
        }
    }

    public void PlaySignButtonOnClick()
    {
        SetPauseSignButtonActive();

        SetSignPictureCanvasAnimatorSpeed(1.0f);

        SetLoupeScriptPause(false);

        var animator = SignPictureCanvas.GetComponent<Animator>();

        // A normalized time of at least 0.999 means the state has reached its end, and only then
        // is the show animation restarted. Otherwise speed 1 continues from the paused frame.
        if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.999)
        {
            ChangeSignPictureCanvasAnimation(true);
        }
    }

    public void PauseSignButtonOnClick()
    {
        SetPlaySignButtonActive();

        SetLoupeScriptPause(true);

        // Speed 0 holds the current frame; PlaySignButtonOnClick sets it back to 1.
        SetSignPictureCanvasAnimatorSpeed(0);
    }

    private void SetSignPictureCanvasAnimatorSpeed(float speed)
    {
        var animator = SignPictureCanvas.GetComponent<Animator>();
        animator.speed = speed;
    }

    internal void OnAnimationEnds()
    {
        // Records the end time for the hint delay in Update and swaps in the play button.
        _bnkAnimationEndsTime = DateTime.Now;
        SetPlaySignButtonActive();
    }

    private void SetPlaySignButtonActive()
    {
        PlaySignButton.gameObject.SetActive(true);
        PauseSignButton.gameObject.SetActive(false);
    }

    private void SetPauseSignButtonActive()
    {
        // DateTime.MaxValue keeps the hint check in Update negative until OnAnimationEnds records
        // a real time.
        _bnkAnimationEndsTime = DateTime.MaxValue;
        PlaySignButton.gameObject.SetActive(false);
        PauseSignButton.gameObject.SetActive(true);
    }

    private void ChangeAllAnimationsState(bool newState)
    {
        SignPictureCanvas.gameObject.GetComponent<Animator>().enabled = newState;
    }
    #endregion
}
