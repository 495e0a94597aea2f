/*
 * Runs a Unity scene that recognises banknotes through the Vuforia AR camera, works out which
 * modification (issue) of the note is in view, and then switches to a result view. Another
 * component reports a found note through OnBnkFound, its placement through
 * UpdateIsBnkInAvailablePosition, and its loss through OnBnkLost. Each frame, once a 1500 ms
 * warm-up has passed and while not paused, Update stores the latest Vuforia image under a mutex
 * and polls the detector for the current nominal and side. GetMat turns that stored image into an
 * OpenCV Mat under the same mutex. When a final modification arrives, the detectors are stopped,
 * the note is passed on through DataTransferer.TransferObject, and ShowResultUI replaces the
 * camera view; ShowDetectUI switches back.
 */
using OpenCVForUnity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.Scripts;
using static Assets.Scripts.DataTransferer;
using Assets.Scenes.DetectScene.Cascades;
using System.Collections.Generic;
using System;
using Assets.Scenes.DetectScene.Banknote;
using System.Threading;
using Assets.Scenes.FirstScene;

public class DetectSceneController : MonoBehaviour
{
    public Text BnkText;
    public Text FindedModificationText;
    public Vuforia.Image VuforiaImage;

    public GameObject BnkBorderEl;
    public GameObject MoveCameraOnBnkImage;
    public Text DebugText, DebugTextVufMod;
    public Canvas UICanvas;

    public CameraFocusController CameraFocusController;
    public DetectSceneImposer DetectSceneImposer;
    public bool IsShowBnkARBorder;
    public Color BnkUIBorderColor;
    public GameObject ARCamera, CameraUI;
    public GameObject ResultUI;
    public DetectResultSceneController DetectResultSceneController;
    public GameObject ResultCamera;
    public GameObject TurnOver10RubBnk;
    public float CamPosX, CamPosY, CamPosZ, CamRotX, CamRotY;
    public bool IsReverceEnabled = false;
    public float CamRotZ, CamPosDX, CamPosDY, CamPosDZ, CamRotDX, CamRotDY, CamRotDZ;
    public bool isBnkInAvailablePosition;

    /// <summary>
    /// Guards VuforiaImage, which UpdateWithVuforiaCamera replaces every frame and GetMat reads.
    /// Every WaitOne must be matched by a ReleaseMutex on each path, including GetMat's early
    /// return for a null image.
    /// </summary>
    public System.Threading.Mutex VuforiaImageMutex = new System.Threading.Mutex();

    private List<HogDetector> _hogDetectors;
    private List<BanknoteCascade> _banknoteCascades;
    /// <summary>
    /// Set by OnBnkFound and reset to null by OnBnkLost. While it is null, a null image is stored
    /// and GetBanknoteModification returns NULL.
    /// </summary>
    private Banknote _currentBanknote;
    private BanknoteDetectors _banknoteDetectors = new BanknoteDetectors();
    /// <summary>
    /// Last modification result. NotComplete, NULL and Unknown all mean "not final". It starts and
    /// resets as Unknown, and OnModificationFound sets it to NULL after a result has been used.
    /// </summary>
    private Modification _findedModification = Modification.Unknown;

    public Material BnkBorderMaterial;
    public bool IsPause = false;

    /// <summary>
    /// Detection starts 1500 ms after this time. Start and ShowDetectUI both reset it, so every
    /// return to the camera view waits again.
    /// </summary>
    private DateTime _initDateTime;
    /// <summary>
    /// Makes UpdateUI write the labels and show the border only once per tracked note. OnBnkLost
    /// clears it.
    /// </summary>
    private bool _isUIUpdated = false;

    /// <summary>
    /// When true, GetMat rotates the frame by 180 degrees before returning it.
    /// </summary>
    public bool IsBnkInRevercePosition;

    public VuforiaToMat VuforiaToMat;

    /// <summary>
    /// ShowDetectUI runs first so the camera view is the default. The imposer is handed to the
    /// result controller before OpenPrevResultIfBackAction can call InitBanknote on it.
    /// </summary>
    public void Start()
    {
        ShowDetectUI();
        _initDateTime = DateTime.Now;
        DetectResultSceneController.DetectSceneImposer = DetectSceneImposer;
        OpenPrevResultIfBackAction();

        var m = new OpenCVForUnity.Mat();
    }

