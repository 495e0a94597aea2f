/*
 * Sets the camera's background color once on Start: NightModeColor (white by default) when
 * AppSettings.NightMode is on, otherwise DefaultColor (black). Later changes to night mode apply
 * only when this component starts again.
 */
using Assets.Resources;
using Assets.Scenes.SettingsScene;
using Assets.Scripts;
using UnityEngine;

public class InitCameraColorByNightMode : MonoBehaviour
{
    public Camera CameraEl;
    public Color DefaultColor = Color.black;
    public Color NightModeColor = Color.white;

    public void Start()
    {
        var isNightMode = Assets.Scenes.SettingsScene.AppSettings.NightMode;

        if (isNightMode)
        {
            this.CameraEl.backgroundColor = this.NightModeColor;
        }
        else
        {
            this.CameraEl.backgroundColor = this.DefaultColor;
        }
    }
}
