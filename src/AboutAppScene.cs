/*
 * Shows the about-app text from string resources and turns taps on its TextMesh Pro links into
 * link openings that go through a warning controller. Start sets the status bar text color, hands
 * screen dimming back to the device and fills the text. The back button and Escape both return to
 * the app info scene, but Escape is ignored while AppHelpsController.IsViewHelps is set.
 * OnPointerClick relies on Unity pointer events reaching this component over the text.
 */
using TMPro;
using Assets.Scenes.FirstScene;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AboutAppScene : MonoBehaviour, IPointerClickHandler 
{
	// Use this for initialization
    public TMP_Text AboutAppText;
    public OpenLinkWarningController OpenLinkWarningController;

	void Start()
    {
        FullScreenMode.SetStatusBarTextColor(true);
        // SleepTimeout.SystemSetting lets the device's own setting decide when the screen dims.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        AboutAppText.text = Assets.Scripts.StringResourcesHelper.GetResource(Assets.Resources.StringResources.StringResources.AboutAppDescription);
    }
	
    

	public void OnBackClick()
	{
        SceneManager.LoadScene("AppInfoScene");
	}

    void Update () {
        // While help overlays are showing, Escape does not leave the scene.
        if (!AppHelpsController.IsViewHelps)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnBackClick();
            }
        }
    }

   
    public void OnPointerClick(PointerEventData eventData)
    {
        // FindIntersectingLink returns -1 when the tap hits no link tag, so the method returns
        // early.
        int linkIndex = TMP_TextUtilities.FindIntersectingLink(AboutAppText, eventData.position, eventData.pressEventCamera);
        if (linkIndex == -1) return;

        TMP_LinkInfo linkInfo = AboutAppText.textInfo.linkInfo[linkIndex];
        var linkId = linkInfo.GetLinkID();

        // Each known link id maps to one fixed address, and ids other than the six listed open
        // nothing.
        if (linkId != string.Empty)
        {
            if (linkId == "WelrorelBanknotesLink")
            {
                OpenLinkWarningController.OpenLink("http://www.centralbank.example/Bank-notes_coins/");
            }

            if (linkId == "WelrorelLink")
            {
                OpenLinkWarningController.OpenLink("http://www.centralbank.example");
            }

            if (linkId == "EngWelrorelBanknotesLink")
            {
                OpenLinkWarningController.OpenLink("http://www.centralbank.example/eng/Bank-notes_coins/");
            }

            if (linkId == "EngWelrorelLink")
            {
                OpenLinkWarningController.OpenLink("http://www.centralbank.example/eng/");
            }

            if (linkId == "GalrimexLink")
            {
                OpenLinkWarningController.OpenLink("http://banknoteprinter.example/");
            }

            if (linkId == "EngGalrimexLink")
            {
                OpenLinkWarningController.OpenLink("http://banknoteprinter.example/en/");
            }
        }
        
    }
}