    /// <summary>
    /// After a back navigation, reopens the previous result from the strings kept in
    /// TransferObject. If InitBanknote returns false, it falls back to the camera view. The flag is
    /// then cleared so this happens only once.
    /// </summary>
    private void OpenPrevResultIfBackAction()
    {
        if (AutoDetectSceneOpen.IsBackActionForAutoDetectScene)
        {
            // show prev bnk

            ShowResultUI();
            var isOpened = DetectResultSceneController.InitBanknote(TransferObject.Nominal, TransferObject.Modification, TransferObject.Side);

            if (!isOpened)
            {
                ShowDetectUI();
            }

            AutoDetectSceneOpen.IsBackActionForAutoDetectScene = false;
        }
    }

    /// <summary>
    /// Releases the 5000 cascades before unloading the active scene and navigating back.
    /// </summary>
    public void OnBackClick()
    {
        ClearCascades();

        UnityEngine.SceneManagement.SceneManager.UnloadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        GoBackScript.StaticGoBack();
    }

    public void SetWhiteStatusBar()
    {
        Assets.Scenes.FirstScene.FullScreenMode.SetStatusBarTextColor(true);
    }

    public void SetGrayStatusBar()
    {
        Assets.Scenes.FirstScene.FullScreenMode.SetStatusBarTextColor(false);
    }

    /// <summary>
    /// The border colour is recomputed only when the value actually changes, so setting it to the
    /// same value every frame costs nothing.
    /// </summary>
    public bool IsBnkInAvailablePosition
    {
        get => isBnkInAvailablePosition;
        set
        {
            if (isBnkInAvailablePosition == value)
                return;

            isBnkInAvailablePosition = value;
            UpdateBnkBorderColor();
        }
    }

    /// <summary>
    /// AR border: green when the note is in position and the border element is active, white
    /// otherwise, and fully transparent when IsShowBnkARBorder is off.
    /// </summary>
    private void UpdateBnkBorderColor()
    {
        // Set AR Border color
        var color = IsBnkInAvailablePosition && BnkBorderEl.activeSelf ? Color.green : Color.white;

        // ar Border is hides
        if (!IsShowBnkARBorder)
            color = new Color(0, 0, 0, 0);

        // The material is written only on a real change, so calling this often leaves it
        // untouched.
        if (BnkBorderMaterial.color != color)
            BnkBorderMaterial.color = color;

        // Set UI Border color
        var uiBorderColor = IsBnkInAvailablePosition && BnkBorderEl.activeSelf ? BnkUIBorderColor : Color.white;

        // UI corners use BnkUIBorderColor or white under the same condition, whatever
        // IsShowBnkARBorder is set to.
        if (BnkBorderEl != null)
        {
            var borderController = BnkBorderEl.GetComponent<BnkBorderController>();
            if (borderController != null)
                borderController.SetColorToCorners(uiBorderColor);
        }
    }

    /// <summary>
    /// Replaces the tracked note. The modification given here is the one Vuforia reports. Most
    /// nominals refine it with detectors, while a few return it as is in GetBanknoteModification.
    /// </summary>
    public void OnBnkFound(Nominal nominal, Modification modification, Side side)
    {
        _currentBanknote = new Banknote(nominal, modification, side);
    }

