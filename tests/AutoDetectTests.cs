/*
 * Tests the camera detection of banknotes. DetectScene builds the scene's object tree by hand with
 * one Vuforia image target, and the camera reads its frames from PNG files that CameraFrame draws
 * with OpenCvSharp. Show marks the target as tracked at a chosen distance, and because the
 * detectors run on their own threads, Until steps frames until a condition holds or a timeout
 * passes. Results are read from DataTransferer.TransferObject, the result panel's texts and
 * animator state, the vibration count and the clips in AudioSource.Played. Further tests drive
 * Front5Detector and the HOG cascades directly, as well as the result-panel buttons and the menu
 * route through PreDetectScreenScene.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Assets.Scenes.DetectScene.Banknote.Front5;
using Assets.Scenes.DetectScene.Utils;
using Assets.Scripts;
using OpenCvSharp;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;
using Xunit;
using static Assets.Scripts.DataTransferer;

public class AutoDetectTests
{
    static GameObject R(string name, GameObject parent, params Type[] types) => HostPart.Child(name, parent, types);
    /// <summary>
    /// One shared clip is given to both language fields of the result panel, so the checks can find
    /// it by name or by reference whatever the language.
    /// </summary>
    static readonly AudioClip Found = new AudioClip { name = "found" };

    // A camera frame: grey, with a note-shaped area of black stripes ("h" horizontal, "v" vertical) or none.
    static string CameraFrame(string stripes)
    {
        // The frame is 720 rows by 1280 columns, 3-channel, filled with grey 160.
        using var m = new Mat(720, 1280, MatType.CV_8UC3, new Scalar(160, 160, 160));
        // "h" draws 12 stripes, 1000 wide and 20 high, at y 135, 175 … 575. Any other value draws
        // 25 stripes, 20 wide and 450 high, at x 140 … 1100. Both fill the area x 140–1140, y
        // 135–585. With null the loop does not run.
        for (int i = 0; stripes != null && i < (stripes == "h" ? 450 : 1000); i += 40)
            Cv2.Rectangle(m, stripes == "h" ? new OpenCvSharp.Rect(140, 135 + i, 1000, 20) : new OpenCvSharp.Rect(140 + i, 135, 20, 450), Scalar.Black, -1);
        // The path depends only on the pattern ("none" for null), so drawing the same pattern
        // again overwrites the same file.
        var path = Path.Combine(Path.GetTempPath(), $"bnk-frame-{stripes ?? "none"}.png");
        Cv2.ImWrite(path, m);
        return path;
    }

    /// <summary>
    /// Clears the static flags and TransferObject, stores Language 1 with audio on and portrait
    /// rotation, and sets the screen to portrait.
    /// </summary>
    static void NewRun()
    {
        HostPart.NewRun();
        AppHelpsController.IsViewHelps = false;
        AutoDetectSceneOpen.IsBackActionForAutoDetectScene = false;
        TransferObject = default(BanknoteData);
        PlayerPrefs.SetInt("Language", 1);
        PlayerPrefs.SetInt("IsAudioMode", 1);
        PlayerPrefs.SetInt("AutoRotateMode", (int)AutoRotateMode.Portrait);
        Screen.orientation = ScreenOrientation.Portrait;
    }

    // Frames until done() holds (the detectors run on their own threads), or false after the timeout.
    static bool Until(Func<bool> done, int ms = 15000)
    {
        var sw = Stopwatch.StartNew();
        // Polls every 20 ms, stepping a frame each time. It gives up once more than ms
        // milliseconds (15 s by default) have passed.
        while (!done()) { if (sw.ElapsedMilliseconds > ms) return false; Thread.Sleep(20); HostPart.Frame(); }
        return true;
    }

    /// <summary>
    /// Builds a result panel under parent: a banknote canvas with front and bottom images, each
    /// given a UI/Masked material, and both found clips set to Found. Wire then fills the remaining
    /// fields. It is internal so other test classes can build the same panel.
    /// </summary>
    internal static DetectResultSceneController ResultPanel(GameObject parent)
    {
        var r = R("Result", parent, typeof(DetectResultSceneController)).GetComponent<DetectResultSceneController>();
        r.BanknoteCanvas = R("BanknoteCanvas", parent, typeof(Animator), typeof(AspectRatioFitter));
        r.FrontImage = R("FrontImage", r.BanknoteCanvas, typeof(RawImage), typeof(AspectRatioFitter));
        r.BottomImage = R("BottomImage", r.BanknoteCanvas, typeof(RawImage), typeof(AspectRatioFitter));
        foreach (var img in new[] { r.FrontImage, r.BottomImage }) img.GetComponent<RawImage>().material = new Material(Shader.Find("UI/Masked"));
        r.NominalFoundAudioRus = r.NominalFoundAudioEng = Found;
        HostPart.Wire(r, parent);
        return r;
    }

    // DetectScene as the scene holds it, with one image target; the camera shows framePath.
    static (DetectSceneController, OnFindBanknote) DetectScene(Nominal nominal, Modification year, string framePath)
    {
        // Any scene already built is closed before the new tree is made.
        HostPart.CloseScene();
        VuforiaRuntime.Instance.InitVuforia();
        // The camera takes its frames from this file. Tests change FramePath later to feed a
        // different picture.
        CameraDevice.Instance.FramePath = framePath;
        var root = HostPart.Go("DetectScene");
        var c = R("Controller", root, typeof(DetectSceneController), typeof(VuforiaToMat), typeof(VuforiaCameraController)).GetComponent<DetectSceneController>();
        HostPart.Wire(c, root);
        c.VuforiaToMat = c.GetComponent<VuforiaToMat>();
        c.UICanvas = root.AddComponent<Canvas>();
        c.ARCamera.AddComponent<Camera>();
        c.ResultCamera.AddComponent<Camera>();
        c.CameraFocusController = c.ARCamera.AddComponent<CameraFocusController>();
        c.CameraFocusController.BlackScreen = R("BlackScreen", root);
        c.BnkBorderMaterial = new Material(Shader.Find("Unlit/Color"));
        c.IsShowBnkARBorder = true;
        // CamPosZ is 0.3. Show puts the target at z 0.3 to be in pose and at 0.6 to be out of it,
        // 0.3 away from CamPosZ against the 0.1 given here.
        c.CamPosZ = 0.3f; c.CamPosDX = c.CamPosDY = c.CamPosDZ = 0.1f; c.CamRotDX = c.CamRotDY = c.CamRotDZ = 15;
        var r = c.DetectResultSceneController = ResultPanel(c.ResultUI);
        r.DetectSceneController = c;
        var imp = c.DetectSceneImposer = R("Imposer", root, typeof(DetectSceneImposer)).GetComponent<DetectSceneImposer>();
        imp.DetectSceneController = c;
        HostPart.Wire(imp, root);
        imp.BnkBorderAspectRatio = imp.BnkBorderContainer.gameObject.AddComponent<AspectRatioFitter>();
        imp.MenuPanel = R("Menu", root, typeof(MenuPanel)).GetComponent<MenuPanel>();
        HostPart.Wire(imp.MenuPanel, imp.MenuPanel.gameObject);
        var t = R("ImageTarget", root, typeof(TrackableBehaviour), typeof(OnFindBanknote)).GetComponent<OnFindBanknote>();
        (t.TrackableBehaviour, t.DetectSceneController, t.Nominal, t.Modification, t.Side) = (t.GetComponent<TrackableBehaviour>(), c, nominal, year, Side.Front);
        HostPart.Activate(root);
        SceneManager.LoadScene("DetectScene");
        // The result panel is started before the detect controller, and then one frame is stepped.
        HostPart.Start(r);
        HostPart.Start(c);
        HostPart.Frame();
        return (c, t);
    }

    // The host's part shows the target to the camera: found, held in the pose the scene asks for.
    static void Show(OnFindBanknote t, bool inPose = true)
    {
        // The rotation is the same either way. Only the z distance tells the in-pose and
        // out-of-pose cases apart.
        t.transform.position = new Vector3(0, 0, inPose ? 0.3f : 0.6f);
        t.transform.eulerAngles = new Vector3(0, 90, 0);
        t.TrackableBehaviour.SetStatus(TrackableBehaviour.Status.TRACKED);
    }

    static string Name(DetectSceneController c) => c.DetectResultSceneController.BnkNameText.text;

    [Fact]
    public void ATracked2000TakesItsYearFromTheTargetAndOpensTheResultPanel()
    {
        NewRun();
        // The vibration count so far is kept, so the check can require exactly one new vibration.
        var vibrations = Handheld.VibrateCount;
        var (c, t) = DetectScene(Nominal.Bnk2000, Modification.Year2017, CameraFrame(null));
        // Before anything is found: the camera UI and the move-the-camera hint are shown and the
        // result UI is hidden.
        Assert.True(c.CameraUI.activeSelf && !c.ResultUI.activeSelf && c.MoveCameraOnBnkImage.activeSelf);

        Show(t, inPose: false); // the 2000 note needs no pose and no detector
        Assert.True(Until(() => c.ResultUI.activeSelf));
        Assert.Equal("2000р. - лицо", c.BnkText.text);
        // Nominal, year and side all come from the image target. Side "1" matches the Side.Front
        // the target was given.
        Assert.Equal(("2000", "2017", "1"), (TransferObject.Nominal, TransferObject.Modification, TransferObject.Side));
        Assert.Equal("2000 рублей 2017", Name(c));
        Assert.Equal((false, vibrations + 1), (c.CameraUI.activeSelf, Handheld.VibrateCount));
        // The banknote canvas animator is left in state "OnA".
        Assert.Equal("OnA", c.DetectResultSceneController.BanknoteCanvas.GetComponent<Animator>().CurrentState);
        Assert.Equal("found", AudioSource.Played.Single().name);
        // One more frame is needed before the check-sign button shows.
        HostPart.Frame();
        Assert.True(c.DetectSceneImposer.CheckSignButton.gameObject.activeSelf);
    }

    [Fact]
    public void The5000FrontYearFollowsTheFrameAndAnEmptyFrameKeepsTheSearchGoing()
    {
        NewRun();
        var (c, t) = DetectScene(Nominal.Bnk5000, Modification.Year2010, CameraFrame(null));
        Show(t, inPose: false);
        // The target is tracked but out of pose. After 2.5 s the modification text still says
        // "NULL" and the debug text is empty, so no search has run.
        Thread.Sleep(2500);
        HostPart.Frame();
        Assert.Equal(("NULL", ""), (c.FindedModificationText.text, c.DebugText.text)); // out of pose: no search

        Show(t); // in pose, a frame with nothing on it: both year cascades give nothing, the search starts again
        // The debug text shows NotComplete with a 0.000 score for each of the two cascades. The
        // year shows as "Unknown" and the result panel stays closed.
        Assert.True(Until(() => c.DebugText.text == "NotComplete (10=0.000; 97=0.000)"));
        Assert.Equal(("Unknown", false), (c.FindedModificationText.text, c.ResultUI.activeSelf));

        // The target stays tracked. Only the camera file changes, and the search that keeps
        // restarting picks up the striped frame.
        CameraDevice.Instance.FramePath = CameraFrame("h"); // horizontal stripes: the 2010 cascade
        Assert.True(Until(() => c.ResultUI.activeSelf));
        Assert.Equal(("5000", "2010", "5000 рублей 2010"), (TransferObject.Nominal, TransferObject.Modification, Name(c)));
        HostPart.Frame();
        Assert.True(c.DetectSceneImposer.CheckSignButton.gameObject.activeSelf);

        HostPart.PressEscape(); // Back on the result panel: the camera again
        Assert.True(c.CameraUI.activeSelf && !c.ResultUI.activeSelf);
        // Losing tracking clears the note's text and brings the move-the-camera hint back.
        t.TrackableBehaviour.SetStatus(TrackableBehaviour.Status.NO_POSE);
        Assert.Equal(("", true), (c.BnkText.text, c.MoveCameraOnBnkImage.activeSelf));

        CameraDevice.Instance.FramePath = CameraFrame("v"); // vertical stripes: the 1997 cascade
        Show(t);
        Assert.True(Until(() => c.ResultUI.activeSelf));
        Assert.Equal(("5000", "1997", "5000 рублей 1997"), (TransferObject.Nominal, TransferObject.Modification, Name(c)));
        HostPart.Frame();
        // For the 1997 note the check-sign button stays hidden, unlike for 2010.
        Assert.False(c.DetectSceneImposer.CheckSignButton.gameObject.activeSelf);
    }

    [Fact]
    public void A100FrontFoundByItsOwnDetectorShowsItsNameImagesAndAudio()
    {
        NewRun();
        // The target's year is Unknown. The 1997 year comes from the detector working on the
        // striped frame.
        var (c, t) = DetectScene(Nominal.Bnk100, Modification.Unknown, CameraFrame("v")); // vertical stripes: the 1997 cascade
        Show(t);
        Assert.True(Until(() => c.ResultUI.activeSelf));
        var r = c.DetectResultSceneController;
        Assert.Equal(("100", "1997", "100 рублей 1997"), (TransferObject.Nominal, TransferObject.Modification, Name(c)));
        // Both side images are loaded with textures 72 pixels wide.
        Assert.Equal((72, 72), (r.FrontImage.GetComponent<RawImage>().texture.width, r.BottomImage.GetComponent<RawImage>().texture.width));
        // A second clip follows the found sound within 2 s.
        Assert.True(Until(() => AudioSource.Played.Count == 2, 2000));
        Assert.Equal(new[] { "found", "s31" }, AudioSource.Played.Select(a => a.name));
    }

    // A frame source for a detector on its own: the scene's controller with camera image framePath.
    static DetectSceneController FrameSource(string framePath)
    {
        var cam = CameraDevice.Instance;
        cam.FramePath = framePath;
        // The camera is set up, switched to RGB888 and started before an image is taken from it.
        // The controller holds that image as its frame.
        cam.Init(CameraDevice.CameraDirection.CAMERA_DEFAULT);
        cam.SetFrameFormat(Vuforia.Image.PIXEL_FORMAT.RGB888, true);
        cam.Start();
        var c = HostPart.Add<DetectSceneController>("Controller");
        c.VuforiaImage = cam.GetCameraImage(Vuforia.Image.PIXEL_FORMAT.RGB888);
        return c;
    }

    [Fact]
    public void APassStillRunningWhenTheSearchStartsAgainDoesNotOverwriteTheNewPass()
    {
        NewRun();
        var detector = new Front5Detector();
        var (striped, blank) = (FrameSource(CameraFrame("h")), FrameSource(CameraFrame(null)));
        // The test thread takes the striped source's mutex first, so the first pass blocks until
        // it is released.
        striped.VuforiaImageMutex.WaitOne(); // the first pass waits for its frame
        detector.Find5Modification(striped);
        Thread.Sleep(1000);
        // Clear stands for the note being lost. The second pass then starts on a blank frame while
        // the first is still blocked.
        detector.Clear(); // the note is lost, found again, and a pass starts on a blank frame
        detector.Find5Modification(blank);
        Thread.Sleep(1500);
        // Releasing the mutex lets the stale pass finish on the striped frame, which would
        // otherwise give a year.
        striped.VuforiaImageMutex.ReleaseMutex(); // the first pass goes on with the striped frame
        Assert.True(Until(() => detector.Get5Modification() != Modification.NotComplete, 60000));
        Thread.Sleep(5000);
        // Five seconds after the first result, it is still the blank frame's Unknown with "Bnk is
        // NULL", so the stale pass has not overwritten it.
        Assert.Equal((Modification.Unknown, "Bnk is NULL"), (detector.Get5Modification(), detector.Get5ModificationDebugInfo()));
    }

    // A grey frame with a patch of stripes near the right side of a field that lies away from the origin.
    static (OpenCVForUnity.Mat, OpenCVForUnity.Rect) StripedField()
    {
        var frame = new Mat(720, 1280, MatType.CV_8UC3, new Scalar(160, 160, 160));
        // Ten stripes, each 100 wide and 10 high, at x 880–980 and y 200, 220 … 380.
        for (int y = 200; y < 400; y += 20) Cv2.Rectangle(frame, new OpenCvSharp.Rect(880, y, 100, 10), Scalar.Black, -1);
        // The search field starts at (600, 100) and is 400 by 400, so the stripes sit near its
        // right edge, at x 280 inside it.
        return (new OpenCVForUnity.Mat(frame), new OpenCVForUnity.Rect(600, 100, 400, 400));
    }

    [Fact]
    public void AHitInAFieldAwayFromTheOriginKeepsItsPlaceWithItsBorders()
    {
        var cascade = CascadesFront5.Get5_Num_Cascade(); // no borders
        CascadeUtils.InitHogCascade(cascade);
        var (frame, field) = StripedField();
        // The test relies on a cascade that is initialised before FindHogCascade is called.
        var found = cascade.FindHogCascade(frame, field, null);
        var (hit, inner) = (found.Rects.Single(), found.RectsWithBorder.Single());
        // The hit is in frame coordinates, between 800 and 1000. Measured inside the field it
        // would be about 280.
        Assert.InRange(hit.x, 800, 1000);
        // With no borders, the bordered rectangle is identical to the plain hit.
        Assert.Equal((hit.x, hit.y, hit.width, hit.height), (inner.x, inner.y, inner.width, inner.height));
    }

    [Fact]
    public void ACascadeFileWithDecimalPointsAndATrailingSpaceLoadsAlikeUnderACommaCulture()
    {
        var (shipped, written) = (CascadesFront5.Get5_Num_Cascade(), CascadesFront5.Get5_Num_Cascade());
        written.CascadePath = "Cascades/decimal-points.vect";
        var file = Path.Combine(Application.streamingAssetsPath, written.CascadePath);
        // The copy adds ".0" to every space-separated token of the shipped file and ends with a
        // space.
        File.WriteAllText(file, string.Join(" ", File.ReadAllText(Path.Combine(Application.streamingAssetsPath, shipped.CascadePath)).Split(' ').Select(w => w + ".0")) + " ");
        var culture = CultureInfo.CurrentCulture;
        try
        {
            // Under ru-RU the decimal separator is a comma, so "1.0" read with the current culture
            // would not parse as one.
            CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
            CascadeUtils.InitHogCascade(shipped);
            CascadeUtils.InitHogCascade(written);
        }
        finally { CultureInfo.CurrentCulture = culture; File.Delete(file); }
        var (frame, field) = StripedField();
        // Both cascades give the same single weight on the striped field, so the written file
        // loaded to the same values.
        Assert.Equal(shipped.FindHogCascade(frame, field, null).Weights.Single(), written.FindHogCascade(frame, field, null).Weights.Single());
    }

    [Fact]
    public void ResultPanelButtonsFlipPlayAndOpenSignsOrSignCheck()
    {
        NewRun();
        HostPart.CloseScene();
        var root = HostPart.Go("DetectSceneResultDemo");
        var demo = R("Demo", root, typeof(DetectSceneResultDemoController)).GetComponent<DetectSceneResultDemoController>();
        var r = demo.DetectResultSceneController = ResultPanel(root);
        HostPart.Activate(root);
        // The demo scene's controller fills the panel with a 5000 (2010) note and starts its
        // audio.
        SceneManager.LoadScene("DetectSceneResultDemo");
        HostPart.Start(r);
        HostPart.Frame();
        Assert.Equal("5000 рублей 2010", r.BnkNameText.text);
        // While the audio plays, Play is hidden and Stop is shown.
        Assert.Equal((false, true), (r.PlayAudioButton.activeSelf, r.StopAudioButton.activeSelf));

        r.OnStopAudioClick();
        Assert.Equal((true, false), (r.PlayAudioButton.activeSelf, r.StopAudioButton.activeSelf));
        r.OnPlayAudioClick();
        // Play starts the found clip again, so it has now played twice.
        Assert.Equal((false, true, 2), (r.PlayAudioButton.activeSelf, r.StopAudioButton.activeSelf, AudioSource.Played.Count(a => a == Found)));

        var canvas = r.BanknoteCanvas.GetComponent<Animator>();
        // Each rotate press flips the side between "1" and "2" and sets the matching animator
        // state.
        r.OnRotateButtonClick(r.BanknoteCanvas);
        Assert.Equal(("RotateToRHorisontal", "2"), (canvas.CurrentState, TransferObject.Side));
        r.OnRotateButtonClick(r.BanknoteCanvas);
        Assert.Equal(("RotateToAHorisontal", "1"), (canvas.CurrentState, TransferObject.Side));

        r.OnBanknoteSignsClick();
        Assert.Equal("AllSignsScreen", SceneManager.GetActiveScene().name);
        r.OnCheckSignClick();
        Assert.Equal("PreSignCheckScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MenuOpensDetectSceneThroughPreDetectScreenAndBackReturns()
    {
        NewRun();
        BackScene = null;
        var root = HostPart.Go("AllSignsScreen");
        var menu = R("MenuPanel", root, typeof(MenuPanel)).GetComponent<MenuPanel>();
        // The load controller gets its own PermissionProvider from the same object before Wire
        // fills the rest.
        var load = menu.AutoDetectLoadController = R("AutoDetect", root, typeof(AutoDetectLoadController), typeof(PermissionProvider)).GetComponent<AutoDetectLoadController>();
        load.PermissionProvider = load.GetComponent<PermissionProvider>();
        HostPart.Wire(load, root);
        HostPart.Activate(root);
        HostPart.Frame();
        menu.CurrentScene = Scenes.AllSignsScene;
        // The menu goes through PreDetectScreenScene, records AllSignsScene as the back scene and
        // does not show the detect warning.
        menu.GoToAutoDetectScreen();
        Assert.Equal(("PreDetectScreenScene", Scenes.AllSignsScene, false), (SceneManager.GetActiveScene().name, BackScene, load.AutoDetectWarning.activeSelf));

        HostPart.CloseScene();
        // An active PreDetect controller moves on to DetectScene after one frame.
        HostPart.Add<PreDetectScreenController>("PreDetect").gameObject.SetActive(true);
        HostPart.Frame();
        Assert.Equal("DetectScene", SceneManager.GetActiveScene().name);

        var (c, _) = DetectScene(Nominal.Bnk5000, Modification.Year2010, CameraFrame(null));
        // Once the scene is built, the camera is active and the focus controller's black screen is
        // hidden.
        Assert.True(CameraDevice.Instance.IsActive());
        Assert.False(c.CameraFocusController.BlackScreen.activeSelf);
        // Back returns to the scene recorded when the menu was left.
        c.OnBackClick();
        Assert.Equal("AllSignsScreen", SceneManager.GetActiveScene().name);
    }
}
