/*
 * Drives the in-app help tour from start to end. SceneWithTour rebuilds whichever scene the tour
 * has loaded and lays an AppHelpsSceneController overlay over it; the tests then move through the
 * slides with Next clicks, swipes, Escape and Close. The tour's progress is static state on
 * AppHelpsController (IsViewHelps, CurrentSlide), and the user's note choice sits in
 * DataTransferer's TransferObject and SignInfoObject. NewRun therefore resets that state and
 * plants a known choice before each test, and AssertUserChoiceRestored checks that the choice is
 * back once the tour ends.
 */
using System.Linq;
using Assets.Scenes.SettingsScene;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Assets.Scripts.DataTransferer;

public class HelpTourTests
{
    // The scene the tour has loaded, built by the host's part, with the tour's overlay on it.
    static AppHelpsSceneController SceneWithTour()
    {
        // The active scene's name decides what is built and which part of the tour the overlay
        // holds: first is the global number of its first slide, slides is how many it shows.
        var scene = SceneManager.GetActiveScene().name;
        // FirstScene holds slides 0 and 1. The cases below give 2 to 5, 6 and 7, and 8 to 11,
        // twelve slides in all, matching the "/ 12" step text.
        int first = 0, slides = 2;
        switch (scene)
        {
            case "FirstScene": BrowsingTests.FirstScene(); break;
            case "AllSignsScreen": BrowsingTests.AllSigns(); (first, slides) = (2, 4); break;
            case "SignInfoScreen": SignScreenTests.Scene(); (first, slides) = (6, 2); break;
            case "DetectSceneResultDemo":
                // The demo scene is assembled here. The current scene is closed first, and the
                // result panel is wired into the demo while the root is still inactive. The
                // panel's Start and one frame then run so its buttons are set before the overlay
                // goes on.
                HostPart.CloseScene();
                var root = HostPart.Go("DetectSceneResultDemo");
                var demo = HostPart.Child("Demo", root, typeof(DetectSceneResultDemoController)).GetComponent<DetectSceneResultDemoController>();
                demo.DetectResultSceneController = AutoDetectTests.ResultPanel(root);
                HostPart.Activate(root);
                HostPart.Start(demo.DetectResultSceneController);
                HostPart.Frame();
                (first, slides) = (8, 4);
                break;
        }
        var overlay = HostPart.Go("AppHelps");
        var t = HostPart.Child("Controller", overlay, typeof(AppHelpsSceneController)).GetComponent<AppHelpsSceneController>();
        (t.CurrentSceneName, t.SlideStartNum, t.StatusBarUiMovers) = (scene, first, new StatusBarUiMover[0]);
        // One child per slide, in order. ShownSlide relies on this order to map the active child
        // back to a slide number.
        t.HelpSlides = Enumerable.Range(0, slides).Select(i => HostPart.Child("Slide" + i, overlay)).ToArray();
        // Wire fills each still-empty public field, such as PrevButton and StepTextEl, with a
        // child of that name. StepTextEl is a bare GameObject, so a Text is added to let the step
        // text be read.
        HostPart.Wire(t, overlay);
        t.StepTextEl.AddComponent<Text>();
        HostPart.Activate(overlay);
        HostPart.Start(t);
        return t;
    }

    /// <summary>
    /// Global number of the visible slide: SlideStartNum plus the index of the first active slide
    /// child. For example, on AllSignsScreen, with first 2 and Slide1 active, the result is 3.
    /// </summary>
    static int ShownSlide(AppHelpsSceneController t) => t.SlideStartNum + System.Array.FindIndex(t.HelpSlides, s => s.activeSelf);

    static void NewRun()
    {
        // Static tour state and input would otherwise carry over from an earlier test.
        HostPart.NewRun();
        AppHelpsController.IsViewHelps = false;
        AppHelpsController.CurrentSlide = -1;
        PlayerPrefs.SetInt("Language", (int)Language.Eng);
        PlayerPrefs.SetInt("AutoRotateMode", (int)AutoRotateMode.Landscape);
        // The user's own choice, which the tour temporarily replaces and must put back: a 1000
        // (2010) note, side 2, the loupe sign, and SignInfoObject 27.
        TransferObject = new BanknoteData { Nominal = "1000", Modification = "2010", Side = "2", SelectedSignType = SignType.LoupeSign };
        SignInfoObject = 27L;
    }

    static void AssertUserChoiceRestored()
    {
        Assert.False(AppHelpsController.IsViewHelps);
        Assert.Equal(("1000", "2010", "2", SignType.LoupeSign, (object)27L),
            (TransferObject.Nominal, TransferObject.Modification, TransferObject.Side, TransferObject.SelectedSignType, SignInfoObject));
        Assert.Equal(AutoRotateMode.Landscape, AppSettings.AutoRotateMode);
    }