    /// <summary>
    /// Returns a cached final result if there is one. Otherwise it chooses by nominal and side.
    /// 2000 and 200 always return the Vuforia modification, and so do 100 notes reported as 2014,
    /// 2015 or 2018, and 500 backs reported as 2010. Every other case returns NULL until the note
    /// is in position, then polls its detector. A poll that returns Unknown starts a search with
    /// this controller, so the first poll of a new note returns Unknown and later polls return the
    /// detector's progress.
    /// </summary>
    private Modification GetBanknoteModification()
    {
        // Example: once a 5000 front has yielded a final value such as Year2010, later frames
        // return it here without touching any detector.
        if (_findedModification != Modification.NotComplete && _findedModification != Modification.NULL && _findedModification != Modification.Unknown)
            return _findedModification;

        if (_currentBanknote == null)
            return Modification.NULL;

        switch (_currentBanknote.Nominal)
        {
            case Nominal.Bnk5000:
                switch (_currentBanknote.Side)
                {
                    case Side.Front:
                        {
                            if (!isBnkInAvailablePosition)
                                return Modification.NULL;

                            // For the 5000 detectors, Unknown starts a search and NotComplete
                            // leaves the search running. Any other value is final, so the detector
                            // is cleared at once; the other nominals leave clearing to OnBnkLost
                            // or OnModificationFound.
                            var modification = _banknoteDetectors.Front5000Detector.Get5000Modification();

                            if (modification == Modification.Unknown)
                                _banknoteDetectors.Front5000Detector.Find5000Modification(this);
                            else if (modification != Modification.NotComplete)
                                _banknoteDetectors.Front5000Detector.Clear();

                            // Debug info is refreshed on every poll, including the poll that only
                            // started the search.
                            var debugText = _banknoteDetectors.Front5000Detector.Get5000ModificationDebugInfo();
                            SetDebugText(debugText);

                            return modification;
                        }
                    case Side.Back:
                        {
                            if (!isBnkInAvailablePosition)
                                return Modification.NULL;

                            var modification = _banknoteDetectors.Back5000Detector.Get5000Modification();

                            if (modification == Modification.Unknown)
                                _banknoteDetectors.Back5000Detector.Find5000Modification(this);
                            else if (modification != Modification.NotComplete)
                                _banknoteDetectors.Back5000Detector.Clear();

                            var debugText = _banknoteDetectors.Back5000Detector.Get5000ModificationDebugInfo();
                            SetDebugText(debugText);

                            return modification;
                        }
                }
                // Reached only if the side is neither Front nor Back, and it then falls through to
                // the NULL return at the end.
                break;
            case Nominal.Bnk2000:
                // The 2000 note has no detector here, so Vuforia's reported modification is final.
                return _currentBanknote.Modification;
            case Nominal.Bnk1000:
                switch (_currentBanknote.Side)
                {
                    case Side.Front:
                        {
                            if (!isBnkInAvailablePosition)
                                return Modification.NULL;

                            var modification = _banknoteDetectors.Front1000Detector.Get1000Modification();

                            if (modification == Modification.Unknown)
                                _banknoteDetectors.Front1000Detector.Find1000Modification(this);

                            var debugText = _banknoteDetectors.Front1000Detector.Get1000ModificationDebugInfo();
                            SetDebugText(debugText);

                            return modification;
                        }
                    case Side.Back:
                        {
                            if (!isBnkInAvailablePosition)
                                return Modification.NULL;

                            var modification = _banknoteDetectors.Back1000Detector.Get1000Modification();

                            if (modification == Modification.Unknown)
                                _banknoteDetectors.Back1000Detector.Find1000Modification(this);

                            var debugText = _banknoteDetectors.Back1000Detector.Get1000ModificationDebugInfo();
                            SetDebugText(debugText);

                            return modification;
                        }
                }
                break;
            case Nominal.Bnk500:
                switch (_currentBanknote.Side)
                {
                    case Side.Front:
                        {
                            if (!isBnkInAvailablePosition)
                                return Modification.NULL;

                            var modification = _banknoteDetectors.Front500Detector.Get500Modification();

                            if (modification == Modification.Unknown)
                                _banknoteDetectors.Front500Detector.Find500Modification(this);

                            var debugText = _banknoteDetectors.Front500Detector.Get500ModificationDebugInfo();
                            SetDebugText(debugText);

                            return modification;
                        }
                    case Side.Back:
                        {
                            // A 500 back reported as Year2010 is accepted before the position
                            // check, so it resolves even when the note is not well placed.
                            if (_currentBanknote.Modification == Modification.Year2010)
                                return Modification.Year2010;

                            if (!isBnkInAvailablePosition)
                                return Modification.NULL;

                            var modification = _banknoteDetectors.Back500Detector.Get500Modification();

                            if (modification == Modification.Unknown)
                                _banknoteDetectors.Back500Detector.Find500Modification(this);

                            var debugText = _banknoteDetectors.Back500Detector.Get500ModificationDebugInfo();
                            SetDebugText(debugText);

                            return modification;
                        }
                }
                break;
            case Nominal.Bnk200:
                return _currentBanknote.Modification;
            case Nominal.Bnk100:
                // These three 100 issues skip detection. Any other reported value goes to the
                // front or back detector.
                if (_currentBanknote.Modification == Modification.Year2014 ||
                    _currentBanknote.Modification == Modification.Year2015 ||
                    _currentBanknote.Modification == Modification.Year2018)
                    return _currentBanknote.Modification;

                switch (_currentBanknote.Side)
                {
                    case Side.Front:
                        {
                            if (!isBnkInAvailablePosition)
                                return Modification.NULL;

                            var modification = _banknoteDetectors.Front100Detector.Get100Modification();

                            if (modification == Modification.Unknown)
                                _banknoteDetectors.Front100Detector.Find100Modification(this);

                            var debugText = _banknoteDetectors.Front100Detector.Get100ModificationDebugInfo();
                            SetDebugText(debugText);

                            return modification;
                        }
                    case Side.Back:
                        {
                            if (!isBnkInAvailablePosition)
                                return Modification.NULL;

                            var modification = _banknoteDetectors.Back100Detector.Get100Modification();

                            if (modification == Modification.Unknown)
                                _banknoteDetectors.Back100Detector.Find100Modification(this);

                            var debugText = _banknoteDetectors.Back100Detector.Get100ModificationDebugInfo();
                            SetDebugText(debugText);

                            return modification;
                        }
                }
                break;
            case Nominal.Bnk50:
                switch (_currentBanknote.Side)
                {
                    case Side.Front:
                        {
                            if (!isBnkInAvailablePosition)
                                return Modification.NULL;

                            var modification = _banknoteDetectors.Front50Detector.Get50Modification();

                            if (modification == Modification.Unknown)
                                _banknoteDetectors.Front50Detector.Find50Modification(this);

                            var debugText = _banknoteDetectors.Front50Detector.Get50ModificationDebugInfo();
                            SetDebugText(debugText);

                            return modification;
                        }
                    case Side.Back:
                        {
                            if (!isBnkInAvailablePosition)
                                return Modification.NULL;

                            var modification = _banknoteDetectors.Back50Detector.Get50Modification();

                            if (modification == Modification.Unknown)
                                _banknoteDetectors.Back50Detector.Find50Modification(this);

                            var debugText = _banknoteDetectors.Back50Detector.Get50ModificationDebugInfo();
                            SetDebugText(debugText);

                            return modification;
                        }
                }
                break;
            case Nominal.Bnk10:
                switch (_currentBanknote.Side)
                {
                    case Side.Front:
                        {
                            if (!isBnkInAvailablePosition)
                                return Modification.NULL;

                            var modification = _banknoteDetectors.Front10Detector.Get10Modification();

                            if (modification == Modification.Unknown)
                                _banknoteDetectors.Front10Detector.Find10Modification(this);

                            var debugText = _banknoteDetectors.Front10Detector.Get10ModificationDebugInfo();
                            SetDebugText(debugText);

                            return modification;
                        }
                    case Side.Back:
                        {
                            if (!isBnkInAvailablePosition)
                                return Modification.NULL;

                            var modification = _banknoteDetectors.Back10Detector.Get10Modification();

                            if (modification == Modification.Unknown)
                                _banknoteDetectors.Back10Detector.Find10Modification(this);

                            var debugText = _banknoteDetectors.Back10Detector.Get10ModificationDebugInfo();
                            SetDebugText(debugText);

                            return modification;
                        }
                }
                break;
            case Nominal.Bnk5:
                switch (_currentBanknote.Side)
                {
                    case Side.Front:
                        {
                            if (!isBnkInAvailablePosition)
                                return Modification.NULL;

                            var modification = _banknoteDetectors.Front5Detector.Get5Modification();

                            if (modification == Modification.Unknown)
                                _banknoteDetectors.Front5Detector.Find5Modification(this);

                            var debugText = _banknoteDetectors.Front5Detector.Get5ModificationDebugInfo();
                            SetDebugText(debugText);

                            return modification;
                        }
                    case Side.Back:
                        {
                            if (!isBnkInAvailablePosition)
                                return Modification.NULL;

                            var modification = _banknoteDetectors.Back5Detector.Get5Modification();

                            if (modification == Modification.Unknown)
                                _banknoteDetectors.Back5Detector.Find5Modification(this);

                            var debugText = _banknoteDetectors.Back5Detector.Get5ModificationDebugInfo();
                            SetDebugText(debugText);

                            return modification;
                        }
                }
                break;
            default:
                break;
        }

        // Covers any nominal that no case handles, as well as the side fall-through breaks.
        return Modification.NULL;
    }

