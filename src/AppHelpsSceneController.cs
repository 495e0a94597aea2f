/*
 * Drives a help walkthrough spread over several scenes, keeping progress in the static
 * AppHelpsController so the slide index carries across scene loads. Each scene holding this
 * component owns a block of slides starting at SlideStartNum. On Start it clamps the global index
 * into that block, shows the matching slide, updates the Prev button and step text, and adjusts
 * scene objects for that slide. Next, Prev, swipes and Escape change the global index, then either
 * redraw in place or load the scene that owns the new slide.
 */
using Assets.Scripts;
using Assets.Scripts.Audio;
using static Assets.Scripts.DataTransferer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AppHelpsSceneController : MonoBehaviour
{
    public GameObject AppHelpContainer;
    public GameObject StepTextEl;
    public GameObject CloseButton;
    public GameObject PrevButton;

    public string CurrentSceneName;
    public int SlideStartNum;
    public GameObject[] HelpSlides;
    public StatusBarUiMover[] StatusBarUiMovers;

    public void Start()
    {
        // When help mode is off, the container is hidden and no swipe handlers are registered;
        // Update likewise ignores Escape.
        if (!AppHelpsController.IsViewHelps)
        {
            AppHelpContainer.gameObject.SetActive(false);
            return;
        }

        AppHelpContainer.gameObject.SetActive(true);
        ActivateCurrentSlide();
        SimpleGesture.On4AxisSwipeLeft(OnLeftSwipe);
        SimpleGesture.On4AxisSwipeRight(OnRightSwipe);
    }

    private void OnLeftSwipe()
    {
        OnNextClick();
    }

    private void OnRightSwipe()
    {
        // Swiping right on the first slide does nothing, while Escape on the first slide closes
        // the help.
        if (AppHelpsController.CurrentSlide > 0)
            OnPrevClick();
    }

    private void ActivateCurrentSlide()
    {
        // GetCurrentSlideNum must run first because it writes the clamped index back, and every
        // later step reads AppHelpsController.CurrentSlide.
        var currentSlideNum = GetCurrentSlideNum();
        ActivateHelpSlide(currentSlideNum);
        InitPrevButtonState();
        InitStepTextEl();
        UpdateSceneState();
    }

    private void InitPrevButtonState()
    {
        PrevButton.gameObject.SetActive(AppHelpsController.CurrentSlide != 0);
    }

    private void UpdateStatusBarsAddValue(int addValue)
    {
        foreach (var statusBarUiMover in StatusBarUiMovers)
        {
            statusBarUiMover.AddStatusBarValue = addValue;
            statusBarUiMover.InitStatusBar();
        }
    }

    private void UpdateSceneState()
    {
        // Setup here is keyed on the global slide index: on AllSignsScreen, slide 2 offsets the
        // status bars by 270, and every other slide resets the offset to 0.
        if (CurrentSceneName == "AllSignsScreen")
        {
            AllSignsScene allSignsScene = FindObjectOfType<AllSignsScene>() ?? new AllSignsScene();

            if (allSignsScene.DescriptionPanelController.IsShow)
                allSignsScene.DescriptionPanelController.Hide();

            if (AppHelpsController.CurrentSlide == 2 || AppHelpsController.CurrentSlide == 4 ||
                AppHelpsController.CurrentSlide == 5)
                allSignsScene.PanelDescription.gameObject.SetActive(false);

            if (AppHelpsController.CurrentSlide == 2)
                UpdateStatusBarsAddValue(270);
            else
                UpdateStatusBarsAddValue(0);

            if (AppHelpsController.CurrentSlide == 5)
            {
                TransferObject.SelectedSignType = SignType.LumenSign;
                allSignsScene.UpdateCurrentSignType();
            }

            if (AppHelpsController.CurrentSlide == 3)
            {
                allSignsScene.PanelDescription.gameObject.SetActive(true);
                allSignsScene.OnBanknoteInfoCall();
            }
        }

        if (CurrentSceneName == "SignInfoScreen")
        {
            SignInfoScreen signInfoScreen = FindObjectOfType<SignInfoScreen>() ?? new SignInfoScreen();
            if (AppHelpsController.CurrentSlide >= 6 && AppHelpsController.CurrentSlide <= 7)
            {
                signInfoScreen.PauseSignButtonOnClick();
            }
        }

        if (CurrentSceneName == "DetectSceneResultDemo")
        {
            DetectResultSceneController detectResultSceneController =
                FindObjectOfType<DetectResultSceneController>() ?? new DetectResultSceneController();
            if (AppHelpsController.CurrentSlide == 8)
                detectResultSceneController.OnStopAudioClick();
        }
    }

    private void InitStepTextEl()
    {
        var slideQty = AppHelpsController.SlidesCount;
        // The step is one-based, so CurrentSlide 0 with 9 slides passes stepNum 1 and slideQty 9
        // to the StepOf template.
        var stepNum = AppHelpsController.CurrentSlide + 1;
        var stepText = StringResourcesHelper.GetResource(Assets.Resources.StringResources.StringResources.StepOf);
        StepTextEl.GetComponent<Text>().text = string.Format(stepText, stepNum, slideQty);
    }

    private int GetCurrentSlideNum()
    {
        // Converts the global index to a local one and clamps it. Example: SlideStartNum 6 with
        // three slides maps global 4 to 0 and global 10 to 2, then stores 6 or 8 back as the
        // global index. With an empty HelpSlides the local index ends at -1 and no slide is shown.
        var currentSlideNum = AppHelpsController.CurrentSlide - SlideStartNum;
        if (currentSlideNum < 0)
            currentSlideNum = 0;
        if (currentSlideNum >= HelpSlides.Length)
            currentSlideNum = HelpSlides.Length - 1;

        AppHelpsController.CurrentSlide = currentSlideNum + SlideStartNum;

        return currentSlideNum;
    }

    private void ActivateHelpSlide(int currentSlideNum)
    {
        for (var i = 0; i < HelpSlides.Length; i++)
            HelpSlides[i].gameObject.SetActive(i == currentSlideNum);
    }

    public void OnCloseClick()
    {
        var startSceneName = AppHelpsController.GetStartFromScene();
        AppHelpsController.StopHelp();

        SceneManager.LoadScene(startSceneName);
    }

    public void OnNextClick()
    {
        AppHelpsController.IncCurrentSlide();

        var nextSlideSceneName = AppHelpsController.GetCurrentSceneName();

        // The index is incremented before the scene check, so when another scene is loaded its
        // Start picks up the new slide.
        if (nextSlideSceneName == CurrentSceneName)
        {
            ActivateCurrentSlide();
        }
        else
        {
            SceneManager.LoadScene(nextSlideSceneName);
        }
    }

    public void OnPrevClick()
    {
        AppHelpsController.DecCurrentSlide();

        var prevSlideSceneName = AppHelpsController.GetCurrentSceneName();
        if (prevSlideSceneName == CurrentSceneName)
        {
            ActivateCurrentSlide();
        }
        else
        {
            SceneManager.LoadScene(prevSlideSceneName);
        }
    }

    private void Update()
    {
        if (!AppHelpsController.IsViewHelps)
            return;

        // Escape steps back one slide, or closes the help from the first slide.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (AppHelpsController.CurrentSlide == 0)
                OnCloseClick();
            else
                OnPrevClick();
        }
    }
}