    [Fact]
    public void AcceptStartsTheTourWhichRunsThroughItsScenesAndEndsInFirstScene()
    {
        NewRun();
        // False means the license scene runs as on first start, so Accept starts the tour.
        Assets.Scripts.DataTransferer.IsLoadLicenseAgreementSceneFromAppInfo = false;
        LicenseAgreementTests.BuildScene().OnAcceptClick();
        // Once the tour starts, it swaps in its own note (5000, 2010, side 1, sign info 1) and
        // portrait rotation.
        Assert.Equal(("5000", "2010", "1", (object)1L), (TransferObject.Nominal, TransferObject.Modification, TransferObject.Side, SignInfoObject));
        Assert.Equal(AutoRotateMode.Portrait, AppSettings.AutoRotateMode);

        var visited = new System.Collections.Generic.List<string>();
        AppHelpsSceneController t = null;
        for (var slide = 0; slide < AppHelpsController.SlidesCount; slide++)
        {
            // The overlay is rebuilt only when the tour has moved to another scene. Each rebuilt
            // scene is recorded once.
            if (t == null || t.CurrentSceneName != SceneManager.GetActiveScene().name)
            {
                t = SceneWithTour();
                visited.Add(t.CurrentSceneName);
            }
            Assert.Equal((slide, slide), (AppHelpsController.CurrentSlide, ShownSlide(t)));
            // The step text is normalised so that "Step 3 of 12" compares as "3 / 12".
            Assert.Equal($"{slide + 1} / 12", t.StepTextEl.GetComponent<Text>().text.Replace(" of ", " / ").Replace("Step ", ""));
            // Prev is hidden only on the first slide.
            Assert.Equal(slide != 0, t.PrevButton.activeSelf);
            if (slide == 3) Assert.True(Object.FindObjectOfType<AllSignsScene>().DescriptionPanelController.IsShow);
            if (slide == 5) Assert.Equal(SignType.LumenSign, TransferObject.SelectedSignType);
            if (slide == 6) Assert.True(Object.FindObjectOfType<SignInfoScreen>().PlaySignButton.activeSelf);
            if (slide == 8) Assert.True(Object.FindObjectOfType<DetectResultSceneController>().PlayAudioButton.activeSelf);
            // Even slides advance by Next and odd ones by a left swipe, so both paths are covered.
            // Advancing from slide 11 ends the tour.
            if (slide % 2 == 0) t.OnNextClick(); else SimpleGesture.Raise("SwipeLeft", new GestureInfoSwipe());
        }

        Assert.Equal(new[] { "FirstScene", "AllSignsScreen", "SignInfoScreen", "DetectSceneResultDemo" }, visited);
        Assert.Equal("FirstScene", SceneManager.GetActiveScene().name);
        AssertUserChoiceRestored();
    }

    [Fact]
    public void FromAppInfoPrevStepsBackAndCloseReturnsToAppInfo()
    {
        NewRun();
        var info = HostPart.Go("AppInfoScene");
        var c = HostPart.Child("Controller", info, typeof(AppInfoSceneController)).GetComponent<AppInfoSceneController>();
        HostPart.Activate(info);
        // Starting from app info opens the tour at FirstScene.
        c.OnInstructionClick();
        Assert.Equal("FirstScene", SceneManager.GetActiveScene().name);

        var t = SceneWithTour();
        t.OnNextClick();
        Assert.Equal((1, true), (ShownSlide(t), t.PrevButton.activeSelf));
        // A right swipe steps back a slide. On slide 0 the Prev button hides again, and a further
        // swipe leaves CurrentSlide at 0.
        SimpleGesture.Raise("SwipeRight", new GestureInfoSwipe());
        Assert.Equal((0, false), (ShownSlide(t), t.PrevButton.activeSelf));
        SimpleGesture.Raise("SwipeRight", new GestureInfoSwipe());
        Assert.Equal(0, AppHelpsController.CurrentSlide);

        // From slide 0, two Next clicks pass slide 1 and reach slide 2, which lives on
        // AllSignsScreen.
        t.OnNextClick(); t.OnNextClick();
        Assert.Equal("AllSignsScreen", SceneManager.GetActiveScene().name);
        t = SceneWithTour();
        // Escape on slide 2 goes back to slide 1, which loads FirstScene again.
        HostPart.PressEscape();
        Assert.Equal(("FirstScene", 1), (SceneManager.GetActiveScene().name, AppHelpsController.CurrentSlide));

        t = SceneWithTour();
        // Close ends the tour and returns to AppInfoScene, where this tour began, with the user's
        // choice restored.
        t.OnCloseClick();
        Assert.Equal("AppInfoScene", SceneManager.GetActiveScene().name);
        AssertUserChoiceRestored();
    }
}
