/*
 * Runs a four-step help overlay for the sign check screen. CurrentHelp tracks the current step,
 * and the controller toggles the step panels, the previous button and the banknote images to match
 * it. The flow has two parts. StartShowHelpScreen opens step 1, and next leads to step 2. Pressing
 * next on step 2 hides the overlay but leaves IsShowHelp set, and ContinueShowHelpScreen later
 * resumes at step 3, from which next leads to step 4 and then closes. Every navigation handler
 * first hides all step panels and then shows one. CloseHelps resets the state, and a PlayerPrefs
 * key written by the do-not-show button suppresses the overlay on later visits.
 */
using Assets.Resources.StringResources;
using Assets.Scenes.FirstScene;
using Assets.Scenes.SettingsScene;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.SignCheck.SignCheckHelps
{
	public class SignCheckHelpController : MonoBehaviour
	{
		public GameObject AppHelpsContent;

		public GameObject AppHelpsStep1;
		public GameObject AppHelpsStep1SquareBg;
		public GameObject AppHelpsStep1UI;

		public GameObject AppHelpsStep24;
		public GameObject AppHelpsStep2NextButton;
		public GameObject AppHelpsStep4NextButtons;
		public GameObject AppHelpsStep3;
		public GameObject PrevButton;
		public Text StepText;

		public GameObject AppHelpsTableBg;
		public GameObject Bnk5000Front_BnkImage;
		public GameObject Bnk5000Angle_BnkImage;
		public GameObject Bnk2000Front_BnkImage;
		public GameObject Bnk2000Angle_BnkImage;
		public GameObject Bnk1000Front_BnkImage;
		public GameObject Bnk1000Angle_BnkImage;

		public bool IsShowHelp;

		public const int HelpsCount = 4;

		public Banknote CurrentBanknote;

		/// <summary>
		/// -1 means no help is running, and 1 to 4 are the visible steps, matched by the switches
		/// in OnNextClick and OnBackClick.
		/// </summary>
		public int CurrentHelp = -1;

		public void Start()
		{
		}

		/// <summary>
		/// Returns false once after a back navigation and clears the flag, so only that single
		/// return skips the help. Otherwise the help is shown unless the hide key exists in
		/// PlayerPrefs or helps are off in AppSettings.
		/// </summary>
		public bool IsNeedShowHelpScreen()
		{
			if (SignCheckTransferObject.IsBackActionForSignCheck)
			{
				SignCheckTransferObject.IsBackActionForSignCheck = false;
				return false;
			}

			if (PlayerPrefs.HasKey("SignCheckHelpsHide") || !AppSettings.Helps)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Follows the overlay root. After step 2 hides it, this is false even though IsShowHelp is
		/// still true.
		/// </summary>
		public bool IsActive
		{
			get
			{
				return this.AppHelpsContent.activeSelf;
			}
		}

		public void StartShowHelpScreen(Banknote banknote)
		{
			this.IsShowHelp = true;

			this.CurrentHelp = 1;
			this.CurrentBanknote = banknote;

			this.AppHelpsContent.SetActive(true);

			this.ShowBnkImages();

			this.ShowStep1();
		}

		public void ContinueShowHelpScreen()
		{
			this.AppHelpsContent.SetActive(true);

			this.CurrentHelp = 3;

			this.ShowBnkImages();

			this.ShowStep3();
		}

		public void OnCloseClick()
		{
			this.CloseHelps();
		}

		public void OnNextClick()
		{
			this.HideAllHelpContents();

			// From step 2 the counter moves to 3, but the overlay is only hidden; step 3 appears
			// when ContinueShowHelpScreen runs. Step 4 and any other value close the help.
			switch (this.CurrentHelp)
			{
				case 1:
					this.CurrentHelp++;
					this.ShowStep2();
					break;
				case 2:
					this.CurrentHelp++;
					this.HideHelps();
					break;
				case 3:
					this.CurrentHelp++;
					this.ShowStep4();
					break;
				case 4:
					this.CloseHelps();
					break;
				default:
					this.CloseHelps();
					break;
			}
		}

		public void OnBackClick()
		{
			this.HideAllHelpContents();

			// Only steps 2 and 4 have a previous step within the same part of the flow. From 1, 3
			// or -1, back closes the help, which matches the hidden previous button on steps 1 and
			// 3.
			switch (this.CurrentHelp)
			{
				case 2:
					this.CurrentHelp--;
					this.ShowStep1();
					break;
				case 4:
					this.CurrentHelp--;
					this.ShowStep3();
					break;
				default:
					this.CloseHelps();
					break;
			}
		}

		public void OnNotShowNextButtonClick()
		{
			// The stored value does not matter, because IsNeedShowHelpScreen only checks HasKey.
			PlayerPrefs.SetInt("SignCheckHelpsHide", 1);
			this.CloseHelps();
		}

		public void ShowStep1()
		{
			// Repositions the step-1 highlight for the chosen banknote before showing it. For a
			// null or unsupported banknote the layout stays where it was.
			SignCheckHelpStep1Imposer.SetStep1RectTransformByBnk(this.AppHelpsStep1SquareBg, this.AppHelpsStep1UI, this.CurrentBanknote);
			this.AppHelpsStep1.SetActive(true);
			this.PrevButton.SetActive(false);
			this.UpdateStepText();
		}

		public void ShowStep2()
		{
			// Steps 2 and 4 share one panel and differ only in which set of next buttons is
			// visible.
			this.AppHelpsStep24.SetActive(true);
			this.PrevButton.SetActive(true);
			this.AppHelpsStep2NextButton.SetActive(true);
			this.AppHelpsStep4NextButtons.SetActive(false);
			this.UpdateStepText();
		}

		public void ShowStep3()
		{
			this.AppHelpsStep3.SetActive(true);
			this.PrevButton.SetActive(false);
			this.UpdateStepText();
		}

		public void ShowStep4()
		{
			this.AppHelpsStep24.SetActive(true);
			this.PrevButton.SetActive(true);
			this.AppHelpsStep2NextButton.SetActive(false);
			this.AppHelpsStep4NextButtons.SetActive(true);
			this.UpdateStepText();
		}

		public void CloseHelps()
		{
			this.CurrentHelp = -1;
			this.IsShowHelp = false;
			this.CurrentBanknote = null;
			this.HideHelps();
		}

		public void HideHelps()
		{
			this.HideAllHelpContents();
			this.HideBnkImages();
			this.AppHelpsContent.SetActive(false);
		}

		public void HideBnkImages()
		{
			this.AppHelpsTableBg.SetActive(false);
			this.Bnk5000Front_BnkImage.SetActive(false);
			this.Bnk5000Angle_BnkImage.SetActive(false);
			this.Bnk2000Front_BnkImage.SetActive(false);
			this.Bnk2000Angle_BnkImage.SetActive(false);
			this.Bnk1000Front_BnkImage.SetActive(false);
			this.Bnk1000Angle_BnkImage.SetActive(false);
		}

		public void ShowBnkImages()
		{
			this.AppHelpsTableBg.SetActive(true);
			this.Bnk5000Front_BnkImage.SetActive(true);
			this.Bnk5000Angle_BnkImage.SetActive(true);
			this.Bnk2000Front_BnkImage.SetActive(true);
			this.Bnk2000Angle_BnkImage.SetActive(true);
			this.Bnk1000Front_BnkImage.SetActive(true);
			this.Bnk1000Angle_BnkImage.SetActive(true);
		}

		public void HideAllHelpContents()
		{
			this.AppHelpsStep1.SetActive(false);
			this.AppHelpsStep24.SetActive(false);
			this.AppHelpsStep3.SetActive(false);
		}

		private void UpdateStepText()
		{
			var template = StringResourcesHelper.GetResource(StringResources.StepOf);
			// The template gets CurrentHelp and HelpsCount as its two arguments, so step 3 passes
			// 3 and 4.
			this.StepText.text = string.Format(template, this.CurrentHelp, SignCheckHelpController.HelpsCount);
		}

	}
}
