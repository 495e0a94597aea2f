/*
 * Shows the result of a banknote detection: it loads the front and back images and optional masks
 * from the banknote database, fits them to portrait or landscape notes, shows the name and can
 * play a two-part spoken announcement. The string TransferObject.Side tracks which face is
 * showing: "1" for the front, "2" for the back. The rotate buttons and swipes flip it and
 * recompute whether sign checking is enabled on DetectSceneImposer. Start must run before
 * InitBanknote, because InitBanknote feeds clips to the audio controller created there. The two
 * navigation handlers clear the detector's cascades, then swap scenes.
 */
using System;
using Assets.Resources;
using SettingsScene = Assets.Scenes.SettingsScene;
using Assets.Scripts;
using Assets.Scripts.Audio;
using static Assets.Scripts.DataTransferer;
using Assets.Scripts.Db;
using Assets.SignCheck;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using UnityEngine.SceneManagement;

public class DetectResultSceneController : MonoBehaviour
{
    public GameObject BanknoteCanvas;
    public GameObject FrontImage;
    public GameObject BottomImage;
    public TextMeshProUGUI BnkNameText;
    public GameObject PlayAudioButton;
    public GameObject StopAudioButton;

    public DetectSceneController DetectSceneController;
    public DetectSceneImposer DetectSceneImposer;
    /// <summary>
    /// Screen position of the last single-finger press on the banknote image; a swipe only counts
    /// if it starts within 5 pixels of it.
    /// </summary>
    private Vector2 _startTouchOnBanknoteImage;
    public Animator DetectSceneAnimator;

    public AudioClip NominalFoundAudioRus;
    public AudioClip NominalFoundAudioEng;
    /// <summary>
    /// Stays null until Start runs, so OnDisable checks it before freeing the audio.
    /// </summary>
    private TwoAudioClipsController TwoAudioClipsController;

    /// <summary>
    /// Kept between calls so the next InitBanknote can empty the previous textures before fetching
    /// new ones.
    /// </summary>
    private Texture2D _frontTexture;
    private Texture2D _backTexture;
    private Texture2D _frontTransparentMask;
    private Texture2D _backTransparentMask;

    private Banknote currentBanknote;

    // Use this for initialization
    public void Start () {
        TwoAudioClipsController = new TwoAudioClipsController();
        TwoAudioClipsController.OnAudioEnds += OnSoundEnds;
    }

    public void OnDisable()
    {
        if(TwoAudioClipsController == null)
            return;
        TwoAudioClipsController.DestroyAudio();
    }

    /// <summary>
    /// Parses all three strings first; if any of them is Unknown it returns false and leaves the
    /// current banknote and the UI as they were.
    /// </summary>
    public bool InitBanknote(string nominalStr, string modificationStr, string sideStr)
    {
        var nominal = Convertors.GetNominalByStr(nominalStr);
        var modification = Convertors.GetModificationByStr(modificationStr);
        var side = Convertors.GetSideByStr(sideStr);
        if (nominal == Nominal.Unknown || modification == Modification.Unknown || side == Side.Unknown)
            return false;

        var bill = new Banknote(nominal, modification, side);

        InitBanknote(bill);  

        return true;
    }

