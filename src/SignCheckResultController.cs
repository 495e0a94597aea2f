/*
 * Shows the outcome of a sign check together with images of the checked banknote. On Start it
 * reads the result and a debug string from SignCheckResultTransferObject and passes them to
 * ShowResultScreen. ShowResultScreen sets the text, icons, disclaimer, audio controller and info
 * panel, then calls UpdateBnkImage. UpdateBnkImage maps the string fields of
 * DataTransferer.TransferObject to enum values and hands a Banknote to InitBanknote, which loads
 * textures and masks, fits the images to the note's proportions and starts an animation. The
 * rotate handlers rewrite Side on that same shared transfer object, and the button handlers leave
 * by loading other scenes.
 */
using Assets.Resources.StringResources;
using Assets.Scenes.FirstScene;
using Assets.Scripts;
using Assets.Scripts.Db;
using Assets.SignCheck;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.Scenes.SettingsScene;

public class SignCheckResultController : MonoBehaviour {
    public TextMeshProUGUI ResultText;
    public GameObject ResultInfoIcon;
    public GameObject ResultAttentionIcon;

    Vector2 _startTouchOnBanknoteImage;
    public Animator DetectSceneAnimator;
    public Text PartialResultDebugText;
	public GameObject AppNotGarantTextContainer;
	
    public GameObject NegResultInfoPanel;
	public TextMeshProUGUI NegResultInfoPanelText;
	public TextMeshProUGUI NegResultInfoPanelSize;

	public Assets.SignCheck.BnkSignCheckAudioResultController BnkSignCheckAudioResultController;

    public GameObject BanknoteCanvas;
    public GameObject FrontImage;
    public GameObject BottomImage;

    /// <summary>
    /// Textures currently shown on the front and back images, kept so the next InitBanknote call
    /// can reach them before replacing them.
    /// </summary>
    Texture2D _frontTexture;
    Texture2D _backTexture;

    /// <summary>
    /// Mask textures last assigned to the image materials' _MaskTex slot; a field keeps its old
    /// value when a later note has no mask.
    /// </summary>
    Texture2D _frontTransparentMask;
    Texture2D _backTransparentMask;

    

    void Start() {
        AutoRotateInitier.InitAutoRotate();
        // The white status bar style is applied only outside night mode.
        if (!AppSettings.NightMode) {
            SetWhiteStatusBar();
        }
        ShowResultScreen(SignCheckResultTransferObject.SignCheckResult, SignCheckResultTransferObject.SignCheckResultPartialString);

        
    }

    /// <summary>
    ///  Показать результаты сверки
    /// </summary>
    /// <param name="findResult">Результат сверки</param>
    /// <param name="partialResult">Строка, которая выдается распознавателем (для debug)</param>
    public void ShowResultScreen(SignCheckResult findResult, string partialResult) {
		// Original shows SignsDefined with the attention icon, while Imitation and TryAgain show
		// their own text with the info icon. A value matching none of the cases leaves text and
		// icons as they were.
		switch (findResult) {
		    case SignCheckResult.Original:
				ResultText.text = StringResourcesHelper.GetResource(StringResources.SignsDefined);
				ResultAttentionIcon.gameObject.SetActive(true);
				ResultInfoIcon.gameObject.SetActive(false);
                break;
            case SignCheckResult.Imitation:
				ResultText.text =
                    StringResourcesHelper.GetResource(StringResources.SignsNotDefined);
				ResultAttentionIcon.gameObject.SetActive(false);
				ResultInfoIcon.gameObject.SetActive(true);
                break;
            case SignCheckResult.TryAgain:
				ResultText.text =
                    StringResourcesHelper.GetResource(StringResources.TryAgain);
				ResultAttentionIcon.gameObject.SetActive(false);
				ResultInfoIcon.gameObject.SetActive(true);
                break;
		}
		// The disclaimer is visible for every result except TryAgain.
		AppNotGarantTextContainer.gameObject.SetActive(findResult != SignCheckResult.TryAgain);
			
		// The result is stored before AutoPlayAudio so playback refers to this result.
		BnkSignCheckAudioResultController.SignCheckResult = findResult;

        // Audio starts by itself only when the screen was not reached by a back action; the flag
        // is cleared right after, so the next regular entry plays again.
        if (!SignCheckResultTransferObject.IsBackActionForSignCheckResult) {
            BnkSignCheckAudioResultController.AutoPlayAudio();
        }
		SignCheckResultTransferObject.IsBackActionForSignCheckResult = false;
        PartialResultDebugText.text = partialResult;
		UpdateNegResultInfoPanelText(findResult);
        UpdateBnkImage();
    }

