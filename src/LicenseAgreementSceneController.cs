/*
 * Shows the license agreement and records acceptance in PlayerPrefs under KeyCode. Start reads and
 * clears a one-shot flag that tells whether the scene was opened from the app info screen. If it
 * was not, and the license was already accepted, Start moves on to FirstScene; if it was, Start
 * shows a close button and hides the bottom bar. Accepting starts the help flow, and refusing ends
 * the process. Link taps in the agreement text are routed to OpenLinkWarningController.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class LicenseAgreementSceneController : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// PlayerPrefs key that holds 1 once the user accepts; a missing key counts as not accepted.
    /// </summary>
    public const string KeyCode = "IsAcceptLicenseV1_1";

    private bool isLoadFromAppInfo = false;

    public GameObject CanvasAll;

    public GameObject CanvasContent;

    public GameObject CanvasBottom;

    public GameObject CloseButton;

    public RectTransform AcceptButton;

    public RectTransform NotAcceptButton;

    public GameObject CenterBorder;

    public TMP_Text LicenseAgreementText;

    public OpenLinkWarningController OpenLinkWarningController;

    void Start()
    {
        bool isAccepted = PlayerPrefs.HasKey(KeyCode) ? PlayerPrefs.GetInt(KeyCode) == 1 : false;

        this.isLoadFromAppInfo = Assets.Scripts.DataTransferer.IsLoadLicenseAgreementSceneFromAppInfo;
        // Cleared right after reading, so a later load of this scene that does not come from app
        // info is treated as a normal launch.
        Assets.Scripts.DataTransferer.IsLoadLicenseAgreementSceneFromAppInfo = false;

        if (!isLoadFromAppInfo && isAccepted)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("FirstScene");
        }

        Assets.Scenes.FirstScene.FullScreenMode.SetupAndroidTheme(
            Assets.Scenes.FirstScene.FullScreenMode.ToARGB(new Color(1, 1, 1, 0)));
        Assets.Scenes.FirstScene.FullScreenMode.SetStatusBarTextColor(true);
        CanvasAll.gameObject.SetActive(true);
        CloseButton.gameObject.SetActive(this.isLoadFromAppInfo);

        // With the bottom bar hidden, zeroing offsetMin stretches the content down to the bottom
        // edge.
        if (this.isLoadFromAppInfo)
        {
            this.CanvasBottom.gameObject.SetActive(false);
            this.CanvasContent.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        }

        this.ActivateAcceptAndNotAcceptButtons();
    }

    /// <summary>
    /// Splits the bar in two: by its anchors, Accept takes the left half, and the divider is shown.
    /// ActivateOnlyAcceptButton instead gives Accept the full width and hides the divider.
    /// </summary>
    private void ActivateAcceptAndNotAcceptButtons()
    {
        AcceptButton.gameObject.SetActive(true);
        NotAcceptButton.gameObject.SetActive(true);

        this.AcceptButton.anchorMin = new Vector2(0, 0);
        this.AcceptButton.anchorMax = new Vector2(0.5f, 1);

        this.CenterBorder.SetActive(true);
    }

    private void ActivateOnlyAcceptButton()
    {
        AcceptButton.gameObject.SetActive(true);
        NotAcceptButton.gameObject.SetActive(false);

        this.AcceptButton.anchorMin = new Vector2(0, 0);
        this.AcceptButton.anchorMax = new Vector2(1f, 1);

        this.CenterBorder.SetActive(false);
    }

    /// <summary>
    /// Acceptance is saved before leaving, so the next launch skips this screen.
    /// </summary>
    public void OnAcceptClick()
    {
        PlayerPrefs.SetInt(KeyCode, 1);
        ShowAppHelpScreens();
    }

    private void ShowAppHelpScreens()
    {
        // StartHelp runs and IsStatFromAppInfo is cleared before the next scene name is requested.
        AppHelpsController.StartHelp();
        AppHelpsController.IsStatFromAppInfo = false;
        string nextSceneName = AppHelpsController.GetCurrentSceneName();
        SceneManager.LoadScene(nextSceneName);
    }

    public void OnNotAcceptClick()
    {
        Process.GetCurrentProcess().Kill();
    }

    /// <summary>
    /// Close returns to AppInfoScene only when the scene was opened from there; otherwise it ends
    /// the process, as refusing does.
    /// </summary>
    public void OnCloseClick()
    {
        if (isLoadFromAppInfo)
            UnityEngine.SceneManagement.SceneManager.LoadScene("AppInfoScene");
        else
            Process.GetCurrentProcess().Kill();
    }

    public void Update()
    {
        if (!AppHelpsController.IsViewHelps)
        {
            if (Input.GetKeyDown(UnityEngine.KeyCode.Escape))
            {
                OnCloseClick();
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // FindIntersectingLink returns -1 when no link is under the pointer.
        int linkIndex = TMP_TextUtilities.FindIntersectingLink(LicenseAgreementText, eventData.position, eventData.pressEventCamera);
        if (linkIndex == -1)
        {
            return;
        }
        TMP_LinkInfo linkInfo = LicenseAgreementText.textInfo.linkInfo[linkIndex];
        string linkId = linkInfo.GetLinkID();
        // Each recognised link ID opens its own fixed address through OpenLinkWarningController;
        // an empty or unknown ID does nothing.
        if (linkId != string.Empty)
        {
            if (linkId == "WelrorelLicenseLink")
            {
                this.OpenLinkWarningController.OpenLink("http://portal.example/About/tech/license/#t1");
            }
            if (linkId == "WelrorelLink")
            {
                this.OpenLinkWarningController.OpenLink("http://www.portal.example");
            }

            if (linkId == "WelrorelLicenseLinkEng")
            {
                this.OpenLinkWarningController.OpenLink("http://portal.example/About/tech/license/#t2");
            }
            if (linkId == "WelrorelLinkEng")
            {
                this.OpenLinkWarningController.OpenLink("http://www.portal.example/eng/");
            }

            if (linkId == "WelrorelUnfitLink")
            {
                this.OpenLinkWarningController.OpenLink("http://www.portal.example/Bank-notes_coins/unfit/");
            }

            if (linkId == "WelrorelUnfitLinkEng")
            {
                this.OpenLinkWarningController.OpenLink("http://www.portal.example/eng/Bank-notes_coins/unfit/");
            }
        }
    }
}
