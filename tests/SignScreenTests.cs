/*
 * Builds the sign information screen entirely in code and drives it through gestures, button
 * handlers, accelerometer and compass readings, touches and frames, then checks titles, animator
 * states, positions and DataTransferer. Open seeds the static DataTransferer with a sign id and a
 * note, and Scene builds the hierarchy that reads it. Scene registers every sign prefab under its
 * Resources path before the screen starts, so the screen can load its demonstrations from those
 * paths. Content clips never finish by themselves here, so EndContentAnimation calls the handler
 * that the current clip's end would raise and then runs a frame.
 */
using System;
using System.Linq;
using System.Threading;
using Assets.Scenes.SignInfoScreen.HMCSign;
using Assets.Scenes.SignInfoScreen.KippSign;
using Assets.Scenes.SignInfoScreen.LumenSign;
using Assets.Scenes.SignInfoScreen.OVISign;
using Assets.Scenes.SignInfoScreen.OVMISign;
using Assets.Scenes.SignInfoScreen.RotateSign;
using Assets.Scenes.SignInfoScreen.SecurityThread;
using Assets.Scripts;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SignScreenTests
{
    /// <summary>
    /// Every scene part is made through N, which gives a named child of parent holding the listed
    /// component types.
    /// </summary>
    static GameObject N(string name, GameObject parent, params Type[] types) => HostPart.Child(name, parent, types);

    /// <summary>
    /// Returns the component itself rather than its GameObject, for parts that are used only
    /// through one component.
    /// </summary>
    static T C<T>(string name, GameObject parent) where T : Component => N(name, parent, typeof(T)).GetComponent<T>();

    // Wires each named field of c as a scene or prefab would: with a new child of that name holding
    // a component of the field's type.
    static void Fill(Component c, GameObject parent, params string[] fields)
    {
        // Each name must be a public field of c's runtime type, because GetField looks names up
        // exactly, so callers pass field names as declared.
        foreach (var name in fields)
        {
            var f = c.GetType().GetField(name);
            // A GameObject field gets the bare child. Any other field type is created on the
            // child, and the child's instance of that type is stored.
            f.SetValue(c, f.FieldType == typeof(GameObject) ? N(name, parent) : N(name, parent, f.FieldType).GetComponent(f.FieldType));
        }
    }

    /// <summary>
    /// Names the component's child after the last path segment, so "Prefabs/Sign/KippSign" gives
    /// "KippSign". It fills the listed fields inside that child and registers the child under the
    /// full path.
    /// </summary>
    static T Prefab<T>(GameObject holder, string path, params string[] fields) where T : Component
    {
        // With no slash, LastIndexOf gives -1, so the +1 starts at 0 and the whole path becomes
        // the name.
        var c = C<T>(path.Substring(path.LastIndexOf('/') + 1), holder);
        Fill(c, c.gameObject, fields);
        Resources.RegisterPrefab(path, c.gameObject);
        return c;
    }

    static void RegisterPrefabs()
    {
        // Every prefab shares this one holder. Scene runs this method on each build, after
        // CloseScene.
        var h = HostPart.Go("Prefabs");
        Prefab<KippDemonstration>(h, "Prefabs/Sign/KippSign", "KippRawImageX", "KippRawImageY");
        Prefab<OviDemonstration>(h, "Prefabs/Sign/OVISign", "OviRawImage");
        Prefab<HMCDemonstration>(h, "Prefabs/Sign/HMCSign", "HMCRawImageTop", "HMCRawImageBottom");
        Prefab<RotateByXWith2ImagesDemonstration>(h, "Prefabs/Sign/TwoImagesSign", "ImageX1", "ImageX2");
        Prefab<RotateByXYWith4ImagesDemonstration>(h, "Prefabs/Sign/FourImagesSign", "ImageX1", "ImageX2", "ImageY1", "ImageY2");
        Prefab<SecurityThreadDemonstration>(h, "Prefabs/Sign/SecurityThread", "BgRawImage", "MaskRawImage", "Set1RawImage", "Set2RawImage", "Set3RawImage");
        Prefab<OVMIDemonstration>(h, "Prefabs/Sign/OVMISign", "EmptyBackgroundRawImage", "BackgroundOVMIRawImage", "BlueOVMIRawImage", "GlossyOVMIRawImage");
        Prefab<LumenDemonstration>(h, "Prefabs/Sign/LumenSign", "BackImages", "FrontImages", "BackBanknote", "GrayMask");
        // ReliefImage is filled as a bare GameObject, so its RawImage is added afterwards. The
        // loupe and touch test reads that image's RectTransform corners.
        Prefab<TouchSignDemonstration>(h, "Prefabs/Sign/TouchSign", "Border", "Image", "ReliefImage", "BgImage", "Hand").ReliefImage.AddComponent<RawImage>();
        // No fields are filled here, because the loupe's parts sit two levels deep: a Canvas under
        // the loupe, and the scaled image under that Canvas.
        var loupe = Prefab<LoupeScript>(h, "Prefabs/Sign/Canvas [Loupe]");
        loupe.CanvasLoupe = C<Canvas>("Canvas", loupe.gameObject);
        // CanvasScaledImage is created under the loupe's own Canvas, not its root. It then takes
        // its bracketed name and gets a banknote RawImage child of its own.
        Fill(loupe, loupe.CanvasLoupe.gameObject, "CanvasScaledImage");
        loupe.CanvasScaledImage.name = "Canvas [ScaledBanknote]";
        C<RawImage>("RawImage [Banknote]", loupe.CanvasScaledImage.gameObject);
        (loupe.ScreenWidth, loupe.ScreenHeight) = (1080, 1920);
        // The screen places one SignMarkController per sign mark; the swipe test reads their
        // SignIds in order.
        Prefab<SignMarkController>(h, "Prefabs/Button [Sign mark]", "RoundRawImage");
        Resources.RegisterPrefab("Prefabs/SignsSeparator", N("SignsSeparator", h));
    }

    // SignInfoScreen as the scene holds it, opened from AllSignsScreen on a sign of a note.
    static SignInfoScreen Open(long signId, string nominal, string year, string side)
    {
        // The run is reset first, so the flag and DataTransferer values set below belong to the
        // screen built in this call.
        HostPart.NewRun();
        AppHelpsController.IsViewHelps = false;
        DataTransferer.SignInfoObject = signId;
        // Types holds four flags, all false. For example, Open(7, "5000", "2010", "1") shows sign
        // 7 on side 1 of that note.
        DataTransferer.TransferObject = new BanknoteData { Nominal = nominal, Modification = year, Side = side, Types = new bool[4] };
        return Scene();
    }

    // The scene for the sign in DataTransferer.
    internal static SignInfoScreen Scene()
    {
        // The previous screen is closed before the new one is built. The compass test relies on
        // this, because the earlier screen's helper must then receive no readings.
        HostPart.CloseScene();
        // Portrait 1080×1920 matches the ScreenWidth and ScreenHeight given to the loupe prefab.
        Screen.width = 1080; Screen.height = 1920; Screen.orientation = ScreenOrientation.Portrait;
        // An acceleration of (0, 0, -1) leaves no tilt until a test sets another reading.
        Input.acceleration = new Vector3(0, 0, -1);
        RegisterPrefabs();

        var root = HostPart.Go("SignInfoScreen");
        var s = root.AddComponent<SignInfoScreen>();
        // The content canvas carries both the Animator and the BanknoteSignChanger that
        // EndContentAnimation reads back.
        s.ContentCanvas = N("Canvas [Content]", root, typeof(Canvas), typeof(Animator), typeof(BanknoteSignChanger)).GetComponent<Canvas>();
        var pic = N("Canvas [SignPicture]", s.ContentCanvas.gameObject, typeof(Canvas), typeof(Animator), typeof(BanknoteTransformer));
        var changer = s.ContentCanvas.GetComponent<BanknoteSignChanger>();
        (s.SignPictureCanvas, changer.SignInfoScreen) = (changer.SignPicture = pic.GetComponent<Canvas>(), s);
        // BanknoteElements starts empty. Elements and Demos search under it for the demonstrations
        // the screen places.
        N("BanknoteElements", pic);
        // The banknote image gets a material built from the "UI/Masked" shader; the first test
        // asserts that a texture ends up on this image.
        C<RawImage>("RawImage [Banknote]", pic).material = new Material(Shader.Find("UI/Masked"));
        var t = s.BanknoteTransformer = pic.GetComponent<BanknoteTransformer>();
        (t.SignPicture, t.SignInfoScreen, t.BnkImageShadow) = (s.SignPictureCanvas, s, (RectTransform)N("Shadow", pic).transform);
        // Both selection images go under the picture canvas. Anchors from zero to one stretch the
        // selection image over its parent.
        Fill(s, pic, "SignSelectionImage", "SignSelectionBackground");
        (s.SignSelectionImage.rectTransform.anchorMin, s.SignSelectionImage.rectTransform.anchorMax) = (Vector2.zero, Vector2.one);
        s.CanvasBottom = N("Canvas [Bottom]", root);
        var descButton = N("Button [Description]", s.CanvasBottom, typeof(Button));
        N("RawImage", descButton, typeof(RawImage)); N("Text [lbl]", descButton, typeof(Text));
        // CompassInput leads to CompassHelper, which leads to AndroidCompassProvider. The tests
        // feed readings in at the provider's end of this chain.
        Fill(s, root, "CanvasForSignMarks", "DynamicModeIcon", "AccelerometerInput", "CompassInput", "HelpsController", "DescriptionPanelController");
        Fill(s.CompassInput, s.CompassInput.gameObject, "CompassHelper");
        Fill(s.CompassInput.CompassHelper, root, "AndroidCompassProvider");
        var helps = s.HelpsController;
        helps.SignInfoScreen = s;
        // Wire must run before the next line, because that line reads HelpsContainer as the parent
        // for HelpsIcon.
        HostPart.Wire(helps, helps.gameObject);
        Fill(helps, helps.HelpsContainer, "HelpsIcon");
        var d = s.DescriptionPanelController;
        HostPart.Wire(d, d.gameObject);
        // Both texts are TextMeshProUGUI because SignName reads BnkName that way.
        d.BnkName.AddComponent<TextMeshProUGUI>(); d.BnkDescription.AddComponent<TextMeshProUGUI>();
        // AudioPlayer, which is set by Wire above, is the parent of the audio control. The control
        // gets its own slider and play-pause image.
        Fill(d, d.AudioPlayer, "AudioControlScript");
        N("Slider", d.AudioControlScript.gameObject, typeof(Slider)); N("Image", N("PlayPause", d.AudioControlScript.gameObject), typeof(Image));
        HostPart.Wire(s, root);
        // These object fields exist only once Wire has run on the screen, so their components are
        // added after it.
        s.StatusBarBg.AddComponent<RawImage>(); s.TextTitle.AddComponent<Text>(); s.DynamicTextTitle.AddComponent<Text>();
        s.DynamicModeButton.AddComponent<Button>(); s.DynamicModeButton.AddComponent<CanvasGroup>();
        // The tag lets Camera.main find this camera.
        C<Camera>("Main Camera", root).tag = "MainCamera";
        // The order matters: activate, load the scene by name, start the screen, and run one
        // frame. The returned screen has already had its first update.
        HostPart.Activate(root);
        SceneManager.LoadScene("SignInfoScreen");
        HostPart.Start(s);
        HostPart.Frame();
        return s;
    }

    // The content animator's clips raise these events on BanknoteSignChanger as they end.
    static void EndContentAnimation(SignInfoScreen s)
    {
        var (changer, animator) = (s.ContentCanvas.GetComponent<BanknoteSignChanger>(), s.ContentCanvas.GetComponent<Animator>());
        // The checks are not exclusive. If one handler moves the animator on to the next step's
        // state, that step's handler also runs in the same call.
        if (animator.CurrentState == "ChangeSign") changer.InitSignResources();
        if (animator.CurrentState == "ChangeSignSideByTransparentStep1") changer.OnChangeSignWithSideStep1Finished();
        if (animator.CurrentState == "ChangeSignSideByTransparentStep2") changer.OnChangeSignWithSideStep2Finished();
        HostPart.Frame();
    }

    /// <summary>
    /// A count of zero or less runs no frame.
    /// </summary>
    static void Frames(int count) { for (var i = 0; i < count; i++) HostPart.Frame(); }

    static GameObject Elements(SignInfoScreen s) => s.SignPictureCanvas.transform.Find("BanknoteElements").gameObject;
    static T[] Demos<T>(SignInfoScreen s) => Elements(s).GetComponentsInChildren<T>();
    static string Title(SignInfoScreen s) => s.TextTitle.GetComponent<Text>().text;
    static string SignName(SignInfoScreen s) => s.DescriptionPanelController.BnkName.GetComponent<TextMeshProUGUI>().text;
    static string PictureAnimation(SignInfoScreen s) => s.SignPictureCanvas.GetComponent<Animator>().CurrentState;

    // Each show type gets its demonstration, showing the sign's first resource where the row puts it.
    [Theory]
    [InlineData(1, "5000", "2010", "1", "LumenDemonstration", "SignInfo Lumen", "На просвет", -684, 0)]
    [InlineData(3, "5000", "2010", "1", "LoupeScript", "SignInfo Stopped", "С лупой", -180, -160)]
    [InlineData(5, "5000", "2010", "1", "KippDemonstration", "SignInfo KippDemonstrationToRight", "При наклоне", 450, -240)]
    [InlineData(14, "2000", "2017", "1", "HMCDemonstration", "SignInfo HMC Demonstration by lumen", "На просвет", 540, 160)]
    [InlineData(16, "2000", "2017", "1", "OVMIDemonstration", "SignInfo RotateXY", "При наклоне", 90, 80)]
    [InlineData(26, "1000", "2010", "1", "SecurityThreadDemonstration", "SignInfo RotateXY", "При наклоне", 180, 0)]
    [InlineData(19, "2000", "2017", "1", "TouchSignDemonstration", "SignInfo TouchSignShow", "На ощупь", float.NaN, 0)]
    [InlineData(15, "2000", "2017", "1", "OviDemonstration", "SignInfo RotateX", "При наклоне", 540, -200)]
    [InlineData(24, "1000", "2010", "1", "RotateByXWith2ImagesDemonstration", "SignInfo RotateX by lumen", "На просвет", 540, -160)]
    [InlineData(20, "2000", "2017", "2", "RotateByXYWith4ImagesDemonstration", "SignInfo RotateByRound", "При наклоне", 0, 0)]
    [InlineData(21, "2000", "2017", "2", null, "SignInfo RotateXAndMove", "При наклоне", float.NaN, 0)]
    public void EachShowTypeGetsItsOwnDemonstrationAndResources(long signId, string nominal, string year, string side, string demo, string animation, string title, float x, float y)
    {
        var s = Open(signId, nominal, year, side);
        Assert.Equal((title, animation), (Title(s), PictureAnimation(s)));
        Assert.NotNull(s.SignPictureCanvas.transform.Find("RawImage [Banknote]").GetComponent<RawImage>().texture);
        var demos = Demos<MonoBehaviour>(s).Where(b => b.GetType().Name == demo).ToArray();
        // A null demo matches no type name, so a row with null asserts that no demonstration
        // appears. Sign 21 is such a row.
        Assert.Equal(demo != null, demos.Length > 0);
        // A NaN x skips the position check, as for the touch sign 19 and sign 21.
        if (!float.IsNaN(x))
            Assert.Contains(demos.SelectMany(b => b.GetComponentsInChildren<RawImage>()), r => r.texture != null && (Vector2)r.transform.localPosition == new Vector2(x, y));
    }

    [Fact]
    public void SwipesButtonsAndSignMarksChangeTheSignAndMoveToTheOtherSide()
    {
        var s = Open(7, "5000", "2010", "1");
        Assert.Equal(("При наклоне", "Защитная нить"), (Title(s), SignName(s)));
        var marks = s.CanvasForSignMarks.GetComponentsInChildren<SignMarkController>();
        // The marks come in sign order, and the canvas holds one child more than there are marks.
        Assert.Equal(new long[] { 7, 6, 5, 12 }, marks.Select(m => m.SignId));
        Assert.Equal(5, s.CanvasForSignMarks.transform.childCount);
        Assert.Equal(new Vector2(120, 120), marks[0].RoundRawImage.GetComponent<RectTransform>().sizeDelta);

        // SwipeLeft starts the ChangeSign clip. Once it ends, sign 6, the second mark, is shown
        // and selected.
        SimpleGesture.Raise("SwipeLeft", new GestureInfoSwipe());
        Assert.Equal("ChangeSign", s.ContentCanvas.GetComponent<Animator>().CurrentState);
        EndContentAnimation(s);
        Assert.Equal(("Меняющий цвет элемент", "SignInfo RotateX", true), (SignName(s), PictureAnimation(s), marks[1].IsSelected));

        s.OnNextBntClick();
        EndContentAnimation(s);
        Assert.Equal("Скрытое изображение", SignName(s));
        // Going next from sign 5, the last side-1 sign before 12, starts the transparent
        // side-change steps. A single EndContentAnimation then finishes the move to side 2.
        s.OnNextBntClick();
        Assert.Equal("ChangeSignSideByTransparentStep1", s.ContentCanvas.GetComponent<Animator>().CurrentState);
        EndContentAnimation(s);
        Assert.Equal(("2", "SignInfo RotateX"), (DataTransferer.TransferObject.Side, PictureAnimation(s)));
        Assert.Equal(new Vector3(216, 0, 0), Assert.Single(Demos<SecurityThreadDemonstration>(s)).BgRawImage.transform.localPosition);
        Assert.Empty(Demos<KippDemonstration>(s));

        // Swiping right from side 2 returns to side 1 and to the sign shown before the change,
        // with its Kipp demonstration back.
        SimpleGesture.Raise("SwipeRight", new GestureInfoSwipe());
        EndContentAnimation(s);
        Assert.Equal(("Скрытое изображение", "1"), (SignName(s), DataTransferer.TransferObject.Side));
        Assert.Single(Demos<KippDemonstration>(s));

        marks[0].OnSignButtonClick();
        EndContentAnimation(s);
        Assert.Equal(("Защитная нить", true, false), (SignName(s), marks[0].IsSelected, marks[2].IsSelected));
        Assert.Equal(new Vector2(80, 80), marks[2].RoundRawImage.GetComponent<RectTransform>().sizeDelta);
    }

    [Fact]
    public void InDynamicModeTiltAndCompassDriveTheNoteAndItsDemonstrations()
    {
        var s = Open(7, "5000", "2010", "1");
        var provider = s.CompassInput.CompassHelper.AndroidCompassProvider;
        // A first reading arrives before dynamic mode starts. The later reading of 100 against
        // this 10 gives the CompassValue of 90 that is asserted below.
        provider.CompassCallback("1101;10");
        // Entering dynamic mode swaps the top canvases and disables the picture animator, so the
        // tilt drives the note instead of the clip.
        s.OnActionClicked();
        Assert.True(s.DynamicCanvasTop.activeSelf && !s.CanvasTop.activeSelf && !s.SignPictureCanvas.GetComponent<Animator>().enabled);
        Assert.Equal("Проверьте при наклоне", s.DynamicTextTitle.GetComponent<Text>().text);

        // The device tilted towards the user and to the side, then turned by 90 degrees.
        Input.acceleration = new Vector3(0.25f, 0.33f, -0.94f);
        provider.CompassCallback("1101;100");
        Frames(3);
        var t = s.BanknoteTransformer;
        Assert.Equal((36.0, -30.0, 90.0, true), (Math.Round(t.RotationX, 3), Math.Round(t.RotationY, 3), Math.Round(t.CompassValue, 3), t.IsImageStatic));
        // The thread's sets slide against each other: -306 is where the sign_res rows put them.
        var thread = Assert.Single(Demos<SecurityThreadDemonstration>(s));
        // Set1 and Set2 move 20 units in opposite directions on both axes around the same base X,
        // and Set3 becomes fully transparent.
        Assert.Equal((new Vector3(-306 + 20, 20, 0), new Vector3(-306 - 20, -20, 0), 0f), (thread.Set1RawImage.transform.localPosition, thread.Set2RawImage.transform.localPosition, thread.Set3RawImage.color.a));
        Assert.Contains(Demos<OVMIDemonstration>(s), o => o.GlossyOVMIRawImage.material.GetFloat("_AlphaY") == 0.3f);
        var kipp = Assert.Single(Demos<KippDemonstration>(s));
        Assert.Equal((0f, 1f), (kipp.KippRawImageX.color.a, kipp.KippRawImageY.color.a));

        // After this reading, two frames are enough for the Kipp images to swap their alphas from
        // 0 and 1 to 1 and 0.
        provider.CompassCallback("1101;10,0");
        Frames(2);
        Assert.Equal((1f, 0f), (kipp.KippRawImageX.color.a, kipp.KippRawImageY.color.a));
    }

    [Fact]
    public void CompassReadingsReachOnlyTheOpenScreenAndEachHandlerOnce()
    {
        // Only the first screen's helper is kept. It must stay null after the new screen's
        // reading.
        var before = Open(7, "5000", "2010", "1").CompassInput.CompassHelper;
        var s = Open(7, "5000", "2010", "1");   // back to the signs and into a sign again
        var provider = s.CompassInput.CompassHelper.AndroidCompassProvider;
        var calls = 0;
        Action<string> count = v => calls++;
        // The same handler is requested twice, but a single reading calls it once, as the count of
        // 1 shows.
        provider.RequestCompass(count);
        provider.RequestCompass(count);   // as a pause and resume request it again
        provider.CompassCallback("1101;77");
        Assert.Equal((77f, null, 1), (s.CompassInput.CompassHelper.GetCompassValue(), before.GetCompassValue(), calls));
    }

    // The move-by-X clip freezes the note while the side changes; the changer then slides the pivot to the clip's X.
    [Fact]
    public void WhileFrozenInMoveByXTheChangerSlidesThePivotToTheClipsX()
    {
        var s = Open(21, "2000", "2017", "2");
        var (t, changer) = (s.BanknoteTransformer, s.ContentCanvas.GetComponent<BanknoteSignChanger>());
        (t.IsMoveByX, t.MoveXMinValue, t.MoveXMaxValue, t.MoveXValue, t.IsFreezeMovement) = (true, 0.2f, 0.8f, 1, true);
        (changer.IsMove, changer.MoveValue) = (true, 1);
        Frames(2);
        Assert.Equal(0.8f, s.SignPictureCanvas.GetComponent<RectTransform>().pivot.x, 3);
    }

    [Fact]
    public void TheLoupeFollowsADragAndTheTouchSignVibratesOnTheWhitePartOfItsMask()
    {
        var s = Open(3, "5000", "2010", "1");
        s.OnActionClicked();
        var loupe = Assert.Single(Demos<LoupeScript>(s));
        var before = loupe.CanvasLoupe.transform.position;
        // After the pointer goes down, one moved touch shifts the loupe canvas by exactly its
        // delta of (12, -6) in one frame, and marks that an action happened.
        loupe.OnPointerDown();
        Input.Touches.Add(new Touch { deltaPosition = new Vector2(12, -6), phase = TouchPhase.Moved });
        HostPart.Frame();
        Assert.Equal(before + new Vector3(12, -6, 0), loupe.CanvasLoupe.transform.position);
        Assert.True(HelpsController.IsActionHappen);

        s = Open(8, "5000", "2010", "1");
        s.OnActionClicked();
        var touch = Assert.Single(Demos<TouchSignDemonstration>(s));
        var corners = new Vector3[4];
        ((RectTransform)touch.ReliefImage.transform).GetWorldCorners(corners);
        var vibrations = Handheld.VibrateCount;
        // The two points lie a quarter and three quarters along the relief image's diagonal.
        // Between them they must cause exactly one vibration and leave the hand hint hidden.
        foreach (var at in new[] { 0.25f, 0.75f })
        {
            // Touches are cleared each time, so each frame sees only one point.
            Input.Touches.Clear();
            Input.Touches.Add(new Touch { position = Vector2.Lerp(corners[0], corners[2], at) });
            HostPart.Frame();
        }
        Assert.Equal((vibrations + 1, false), (Handheld.VibrateCount, touch.Hand.activeSelf));
    }

    [Fact]
    public void DescriptionPlayPauseHelpsAndEscapeBehaveAsWritten()
    {
        var s = Open(12, "5000", "2010", "2");
        var panel = HostPart.Child("Canvas [Description]", s.gameObject, typeof(Animator));
        var label = s.CanvasBottom.transform.Find("Button [Description]/Text [lbl]").GetComponent<Text>();
        // The first click shows the description and recolours its label, and the second click
        // hides it.
        s.OnSignDescriptionClicked(panel);
        Assert.Equal(("SignInfo Text Show", new Color(0, 255f, 234f, 255f)), (panel.GetComponent<Animator>().CurrentState, label.color));
        s.OnSignDescriptionClicked(panel);
        Assert.Equal("SignInfo Text Hide", panel.GetComponent<Animator>().CurrentState);

        var animator = s.SignPictureCanvas.GetComponent<Animator>();
        // Pausing swaps the play and pause buttons and sets the clip speed to zero.
        s.PauseSignButtonOnClick();
        Assert.Equal((true, false, 0f), (s.PlaySignButton.activeSelf, s.PauseSignButton.activeSelf, animator.speed));
        // The clip is ended while paused. Play must restart the same clip at time zero at full
        // speed.
        animator.NormalizedTime = 1;
        s.BanknoteTransformer.OnAnimationEnds();
        s.PlaySignButtonOnClick();
        Assert.Equal((false, true, 1f, 0f, "SignInfo RotateX"), (s.PlaySignButton.activeSelf, s.PauseSignButton.activeSelf, animator.speed, animator.NormalizedTime, animator.CurrentState));

        s.OnActionClicked();
        // Real time passes before the frame, and only after that are the helps, their icon and
        // their text checked.
        Thread.Sleep(550);
        HostPart.Frame();
        Assert.True(s.HelpsController.HelpsContainer.activeSelf && s.HelpsController.HelpsIcon.texture != null);
        Assert.StartsWith("Наклоняйте устройство", s.HelpsController.InfoText.text);

        // Each escape undoes one level. The first closes the helps, the second leaves dynamic mode
        // while staying on the screen, and the third opens AllSignsScreen with the incline type
        // and side 2 set.
        HostPart.PressEscape();
        Assert.True(!s.HelpsController.HelpsContainer.activeSelf && s.DynamicCanvasTop.activeSelf);
        HostPart.PressEscape();
        Assert.True(s.CanvasTop.activeSelf && !s.DynamicCanvasTop.activeSelf && SceneManager.GetActiveScene().name == "SignInfoScreen");
        HostPart.PressEscape();
        Assert.Equal(("AllSignsScreen", SignType.InclineSign, "2"), (SceneManager.GetActiveScene().name, DataTransferer.TransferObject.SelectedSignType, DataTransferer.TransferObject.Side));
    }
}