	void UpdateNegResultInfoPanelText(SignCheckResult findResult)
	{
		// Original matches no case, so both panel texts are set to the empty string.
		var resultInfoText = string.Empty;

		switch (findResult) {
		case SignCheckResult.Imitation:
			resultInfoText = StringResourcesHelper.GetResource(StringResources.NegResultInfoText);
			break;
		case SignCheckResult.TryAgain:
			resultInfoText = StringResourcesHelper.GetResource(StringResources.TryAgainResultInfoText);
			break;
		}

		NegResultInfoPanelText.text = resultInfoText;
		NegResultInfoPanelSize.text = resultInfoText;
	}

    public void UpdateBnkImage() {
        // Any nominal other than "5000" or "2000" falls back to Bnk1000, any modification
        // other than "2010" or "2017" to Year1997, and any side other than "1" to Back.
        Nominal mNominal = (DataTransferer.TransferObject.Nominal == "5000"
            ? Nominal.Bnk5000
            : DataTransferer.TransferObject.Nominal == "2000" ? Nominal.Bnk2000 : Nominal.Bnk1000);
        Modification mModification = DataTransferer.TransferObject.Modification == "2010"
            ? Modification.Year2010
            : DataTransferer.TransferObject.Modification == "2017" ? Modification.Year2017 : Modification.Year1997;
        Side mSide = DataTransferer.TransferObject.Side == "1" ? Side.Front : Side.Back;
        // Example: Nominal "2000", Modification "2017", Side "2" gives Bnk2000, Year2017, Back.
        Banknote banknote = new Banknote(mNominal, mModification, mSide);

        InitBanknote(banknote);
    }

    public void InitBanknote(Banknote banknote) {
        // A null banknote leaves images, masks and layout unchanged.
        if (banknote == null) {
            return;
        }
        
        var data = BanknoteDbHelper.GetBanknoteData(banknote);

        RawImage frontRawImage = FrontImage.GetComponent<RawImage>();
        RawImage bottomRawImage = BottomImage.GetComponent<RawImage>();
        
        // Runs only when a texture from an earlier call exists; on the first call both fields are
        // null and this is skipped.
        if (_frontTexture != null) {
            _frontTexture.LoadImage(new byte[] { });
            
        }

        if (_backTexture != null) {
            _backTexture.LoadImage(new byte[] { });
        }
        
        _frontTexture = TextureManager.GetTexture(data.pic_a);
        _backTexture = TextureManager.GetTexture(data.pic_r);

        frontRawImage.texture = _frontTexture;
        bottomRawImage.texture = _backTexture;

        
        if (_frontTransparentMask != null) {
            _frontTransparentMask.LoadImage(new byte[] { });
        }

        if (_backTransparentMask != null) {
            _backTransparentMask.LoadImage(new byte[] { });
        }

        // An empty or null mask path clears _MaskTex on the material, so a previous note's mask is
        // not left in place.
        if (!string.IsNullOrEmpty(data.pic_a_transparentmask)) {
            _frontTransparentMask = TextureManager.GetTexture(data.pic_a_transparentmask);
            frontRawImage.material.SetTexture("_MaskTex", _frontTransparentMask);
        } else {
            frontRawImage.material.SetTexture("_MaskTex", null);
        }

        if (!string.IsNullOrEmpty(data.pic_r_transparentmask)) {
            _backTransparentMask = TextureManager.GetTexture(data.pic_r_transparentmask);
            bottomRawImage.material.SetTexture("_MaskTex", _backTransparentMask);
        } else {
            bottomRawImage.material.SetTexture("_MaskTex", null);
        }
        


        // Example: bnkSize 157x69 gives a ratio of about 2.28, a horizontal note. For 69x157 the
        // ratio is about 0.44, so it is inverted to 2.28, both images are turned 90 degrees and
        // scaled and fitted to about 0.44, while the canvas below still gets 2.28.
        float bnkRatio = data.bnkSize.x / data.bnkSize.y;
        bool isVerticalBnk = bnkRatio < 1;
        if (isVerticalBnk) {
            bnkRatio = 1 / bnkRatio;
            FrontImage.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 90f);
            BottomImage.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 90f);


