/*
 * Settings screen for choosing the interface language among Auto, Rus and Eng. Awake checks the
 * row that matches AppSettings.CurrentLanguage. A press stores the choice, refreshes the icons and
 * returns to SettingsScene. As in AutoRotateSettings, Auto is stored by deleting the Language key,
 * so the reader's default applies.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LanguageSetting : MonoBehaviour
{
    public GameObject AutoLang;
    public GameObject RusLang;
    public GameObject EngLang;

    /// <summary>
    /// Stops the screen from sleeping and sets the status bar text before the icons are drawn.
    /// </summary>
    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Assets.Scenes.FirstScene.FullScreenMode.SetStatusBarTextColor(true);
        InitIcons();
    }

    private void InitIcons()
    {
        // A stored value other than the three cases matches no branch and leaves the scene's icons
        // untouched.
        switch (Assets.Scenes.SettingsScene.AppSettings.CurrentLanguage)
        {
            case Assets.Scripts.Language.Auto:
                {
                    AutoLang.transform.Find("Icon").GetComponent<RawImage>().texture = Assets.Scripts.TextureManager.GetResourceTexture("Image/Icon/settings/checkRound.png");
                    RusLang.transform.Find("Icon").GetComponent<RawImage>().texture = Assets.Scripts.TextureManager.GetResourceTexture("Image/Icon/settings/uncheckRound.png");
                    EngLang.transform.Find("Icon").GetComponent<RawImage>().texture = Assets.Scripts.TextureManager.GetResourceTexture("Image/Icon/settings/uncheckRound.png");
                    break;
                }
            case Assets.Scripts.Language.Rus:
                {
                    AutoLang.transform.Find("Icon").GetComponent<RawImage>().texture = Assets.Scripts.TextureManager.GetResourceTexture("Image/Icon/settings/uncheckRound.png");
                    RusLang.transform.Find("Icon").GetComponent<RawImage>().texture = Assets.Scripts.TextureManager.GetResourceTexture("Image/Icon/settings/checkRound.png");
                    EngLang.transform.Find("Icon").GetComponent<RawImage>().texture = Assets.Scripts.TextureManager.GetResourceTexture("Image/Icon/settings/uncheckRound.png");
                    break;
                }
            case Assets.Scripts.Language.Eng:
                {
                    AutoLang.transform.Find("Icon").GetComponent<RawImage>().texture = Assets.Scripts.TextureManager.GetResourceTexture("Image/Icon/settings/uncheckRound.png");
                    RusLang.transform.Find("Icon").GetComponent<RawImage>().texture = Assets.Scripts.TextureManager.GetResourceTexture("Image/Icon/settings/uncheckRound.png");
                    EngLang.transform.Find("Icon").GetComponent<RawImage>().texture = Assets.Scripts.TextureManager.GetResourceTexture("Image/Icon/settings/checkRound.png");
                    break;
                }
        }
    }

    public void OnAutoLangPressed()
    {
        SetLanguage(Assets.Scripts.Language.Auto);
    }

    public void OnRusLangPressed()
    {
        SetLanguage(Assets.Scripts.Language.Rus);
    }

    public void OnEngLangPressed()
    {
        SetLanguage(Assets.Scripts.Language.Eng);
    }

    public void OnBackClick()
    {
        SceneManager.LoadScene("SettingsScene");
    }

    /// <summary>
    /// Rus and Eng are written as their enum integers. Auto removes the key instead of storing a
    /// value, so AppSettings.CurrentLanguage falls back to Language.Auto. The key is saved before
    /// SettingsScene loads.
    /// </summary>
    private void SetLanguage(Assets.Scripts.Language lang)
    {
        if (lang == Assets.Scripts.Language.Rus || lang == Assets.Scripts.Language.Eng)
        {
            PlayerPrefs.SetInt("Language", (int)lang);
        }
        else if (PlayerPrefs.HasKey("Language"))
        {
            PlayerPrefs.DeleteKey("Language");
        }
        InitIcons();
        OnBackClick();
    }

    void Update()
    {
        // Escape returns to SettingsScene unless AppHelpsController.IsViewHelps is true, the same
        // guard AutoRotateSettings uses.
        if (!AppHelpsController.IsViewHelps)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnBackClick();
            }
        }
    }
}