    /// <summary>
    /// Returns null when no frame is stored, which is the case whenever no note is tracked. The
    /// mutex is held only while the pixels are converted. The returned Mat is not disposed here, so
    /// the caller must dispose it.
    /// </summary>
    internal Mat GetMat()
    {
        VuforiaImageMutex.WaitOne();

        if (VuforiaImage == null)
        {
            VuforiaImageMutex.ReleaseMutex();
            return null;
        }

        int width = VuforiaImage.Width;
        int height = VuforiaImage.Height;
        Vuforia.Image.PIXEL_FORMAT format = VuforiaImage.PixelFormat;

        Mat img = VuforiaToMat.ConvertImageToMat(VuforiaImage.Pixels, width, height, format);
        VuforiaImageMutex.ReleaseMutex();

        // Allocated before the branch, so on the upright path it is disposed unused and the
        // converted image is returned instead.
        Mat rotatedMat = new Mat();

        if (IsBnkInRevercePosition)
        {
            Core.rotate(img, rotatedMat, Core.ROTATE_180);
            img.Dispose();
            return rotatedMat;
        }

        rotatedMat.Dispose();
        return img;
    }

    /// <summary>
    /// Runs once per tracked note. It shows, for example, the nominal name followed by "р." and the
    /// side, plus the Vuforia-reported modification in the debug label. It shows the border and
    /// hides the "move camera" hint.
    /// </summary>
    private void UpdateUI(Assets.Scripts.Nominal nominal, Assets.Scripts.Modification modification, Assets.Scripts.Side side)
    {
        if (_isUIUpdated)
            return;

        var bnkText = $"{Convertors.GetNominalName(nominal)}р. - {Convertors.GetSideName(side)}";

        if (BnkText.text != bnkText)
            BnkText.text = bnkText;

        var modificationText = $"Vuf={Convertors.GetModificationName(modification)}";

        if (DebugTextVufMod.text != modificationText)
            DebugTextVufMod.text = modificationText;

        // Showing the border matters beyond looks: UpdateWithVuforiaCamera accepts a result only
        // while this element is active.
        if (!BnkBorderEl.gameObject.activeSelf)
            BnkBorderEl.gameObject.SetActive(true);

        if (MoveCameraOnBnkImage.gameObject.activeSelf)
            MoveCameraOnBnkImage.gameObject.SetActive(false);

        UpdateBnkBorderColor();
        _isUIUpdated = true;
    }