            FrontImage.GetComponent<RectTransform>().localScale = new Vector3(1/bnkRatio, 1/bnkRatio, 1/bnkRatio);
            // The back image has a negative X scale here, mirroring it; the horizontal branch
            // mirrors it by a 180 degree Y rotation instead.
            BottomImage.GetComponent<RectTransform>().localScale = new Vector3(-1 / bnkRatio, 1 / bnkRatio, 1 / bnkRatio);

            FrontImage.GetComponent<AspectRatioFitter>().aspectRatio = 1 / bnkRatio;
            BottomImage.GetComponent<AspectRatioFitter>().aspectRatio = 1 / bnkRatio;




        } else {
            FrontImage.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 0f);
            BottomImage.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 180f, 0f);


            FrontImage.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            BottomImage.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            FrontImage.GetComponent<AspectRatioFitter>().aspectRatio = bnkRatio;
            BottomImage.GetComponent<AspectRatioFitter>().aspectRatio = bnkRatio;
        }

        BanknoteCanvas.GetComponent<AspectRatioFitter>().aspectRatio = bnkRatio;
        // Play ANIMS
        if (banknote.Side == Side.Back) {
            BanknoteCanvas.GetComponent<Animator>().Play("OnRHorisontal");
        } else {
            BanknoteCanvas.GetComponent<Animator>().Play("OnA");
        }
    }

    public void OnRotateButtonClick(GameObject objectToAnim) {
        OnRotateButtonClick(objectToAnim, false);
    }

    /// <summary>
    /// Toggles Side between "2" and "1": only "2" leads to the A clip and "1", any other value
    /// leads to the R clip and "2". isReverce picks the Reverce variant of either clip.
    /// </summary>
    public void OnRotateButtonClick(GameObject objectToAnim, bool isReverce) {
        if (DataTransferer.TransferObject.Side == "2") {
            objectToAnim.GetComponent<Animator>().Play(isReverce ? "RotateToAHorisontalReverce" : "RotateToAHorisontal");
            DataTransferer.TransferObject.Side = "1";
        }
        else {
            objectToAnim.GetComponent<Animator>().Play(isReverce ? "RotateToRHorisontalReverce" : "RotateToRHorisontal");
            DataTransferer.TransferObject.Side = "2";
        }
    }

    /// <summary>
    /// Marks the return as a back action before PreSignCheckScene loads.
    /// </summary>
    public void HideResultScreen() {
        SignCheckTransferObject.IsBackActionForSignCheck = true;
        SceneManager.LoadScene("PreSignCheckScene");   
    }

    /// <summary>
    /// Repeat and, through it, OnCloseClick both end in HideResultScreen.
    /// </summary>
    public void OnRepeatClick() {
        HideResultScreen();
    }   



    public void OnAnotherBnkClick() {
        // Попробовать другую купюру
        AutoDetectSceneOpen.OpenAutoDetectScene(false);
    }

    public void OnCloseClick() {
        OnRepeatClick();
    }

    public void GoToSignsClick() {
        // The active scene is unloaded by name before AllSignsScreen is loaded.
        SceneManager.UnloadScene(SceneManager.GetActiveScene().name);
        SceneManager.LoadScene("AllSignsScreen");
    }

    public void SetWhiteStatusBar() {
        Assets.Scenes.FirstScene.FullScreenMode.SetStatusBarTextColor(true, null);
    }

    #region Menu Panel

    /// <summary>
    /// Showing and hiding the menu only plays clips on DetectSceneAnimator.
    /// </summary>
    public void OnMenuShowClick() {
        DetectSceneAnimator.Play("DetectSceneShowMenu");
    }

    public void OnMenuHideClick() {
        DetectSceneAnimator.Play("DetectSceneHideMenu");
    }
    #endregion

	public void OnNegResultInfoClick()
	{
		NegResultInfoPanel.gameObject.SetActive(true);
	}
    
	public void CloseNegResultInfo()
	{
		NegResultInfoPanel.gameObject.SetActive(false);
	}
}
