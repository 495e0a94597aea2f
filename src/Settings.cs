/*
 * Loads stored preferences into the settings toggles and labels when the scene wakes, then saves
 * each toggle change back to PlayerPrefs. Values are written to the toggles before the listeners
 * are added, so the setup does not run the change handlers. Switching night mode also re-runs the
 * colour setup of the night-mode components in the scene. Three click handlers load other scenes.
 */
using System.Linq;
using Assets.Resources.StringResources;
using Assets.Scenes.FirstScene;
using Assets.Scenes.SettingsScene;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    public Toggle HelpsToggle;
    public Toggle AudioToggle;
    public Toggle NightModeToggle;
    public Toggle DebugToggle;

    public GameObject CurrentLangString;
    public GameObject CurrentAutoRotateString;

    // Use this for initialization
    void Awake()
    {
        // Setup Helps
        var helpsDisabled = PlayerPrefs.GetInt("HelpsDiasbled");
        // The key stores the opposite of the toggle; a missing key reads as 0, so helps start
        // switched on.
        if (HelpsToggle != null)
        {
            HelpsToggle.isOn = !(helpsDisabled == 1);
        }

        // Setup Debug
        var isDebug = PlayerPrefs.GetInt("IsDebug");
        if (DebugToggle != null)
        {
            DebugToggle.isOn = isDebug == 1;
        }

        // Setup audio
        AudioToggle.isOn = AppSettings.AudioMode;

        // Setup Night mode
        var isNightMode = PlayerPrefs.GetInt("IsNightMode");
        if (NightModeToggle != null)
        {
            NightModeToggle.isOn = isNightMode == 1;
        }

        // Screen sleep mode disabled (тогда устройство не будет отключаться само и работать в фоне)
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Black color status bar
        FullScreenMode.SetStatusBarTextColor(true);

        // Listeners
        if (HelpsToggle != null)
        {
            // The toggle's new value is ignored here, because each handler reads isOn itself.
            HelpsToggle.onValueChanged.AddListener((on) =>
            {
                HelpsToggleCahnged();
            });
        }

        if (AudioToggle != null)
        {
            AudioToggle.onValueChanged.AddListener((on) =>
            {
                AudioToggleCahnged();
            });
        }

        if (NightModeToggle != null)
        {
            NightModeToggle.onValueChanged.AddListener((on) =>
            {
                NightModeToggleCahnged();
            });
        }
        if (DebugToggle != null)
        {
            DebugToggle.onValueChanged.AddListener((on) =>
            {
                DebugToggleCahnged();
            });
        }

        CurrentLangString.GetComponent<Text>().text = GetCurrentLang();
        CurrentAutoRotateString.GetComponent<Text>().text = GetCurrentAutoRotate();
    }

    private string GetCurrentLang()
    {
        // With no stored Language key, 1000 is cast instead; any value that matches no case gives
        // an empty label.
        var currentLang = PlayerPrefs.HasKey("Language") ? PlayerPrefs.GetInt("Language") : 1000;

        switch ((Language)currentLang)
        {
            case Language.Rus:
                return "Русский";
            case Language.Eng:
                return "English";
            case Language.Auto:
                return StringResourcesHelper.GetResource(StringResources.Auto);
        }

        return string.Empty;
    }

    private string GetCurrentAutoRotate()
    {
        switch (AppSettings.AutoRotateMode)
        {
            case AutoRotateMode.Portrait:
                return StringResourcesHelper.GetResource(StringResources.Portrait);
            case AutoRotateMode.Landscape:
                return StringResourcesHelper.GetResource(StringResources.Landscape);
            case AutoRotateMode.Auto:
                return StringResourcesHelper.GetResource(StringResources.Auto);
        }

        return string.Empty;
    }

    private void HelpsToggleCahnged()
    {
        bool isHelpsActive = HelpsToggle.isOn;
        // SetSignCheckHelp runs before the new value is saved, so it still sees the previous
        // setting.
        SetSignCheckHelp(isHelpsActive);
        PlayerPrefs.SetInt("HelpsDiasbled", isHelpsActive ? 0 : 1);
    }

    /// <summary>
    /// The SignCheckHelpsHide key is removed only when helps were disabled and are being switched
    /// back on.
    /// </summary>
    private void SetSignCheckHelp(bool newValue)
    {
        if (PlayerPrefs.GetInt("HelpsDiasbled") == 1 && newValue)
        {
            if (PlayerPrefs.HasKey("SignCheckHelpsHide"))
            {
                PlayerPrefs.DeleteKey("SignCheckHelpsHide");
            }
        }
    }

    private void DebugToggleCahnged()
    {
        bool isDebugActive = DebugToggle.isOn;
        PlayerPrefs.SetInt("IsDebug", isDebugActive ? 1 : 0);
    }

    private void AudioToggleCahnged()
    {
        bool isAudioModeActive = AudioToggle.isOn;
        // The audio choice is stored under IsAudioMode, while Awake reads the toggle's start value
        // from AppSettings.AudioMode.
        PlayerPrefs.SetInt("IsAudioMode", isAudioModeActive ? 1 : 0);
    }

    private void NightModeToggleCahnged()
    {
        bool isNightModeActive = NightModeToggle.isOn;
        PlayerPrefs.SetInt("IsNightMode", isNightModeActive ? 1 : 0);
        UpdateNightMode();
    }

    private void UpdateNightMode()
    {
        // Calls Start again on every active instance of the three night-mode colour components, so
        // they run their setup with the newly stored value. It then sets the status bar text
        // colour again.
        FindObjectsOfType<InitColorByNightMode>().ToList().ForEach(item => item.Start());
        FindObjectsOfType<InitImageColorByNightMode>().ToList().ForEach(item => item.Start());
        FindObjectsOfType<InitTextColorByNightMode>().ToList().ForEach(item => item.Start());
        FullScreenMode.SetStatusBarTextColor(true);
    }

    public void OnLanguageClick()
    {
        SceneManager.LoadScene("SettingsLanguageScene");
    }

    public void OnAutoRotateClick()
    {
        SceneManager.LoadScene("SettingsAutoRotateScene");
    }

    public void OnSupportClick()
    {
        SceneManager.LoadScene("SupportScene");
    }

    void Update()
    {

    }
}
