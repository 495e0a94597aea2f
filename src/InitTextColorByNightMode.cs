/*
 * Colors a legacy UI Text once on Start: NightModeColor (white by default) when
 * AppSettings.NightMode is on, otherwise DefaultColor (black). A later setting change needs a
 * restart of the component.
 */
using Assets.Resources;
using Assets.Scenes.SettingsScene;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class InitTextColorByNightMode : MonoBehaviour
{
    public Text TextEl;
    public Color DefaultColor = Color.black;
    public Color NightModeColor = Color.white;

    public void Start()
    {
        var isNightMode = Assets.Scenes.SettingsScene.AppSettings.NightMode;

        if (isNightMode)
        {
            this.TextEl.color = this.NightModeColor;
        }
        else
        {
            this.TextEl.color = this.DefaultColor;
        }
    }
}