    /// <summary>
    /// A null banknote is ignored. Otherwise it swaps in the new textures and masks, lays out the
    /// images, picks the starting face and audio, and refreshes sign-check state.
    /// </summary>
    public void InitBanknote(Banknote banknote)
    {
        if (banknote == null)
            return;

        currentBanknote = banknote;

        var info =
            BanknoteDbHelper.GetBanknoteData(banknote);
        var rawImageFront = FrontImage.GetComponent<RawImage>();
        var rawImageBottom = BottomImage.GetComponent<RawImage>();

        // destroy last texture object
        if (_frontTexture != null)
            _frontTexture.LoadImage(new byte[0]); // clear
        if (_backTexture != null)
            _backTexture.LoadImage(new byte[0]); // clear

        _frontTexture = TextureManager.GetTexture(info.pic_a);
        _backTexture = TextureManager.GetTexture(info.pic_r);

        rawImageFront.texture = _frontTexture;
        rawImageBottom.texture = _backTexture;

        // destroy last texture object
        if (_frontTransparentMask != null)
            _frontTransparentMask.LoadImage(new byte[0]); // clear
        if (_backTransparentMask != null)
            _backTransparentMask.LoadImage(new byte[0]); // clear

        // With no mask path the material's mask is set to null, so a mask from the previous
        // banknote never stays on.
        if (!string.IsNullOrEmpty(info.pic_a_transparentmask))
        {
            _frontTransparentMask = TextureManager.GetTexture(info.pic_a_transparentmask);
            rawImageFront.material.SetTexture("_MaskTex", _frontTransparentMask);
        }
        else
            rawImageFront.material.SetTexture("_MaskTex", null);

        if (!string.IsNullOrEmpty(info.pic_r_transparentmask))
        {
            _backTransparentMask = TextureManager.GetTexture(info.pic_r_transparentmask);
            rawImageBottom.material.SetTexture("_MaskTex", _backTransparentMask);
        }
        else
            rawImageBottom.material.SetTexture("_MaskTex", null);

        // A note taller than wide is laid out rotated. For a size of 65 by 150 the ratio is about
        // 0.43, so it is inverted to about 2.31. Each image is turned 90 degrees and scaled by
        // about 0.43, its fitter gets about 0.43, and the canvas gets 2.31.
        var ratioLandscape = info.bnkSize.x / info.bnkSize.y;
        var isPortrait = ratioLandscape < 1.0f;
        if (isPortrait)
        {
            ratioLandscape = 1.0f / ratioLandscape;
            FrontImage.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 90);
            BottomImage.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 90);
            FrontImage.GetComponent<RectTransform>().localScale = new Vector3(1 / ratioLandscape, 1 / ratioLandscape, 1 / ratioLandscape);
            // The back image is mirrored horizontally: here by a negative x scale, in the
            // landscape branch by a 180-degree turn about Y.
            BottomImage.GetComponent<RectTransform>().localScale = new Vector3(-1 / ratioLandscape, 1 / ratioLandscape, 1 / ratioLandscape);
            FrontImage.GetComponent<AspectRatioFitter>().aspectRatio = 1.0f / ratioLandscape;
            BottomImage.GetComponent<AspectRatioFitter>().aspectRatio = 1.0f / ratioLandscape;
        }
        else
        {
            FrontImage.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 0);
            BottomImage.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 180, 0);
            FrontImage.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            BottomImage.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            FrontImage.GetComponent<AspectRatioFitter>().aspectRatio = ratioLandscape;
            BottomImage.GetComponent<AspectRatioFitter>().aspectRatio = ratioLandscape;
        }
        BanknoteCanvas.GetComponent<AspectRatioFitter>().aspectRatio = ratioLandscape;

        BnkNameText.text = info.modification_fullname.Value;

        // Chooses which face the canvas shows first, from the detected side.
        if (banknote.Side == Side.Back)
        {
            BanknoteCanvas.GetComponent<Animator>().Play("OnRHorisontal");
        }
        else
        {
            BanknoteCanvas.GetComponent<Animator>().Play("OnA");
        }

        // Audio is set up only when the modification has at least one audio path. It autoplays
        // only if audio mode is on and the scene was not reached through the back action.
        if (info.modification_fullname.AudioPaths.Count > 0)
        {
            InitAudioClip(info);
            if (!AutoDetectSceneOpen.IsBackActionForAutoDetectScene && SettingsScene.AppSettings.AudioMode)
            {
                OnPlayAudioClick();    
            }   
        }
        
        UpdateSignCheckEnabled();
    }

    private void InitAudioClip(DbBanknoteData banknoteData)
    {
        // Only the first audio path is used. Russian gets the Russian nominal clip, and every
        // other language gets the English one.
        var modificationClip = Resources.Load<AudioClip>(banknoteData.modification_fullname.AudioPaths[0]);

        var currentAppLang = AppResources.GetCurrentLanguage();
        var nominalClip = currentAppLang == Language.Rus ? NominalFoundAudioRus : NominalFoundAudioEng;
        TwoAudioClipsController.Init(nominalClip, modificationClip);
    }

    private void UpdateSignCheckEnabled()
    {
        // update SignCheckEnabled           
        if (DetectSceneImposer != null && currentBanknote != null)
        {
            // Uses the face currently shown (TransferObject.Side), not the detected side, so it
            // stays correct after the banknote is rotated.
            DetectSceneImposer.IsCheckSignEnabled =
                                SignCheckEnabled.IsSignCheckEnabled(currentBanknote, TransferObject.Side);
        } 
    }

    public void OnRotateButtonClick(GameObject objectToAnim)
    {
        OnRotateButtonClick(objectToAnim, false);
    }

    /// <summary>
    /// Flips the shown face and plays the matching animation; the reverse variants are used for
    /// swipes in the opposite direction.
    /// </summary>
    public void OnRotateButtonClick(GameObject objectToAnim, bool isReverce)
    {
        if (TransferObject.Side == "2")
        {
            objectToAnim.GetComponent<Animator>().Play(isReverce ? "RotateToAHorisontalReverce" : "RotateToAHorisontal");
            TransferObject.Side = "1";
        }
        else
        {
            objectToAnim.GetComponent<Animator>().Play(isReverce ? "RotateToRHorisontalReverce" : "RotateToRHorisontal");
            TransferObject.Side = "2";
        }

        UpdateSignCheckEnabled();
    }

    /// <summary>
    /// On the front a right swipe plays the reverse animation, and on the back the forward one;
    /// OnSwipeLeft is the mirror of this.
    /// </summary>
    private void OnSwipeRight(GestureInfoSwipe gestureInfoSwipe)
    {
        // Drops swipes that did not start where the last press on the banknote image was recorded.
        if (!IsTouchOnBanknoteImage(gestureInfoSwipe.firstPosition))
            return;

        if (TransferObject.Side == "1")
        {
            OnRotateButtonClick(BanknoteCanvas, true);
        }
        else
        {
            OnRotateButtonClick(BanknoteCanvas);
        }
    }

    private void OnSwipeLeft(GestureInfoSwipe gestureInfoSwipe)
    {
        if (!IsTouchOnBanknoteImage(gestureInfoSwipe.firstPosition))
            return;

        if (TransferObject.Side == "1")
        {
            OnRotateButtonClick(BanknoteCanvas);            
        }
        else
        {
            OnRotateButtonClick(BanknoteCanvas, true);
        }
    }

    public void OnBanknoteSignsClick()
    {
        // Cascades are cleared before the scene is unloaded and the signs screen is loaded.
        if (DetectSceneController != null)
        {
            DetectSceneController.ClearCascades();
        }
        SceneManager.UnloadScene(SceneManager.GetActiveScene().name);
        SceneManager.LoadScene("AllSignsScreen");
    }

    public void OnBanknoteImagePointerDown()
    {
        // Only a single touch is recorded; with several fingers the earlier position stays.
        if (Input.touchCount == 1)
            _startTouchOnBanknoteImage = Input.GetTouch(0).position;
    }
    
    private bool IsTouchOnBanknoteImage(Vector2 position)
    {
        // Both axes must differ by less than 5 pixels. For example, a press at (100, 200) accepts
        // a swipe starting at (103, 198) but not one at (106, 200).
        return Math.Abs(_startTouchOnBanknoteImage.x - position.x) < 5 &&
               Math.Abs(_startTouchOnBanknoteImage.y - position.y) < 5;
    }

    public void OnMenuShowClick()
    {
        DetectSceneAnimator.Play("DetectSceneShowMenu");
    }

    public void OnMenuHideClick()
    {
        DetectSceneAnimator.Play("DetectSceneHideMenu");
    }

    /// <summary>
    /// The buttons swap only if the controller reports that it is playing after the call, so a
    /// failed start leaves Play visible.
    /// </summary>
    public void OnPlayAudioClick()
    {             
        TwoAudioClipsController.PlayAudio();
        
        if(!TwoAudioClipsController.IsPlay)
            return;

        PlayAudioButton.gameObject.SetActive(false);
        StopAudioButton.gameObject.SetActive(true);
    }        

    private void OnSoundEnds()
    {
        // The end event can arrive after the buttons are destroyed, so it does nothing when any of
        // them is gone.
        if(PlayAudioButton == null || PlayAudioButton.gameObject == null || 
            StopAudioButton == null  || StopAudioButton.gameObject == null)
            return;

        PlayAudioButton.gameObject.SetActive(true);
        StopAudioButton.gameObject.SetActive(false);
    }

    public void OnStopAudioClick()
    {
        // Unlike play, stopping resets the buttons whether or not audio was playing.
        TwoAudioClipsController.StopAudio();
        PlayAudioButton.gameObject.SetActive(true);
        StopAudioButton.gameObject.SetActive(false);        
    }

    public void OnCheckSignClick()
    {
        // The same cleanup order as the signs screen: clear cascades, unload this scene, then load
        // the pre-check scene.
        if (DetectSceneController != null)
        {
            DetectSceneController.ClearCascades();
        }   
        SceneManager.UnloadScene(SceneManager.GetActiveScene().name);
        SceneManager.LoadScene("PreSignCheckScene");
    }
}
