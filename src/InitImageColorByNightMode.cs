/*
 * Tints a UI Image once on Start from AppSettings.NightMode. Night mode uses NightModeColor, by
 * default RGB 23, 53, 66 on a 0..255 scale; otherwise it uses DefaultColor, white. A later setting
 * change needs a restart of the component.
 */
using Assets.Resources;
using Assets.Scenes.SettingsScene;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class InitImageColorByNightMode : MonoBehaviour
{
    public Image Image;
    public Color DefaultColor = Color.white;
    public Color NightModeColor = new Color(23.0f/255.0f, 53.0f / 255.0f, 66.0f / 255.0f);

    public void Start()
    {
        var isNightMode = Assets.Scenes.SettingsScene.AppSettings.NightMode;

        if (isNightMode)
        {
            this.Image.color = this.NightModeColor;
        }
        else
        {
            this.Image.color = this.DefaultColor;
        }
    }
}
