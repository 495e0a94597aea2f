/*
 * Tests the browsing screens. These are the first-screen gallery driven by touches, the
 * BanknotesScreen buttons that write the chosen note into DataTransferer.TransferObject, and the
 * AllSignsScreen that shows that note's data. Most tests call NewRun, then Open to choose a note,
 * then AllSigns to build the screen, and compare Shown, a single string holding title, year, name,
 * year buttons, image colours, mask widths and sign circles. Further tests cover the sign tabs,
 * the year change, circle cycling with help on, the info panel's audio queue, pinch zoom, margin
 * components, a database link with no audio row, and the gestures raised through SimpleGesture.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using Assets.Scripts;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Assets.Scripts.DataTransferer;

public class BrowsingTests
{
    /// <summary>
    /// Two distinct font objects, so the checks can tell a selected button from an unselected one
    /// by its font.
    /// </summary>
    static readonly Font Bold = new Font(), Normal = new Font();

    static GameObject R(string name, GameObject parent, params Type[] types) => HostPart.Child(name, parent, types);

    /// <summary>
    /// With w &gt; 0, both anchors sit at the bottom-left and the rect is w by h. With the
    /// defaults, it fills its parent with no size change.
    /// </summary>
    static RectTransform Stretch(GameObject go, float w = 0, float h = 0)
    {
        var rt = (RectTransform)go.transform;
        rt.anchorMin = Vector2.zero; rt.anchorMax = w > 0 ? Vector2.zero : Vector2.one; rt.sizeDelta = new Vector2(w, h);
        return rt;
    }

    /// <summary>
    /// Creates a child named "Bnk" plus the nominal and sets the button's Nominal and Modificaion
    /// fields.
    /// </summary>
    static T Button<T>(string nominal, string year, GameObject parent) where T : GoToSignsSceneFromBanknotes
    {
        var b = R("Bnk" + nominal, parent, typeof(T)).GetComponent<T>();
        b.Nominal = nominal; b.Modificaion = year;
        return b;
    }
    // A BanknotesScreen button clicked.
    static void Open(string nominal, string year) => Button<GoToSignsSceneFromBanknotes>(nominal, year, HostPart.Go("BanknotesScreen")).GoToSignsSceneOnClick();

    /// <summary>
    /// Builds the first screen at 1080 by 1920 in portrait, with gallery elements for 5000, 2000
    /// and 1000 in that order. One touch area serves both swipes and clicks. It is internal so
    /// other test classes can use it.
    /// </summary>
    internal static (Gallery, GalleryInputController) FirstScene()
    {
        HostPart.CloseScene();
        Screen.width = 1080; Screen.height = 1920; Screen.orientation = ScreenOrientation.Portrait;
        var root = HostPart.Go("Canvas");
        var input = R("Input", root, typeof(GalleryInputController), typeof(Animator)).GetComponent<GalleryInputController>();
        var gallery = input.Gallery = R("Gallery", root, typeof(Gallery)).GetComponent<Gallery>();
        foreach (var (n, y) in new[] { ("5000", "2010"), ("2000", "2017"), ("1000", "2010") }) Button<GalleryElement>(n, y, gallery.gameObject);
        gallery.FirstSceneController = R("Controller", root, typeof(FirstSceneController), typeof(OnAppStart)).GetComponent<FirstSceneController>();
        var detect = gallery.FirstSceneController.AutoDetectLoadController = R("AutoDetect", root, typeof(AutoDetectLoadController)).GetComponent<AutoDetectLoadController>();
        HostPart.Wire(detect, root);
        input.Animator = input.GetComponent<Animator>();
        input.ScreenRectTransform = Stretch(root, 1080, 1920);
        input.SwipeAreaTransform = input.ClickAreaTransform = Stretch(R("TouchArea", root));
        HostPart.Activate(root);
        SceneManager.LoadScene("FirstScene");
        HostPart.Frame();
        return (gallery, input);
    }

    static void Touch(TouchPhase phase, float dx = 0)
    {
        // One touch at the screen centre (540, 960) with a horizontal delta dx, kept for exactly
        // one frame.
        Input.Touches.Add(new Touch { position = new Vector2(540, 960), deltaPosition = new Vector2(dx, 0), phase = phase });
        HostPart.Frame();
        Input.Touches.Clear();
    }

    // AllSignsScreen for the banknote in TransferObject, as the scene holds it.
    internal static AllSignsScene AllSigns()
    {
        HostPart.CloseScene();
        Screen.orientation = ScreenOrientation.Portrait;
        var root = HostPart.Go("CanvasScreen");
        Stretch(root, 1080, 1920);
        var s = R("Scene", root, typeof(AllSignsScene)).GetComponent<AllSignsScene>();
        var imp = s.AllSignsSceneImposer = R("Imposer", root, typeof(AllSignsSceneImposer)).GetComponent<AllSignsSceneImposer>();
        Stretch(imp.CanvasTouchContent = R("CanvasTouchContent", root));
        s.BanknoteCanvas = imp.BanknoteCanvas = R("BanknoteCanvas", imp.CanvasTouchContent, typeof(Animator), typeof(AspectRatioFitter), typeof(ChangeModification));
        s.BanknoteCanvas.GetComponent<ChangeModification>().AllSignsScene = s;
        s.FrontImage = imp.FrontImage = R("FrontImage", s.BanknoteCanvas, typeof(RawImage), typeof(AspectRatioFitter));
        s.BottomImage = imp.ReverseImage = R("ReverseImage", s.BanknoteCanvas, typeof(RawImage), typeof(AspectRatioFitter));
        foreach (var img in new[] { s.FrontImage, s.BottomImage }) img.GetComponent<RawImage>().material = new Material(Shader.Find("UI/Masked"));
        s.SignButtonsObject = imp.SignButtons = R("SignButtons", s.BanknoteCanvas);
        s.SignTypes = R("SignTypes", root);
        // Each tab's object is named after its SignType, which is how Tab finds it.
        foreach (var t in new[] { SignType.LumenSign, SignType.LoupeSign, SignType.InclineSign, SignType.TouchSign })
        {
            var b = R(t.ToString(), s.SignTypes, typeof(SignTypeButton)).GetComponent<SignTypeButton>();
            b.SignType = t; b.SelectedFont = Bold; b.NotSelectedFont = Normal;
            b.SelectedBorder = R("SelectedBorder", b.gameObject, typeof(RawImage));
            HostPart.Wire(b, b.gameObject);
        }
        imp.MenuPanel = R("MenuPanel", root, typeof(MenuPanel));
        HostPart.Wire(imp.MenuPanel.GetComponent<MenuPanel>(), imp.MenuPanel);
        var d = s.DescriptionPanelController = R("Description", root, typeof(DescriptionPanelController)).GetComponent<DescriptionPanelController>();
        d.AudioControlScript = (d.AudioPlayer = R("AudioPlayer", d.gameObject, typeof(AudioControlScript))).GetComponent<AudioControlScript>();
        R("Slider", d.AudioPlayer, typeof(Slider));
        R("Image", R("PlayPause", d.AudioPlayer), typeof(Image));
        d.BnkName = R("BnkName", d.gameObject, typeof(TextMeshProUGUI));
        d.BnkDescription = R("BnkDescription", d.gameObject, typeof(TextMeshProUGUI));
        HostPart.Wire(d, d.gameObject);
        R("Modifications", s.ModificationsList = R("ModificationsList", root));
        HostPart.Wire(s, root); HostPart.Wire(imp, root);
        s.CloseModificationsListBtn.SetActive(false);   // the list starts closed

        var round = new GameObject("SignRoundButton", typeof(SignButton), typeof(Animator)).GetComponent<SignButton>();
        round.DynamicAnimator = round.GetComponent<Animator>();
        // The round sign button and the year button are registered as prefabs under these resource
        // paths, so the screen can create them there.
        Resources.RegisterPrefab("Prefabs/AllSignsScreen/SignRoundButton", round.gameObject);
        var mod = new GameObject("BnkModificationButton", typeof(ModificationButton)).GetComponent<ModificationButton>();
        mod.BoldFont = Bold; mod.NormalFont = Normal;
        HostPart.Wire(mod, mod.gameObject);
        Resources.RegisterPrefab("Prefabs/AllSignsScreen/BnkModificationButton", mod.gameObject);

        HostPart.Activate(root);
        SceneManager.LoadScene("AllSignsScreen");
        HostPart.Frame();
        return s;
    }

    /// <summary>
    /// Sign ids of all circles, sorted, so the order they were created in does not matter.
    /// </summary>
    static long[] Circles(AllSignsScene s) => s.SignButtonsObject.GetComponentsInChildren<SignButton>().Select(b => b.sign_id).OrderBy(i => i).ToArray();
    /// <summary>
    /// One entry per year button. The active year is marked with "*".
    /// </summary>
    static string Years(AllSignsScene s) => string.Join(",", s.ModificationsList.GetComponentsInChildren<ModificationButton>().Select(b => b.TextEl.text + (b.IsActive ? "*" : "")));
    static SignTypeButton Tab(AllSignsScene s, SignType t) => s.SignTypes.transform.Find(t.ToString()).GetComponent<SignTypeButton>();

    // The clip now playing reaches its end (the stand-in's sources do not advance by themselves).
    static void EndClip(AllSignsScene s)
    {
        // Each playing source is moved to the end of its clip and stopped. The frame after that
        // lets the player react to the end.
        foreach (var a in s.DescriptionPanelController.AudioPlayer.GetComponents<AudioSource>().Where(a => a.isPlaying)) { a.time = a.clip.length; a.Stop(); }
        HostPart.Frame();
    }
    /// <summary>
    /// Returns the RGB of the first pixel of the image's texture, or "0,0,0" when there is none.
    /// </summary>
    static string Pixel(GameObject image) { Color32 c = ((Texture2D)image.GetComponent<RawImage>().texture)?.GetPixel(0, 0) ?? default(Color); return $"{c.r},{c.g},{c.b}"; }
    /// <summary>
    /// The mask texture from the image material's _MaskTex slot. Shown prints its width, or nothing
    /// when there is no mask.
    /// </summary>
    static Texture Mask(GameObject image) => image.GetComponent<RawImage>().material.GetTexture("_MaskTex");
    static string Name(AllSignsScene s) => s.DescriptionPanelController.BnkName.GetComponent<TextMeshProUGUI>().text;
    // What the screen shows: title | year | info name | year buttons | front, back colours | masks' widths | circles.
    static string Shown(AllSignsScene s) => string.Join(" | ", s.TitleText.text, s.ModificationName.text, Name(s), Years(s), Pixel(s.FrontImage), Pixel(s.BottomImage),
        $"{Mask(s.FrontImage)?.width},{Mask(s.BottomImage)?.width}", string.Join(",", Circles(s)));

    /// <summary>
    /// By default help is turned off by storing HelpsDiasbled 1. With helps true, the key stays
    /// absent.
    /// </summary>
    static void NewRun(bool helps = false)
    {
        HostPart.NewRun();
        AppHelpsController.IsViewHelps = false;
        TransferObject = default(BanknoteData);
        PlayerPrefs.SetInt("Language", 1);
        PlayerPrefs.SetInt("AutoRotateMode", (int)AutoRotateMode.Portrait);
        if (!helps) PlayerPrefs.SetInt("HelpsDiasbled", 1);
    }

    [Fact]
    public void GalleryDragTurnsToTheNextBanknoteAndATapOpensTheTopOne()
    {
        NewRun();
        var (gallery, input) = FirstScene();
        // At the start, the first element (5000) is on top.
        Assert.Equal("5000", gallery.TopElement.Nominal);
        // A Began touch with no movement counts as a tap. The extra frame lets the scene change
        // take place.
        Touch(TouchPhase.Began); HostPart.Frame();
        Assert.Equal(("AllSignsScreen", "5000", "2010", "1"), (SceneManager.GetActiveScene().name, TransferObject.Nominal, TransferObject.Modification, TransferObject.Side));

        (gallery, input) = FirstScene();
        // Dragging 200 px leaves the gallery part way between two elements.
        Touch(TouchPhase.Began); Touch(TouchPhase.Moved, 200);
        Assert.InRange(gallery.CurrentPosition, 0.1f, 0.9f);
        Touch(TouchPhase.Ended, 200);   // a flick: settles on the next one through the clip
        Assert.Equal("ShiftAnimation", input.Animator.CurrentState);
        // The test does the animation's work here: it sets MoveValue to 1, steps a frame and then
        // calls the end event.
        input.IsMoveByAnim = true; input.MoveValue = 1;
        HostPart.Frame();
        input.OnAnimationEnds(); input.IsMoveByAnim = false;
        Assert.Equal((1f, "2000"), (gallery.CurrentPosition, gallery.TopElement.Nominal));
        // The new top element sits at x 0 and the previous one has moved to x 600.
        Assert.Equal((0f, 600f), (((RectTransform)gallery.TopElement.transform).anchoredPosition.x, ((RectTransform)gallery.transform.Find("Bnk5000")).anchoredPosition.x));
        // The top element becomes the last sibling, index 2 of 3.
        Assert.Same(gallery.TopElement.transform, gallery.transform.GetChild(2));   // drawn last

        var detect = gallery.FirstSceneController.AutoDetectLoadController;
        // While the detect warning is up, a tap does not leave the first screen.
        detect.IsWarningActivated = true;
        SceneManager.LoadScene("FirstScene");
        Touch(TouchPhase.Began); HostPart.Frame();
        Assert.Equal("FirstScene", SceneManager.GetActiveScene().name);
        detect.IsWarningActivated = false;
        Touch(TouchPhase.Began); HostPart.Frame();
        Assert.Equal(("AllSignsScreen", "2000", "2017"), (SceneManager.GetActiveScene().name, TransferObject.Nominal, TransferObject.Modification));
    }

    [Fact]
    public void BanknotesScreenButtonsOpenEachBanknoteWithItsOwnData()
    {
        NewRun();
        Open("5000", "2010");
        // The 5000 (2010) note has years 1997 and 2010 with 2010 active, 72-wide masks on both
        // sides, and circles 1 and 2.
        Assert.Equal("5000 рублей | 2010 | 5000 рублей 2010 | 1997,2010* | 190,120,100 | 230,160,140 | 72,72 | 1,2", Shown(AllSigns()));   // lumen circles first
        Open("2000", "2017");
        Assert.Equal("2000 рублей | 2017 | 2000 рублей 2017 | 2017* | 90,130,190 | 130,170,230 | 72,72 | 13,14", Shown(AllSigns()));
        Open("1000", "2010");
        // The 1000 (2010) note has no masks, so the width part is empty.
        Assert.Equal("1000 рублей | 2010 | 1000 рублей 2010 | 1997,2004,2010* | 110,170,120 | 150,210,160 | , | 23,24", Shown(AllSigns()));

        var db = DbConnection.GetDbConnection().DataSource;   // the copy in persistentDataPath
        Assert.StartsWith(Path.GetTempPath(), db);
        // The working database is a byte-for-byte copy of mscdbv110.bytes from streaming assets.
        Assert.Equal(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "mscdbv110.bytes")), File.ReadAllBytes(db));
    }

    [Fact]
    public void NoBanknoteChosenLoadsNothing()
    {
        NewRun();
        Open("", "2010");   // an unset button keeps the empty choice
        // Every text part is empty, both pixels are 0,0,0, and there are no masks and no circles.
        Assert.Equal(" |  |  |  | 0,0,0 | 0,0,0 | , | ", Shown(AllSigns()));
        Assert.Equal("AllSignsScreen", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FlipTabsAndYearsChangeTheCirclesAndACircleOpensItsSign()
    {
        NewRun();
        Open("5000", "2010");
        var s = AllSigns();
        // The lumen tab is the one selected at the start.
        Assert.True(Tab(s, SignType.LumenSign).SelectedBorder.activeSelf);
        s.OnRotateButtonClick(s.BanknoteCanvas);
        // The flip shows side "2" with the portrait rotate state, and the touch tab is not
        // available on that side.
        Assert.Equal(("2", "RotateToRVertical", false), (TransferObject.Side, s.BanknoteCanvas.GetComponent<Animator>().CurrentState, Tab(s, SignType.TouchSign).IsAvailable));
        Assert.Equal(new long[] { 10 }, Circles(s));

        // Switching to the loupe tab changes the circles. The later press on the unavailable touch
        // tab leaves them as they are.
        s.OnSignTypeButtonClick(Tab(s, SignType.LoupeSign));
        s.OnSignTypeButtonClick(Tab(s, SignType.TouchSign));   // unavailable: ignored
        Assert.Equal(new long[] { 11 }, Circles(s));
        Assert.Equal((true, false), (Tab(s, SignType.LoupeSign).SelectedBorder.activeSelf, Tab(s, SignType.LumenSign).SelectedBorder.activeSelf));
        // A circle opens SignInfoScreen and passes its sign id in SignInfoObject.
        s.SignButtonsObject.GetComponentInChildren<SignButton>().OnSignButtonClick();
        Assert.Equal(("SignInfoScreen", 11L), (SceneManager.GetActiveScene().name, (long)SignInfoObject));

        s = AllSigns();   // back from the sign: side and type are kept
        Assert.Equal(new long[] { 11 }, Circles(s));
        s.OpenModificationsList();
        s.ModificationsList.GetComponentsInChildren<ModificationButton>().First(b => b.Modification == "1997").OnModificationButtonClick();
        // Choosing 1997 stores the year, starts the change animation and closes the list. The
        // screen itself changes only when the clip's event runs.
        Assert.Equal(("1997", "ChangeModificationStep1", false), (TransferObject.Modification, s.BanknoteCanvas.GetComponent<Animator>().CurrentState, s.CloseModificationsListBtn.activeSelf));
        s.BanknoteCanvas.GetComponent<ChangeModification>().ChangeModificationCommand();   // the clip's event
        Assert.Equal("5000 рублей | 1997 | 5000 рублей 1997 | 1997*,2010 | 190,120,100 | 230,160,140 | , | ", Shown(s));   // 1997 has no signs

        // Escape on this screen goes to FirstScene.
        HostPart.PressEscape();
        Assert.Equal("FirstScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void WithHelpsOnOneCircleAtATimeCyclesThroughTheSide()
    {
        NewRun(helps: true);
        Open("2000", "2017");
        var s = AllSigns();
        // With help on, only one circle is shown at a time.
        var first = Assert.Single(Circles(s));
        // When a circle's animation ends, a different circle takes its place.
        s.SignButtonsObject.GetComponentInChildren<SignButton>().OnDynamicAnimationEnds();   // the clip's event
        Assert.NotEqual(first, Assert.Single(Circles(s)));
    }

    [Fact]
    public void InfoPanelShowsNameAndDescriptionAndPlaysTheirAudio()
    {
        NewRun();
        Open("5000", "2010");
        var s = AllSigns();
        var d = s.DescriptionPanelController;
        // Opens the info panel. The name is shown at once and the description afterwards.
        s.OnBanknoteInfoCall();
        Thread.Sleep(250);   // the description follows the name after 200 ms
        HostPart.Frame();
        Assert.Equal((true, "ShowDescriptionPanel", "5000 рублей 2010", "Банкнота 5000 рублей, модификация 2010 года."),
            (d.IsShow, d.Animator.CurrentState, Name(s), d.BnkDescription.GetComponent<TextMeshProUGUI>().text));

        d.PlayAudio();
        // Playing shows the audio player, hides its play button and starts playing.
        Assert.Equal((true, false, true), (d.AudioPlayer.activeSelf, d.ButtonAudioPlay.activeSelf, d.AudioControlScript.IsPlaying));
        for (var i = 0; i < 3; i++) EndClip(s);
        // The three clips play in this order, and the player stops after the last one.
        Assert.Equal(("s11,s12_0,s12", false), (string.Join(",", AudioSource.Played.Select(c => c.name)), d.AudioControlScript.IsPlaying));
        d.Hide();
        // Hiding the panel also hides the audio player.
        Assert.Equal((false, false), (d.IsShow, d.AudioPlayer.activeSelf));
    }

    [Fact]
    public void ADoubleTapAfterAPinchGivesTheMarkersBackTheirUnzoomedSize()
    {
        NewRun();
        var root = HostPart.Go("Banknote");
        var zoom = root.AddComponent<PinchZoom>();
        // The zoom component finds these canvases as children with these exact names. The marker
        // sits under the signs canvas.
        zoom.ModificationsCanvas = R("Modifications", root, typeof(Canvas), typeof(Animator)).GetComponent<Canvas>();
        foreach (var name in new[] { "Canvas [Sign buttons]", "Canvas [Loupe]", "Canvas [Rotate]" }) R(name, root, typeof(Animator));
        var marker = R("Mark", R("Canvas [Signs on banknote]", root, typeof(Animator))).transform;
        // Unity steps the input loop once a frame; the stand-in would run it to no end.
        var loop = (IEnumerator)HostPart.Send(zoom, "InputListener");
        Input.Touches.AddRange(new[] { new Touch(), new Touch { position = new Vector2(2000, 0), deltaPosition = new Vector2(2000, 0) } });
        loop.MoveNext();   // spread by 2000: scale 3
        Input.Touches.Clear();
        Input.Touches.Add(new Touch { phase = TouchPhase.Began, tapCount = 1 });
        loop.MoveNext();
        var tap = (IEnumerator)loop.Current;
        tap.MoveNext();
        Input.Touches[0] = new Touch { phase = TouchPhase.Began, tapCount = 2 };
        tap.MoveNext();
        // After a pinch and then a double tap, the root is back to scale one and the marker is at
        // 1.3.
        Assert.Equal((Vector3.one, new Vector3(1.3f, 1.3f)), (root.transform.localScale, marker.localScale));
    }

    // Labels, marks and frames on the banknote keep their margin inside their parent.
    [Fact]
    public void LabelsMarksAndFramesKeepTheirMarginInsideTheParent()
    {
        NewRun();
        var root = HostPart.Go("Banknote");
        // The root is 1000 by 1000, anchored at the bottom-left, and carries a Canvas.
        Stretch(root, 1000, 1000).gameObject.AddComponent<Canvas>();
        var mark = R("Mark", root, typeof(PositionOnBanknote)).GetComponent<PositionOnBanknote>();
        var label = R("Label", root, typeof(ProportionalPosition), typeof(Animator)).GetComponent<ProportionalPosition>();
        R("Image", label.gameObject, typeof(RawImage));
        // The line prefab is registered for the label to create.
        Resources.RegisterPrefab("Prefabs/RawImage [Line]", new GameObject("RawImage [Line]", typeof(RawImage)));
        var frame = R("Frame", R("Area", root), typeof(SmartFit)).GetComponent<SmartFit>();
        // The frame's parent area is 600 by 400.
        Stretch(frame.transform.parent.gameObject, 600, 400);
        (mark.VericalMargin, mark.VericalProportion, label.VericalMargin, label.VericalProportion) = (50, 0, 50, 1);
        (frame.FillHeight, frame.AspectRatio, frame.Margin) = (true, 0, 10);
        HostPart.Activate(root);
        HostPart.Frame();
        HostPart.Send(label, "OnGUI");
        // The mark with proportion 0 sits at y 450 (half of 1000, minus the 50 margin), and the
        // label with proportion 1 at -450. The frame's height is 380, which is 400 minus a margin
        // of 10 on each side.
        Assert.Equal((450f, -450f, new Vector2(100, 380)), (mark.transform.localPosition.y, label.transform.localPosition.y, ((RectTransform)frame.transform).sizeDelta));
        (frame.FillHeight, frame.FillWidth) = (false, true);
        HostPart.Frame();
        // Filling the width instead gives 580, which is 600 minus 2 × 10, at the same height of
        // 380.
        Assert.Equal(new Vector2(580, 380), ((RectTransform)frame.transform).sizeDelta);
    }

    [Fact]
    public void AnAudioLinkWithoutItsAudioRowIsSkipped()
    {
        NewRun();
        void Sql(string text)
        {
            using var cmd = DbConnection.GetDbConnection().CreateCommand();
            cmd.CommandText = text;
            cmd.Parameters.AddWithValue("$string", 12L);   // the 5000 (2010) description
            cmd.Parameters.AddWithValue("$audio", 999L);   // no such audio row
            cmd.ExecuteNonQuery();
        }
        // A temporary copy of the link table, with the extra link, shadows the file's one.
        Sql("CREATE TEMP TABLE string_to_audio AS SELECT * FROM main.string_to_audio; INSERT INTO string_to_audio VALUES($audio,$string,$audio,2,'Rus')");
        try
        {
            Open("5000", "2010");
            var s = AllSigns();
            var d = s.DescriptionPanelController;
            s.OnBanknoteInfoCall();
            Thread.Sleep(250);
            HostPart.Frame();
            Assert.Equal("Банкнота 5000 рублей, модификация 2010 года.", d.BnkDescription.GetComponent<TextMeshProUGUI>().text);
            d.PlayAudio();
            for (var i = 0; i < 3; i++) EndClip(s);
            // The extra link points to no audio row and is skipped. The queue is the same three
            // clips as without it.
            Assert.Equal(("s11,s12_0,s12", false), (string.Join(",", AudioSource.Played.Select(c => c.name)), d.AudioControlScript.IsPlaying));
        }
        finally { Sql("DROP TABLE temp.string_to_audio"); }
    }

    [Fact]
    public void SwipeOnTheBanknoteFlipsItPinchZoomsAndPanMovesIt()
    {
        NewRun();
        Open("1000", "2010");
        var s = AllSigns();
        var imp = s.AllSignsSceneImposer;
        var at = new Vector2(540, 900);
        // Raises a gesture and returns the side afterwards, so each call shows whether it flipped
        // the note.
        Func<string, object, string> raise = (g, info) => { SimpleGesture.Raise(g, info); return TransferObject.Side; };
        Assert.Equal("1", raise("SwipeUp", new GestureInfoSwipe { firstPosition = at }));   // no pointer-down on the note yet
        Input.Touches.Add(new Touch { position = at });
        // A pointer-down on the note, with a touch at the swipe's start point, makes the next
        // swipe count.
        s.OnBanknoteImagePointerDown();
        Input.Touches.Clear();
        Assert.Equal("2", raise("SwipeUp", new GestureInfoSwipe { firstPosition = at }));
        // Side 2 of the 1000 (2010) note shows the single circle 30.
        Assert.Equal(new long[] { 30 }, Circles(s));
        Assert.Equal("2", raise("SwipeLeft", new GestureInfoSwipe { firstPosition = at }));   // sideways only in landscape

        raise("Stretch", new GestureInfoZoom { deltaDistance = 300, center = new Vector2(540, 960) });
        // A stretch of 300 sets ZoomCf to 400, hides the rotate button and shows the static rotate
        // button.
        Assert.Equal((400f, false, true), (imp.ZoomCf, imp.RotateButton.activeSelf, imp.StaticRotateButton.activeSelf));
        Assert.Equal("2", raise("SwipeDown", new GestureInfoSwipe { firstPosition = at }));   // zoomed in: no flip
        var left = ((RectTransform)imp.CanvasTouchContent.transform).offsetMin.x;
        raise("Pan", new GestureInfoPan { firstPosition = at, deltaDirection = new Vector2(30, 0) });
        // A pan of 30 moves the content's left edge by 40 (checked to three decimals).
        Assert.Equal(40f, ((RectTransform)imp.CanvasTouchContent.transform).offsetMin.x - left, 3);
        raise("Pinch", new GestureInfoZoom { deltaDistance = 600, center = new Vector2(540, 960) });
        // A pinch of 600 returns ZoomCf and DeltaX to zero and brings the rotate button back.
        Assert.Equal((0f, 0f, true), (imp.ZoomCf, imp.DeltaX, imp.RotateButton.activeSelf));
    }
}
