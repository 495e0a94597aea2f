/*
 * Exercises the banknote sign check, from scene set-up down to its numeric helpers. OpenSignCheck
 * passes through PreSignCheckScene, then rebuilds SignCheckScene with its checker, UI, help,
 * modification checker and camera wired to one another. TakePhotos feeds synthetic OpenCV images
 * through NatCam.PhotoPath and runs frames until the background check reports. Photo draws those
 * images so that contrast alone separates a passing note from a failing one. The remaining tests
 * call the inner parts directly, several by reflection: detector choice, histogram crossing, byte
 * reading, wave atom matrices and transform, scoring, culture-independent file parsing and network
 * activation.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Assets.Scripts;
using Assets.SignCheck;
using Assets.SignCheck.BnkModificationCheck;
using Assets.SignCheck.SignCheckHelps;
using NatCamU.Core;
using NatCamU.Examples;
using OpenCvSharp;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SignCheckTests
{
    static GameObject N(string name, GameObject parent, params Type[] types) => HostPart.Child(name, parent, types);

    // Wires every still-empty GameObject or UI field of c as the scene does: a child of that name.
    static T Fill<T>(T c, GameObject parent) where T : Component
    {
        foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (f.GetValue(c) == null && (f.FieldType == typeof(GameObject) || f.FieldType.Namespace is "UnityEngine.UI" or "TMPro" or "NatCamU.Core.UI"))
                f.SetValue(c, f.FieldType == typeof(GameObject) ? N(f.Name, parent) : N(f.Name, parent, f.FieldType).GetComponent(f.FieldType));
        return c;
    }

    // A camera photo of the 2000 (2017) front: upright stripes cut into dashes over the note, with
    // bare paper where the micro-elements are and four small striped marks there; contrast is how
    // far the ink is from the paper.
    static string Photo(int contrast, bool note = true)
    {
        var paper = new Scalar(230, 232, 235);
        var ink = new Scalar(235 - contrast * 0.6, 235 - contrast * 0.9, 235 - contrast);
        using var m = new Mat(720, 1280, MatType.CV_8UC3, paper);
        void Stripes(int x0, int y0, int w, int h, int step, int thick)
        {
            for (int x = x0; x < x0 + w; x += step) Cv2.Line(m, new OpenCvSharp.Point(x, y0), new OpenCvSharp.Point(x, y0 + h), ink, thick);
        }
        if (note)
        {
            // Lines every 8 px, 4 px thick, fill the 880 by 520 note area starting at (200, 100).
            // The paper-coloured rows every 4 px below then cut them into dashes.
            Stripes(200, 100, 880, 520, 8, 4);
            for (int y = 100; y < 620; y += 4) Cv2.Line(m, new OpenCvSharp.Point(200, y), new OpenCvSharp.Point(1080, y), paper, 1);
            // Two patches are cleared back to bare paper, and each of the four small marks is
            // drawn as 2 px stripes inside them.
            Cv2.Rectangle(m, new OpenCvSharp.Rect(434, 70, 66, 64), paper, -1);
            Cv2.Rectangle(m, new OpenCvSharp.Rect(444, 572, 56, 56), paper, -1);
            foreach (var (x, y) in new[] { (441, 79), (486, 117), (451, 581), (486, 613) }) Stripes(x, y, 7, 5, 2, 1);
        }
        // The file name carries contrast and note, so equal arguments overwrite the same file.
        var file = Path.Combine(Path.GetTempPath(), $"bnk-photo-{contrast}-{note}.png");
        Cv2.ImWrite(file, m);
        return file;
    }

    /// <summary>
    /// Holds the parts of the rebuilt scene that the tests reach.
    /// </summary>
    class Scene { public SignChecker Checker; public SignCheckerUI Ui; public MiniCam Cam; public BnkModificationChecker Modif; public SignCheckHelpController Help; }

    // DetectResultSceneController.OnCheckSignClick opens PreSignCheckScene with the note in
    // TransferObject; it loads SignCheckScene, built here as the scene holds it.
    static Scene OpenSignCheck(bool debug, bool hideHelps)
    {
        HostPart.NewRun();
        PlayerPrefs.SetInt("Language", (int)Language.Eng);
        // The hide flag is stored in PlayerPrefs before the scene starts, so the help can start
        // hidden.
        if (hideHelps) PlayerPrefs.SetInt("SignCheckHelpsHide", 1);
        SignCheckTransferObject.IsBackActionForSignCheck = false;
        DataTransferer.TransferObject = new BanknoteData { Nominal = "2000", Modification = "2017", Side = "1" };
        // The pre scene's Start is expected to load SignCheckScene at once. Its objects are then
        // closed, and that scene is built in their place.
        var pre = HostPart.Add<PreSignCheckSceneController>("Controller", HostPart.Go("PreSignCheckScene"));
        HostPart.Activate(pre.transform.parent.gameObject);
        HostPart.Start(pre);
        Assert.Equal("SignCheckScene", SceneManager.GetActiveScene().name);
        HostPart.CloseScene();

        var root = HostPart.Go("SignCheckScene");
        var s = new Scene { Checker = N("SignChecker", root, typeof(SignChecker)).GetComponent<SignChecker>() };
        s.Ui = Fill(N("SignCheckerUI", root, typeof(SignCheckerUI)).GetComponent<SignCheckerUI>(), root);
        // The help controller is both wired into the UI and kept in the Scene for direct checks.
        s.Help = s.Ui.SignCheckHelpController = Fill(N("Helps", root, typeof(SignCheckHelpController)).GetComponent<SignCheckHelpController>(), root);
        s.Ui.SignCheckResultRowsController = Fill(N("Rows", root, typeof(SignCheckResultRowsController)).GetComponent<SignCheckResultRowsController>(), root);
        // These components are needed on objects that Fill creates as bare GameObjects or as other
        // components.
        s.Ui.WaitIndicator.AddComponent<Animator>();
        s.Ui.SparkPos1Image.gameObject.AddComponent<AspectRatioFitter>();
        s.Ui.SparkPos2Image.gameObject.AddComponent<AspectRatioFitter>();
        s.Ui.DebugToggle.isOn = debug;
        // The result panel starts hidden, so a test can wait for it to appear as the sign of a
        // finished check.
        s.Ui.ResultPanel.SetActive(false);
        // The checker, UI, camera and modification checker refer to one another. All references
        // are set before activation and Start.
        s.Checker.SignCheckerUI = s.Ui;
        s.Ui.SignChecker = s.Checker;
        s.Modif = Fill(N("BnkModificationChecker", root, typeof(BnkModificationChecker)).GetComponent<BnkModificationChecker>(), root);
        s.Modif.Bnk2000Photo = Resources.Load<Texture2D>("Image/TestBnkPhotos/2000/pos1");
        s.Cam = Fill(N("MiniCam", root, typeof(MiniCam)).GetComponent<MiniCam>(), root);
        foreach (var b in new[] { s.Cam.CapturePos1Button, s.Cam.CapturePos2Button, s.Cam.ResetButton }) b.AddComponent<Button>();
        (s.Cam.SignChecker, s.Cam.BnkModificationChecker, s.Modif.MiniCam) = (s.Checker, s.Modif, s.Cam);
        HostPart.Activate(root);
        foreach (MonoBehaviour b in new MonoBehaviour[] { s.Checker, s.Ui, s.Modif, s.Cam }) HostPart.Start(b);
        return s;
    }

    // The user frames the note, takes photo 1 and photo 2; the check runs on its thread, polled by Update.
    static void TakePhotos(Scene s, string pos1, string pos2, Func<bool> done)
    {
        NatCam.PhotoPath = pos1;
        s.Cam.CapturePhotoInFirstPosition();
        Assert.True(s.Cam.CapturePos2Button.activeSelf);
        Assert.True(s.Ui.Bnk2000FrontBorderAngle.activeSelf);
        NatCam.PhotoPath = pos2;
        s.Cam.CapturePhotoInSecondPosition();
        Assert.True(s.Ui.WaitIndicator.activeSelf);
        var end = DateTime.Now.AddMinutes(3);
        while (!done())
        {
            Assert.True(DateTime.Now < end, "the check did not finish");
            HostPart.Frame();
            Thread.Sleep(20);
        }
    }

    [Fact]
    public void TwoPairsOfPhotosGetTheirOwnVerdictsAndTheDebugPanelShowsTheRows()
    {
        var s = OpenSignCheck(debug: true, hideHelps: false);
        Assert.Equal(1, s.Ui.BnkDropdown.value);
        Assert.True(s.Ui.Bnk2000FrontBorderZoom.activeSelf);
        Assert.True(s.Help.AppHelpsStep1.activeSelf);
        Assert.Equal("Step 1 of 4", s.Help.StepText.text);
        s.Help.OnNextClick();
        Assert.Equal("Step 2 of 4", s.Help.StepText.text);
        s.Help.OnNextClick();
        Assert.False(s.Help.IsActive);

        var rows = s.Ui.SignCheckResultRowsController;
        // Row colours in a fixed order: atom, black-white, pattern, macro, SPARK.
        Color[] Rows() => new[] { rows.AtomRow, rows.BWRow, rows.PatternRow, rows.MacroRow, rows.SPARKRow }.Select(r => r.color).ToArray();

        // Sharp ink: the wave atoms, the colour, the pattern and the micro-elements pass: four of five.
        TakePhotos(s, Photo(200), Photo(200), () => s.Ui.ResultPanel.activeSelf);
        Assert.Equal("Step 3 of 4", s.Help.StepText.text);
        Assert.Equal("4/5. Оригинал", s.Ui.ResultPanelText.text);
        Assert.Equal(Color.green, s.Ui.ResultPanelText.color);
        // In debug mode the raw line gives the verdict, then the atom score (0.9…), the
        // black-white value, the pattern score (0.9…) and the count of 4 elements found.
        Assert.Matches(@"^result = 1;\[at=0\.9\d+\];\[bw=\d+\.\d+\];\[pt=0\.9\d+\];\[els=4\]", s.Ui.ResultText.text);
        // Four green rows and a red SPARK row are what the "4/5" in the panel text counts.
        Assert.Equal(new[] { Color.green, Color.green, Color.green, Color.green, Color.red }, Rows());
        Assert.NotNull(s.Ui.Field1RawImage.texture);
        Assert.True(s.Cam.ResetButton.activeSelf);

        // Reset returns to the first capture and puts the debug text back to "result".
        s.Cam.ResetButtonClick();
        Assert.True(s.Cam.CapturePos1Button.activeSelf);
        Assert.Equal("result", s.Ui.ResultText.text);

        // Faint ink on a grey note: the same note and marks are found, but the atoms and the colour fail.
        s.Checker.OnResultPanelNotRightClick();
        TakePhotos(s, Photo(25), Photo(25), () => s.Ui.ResultPanel.activeSelf);
        Assert.Equal("2/5. Имитация", s.Ui.ResultPanelText.text);
        Assert.Equal(Color.red, s.Ui.ResultPanelText.color);
        Assert.Matches(@"^result = 0;\[at=0\.0\d+\];\[bw=\d\.\d+\]", s.Ui.ResultText.text);
        // The pattern and macro rows still pass; the atom, black-white and SPARK rows fail, giving
        // 2 of 5.
        Assert.Equal(new[] { Color.red, Color.red, Color.green, Color.green, Color.red }, Rows());
    }

    [Fact]
    public void APhotoWithoutTheNoteWarnsAndAVerdictOpensTheResultScene()
    {
        var s = OpenSignCheck(debug: false, hideHelps: true);
        Assert.False(s.Help.IsActive);

        // A photo with no note stops at the modification checker. It shows a warning with the
        // reference photo and hides both capture buttons until the warning is closed.
        NatCam.PhotoPath = Photo(200, note: false);
        s.Cam.CapturePhotoInFirstPosition();
        Assert.True(s.Modif.BnkNotFoundWarningElements.activeSelf);
        Assert.StartsWith("Failed to identify a banknote.", s.Modif.WarningText.text);
        Assert.EndsWith("front side of the 2000 ruble banknote", s.Modif.WarningText.text);
        Assert.Same(s.Modif.Bnk2000Photo, s.Modif.BnkImage.texture);
        Assert.False(s.Cam.CapturePos1Button.activeSelf || s.Cam.CapturePos2Button.activeSelf);
        s.Modif.CloseModificationWarning();
        Assert.False(s.Modif.BnkNotFoundWarningElements.activeSelf);
        Assert.True(s.Cam.CapturePos1Button.activeSelf);
        Assert.True(s.Cam.CapturePos1Button.GetComponent<Button>().interactable);

        // With debug off, the verdict is passed on through SignCheckResultTransferObject and
        // SignCheckResultScene is loaded, instead of the panel being shown.
        TakePhotos(s, Photo(25), Photo(25), () => SceneManager.GetActiveScene().name == "SignCheckResultScene");
        Assert.Equal(SignCheckResult.Imitation, SignCheckResultTransferObject.SignCheckResult);
        Assert.Equal("2/5", SignCheckResultTransferObject.SignCheckResultPartialString);
        Assert.False(s.Ui.ResultPanel.activeSelf);
    }

    [Fact]
    public void TheResultSceneShowsTheVerdictAndTheNotePlaysItsAudioAndItsButtonsWork()
    {
        HostPart.NewRun();
        PlayerPrefs.SetInt("Language", (int)Language.Eng);
        PlayerPrefs.SetInt("IsAudioMode", 1);
        DataTransferer.TransferObject = new BanknoteData { Nominal = "2000", Modification = "2017", Side = "1" };
        (SignCheckResultTransferObject.SignCheckResult, SignCheckResultTransferObject.SignCheckResultPartialString) = (SignCheckResult.Imitation, "1/5");

        var root = HostPart.Go("SignCheckResultScene");
        var c = Fill(N("Controller", root, typeof(SignCheckResultController)).GetComponent<SignCheckResultController>(), root);
        var audio = c.BnkSignCheckAudioResultController = Fill(N("Audio", root, typeof(BnkSignCheckAudioResultController)).GetComponent<BnkSignCheckAudioResultController>(), root);
        // Each AudioClip field is loaded from the Resources asset with the field's own name.
        foreach (var f in typeof(BnkSignCheckAudioResultController).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            f.SetValue(audio, Resources.Load<AudioClip>("Audio/SignCheck/" + f.Name));
        foreach (var go in new[] { c.FrontImage, c.BottomImage, c.BanknoteCanvas }) go.AddComponent<AspectRatioFitter>();
        foreach (var go in new[] { c.FrontImage, c.BottomImage }) go.AddComponent<RawImage>().material = new Material((Shader)null);
        c.BanknoteCanvas.AddComponent<Animator>();
        c.NegResultInfoPanel.SetActive(false);
        HostPart.Activate(root);
        HostPart.Start(c);

        Assert.Equal("Security features are not defined", c.ResultText.text);
        Assert.True(c.ResultInfoIcon.activeSelf);
        Assert.False(c.ResultAttentionIcon.activeSelf);
        Assert.True(c.AppNotGarantTextContainer.activeSelf);
        Assert.Equal("1/5", c.PartialResultDebugText.text);
        // Audio mode is on, so exactly one clip plays at Start, the English negative one. The stop
        // button then shows.
        Assert.Equal("NegativeEng", AudioSource.Played.Single().name);
        Assert.True(audio.StopAudioButton.activeSelf);
        Assert.NotNull(c.FrontImage.GetComponent<RawImage>().texture);
        // The banknote canvas takes a ratio of 1800 / 800, which is 2.25.
        Assert.Equal(1800 / 800f, c.BanknoteCanvas.GetComponent<AspectRatioFitter>().aspectRatio);
        Assert.Equal("OnA", c.BanknoteCanvas.GetComponent<Animator>().CurrentState);

        audio.OnStopAudioClick();
        Assert.True(audio.PlayAudioButton.activeSelf);
        // Rotating flips the side in TransferObject from 1 to 2 and sets the animator's rotate
        // state.
        c.OnRotateButtonClick(c.BanknoteCanvas);
        Assert.Equal(("2", "RotateToRHorisontal"), (DataTransferer.TransferObject.Side, c.BanknoteCanvas.GetComponent<Animator>().CurrentState));
        Assert.NotEmpty(c.NegResultInfoPanelText.text);
        Assert.False(c.NegResultInfoPanel.activeSelf);
        c.OnNegResultInfoClick();
        Assert.True(c.NegResultInfoPanel.activeSelf);
        c.CloseNegResultInfo();
        Assert.False(c.NegResultInfoPanel.activeSelf);
        c.GoToSignsClick();
        Assert.Equal("AllSignsScreen", SceneManager.GetActiveScene().name);
        c.OnAnotherBnkClick();
        Assert.Equal("PreDetectScreenScene", SceneManager.GetActiveScene().name);
        // Repeat goes back to PreSignCheckScene and sets the back-action flag that OpenSignCheck
        // clears.
        c.OnRepeatClick();
        Assert.Equal("PreSignCheckScene", SceneManager.GetActiveScene().name);
        Assert.True(SignCheckTransferObject.IsBackActionForSignCheck);
    }

    // The 1000 note held at an angle (the second position): "/" diagonals over the note, the one
    // direction its placeholder detectors respond to.
    [Fact]
    public void TheSecondPositionOfThe1000NoteIsSearchedWithTheSecondPositionDetectors()
    {
        HostPart.NewRun();
        var checker = HostPart.Add<SignChecker>("SignChecker", HostPart.Go("SignCheckScene"));
        using (var m = new Mat(720, 1280, MatType.CV_8UC3, new Scalar(230, 232, 235)))
        using (var note = new Mat(m, new OpenCvSharp.Rect(200, 100, 880, 520)))
        {
            // Lines from (x, 520) to (x + 520, 0), spaced 8 px apart from x = -520, cover the
            // whole 880 px width of the note submatrix with the same "/" slope.
            for (int x = -520; x < 880; x += 8) Cv2.Line(note, new OpenCvSharp.Point(x, 520), new OpenCvSharp.Point(x + 520, 0), new Scalar(35, 35, 35), 3);
            Cv2.ImWrite(NatCam.PhotoPath = Path.Combine(Path.GetTempPath(), "bnk-photo-1000-angle.png"), m);
        }
        // The private detector results are read by reflection. They must list the four pos2
        // detectors, in this order.
        NatCam.CapturePhoto((photo, _) => checker.SparkSolver.Front1000Spark.FindSparkPos2(photo));
        var found = (System.Collections.Generic.List<PedestrianDetection.HogDetectorResultItem>)typeof(BnkAnalyser)
            .GetField("DebugDetectorResults", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(checker.BnkCropper.Bnk1000Front);
        Assert.Equal(new[] { "pos2_FullBnk", "pos2_FullSpark", "pos2_Serp", "pos2_Bottom" }, found.Select(r => r.DetectorName));
    }

    [Fact]
    public void AShortProfileStillHasItsLevelCrossingFound()
    {
        var find = typeof(OpenCvUtils).GetMethod("GetValueIndexFromHistogram", BindingFlags.NonPublic | BindingFlags.Static);
        // For the profile 10, 10, 50, 50 with arguments 0.5 and false, the expected index is 2,
        // the first 50.
        Assert.Equal(2, find.Invoke(null, new object[] { new float[] { 10, 10, 50, 50 }, 0.5, false }));
    }

    [Fact]
    public void BytesAreReadFromTheFirstFourOfALongerArray()
    {
        // Bytes past the first four are ignored: 1.5 followed by 2 reads as 1.5, and 7 followed by
        // 9 reads as 7.
        Assert.Equal(1.5f, OpenCvUtils.BytesToFloat(OpenCvUtils.FloatToBytes(1.5f).Concat(OpenCvUtils.FloatToBytes(2f)).ToArray()));
        Assert.Equal(7, OpenCvUtils.BytesToInt(BitConverter.GetBytes(7).Concat(BitConverter.GetBytes(9)).ToArray()));
    }

    // The checking code under the sign check, fed plain values: its matrices, transform, scoring,
    // detector and network files.
    static PedestrianDetection.Atom.WaveAtomCode.Matrix M(int n, int m, params object[] values)
    {
        var matrix = new PedestrianDetection.Atom.WaveAtomCode.Matrix(n, m);
        for (int i = 0; i < values.Length; i++) matrix.InitValue(i / m + 1, i % m + 1, values[i]);
        return matrix;
    }

    /// <summary>
    /// Returns the real and imaginary parts of a ComplexValue.
    /// </summary>
    static (double, double) C(object value) => (((PedestrianDetection.Atom.WaveAtomCode.ComplexValue)value).Real, ((PedestrianDetection.Atom.WaveAtomCode.ComplexValue)value).Complex);

    [Fact]
    public void TheWaveAtomMatricesAndVectorsTakeIntFloatAndFractionalValues()
    {
        var ints = M(2, 2, 1, 2, 3, 4);
        var i = M(1, 1, new PedestrianDetection.Atom.WaveAtomCode.ComplexValue(1, 1));
        // [1, 2; 3, 4] times itself gives [7, 10; 15, 22]. The integer cells stay int.
        Assert.Equal(new object[] { 7, 10, 15, 22 }, PedestrianDetection.Atom.WaveAtomCode.Matrix.GetMatrixMultFor2Matrix(ints, ints).Values.SelectMany(r => r));
        // Mixed types combine. (1 + 1i) times 2f gives 2 + 2i, (1 + 1i) times 3 gives 3 + 3i, and
        // (1 + 1i) plus 2f gives 3 + 1i.
        Assert.Equal((2.0, 2.0), C(PedestrianDetection.Atom.WaveAtomCode.Matrix.GetMatrixMultFor2Matrix(i, M(1, 1, 2f)).Value(1, 1)));
        Assert.Equal(new object[] { 1, 4, 9, 16 }, PedestrianDetection.Atom.WaveAtomCode.Matrix.GetElementsMultFor2Matrix(ints, ints).Values.SelectMany(r => r));
        Assert.Equal((3.0, 3.0), C(PedestrianDetection.Atom.WaveAtomCode.Matrix.GetElementsMultFor2Matrix(i, M(1, 1, 3)).Value(1, 1)));
        Assert.Equal(new object[] { 2, 4, 6, 8 }, PedestrianDetection.Atom.WaveAtomCode.Matrix.GetMatrixAddFor2Matrix(ints, ints).Values.SelectMany(r => r));
        Assert.Equal((3.0, 1.0), C(PedestrianDetection.Atom.WaveAtomCode.Matrix.GetMatrixAddFor2Matrix(i, M(1, 1, 2f)).Value(1, 1)));
        Assert.Equal((object)1.5, M(1, 1, 1.5).GetConjMatrix().Value(1, 1));

        // Divide picks the non-public division method by the argument's type and calls it by
        // reflection.
        object Divide(object x, double by) => x.GetType().GetMethod(x is PedestrianDetection.Atom.WaveAtomCode.Matrix ? "GetDivideMatrix" : "GetDivideVector", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(x, new object[] { by });
        // Dividing by 2.5 turns the integer cells 1 to 4 into the doubles 0.4, 0.8, 1.2 and 1.6.
        // The vector (1, 2) divided by 0.5 gives 2 and 4.
        Assert.Equal(new object[] { 0.4, 0.8, 1.2, 1.6 }, ((PedestrianDetection.Atom.WaveAtomCode.Matrix)Divide(ints, 2.5)).Values.SelectMany(r => r));
        Assert.Equal(new object[] { 2.0, 4.0 }, ((PedestrianDetection.Atom.WaveAtomCode.Vector)Divide(PedestrianDetection.Atom.WaveAtomCode.MatLabFuncs.GetNumericVector(1, 2), 0.5)).Values);
    }

    [Fact]
    public void TheWaveAtomTransformTakesAWideImageAndReturnsNothingForAPatternItLacks()
    {
        // For the 2 by 3 matrix of 1 to 6, the first cell is the sum, 21. Below it, -9 is the
        // first row minus the second, (1 + 2 + 3) - (4 + 5 + 6). Real parts are rounded to 3
        // places to drop float noise.
        var spectrum = PedestrianDetection.Atom.WaveAtomCode.Furie.GetFFT2(M(2, 3, 1.0, 2.0, 3.0, 4.0, 5.0, 6.0));
        Assert.Equal(new[] { 21.0, -3, -3, -9, 0, 0 }, spectrum.Values.SelectMany(r => r).Select(v => Math.Round(C(v).Item1, 3)));
        // The 128 by 128 transform is asked for the "q" pattern and is expected to return null.
        Assert.Null(PedestrianDetection.Atom.WaveAtomCode.FWA2.fwa2(PedestrianDetection.Atom.WaveAtomCode.MatLabFuncs.Zeros(128, 128), "directional", "q"));
    }

    [Fact]
    public void AnAtomOnlyResultInColourWithAGoodAtomScoreIsOriginal()
    {
        // A black-white value of 30 with an atom result of 1 is expected to score Original,
        // counted as 2 of 2.
        var result = new PedestrianDetection.FindResult { BlackWhiteCf = 30, WaveAtomResult = 1 };
        Assert.Equal((SignCheckResult.Original, "2/2"), (result.SignCheckResultEnum, result.SignCheckResultPartialString));
    }

    [Fact]
    public void ADetectorFileWithDecimalPointsAndATrailingSpaceReadsAlikeUnderARussianCulture()
    {
        var vect = Path.Combine(Path.GetTempPath(), "bnk-decimal-16-16.vect");
        // 81 values of 0.5, then -0.5 and a trailing space, all written with decimal points.
        File.WriteAllText(vect, string.Join(" ", Enumerable.Repeat("0.5", 81)) + " -0.5 ");
        using var stripes = new OpenCVForUnity.Mat(new Mat(40, 40, MatType.CV_8UC1, new Scalar(230)));
        for (int x = 2; x < 40; x += 6) Cv2.Line(stripes.Native, new OpenCvSharp.Point(x, 0), new OpenCvSharp.Point(x, 40), new Scalar(30), 2);
        double Score() => new PedestrianDetection.HogFinder { CascadePath = Path.GetRelativePath(Application.streamingAssetsPath, vect), Width = 16, Height = 16 }.FindOnlyOne(stripes).Score;
        var invariant = Score();
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // ru-RU uses a comma as its decimal separator. The score must still match the one read
        // under the previous culture, and that culture is restored even if the assert fails.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");
        try { Assert.Equal(invariant, Score()); }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void AHiddenLayerWithoutItsOwnActivationTakesTheSharedOne()
    {
        const string network = "SignCheck/WaveAtom/2000_front_waveatom.nn";
        var shared = Path.Combine(Path.GetTempPath(), "bnk-shared-activation.nn");
        // The copy drops each layer's own TANH activation. Its output must equal the original's
        // for the same fifteen inputs, 1.5 to 22.5.
        File.WriteAllText(shared, File.ReadAllText(Path.Combine(Application.streamingAssetsPath, network)).Replace("<FuncAct Type=\"ActivationTANH\" /></Layer>", "</Layer>"));
        Assert.DoesNotContain("ActivationTANH\" /></Layer>", File.ReadAllText(shared));
        var input = Enumerable.Range(1, 15).Select(k => k * 1.5).ToList();
        Assert.Equal(new PedestrianDetection.NeuralNetwork.NeuralNetwork(network).GetResult(input),
                     new PedestrianDetection.NeuralNetwork.NeuralNetwork(Path.GetRelativePath(Application.streamingAssetsPath, shared)).GetResult(input));
    }

    [Fact]
    public void TheWaveAtomStatisticsAreThoseOfTheCoefficients()
    {
        // Scale 1: both outputs hold a 2x2 grid of 2x2 blocks, each block 1, 3, 1, 3.
        var atomRez = new PedestrianDetection.Atom.WaveAtomCode.Vector(2);
        for (int output = 1; output <= 2; output++)
        {
            var grid = M(2, 2);
            for (int cell = 0; cell < 4; cell++) grid.InitValue(cell / 2 + 1, cell % 2 + 1, M(2, 2, new[] { 1, 3, 1, 3 }.Select(v => (object)new PedestrianDetection.Atom.WaveAtomCode.ComplexValue(v, 0)).ToArray()));
            var scales = new PedestrianDetection.Atom.WaveAtomCode.Vector(1);
            scales.SetValue(1, grid);
            atomRez.SetValue(output, scales);
        }
        // The mean over scale 1 is 2, since every block holds 1, 3, 1, 3. The expected list is
        // that mean followed by the four statistics.
        var mean = (double)typeof(PedestrianDetection.Atom.WaveAtom).GetMethod("GetMeanForAtomRezNative", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { atomRez, 1 });
        Assert.Equal(new[] { 2.0, 1, 0, -2, 2 }, PedestrianDetection.Atom.WaveAtom.GetStatisticFieldsNative(atomRez, mean, 1).Prepend(mean));
    }
}