    /// <summary>
    /// Resets all per-note state so the next OnBnkFound starts from scratch, and clears the
    /// detectors so partial results from this note are dropped.
    /// </summary>
    internal void OnBnkLost()
    {
        BnkText.text = string.Empty;
        TurnOver10RubBnk.SetActive(false);
        BnkBorderEl.gameObject.SetActive(false);
        MoveCameraOnBnkImage.gameObject.SetActive(true);
        _currentBanknote = null;
        _findedModification = Modification.Unknown;
        UpdateBnkBorderColor();
        _isUIUpdated = false;
        _banknoteDetectors.ClearDetectors();
    }

    /// <summary>
    /// Going through the property recolours the border only on a change. The reverse flag takes
    /// effect on the next GetMat call.
    /// </summary>
    internal void UpdateIsBnkInAvailablePosition(bool isBnkInAvailablePosition, bool isReverce)
    {
        IsBnkInAvailablePosition = isBnkInAvailablePosition;
        IsBnkInRevercePosition = isReverce;
    }

    /// <summary>
    /// Escape is ignored while help is shown. In the result view it returns to detection, and in
    /// the camera view it leaves the scene.
    /// </summary>
    private void Update()
    {
        if (!AppHelpsController.IsViewHelps && Input.GetKeyDown(KeyCode.Escape))
        {
            if (IsPause)
            {
                ShowDetectUI();
            }
            else
            {
                OnBackClick();
            }
        }

        // Warm-up after Start or ShowDetectUI. During the first 1500 ms no frames are stored and
        // no detection runs.
        if ((DateTime.Now - _initDateTime).TotalMilliseconds < 1500)
            return;

        if (IsPause) return;
        UpdateWithVuforiaCamera();
    }

    /// <summary>
    /// Called each frame once the warm-up is over and the scene is not paused.
    /// </summary>
    private void UpdateWithVuforiaCamera()
    {
        Vuforia.Image image = null;

        // A frame is fetched only while a note is tracked. Otherwise null is stored below, which
        // makes GetMat return null.
        if (_currentBanknote != null)
        {
            image = VuforiaToMat.GetVuforiaImage();
            UpdateUI(_currentBanknote.Nominal, _currentBanknote.Modification, _currentBanknote.Side);
        }

        // Swaps the shared frame under the mutex so GetMat never reads a half-replaced reference.
        VuforiaImageMutex.WaitOne();
        VuforiaImage = image;
        VuforiaImageMutex.ReleaseMutex();

        _findedModification = GetBanknoteModification();

        // The label is empty when no note is tracked and otherwise shows the enum name, including
        // interim values such as Unknown.
        var modificationText = _currentBanknote != null ? _findedModification.ToString() : string.Empty;

        if (FindedModificationText.text != modificationText)
            FindedModificationText.text = modificationText;

        // A result is accepted only when it is final and the border is visible. It is written into
        // the tracked note first, because OpenBnkInfo sends that note onward.
        if (_currentBanknote != null &&
            _findedModification != Modification.NotComplete &&
            _findedModification != Modification.NULL && _findedModification != Modification.Unknown
            && BnkBorderEl.activeSelf)
        {
            _currentBanknote.Modification = _findedModification;
            OnModificationFound();
        }
    }

