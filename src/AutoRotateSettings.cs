/*
 * Settings screen for choosing the auto-rotate mode from three rows. Awake marks the stored mode
 * with a checked icon. Pressing a row stores the choice in PlayerPrefs, refreshes the icons and
 * loads SettingsScene. Auto is stored as the absence of the key, and AppSettings.AutoRotateMode
 * reads that back as Auto.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AutoRotateSettings : MonoBehaviour
{
    public GameObject AutoRotate;
    public GameObject Portrait;
    public GameObject Landscape;

    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Assets.Scenes.FirstScene.FullScreenMode.SetStatusBarTextColor(true);
        InitIcons();
    }

    private void InitIcons()
    {
        // Reads the key directly with the same Auto default as AppSettings.AutoRotateMode. A
        // stored value outside the three cases matches no branch and leaves the icons as they were
        // set in the scene.
        var mode = (AutoRotateMode)(PlayerPrefs.HasKey("AutoRotateMode")
           ? PlayerPrefs.GetInt("AutoRotateMode")
           : (int)AutoRotateMode.Auto);

        switch (mode)
        {
            case AutoRotateMode.Auto:
                {
                    AutoRotate.transform.Find("Icon").GetComponent<RawImage>().texture = Assets.Scripts.TextureManager.GetResourceTexture("Image/Icon/settings/checkRound.png");
                    Portrait.transform.Find("Icon").GetComponent<RawImage>().texture = Assets.Scripts.TextureManager.GetResourceTexture("Image/Icon/settings/uncheckRound.png");
                    Landscape.transform.Find("Icon").GetComponent<RawImage>().texture = Assets.Scripts.TextureManager.GetResourceTexture("Image/Icon/settings/uncheckRound.png");
                    break;
                }
            case AutoRotateMode.Portrait:
                {
                    AutoRotate.transform.Find("Icon").GetComponent<RawImage>().texture = Assets.Scripts.TextureManager.GetResourceTexture("Image/Icon/settings/uncheckRound.png");
                    Portrait.transform.Find("Icon").GetComponent<RawImage>().texture = Assets.Scripts.TextureManager.GetResourceTexture("Image/Icon/settings/checkRound.png");
                    Landscape.transform.Find("Icon").GetComponent<RawImage>().texture = Assets.Scripts.TextureManager.GetResourceTexture("Image/Icon/settings/uncheckRound.png");
                    break;
                }
            case AutoRotateMode.Landscape:
                {
                    AutoRotate.transform.Find("Icon").GetComponent<RawImage>().texture = Assets.Scripts.TextureManager.GetResourceTexture("Image/Icon/settings/uncheckRound.png");
                    Portrait.transform.Find("Icon").GetComponent<RawImage>().texture = Assets.Scripts.TextureManager.GetResourceTexture("Image/Icon/settings/uncheckRound.png");
                    Landscape.transform.Find("Icon").GetComponent<RawImage>().texture = Assets.Scripts.TextureManager.GetResourceTexture("Image/Icon/settings/checkRound.png");
                    break;
                }
        }
    }

    public void OnAutoPressed()
    {
        SetAutoRotateMode(AutoRotateMode.Auto);
    }

    public void OnPortraitPressed()
    {
        SetAutoRotateMode(AutoRotateMode.Portrait);
    }

    public void OnLandscapePressed()
    {
        SetAutoRotateMode(AutoRotateMode.Landscape);
    }

    public void OnBackClick()
    {
        SceneManager.LoadScene("SettingsScene");
    }

    /// <summary>
    /// The value is saved before SettingsScene is loaded, so that scene reads the new mode.
    /// </summary>
    private void SetAutoRotateMode(AutoRotateMode mode)
    {
        SetPlayerPrefsAutoRotateMode(mode);
        InitIcons();
        OnBackClick();
    }

    /// <summary>
    /// Only Portrait and Landscape are written. Auto, and any other value, deletes the key so every
    /// reader falls back to Auto. Because the method is static, it needs no instance of this
    /// screen.
    /// </summary>
    public static void SetPlayerPrefsAutoRotateMode(AutoRotateMode mode)
    {
        if (mode == AutoRotateMode.Portrait || mode == AutoRotateMode.Landscape)
        {
            PlayerPrefs.SetInt("AutoRotateMode", (int)mode);
        }
        else if (PlayerPrefs.HasKey("AutoRotateMode"))
        {
            PlayerPrefs.DeleteKey("AutoRotateMode");
        }
    }

    void Update()
    {
        // Escape acts as Back, except while AppHelpsController.IsViewHelps is true.
        if (!AppHelpsController.IsViewHelps)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnBackClick();
            }
        }
    }
}
