/*
 * Tests for the settings, language, rotation, app-info, about and menu controllers. Each test
 * starts with HostPart.NewRun, builds GameObjects and sets the controller's fields by hand,
 * activates the root, and then calls the controller's handlers the way its buttons would. The
 * checks read PlayerPrefs keys, the active scene name, toggle states and colours, and static
 * values in DataTransferer and AppHelpsController. Those statics and PlayerPrefs carry over
 * between steps, so a test resets any flag it sets before it moves on.
 */
using System.Text.RegularExpressions;
using Assets.Resources.StringResources;
using Assets.Scripts;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class AppShellTests
{
    /// <summary>
    /// Builds an active choice row with an active child named "Icon" holding a RawImage. Checked
    /// looks for exactly that child, so the language and rotation controllers can be checked by the
    /// texture they give the icon.
    /// </summary>
    static GameObject Row(string name, GameObject parent)
    {
        var row = HostPart.Go(name, parent);
        HostPart.Add<RawImage>("Icon", row).gameObject.SetActive(true);
        row.SetActive(true);
        return row;
    }

    /// <summary>
    /// Returns the icon texture's name, which the tests compare with "checkRound" for the chosen
    /// row and "uncheckRound" for the others. It throws if the controller has not yet given the
    /// icon a texture.
    /// </summary>
    static string Checked(GameObject row) => row.transform.Find("Icon").GetComponent<RawImage>().texture.name;

    [Fact]
    public void SettingsShowStoredChoicesAndEachToggleWritesItsKeyAndNightModeRepaints()
    {
        // The later checks rely on IsDebug and IsNightMode having no key after NewRun, since both
        // toggles are expected to start off.
        HostPart.NewRun();
        PlayerPrefs.SetInt("HelpsDiasbled", 1);
        PlayerPrefs.SetInt("IsAudioMode", 1);
        PlayerPrefs.SetInt("SignCheckHelpsHide", 1);
        PlayerPrefs.SetInt("Language", (int)Language.Eng);
        PlayerPrefs.SetInt("AutoRotateMode", (int)AutoRotateMode.Landscape);
        var root = HostPart.Go("SettingsScene");
        var s = HostPart.Add<Settings>("Settings", root);
        // Local helper that creates one active Toggle under the scene root.
        Toggle T(string n) { var t = HostPart.Add<Toggle>(n, root); t.gameObject.SetActive(true); return t; }
        s.HelpsToggle = T("Helps"); s.DebugToggle = T("Debug"); s.AudioToggle = T("Audio"); s.NightModeToggle = T("Night");
        s.CurrentLangString = HostPart.Add<Text>("Lang", root).gameObject; s.CurrentAutoRotateString = HostPart.Add<Text>("Rotate", root).gameObject;
        var bg = HostPart.Add<InitColorByNightMode>("Bg", root); bg.RawImage = bg.gameObject.AddComponent<RawImage>();
        var img = HostPart.Add<InitImageColorByNightMode>("Img", root); img.Image = img.gameObject.AddComponent<Image>();
        var txt = HostPart.Add<InitTextColorByNightMode>("Txt", root); txt.TextEl = txt.gameObject.AddComponent<Text>();
        // The font asset gets a name so the check further down can confirm that the TMP element
        // ends up with this inspector font.
        var tmp = HostPart.Add<InitTMPColorByNightMode>("Tmp", root); tmp.TextEl = tmp.gameObject.AddComponent<TextMeshProUGUI>(); tmp.TMP_Font = new TMP_FontAsset { name = "Inspector font" };
        // Every wired object is switched on before the root is activated, so each component is
        // active when Activate runs.
        foreach (var go in new[] { s.gameObject, s.CurrentLangString, s.CurrentAutoRotateString, bg.gameObject, img.gameObject, txt.gameObject, tmp.gameObject })
            go.SetActive(true);
        HostPart.Activate(root);
        // One frame lets the settings controller and the night-mode colour components apply the
        // stored values before they are read.
        HostPart.Frame();

        // The order is Helps, Debug, Audio, Night. Helps shows off because HelpsDiasbled is 1, so
        // the toggle is the inverse of the key. Audio is on from IsAudioMode 1, and Debug and
        // Night have no key.
        Assert.Equal(new[] { false, false, true, false }, new[] { s.HelpsToggle.isOn, s.DebugToggle.isOn, s.AudioToggle.isOn, s.NightModeToggle.isOn });
        Assert.Equal(("English", "Landscape"), (s.CurrentLangString.GetComponent<Text>().text, s.CurrentAutoRotateString.GetComponent<Text>().text));
        // With night mode off, the RawImage background is white and the Text is black.
        Assert.Equal((Color.white, Color.black), (bg.RawImage.color, txt.TextEl.color));
        Assert.Equal((Color.black, tmp.TMP_Font), (tmp.TextEl.color, tmp.TextEl.font));   // the font set in the inspector

        // Turning help on writes 0 to HelpsDiasbled and removes the SignCheckHelpsHide key
        // altogether.
        s.HelpsToggle.isOn = true;
        Assert.Equal(0, PlayerPrefs.GetInt("HelpsDiasbled"));
        Assert.False(PlayerPrefs.HasKey("SignCheckHelpsHide"));
        s.DebugToggle.isOn = true;
        Assert.Equal(1, PlayerPrefs.GetInt("IsDebug"));
        s.AudioToggle.isOn = false;
        Assert.Equal(0, PlayerPrefs.GetInt("IsAudioMode"));
        // Night mode repaints right away, with no frame stepped. The RawImage and Image take their
        // components' NightModeColor and the Text turns white.
        s.NightModeToggle.isOn = true;
        Assert.Equal(1, PlayerPrefs.GetInt("IsNightMode"));
        Assert.Equal((bg.NightModeColor, img.NightModeColor, Color.white), (bg.RawImage.color, img.Image.color, txt.TextEl.color));

        // Turning help off leaves the hidden sign-check help as it is.
        PlayerPrefs.SetInt("SignCheckHelpsHide", 1);
        // The reverse switch writes 1 and must leave SignCheckHelpsHide in place, which is why the
        // key is set again just before.
        s.HelpsToggle.isOn = false;
        Assert.True(PlayerPrefs.GetInt("HelpsDiasbled") == 1 && PlayerPrefs.HasKey("SignCheckHelpsHide"));
    }

    [Fact]
    public void LanguageChoiceIsStoredAndLabelsComeOutInIt()
    {
        HostPart.NewRun();
        // The system language is English, so the Auto choice first resolves to English labels.
        Application.systemLanguage = SystemLanguage.English;
        var root = HostPart.Go("SettingsLanguageScene");
        var l = HostPart.Add<LanguageSetting>("Controller", root);
        l.AutoLang = Row("Auto", root); l.RusLang = Row("Rus", root); l.EngLang = Row("Eng", root);
        var label = HostPart.Add<InitStringValue>("Title", root); label.TextEl = label.gameObject.AddComponent<Text>();
        var tmp = HostPart.Add<InitTextMeshProStringValue>("Caps", root); tmp.TextMeshProEl = tmp.gameObject.AddComponent<TextMeshProUGUI>();
        // Both labels use the Settings string. IsCaps makes the TMP one come out in capitals.
        label.StringResource = tmp.StringResource = StringResources.Settings;
        tmp.IsCaps = true;
        l.gameObject.SetActive(true);
        HostPart.Activate(root);
        // No Language key is stored after NewRun, so the Auto row starts checked and the Russian
        // row unchecked.
        Assert.Equal(("checkRound", "uncheckRound"), (Checked(l.AutoLang), Checked(l.RusLang)));

        // Re-sends Start to both labels so that each call reads the language in force at that
        // moment.
        string[] Labels() { HostPart.Send(label, "Start"); HostPart.Send(tmp, "Start"); return new[] { label.TextEl.text, tmp.TextMeshProEl.text }; }
        Assert.Equal(new[] { "Settings", "SETTINGS" }, Labels());

        // The language scene is loaded first so that the return to SettingsScene after the press
        // shows up as a scene change.
        SceneManager.LoadScene("SettingsLanguageScene");
        // The Russian press stores Language = Rus, checks the Russian row and goes back to
        // SettingsScene.
        l.OnRusLangPressed();
        Assert.Equal((int)Language.Rus, PlayerPrefs.GetInt("Language"));
        Assert.Equal("checkRound", Checked(l.RusLang));
        Assert.Equal("SettingsScene", SceneManager.GetActiveScene().name);
        // The same two labels, now in Russian, the second in capitals.
        Assert.Equal(new[] { "Настройки", "НАСТРОЙКИ" }, Labels());

        l.OnEngLangPressed();
        Assert.Equal((int)Language.Eng, PlayerPrefs.GetInt("Language"));
        Assert.Equal("Settings", Labels()[0]);

        // Auto clears the key and follows the system language.
        l.OnAutoLangPressed();
        Assert.False(PlayerPrefs.HasKey("Language"));
        // With no key stored, changing only the system language switches the label. Auto is
        // resolved each time a label reads it.
        Application.systemLanguage = SystemLanguage.Russian;
        Assert.Equal("Настройки", Labels()[0]);
    }

    [Fact]
    public void RotationChoiceIsStoredAndAppliedToTheScreen()
    {
        HostPart.NewRun();
        var root = HostPart.Go("SettingsAutoRotateScene");
        var r = HostPart.Add<AutoRotateSettings>("Controller", root);
        r.AutoRotate = Row("Auto", root); r.Portrait = Row("Portrait", root); r.Landscape = Row("Landscape", root);
        var imposer = HostPart.Add<StatusBarSimpleImposer>("Imposer", root); // a later scene applies the mode
        r.gameObject.SetActive(true);
        HostPart.Activate(root);
        // With no AutoRotateMode key, the Auto row is the checked one.
        Assert.Equal("checkRound", Checked(r.AutoRotate));

        // The landscape press stores the mode, checks its row and goes back to SettingsScene.
        r.OnLandscapePressed();
        Assert.Equal((int)AutoRotateMode.Landscape, PlayerPrefs.GetInt("AutoRotateMode"));
        Assert.Equal("checkRound", Checked(r.Landscape));
        Assert.Equal("SettingsScene", SceneManager.GetActiveScene().name);
        // Starting the imposer applies the stored mode: the screen turns to LandscapeLeft with
        // autorotation to portrait and to landscape-left both off.
        HostPart.Start(imposer);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.False(Screen.autorotateToPortrait || Screen.autorotateToLandscapeLeft);

        r.OnPortraitPressed();
        Assert.Equal((int)AutoRotateMode.Portrait, PlayerPrefs.GetInt("AutoRotateMode"));
        HostPart.Start(imposer);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);

        // Auto removes the key. The orientation stays Portrait from the previous step, while
        // autorotation to portrait and landscape-left comes on and portrait upside-down stays off.
        r.OnAutoPressed();
        Assert.False(PlayerPrefs.HasKey("AutoRotateMode"));
        HostPart.Start(imposer);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Assert.True(Screen.autorotateToPortrait && Screen.autorotateToLandscapeLeft && !Screen.autorotateToPortraitUpsideDown);
    }

    [Fact]
    public void AppInfoButtonsOpenTheirScreens()
    {
        HostPart.NewRun();
        var info = HostPart.Add<AppInfoSceneController>("AppInfo");
        HostPart.Activate(info.gameObject);

        info.OnLicenseAgreementClick(); // its from-app-info form: LicenseAgreementTests
        // The licence button both sets the DataTransferer flag and loads LicenseAgreementScene.
        Assert.True(DataTransferer.IsLoadLicenseAgreementSceneFromAppInfo && SceneManager.GetActiveScene().name == "LicenseAgreementScene");
        // The static flag is cleared here so that it does not carry into the later steps or tests.
        DataTransferer.IsLoadLicenseAgreementSceneFromAppInfo = false;

        info.OnSignCheckRecomendationClick();
        Assert.Equal("SignCheckRecomendations", SceneManager.GetActiveScene().name);
        // The tips controller must be active for Escape to take it back to AppInfoScene.
        HostPart.Activate(HostPart.Add<SignCheckRecomendationsController>("Tips").gameObject);
        HostPart.PressEscape();
        Assert.Equal("AppInfoScene", SceneManager.GetActiveScene().name);

        info.OnAboutAppClick();
        Assert.Equal("AboutAppScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AboutShowsItsTextAndLinksAskBeforeOpening()
    {
        HostPart.NewRun();
        // English is stored so that the about text and its link come out in English.
        PlayerPrefs.SetInt("Language", (int)Language.Eng);
        var root = HostPart.Go("AboutAppScene");
        var about = HostPart.Add<AboutAppScene>("About", root);
        about.AboutAppText = HostPart.Add<TextMeshProUGUI>("Text", root);
        about.OpenLinkWarningController = HostPart.Add<OpenLinkWarningController>("LinkWarning", root);
        // This child is the object the warning controller shows and hides. The checks read its
        // activeSelf.
        about.OpenLinkWarningController.OpenLinkWarning = HostPart.Go("Warning", root);
        foreach (var go in new[] { about.gameObject, about.AboutAppText.gameObject, about.OpenLinkWarningController.gameObject })
            go.SetActive(true);
        HostPart.Activate(root);
        // The scene is loaded and a frame stepped so that the about controller fills its text
        // before it is read.
        SceneManager.LoadScene("AboutAppScene");
        HostPart.Frame();
        Assert.StartsWith("Bank of Russia Banknotes", about.AboutAppText.text);

        // Plain is the text with its rich-text tags removed, so a word's index matches its visible
        // position. Click puts the pointer x one past that index. The test relies on the host
        // mapping that x to a character of the word.
        var plain = Regex.Replace(about.AboutAppText.text, "<[^>]+>", "");
        void Click(string shown) => about.OnPointerClick(new PointerEventData(EventSystem.current) { position = new Vector2(plain.IndexOf(shown) + 1, 0) });
        var warning = about.OpenLinkWarningController;
        // Clicking the link only opens the warning. Choosing No hides it, and no URL has been
        // opened.
        Click("JSC");
        Assert.True(warning.OpenLinkWarning.activeSelf);
        warning.OnNoClick();
        Assert.False(warning.OpenLinkWarning.activeSelf);
        Assert.Empty(Application.OpenedUrls);

        Click("Developed"); // plain text, no link
        Assert.False(warning.OpenLinkWarning.activeSelf);
        // After Yes, exactly one URL, the link's own, has been opened, and the warning is hidden
        // again.
        Click("JSC");
        warning.OnYesClick();
        Assert.Equal(new[] { "http://banknoteprinter.example/en/" }, Application.OpenedUrls);
        Assert.False(warning.OpenLinkWarning.activeSelf);

        HostPart.PressEscape(); // Back and Escape go to app info
        Assert.Equal("AppInfoScene", SceneManager.GetActiveScene().name);

        // Support's Back button is called directly, without activation, and goes to SettingsScene.
        HostPart.Add<SupportScene>("Support").OnBackClick();
        Assert.Equal("SettingsScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MenuRecordsWhereItLeftFromAndBackReturnsThere()
    {
        HostPart.NewRun();
        // BackScene is cleared so the first menu jump starts from a known state.
        DataTransferer.BackScene = null;
        var menu = HostPart.Add<MenuPanel>("MenuPanel");
        HostPart.Activate(menu.gameObject);

        // From app info to settings, then Back (Escape) returns to app info.
        menu.CurrentScene = Scenes.AppInfoScene;
        // Going to settings records the scene the menu was on in DataTransferer.BackScene.
        menu.GoToSettingsScreen();
        Assert.Equal(("SettingsScene", Scenes.AppInfoScene), (SceneManager.GetActiveScene().name, DataTransferer.BackScene));
        var back = HostPart.Add<GoBackScript>("Back");
        var close = HostPart.Add<CloseApp>("Close");
        HostPart.Activate(back.gameObject, close.gameObject);
        AppHelpsController.IsViewHelps = true; // the help overlay keeps Escape for itself
        HostPart.PressEscape();
        // While the help overlay is showing, Escape leaves the scene unchanged.
        Assert.Equal("SettingsScene", SceneManager.GetActiveScene().name);
        AppHelpsController.IsViewHelps = false;
        // CloseApp is switched off before the next Escape, so only GoBackScript is active to react
        // to it.
        close.gameObject.SetActive(false);
        HostPart.PressEscape();
        Assert.Equal("AppInfoScene", SceneManager.GetActiveScene().name);
        // Going back uses up the recorded scene and leaves BackScene null.
        Assert.Null(DataTransferer.BackScene);

        // From the signs screen to app info; Back returns there, a second Back goes to the first screen.
        menu.CurrentScene = Scenes.AllSignsScene;
        menu.GoToAppInfoScreen();
        Assert.Equal("AppInfoScene", SceneManager.GetActiveScene().name);
        // The first Back returns to AllSignsScreen, the scene name for the AllSignsScene value the
        // menu recorded.
        back.GoBack();
        Assert.Equal("AllSignsScreen", SceneManager.GetActiveScene().name);
        // A second Back, with nothing recorded this time, goes to FirstScene.
        back.GoBack();
        Assert.Equal("FirstScene", SceneManager.GetActiveScene().name);

        SceneManager.LoadScene("SettingsScene");
        // The first-screen button works from whatever scene is active, here SettingsScene.
        menu.GoToFirstScreen();
        Assert.Equal("FirstScene", SceneManager.GetActiveScene().name);
    }
}