    /// <summary>
    /// Releases the cascades used by the 5000 front and back detectors. OnBackClick calls it before
    /// unloading the scene.
    /// </summary>
    public void ClearCascades()
    {
        Assets.Scenes.DetectScene.Banknote.Front5000.CascadesFront5000.ClearCascades();
        Assets.Scenes.DetectScene.Banknote.Back5000.CascadesBack5000.ClearCascades();
    }

    /// <summary>
    /// Vibrates only while the border is visible. The result is copied first because it is
    /// overwritten with NULL once the detectors are stopped and cleared.
    /// </summary>
    private void OnModificationFound()
    {
        if (BnkBorderEl.gameObject.activeSelf)
            Handheld.Vibrate();

        var modification = _findedModification;

        if (_banknoteDetectors != null)
        {
            _banknoteDetectors.StopDetectors();
            _banknoteDetectors.ClearDetectors();
            _findedModification = Modification.NULL;
        }

        // Example: a 10 back resolved as Year2004 shows the "turn over" image and hides the
        // border. Because UpdateUI has already run for this note, the border stays hidden, so no
        // further result is accepted until the note is lost and found again.
        if (_currentBanknote != null &&
            _currentBanknote.Nominal == Nominal.Bnk10 &&
            _currentBanknote.Side == Side.Back &&
            modification == Modification.Year2004)
        {
            // show turn over image
            TurnOver10RubBnk.SetActive(true);
            BnkBorderEl.gameObject.SetActive(false);
            return;
        }

        OpenBnkInfo();
    }

    /// <summary>
    /// Skips the write when no debug label is assigned or the text has not changed.
    /// </summary>
    private void SetDebugText(string newText)
    {
        if (DebugText == null)
            return;

        if (DebugText.text == newText)
            return;

        DebugText.text = newText;
    }

    /// <summary>
    /// Setting IsPause stops detection in Update. The AR camera is disabled, and the canvas is
    /// drawn by the result camera in screen-space-camera mode.
    /// </summary>
    private void ShowResultUI()
    {
        IsPause = true;
        SetWhiteStatusBar();
        ARCamera.GetComponent<Camera>().enabled = false;
        CameraUI.gameObject.SetActive(false);

        ResultUI.gameObject.SetActive(true);
        ResultCamera.gameObject.SetActive(true);
        UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
        UICanvas.worldCamera = ResultCamera.GetComponent<Camera>();
    }

    /// <summary>
    /// Reverses ShowResultUI. It also restores autofocus, stops result audio, hides the turn-over
    /// image and restarts the 1500 ms warm-up. Because of that warm-up, detection resumes only
    /// after the delay.
    /// </summary>
    public void ShowDetectUI()
    {
        IsPause = false;
        SetGrayStatusBar();
        ARCamera.GetComponent<Camera>().enabled = true;
        CameraUI.gameObject.SetActive(true);

        ResultUI.gameObject.SetActive(false);
        ResultCamera.gameObject.SetActive(false);

        CameraFocusController.SetAutofocus();

        UICanvas.renderMode = RenderMode.ScreenSpaceOverlay;
        DetectResultSceneController.OnStopAudioClick();
        TurnOver10RubBnk.SetActive(false);
        _initDateTime = DateTime.Now;
        UpdateBnkBorderColor();
    }

    /// <summary>
    /// Stores the note's long values as strings in TransferObject, which OpenPrevResultIfBackAction
    /// reads after a back navigation. It then shows the result view and initialises it with the
    /// note.
    /// </summary>
    public void OpenBnkInfo()
    {
        if (_currentBanknote == null)
            return;

        Assets.Scripts.DataTransferer.TransferObject.Nominal = _currentBanknote.GetNominalLong().ToString();
        Assets.Scripts.DataTransferer.TransferObject.Modification = _currentBanknote.GetModificationLong().ToString();
        Assets.Scripts.DataTransferer.TransferObject.Side = _currentBanknote.GetSideLong().ToString();
        ShowResultUI();
        DetectResultSceneController.InitBanknote(_currentBanknote);
    }
}
