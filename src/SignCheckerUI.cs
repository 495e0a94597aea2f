/*
 * Drives the sign check scene's UI: the banknote dropdown, the zoom and angle guide borders, the
 * help overlay, the debug panels and the delivery of results. Dropdown index 0, 1 or 2 selects the
 * 5000, 2000 or 1000 note, both for the borders and for the banknote handed to the help. Without
 * debug, a result switches to the result scene through static transfer objects. With the debug
 * toggle on, it stays here and fills the debug texts, field images, spark images and result rows.
 * Back goes to the help overlay while it is visible, and leaving for the auto detect scene pauses
 * and releases the camera first.
 */
using Assets.SignCheck;
using Assets.SignCheck.SignCheckHelps;
using Assets.Scenes.FirstScene;
using Assets.Scenes.SettingsScene;
using NatCamU.Core;
using OpenCVForUnity;
using PedestrianDetection;
using PedestrianDetection.Atom.WaveAtomCode;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SignCheckerUI : MonoBehaviour {

	public GameObject ResultPanel;
	public Text ResultPanelText;
	public Text DebugText;
	public Text ResultText;
	public Toggle DebugToggle;
	public Toggle FastScanToggle;
	public RawImage Field1RawImage;
	public RawImage Field2RawImage;
	public RawImage Field3RawImage;
	public Dropdown BnkDropdown;
	public GameObject WaitIndicator;
	public GameObject DebugContent;
	public GameObject Bnk5000Front10BorderZoom;
	public GameObject Bnk5000Front10BorderAngle;
	public GameObject Bnk2000FrontBorderZoom;
	public GameObject Bnk2000FrontBorderAngle;
	public GameObject Bnk1000FrontBorderZoom;
	public GameObject Bnk1000FrontBorderAngle;
	public RawImage Pos1Image;
	public RawImage Pos2Image;

	public RawImage SparkPos1Image;
    public Texture2D SparkPos1Texture;

	public RawImage SparkPos2Image;
    public Texture2D SparkPos2Texture;

	public SignCheckResultRowsController SignCheckResultRowsController;

	public SignCheckHelpController SignCheckHelpController;
	public SignChecker SignChecker;
	public SignCheckSceneImposer SignCheckSceneImposer;

    public void BnkDropdownValueChanged()
	{
		UpdateTopBnkBorder();
	}

	/// <summary>
	/// IsNeedShowHelpScreen clears the back flag as a side effect, so it is called once here. When
	/// it returns false, CloseHelps resets any leftover help state.
	/// </summary>
	public void Start()
	{
		SetGrayStatusBar();
		
		DeAcivateSparkImages();

		OnDebugToggleChanged();

		if (SignCheckHelpController.IsNeedShowHelpScreen())
		{
			SignCheckHelpController.StartShowHelpScreen(this.GetCurrentBanknote());
		}
		else
		{
			SignCheckHelpController.CloseHelps();
		}
	}

    /// <summary>
    /// Read live from the toggle, so every debug branch follows the toggle state at the moment it
    /// runs.
    /// </summary>
    public bool IsDebug
	{
		get
		{
			return DebugToggle.isOn;
		}
	}

	/// <summary>
	/// Hides all six borders, then shows only the zoom border for the selected note. An index
	/// outside 0 to 2 leaves none visible.
	/// </summary>
	public void UpdateTopBnkBorder()
	{
		HideAllBnkBorders();

		switch (BnkDropdown.value)
		{
			//5000
			case 0:
				Bnk5000Front10BorderZoom.gameObject.SetActive(true);
				break;
			//2000
			case 1:
				Bnk2000FrontBorderZoom.gameObject.SetActive(true);
				break;
			//1000
			case 2:
				Bnk1000FrontBorderZoom.gameObject.SetActive(true);
				break;
			default:
				break;
		}
	}

	public void HideAllBnkBorders()
	{
		if (Bnk5000Front10BorderZoom != null)
		{
			Bnk5000Front10BorderZoom.gameObject.SetActive(false);
		}
		if (Bnk5000Front10BorderAngle != null)
		{
			Bnk5000Front10BorderAngle.gameObject.SetActive(false);
		}

		if (Bnk2000FrontBorderZoom != null)
		{
			Bnk2000FrontBorderZoom.gameObject.SetActive(false);
		}
		if (Bnk2000FrontBorderAngle != null)
		{
			Bnk2000FrontBorderAngle.gameObject.SetActive(false);
		}

		if (Bnk1000FrontBorderZoom != null)
		{
			Bnk1000FrontBorderZoom.gameObject.SetActive(false);
		}
		if (Bnk1000FrontBorderAngle != null)
		{
			Bnk1000FrontBorderAngle.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Switching to the angle border is also where a help paused after step 2 resumes at step 3.
	/// </summary>
	public void ShowAngleBorderForBnk()
	{
		this.HideAllBnkBorders();

		if (this.SignCheckHelpController.IsShowHelp)
		{
			this.SignCheckHelpController.ContinueShowHelpScreen();
		}

		switch (BnkDropdown.value)
		{
			//5000
			case 0:
				Bnk5000Front10BorderAngle.gameObject.SetActive(true);
				break;
			//2000
			case 1:
				Bnk2000FrontBorderAngle.gameObject.SetActive(true);
				break;
			//1000
			case 2:
				Bnk1000FrontBorderAngle.gameObject.SetActive(true);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Builds a front-side banknote with the modification the step-1 layout expects. Any other
	/// index gives null, which the help accepts but which leaves the step-1 layout unmoved.
	/// </summary>
	private Assets.Scripts.Banknote GetCurrentBanknote()
	{
		switch (BnkDropdown.value)
		{
			//5000
			case 0:
				return new Assets.Scripts.Banknote(Assets.Scripts.Nominal.Bnk5000, Assets.Scripts.Modification.Year2010, Assets.Scripts.Side.Front);
			//2000
			case 1:
				return new Assets.Scripts.Banknote(Assets.Scripts.Nominal.Bnk2000, Assets.Scripts.Modification.Year2017, Assets.Scripts.Side.Front);
			//1000
			case 2:
				return new Assets.Scripts.Banknote(Assets.Scripts.Nominal.Bnk1000, Assets.Scripts.Modification.Year2010, Assets.Scripts.Side.Front);
			default:
				break;
		}

		return null;
	}

	public void SetWhiteStatusBar()
	{
		FullScreenMode.SetStatusBarTextColor(true, null);
	}

	public void SetGrayStatusBar()
	{
		FullScreenMode.SetStatusBarTextColor(false, null);
	}

	public void OnDebugToggleChanged()
	{
		DebugContent.SetActive(IsDebug);
	}

	/// <summary>
	/// A null result is ignored. Without debug the scene is left for the result scene, and with
	/// debug the result is shown in place.
	/// </summary>
	internal void UpdateResultPanel(FindResult findResult)
	{
		if (findResult == null)
		{
			return;
		}

		if (!IsDebug)
		{
			UpdateResultPanel(findResult.SignCheckResultEnum, findResult.SignCheckResultPartialString);
		}
		else
		{
			UpdateResultPanelDebug(findResult);
		}
	}

    private void UpdateResultPanelDebug(FindResult findResult)
    {
        SetImagesToDebugFields(findResult);
        SetVectorToDebugText(findResult);
        SetResultText(findResult);

        WaitIndicator.gameObject.SetActive(false);
        ResultPanel.gameObject.SetActive(true);
        // The first label appears only when SignCheckResultInt is exactly 1. A missing value or
        // any other number gives the second.
        ResultPanelText.text =
            findResult.SignCheckResultInt.HasValue && findResult.SignCheckResultInt.Value == 1
            ? string.Format("{0}. Оригинал", findResult.SignCheckResultPartialString)
            : string.Format("{0}. Имитация", findResult.SignCheckResultPartialString);

        this.SignCheckResultRowsController.UpdateSignCheckResultRows(findResult);

        ResultPanelText.color = findResult.SignCheckResultColor;
    }

    private void UpdateResultPanel(SignCheckResult signCheckResult, string signCheckResultPartialString)
	{
		this.ShowResultScreen(signCheckResult, signCheckResultPartialString);
	}

	/// <summary>
	/// Logs first, then writes the side "1" and the result into static transfer objects, so they
	/// are set before SignCheckResultScene loads.
	/// </summary>
	private void ShowResultScreen(SignCheckResult signCheckResult, string signCheckResultPartialString)
	{
		this.SignChecker.WriteResultToLog(null);

		Assets.Scripts.DataTransferer.TransferObject.Side = "1";
		SignCheckResultTransferObject.SignCheckResult = signCheckResult;
		SignCheckResultTransferObject.SignCheckResultPartialString = signCheckResultPartialString;
		SceneManager.LoadScene("SignCheckResultScene");
	}

	public void PlayNatCam()
	{
	}

	public void SetImagesToDebugFields(FindResult findResult)
	{
		if (!IsDebug)
		{
			return;
		}

        List<RawImage> fields = new List<RawImage>
        {
            Field1RawImage,
            Field2RawImage,
            Field3RawImage
        };


        // When the result does not carry exactly three field mats, all three fields are cleared
        // and shrunk to 50 by 50 instead of drawing a partial set.
        if (findResult.FieldMats == null || findResult.FieldMats.Count != 3)
        {
            foreach (RawImage rawImage in fields)
            {
                if (rawImage.texture != null)
                {
                    if (rawImage.texture is Texture2D)
                    {
                        (rawImage.texture as Texture2D).LoadImage(new byte[0]);
                        // The previous Texture2D is destroyed before its slot is reused, since
                        // Unity does not free a texture when its reference is dropped.
                        Destroy(rawImage.texture);
                    }
                }
                rawImage.texture = null;
                rawImage.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
            }
            return;
        }

        for (int i = 0; i < 3; i++)
		{
			RawImage rawImage = fields[i];
			Mat fieldMat = findResult.FieldMats[i];
			if (fieldMat == null)
			{
				if (rawImage.texture != null)
				{
					if (rawImage.texture is Texture2D)
					{
						(rawImage.texture as Texture2D).LoadImage(new byte[0]);
                        Destroy(rawImage.texture);
					}
				}
				rawImage.texture = null;
				rawImage.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
				continue;
			}

			// The atom mat is only needed to build the texture, so it is disposed right after
			// conversion. The field mat is left to findResult.
			Mat atomMat = AtomCode.GetMatForAtom(fieldMat);
			Texture2D texture = OpenCvUtils.GetTextureFromMat(atomMat);
			atomMat.Dispose();
			if (rawImage.texture != null)
			{
				if (rawImage.texture is Texture2D)
				{
					(rawImage.texture as Texture2D).LoadImage(new byte[0]);
                    Destroy(rawImage.texture);
				}
			}
			rawImage.texture = texture;
			rawImage.GetComponent<RectTransform>().sizeDelta = new Vector2(256, 256);
		}

		// A spark image is shown only when its debug mat exists. Otherwise it keeps its previous
		// visibility, which Start and OnResetClick set to hidden.
		if (IsDebug && findResult.SparkValuePos1 != null && findResult.SparkValuePos1.DebugSparkMat != null)
        {
            SparkPos1Image.gameObject.SetActive(true);
            if (SparkPos1Texture != null)
            {
                SparkPos1Texture.LoadImage(new byte[0]);
                Destroy(SparkPos1Texture);
            }
			SparkPos1Texture = OpenCvUtils.GetTextureFromMat(findResult.SparkValuePos1.DebugSparkMat);
			SparkPos1Image.texture = SparkPos1Texture;
    		// The aspect ratio is columns over rows, so a 300 by 100 mat gives 3.0.
    		SparkPos1Image.GetComponent<UnityEngine.UI.AspectRatioFitter>().aspectRatio
				= (float)findResult.SparkValuePos1.DebugSparkMat.cols() / (float)findResult.SparkValuePos1.DebugSparkMat.rows();
			// The debug mat is also saved to a file every time it is drawn.
			OpenCvUtils.SaveMatToFile("spark1", "spark", findResult.SparkValuePos1.DebugSparkMat);
        }

		if (IsDebug && findResult.SparkValuePos2 != null && findResult.SparkValuePos2.DebugSparkMat != null)
        {
            SparkPos2Image.gameObject.SetActive(true);
            if (SparkPos2Texture != null)
            {
                SparkPos2Texture.LoadImage(new byte[0]);
                Destroy(SparkPos2Texture);
            }
			SparkPos2Texture = OpenCvUtils.GetTextureFromMat(findResult.SparkValuePos2.DebugSparkMat);
			SparkPos2Image.texture = SparkPos2Texture;
    		SparkPos2Image.GetComponent<UnityEngine.UI.AspectRatioFitter>().aspectRatio
				= (float)findResult.SparkValuePos2.DebugSparkMat.cols() / (float)findResult.SparkValuePos2.DebugSparkMat.rows();
			OpenCvUtils.SaveMatToFile("spark2", "spark", findResult.SparkValuePos2.DebugSparkMat);
        }
	}

	/// <summary>
	/// Puts placeholder words in the debug texts and passes a new FindResult through the field
	/// logic above, then hides the spark images.
	/// </summary>
	internal void OnResetClick()
	{
		DebugText.text = "debug";
		ResultText.text = "result";
		this.SetImagesToDebugFields(new FindResult("-"));
		DeAcivateSparkImages();
	}


	private void DeAcivateSparkImages()
	{
		SparkPos1Image.gameObject.SetActive(false);
		SparkPos2Image.gameObject.SetActive(false);
	}

	internal void SetVectorToDebugText(FindResult findResult)
	{
		if (!IsDebug)
		{
			return;
		}

		if (findResult == null)
		{
			DebugText.text = "findResult == null";
			return;
		}

	 	DebugText.text = findResult.DebugStr;
	}

	internal void SetResultText(FindResult findResult)
	{
		if (!IsDebug)
		{
			return;
		}

		ResultText.text = "result = " + findResult.SignCheckResultStr;
	}

	/// <summary>
	/// While the help overlay is visible, back steps through the help instead of leaving. Once the
	/// help closes or hides, the next press leaves the scene as a back action.
	/// </summary>
	public void OnBackClick()
	{
		if (SignCheckHelpController.IsActive)
		{
			this.SignCheckHelpController.OnBackClick();
		}
		else
		{
			this.GoToAutoDetectScene(isBackAction: true);
		}
	}

	public void GoToAutoDetectScene(bool isBackAction)
	{
		// The camera is paused and released before the auto detect scene is opened.
		this.StopNatCam();
		AutoDetectSceneOpen.OpenAutoDetectScene(isBackAction);
	}

	public void StopNatCam()
    {
        NatCam.Pause();
        NatCam.Release();
    }
}
