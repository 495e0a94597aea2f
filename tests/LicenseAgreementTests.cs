/*
 * Builds the license agreement scene by hand and checks both ways in. On first start, Accept and
 * Not Accept are shown, and Accept stores acceptance in PlayerPrefs and starts the help tour at
 * FirstScene; once acceptance is stored, a later start goes straight to FirstScene. Opened from
 * app info, only Close is shown, and it leads back to AppInfoScene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LicenseAgreementTests
{
    /// <summary>
    /// Objects made by Go start inactive. CloseButton, AcceptButton, NotAcceptButton, CenterBorder
    /// and Warning stay that way here, so what the test asserts about them is what the controller's
    /// Start sets.
    /// </summary>
    internal static LicenseAgreementSceneController BuildScene()
    {
        var root = HostPart.Go("CanvasAll");
        var c = HostPart.Add<LicenseAgreementSceneController>("Controller", root);
        c.CanvasAll = root;
        c.CanvasContent = HostPart.Go("CanvasContent", root);
        c.CanvasBottom = HostPart.Go("CanvasBottom", root);
        c.CloseButton = HostPart.Go("CloseButton", root);
        c.AcceptButton = (RectTransform)HostPart.Go("AcceptButton", c.CanvasBottom).transform;
        c.NotAcceptButton = (RectTransform)HostPart.Go("NotAcceptButton", c.CanvasBottom).transform;
        c.CenterBorder = HostPart.Go("CenterBorder", c.CanvasBottom);
        c.LicenseAgreementText = HostPart.Add<TextMeshProUGUI>("Text", c.CanvasContent);
        c.OpenLinkWarningController = HostPart.Add<OpenLinkWarningController>("LinkWarning", root);
        c.OpenLinkWarningController.OpenLinkWarning = HostPart.Go("Warning", root);
        HostPart.Activate(root);
        // Activating the root does not wake these inactive children, so the controller, its two
        // canvases, the text and the warning controller are switched on one by one.
        foreach (var go in new[] { c.gameObject, c.CanvasContent, c.CanvasBottom, c.LicenseAgreementText.gameObject, c.OpenLinkWarningController.gameObject })
            go.SetActive(true);
        // The scene is made active before Start runs, so the test can tell whether Start moved on
        // to another scene.
        SceneManager.LoadScene("LicenseAgreementScene");
        HostPart.Start(c.OpenLinkWarningController);
        HostPart.Start(c);
        return c;
    }

    [Fact]
    public void FirstStartShowsBothButtonsAndAcceptStartsTheHelpTourThenLaterStartsGoToFirstScene()
    {
        HostPart.NewRun();
        Assets.Scripts.DataTransferer.IsLoadLicenseAgreementSceneFromAppInfo = false;
        var c = BuildScene();
        Assert.Equal("LicenseAgreementScene", SceneManager.GetActiveScene().name);
        Assert.True(c.AcceptButton.gameObject.activeSelf);
        Assert.True(c.NotAcceptButton.gameObject.activeSelf);
        Assert.False(c.CloseButton.activeSelf);

        c.OnAcceptClick();
        // Acceptance is stored as 1 under the controller's KeyCode key.
        Assert.Equal(1, PlayerPrefs.GetInt(LicenseAgreementSceneController.KeyCode));
        Assert.True(AppHelpsController.IsViewHelps);
        Assert.Equal(AppHelpsController.GetCurrentSceneName(), SceneManager.GetActiveScene().name);
        Assert.Equal("FirstScene", SceneManager.GetActiveScene().name);
        // The tour is stopped so the next build starts with it off, with only the stored
        // acceptance remaining.
        AppHelpsController.StopHelp();

        // With acceptance already stored, Start leaves for FirstScene at once.
        BuildScene();
        Assert.Equal("FirstScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void OpenedFromAppInfoShowsCloseWhichLeadsBackToAppInfo()
    {
        HostPart.NewRun();
        Assets.Scripts.DataTransferer.IsLoadLicenseAgreementSceneFromAppInfo = false;
        BuildScene().OnAcceptClick();   // accepted, as a user does
        AppHelpsController.StopHelp();
        Assets.Scripts.DataTransferer.IsLoadLicenseAgreementSceneFromAppInfo = true;
        var c = BuildScene();
        Assert.Equal("LicenseAgreementScene", SceneManager.GetActiveScene().name);
        Assert.True(c.CloseButton.activeSelf);
        // When opened from app info, the bottom canvas holding Accept and Not Accept is hidden.
        Assert.False(c.CanvasBottom.activeSelf);
        Assert.False(Assets.Scripts.DataTransferer.IsLoadLicenseAgreementSceneFromAppInfo);

        c.OnCloseClick();
        Assert.Equal("AppInfoScene", SceneManager.GetActiveScene().name);
    }
}
