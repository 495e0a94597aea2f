/*
 * Applies screen orientation rules through Unity's Screen settings. InitAutoRotate follows the
 * saved AutoRotateMode, while the other two methods force fixed rotation states whatever the
 * settings say.
 */
using SettingsScene = Assets.Scenes.SettingsScene;
using UnityEngine;

public static class AutoRotateInitier
{
    public static void InitAutoRotate()
    {
        switch (SettingsScene.AppSettings.AutoRotateMode)
        {
            // Auto allows portrait and both landscapes, but not upside-down portrait.
            case AutoRotateMode.Auto:
                var value = true;
                Screen.autorotateToPortrait = value;
                Screen.autorotateToLandscapeRight = Screen.autorotateToLandscapeLeft = value;
                Screen.autorotateToPortraitUpsideDown = false;
                Screen.orientation = ScreenOrientation.AutoRotation;
                break;
            // Fixed modes turn off every autorotate flag and lock one orientation; any other mode
            // value leaves the screen unchanged.
            case AutoRotateMode.Portrait:
                value = false;
                Screen.autorotateToPortrait = value;
                Screen.autorotateToPortraitUpsideDown = value;
                Screen.autorotateToLandscapeRight = Screen.autorotateToLandscapeLeft = value;
                Screen.orientation = ScreenOrientation.Portrait;
                break;
            case AutoRotateMode.Landscape:
                value = false;
                Screen.autorotateToPortrait = value;
                Screen.autorotateToPortraitUpsideDown = value;
                Screen.autorotateToLandscapeRight = Screen.autorotateToLandscapeLeft = value;
                Screen.orientation = ScreenOrientation.LandscapeLeft;
                break;
        }
    }

    /// <summary>
    /// Turns the autorotation flags off without changing Screen.orientation.
    /// </summary>
    public static void BlockAutoRotate()
    {
        var value = false;
        Screen.autorotateToPortrait = value;
        Screen.autorotateToPortraitUpsideDown = value;
        Screen.autorotateToLandscapeRight = Screen.autorotateToLandscapeLeft = value;
    }

    /// <summary>
    /// Enables both landscapes only, and does not set Screen.orientation itself.
    /// </summary>
    public static void InitLandscapeAutoRotate()
    {
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToLandscapeLeft = true;
    }
}
