/*
 * Swaps a RawImage's texture once on Start: NightModeTexture when AppSettings.NightMode is on,
 * otherwise DefaultTexture. An unassigned field leaves the image without a texture.
 */
using Assets.Resources;
using Assets.Scenes.SettingsScene;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class InitRawImageByNightMode : MonoBehaviour
{
    public RawImage RawImage;
    public Texture2D DefaultTexture;
    public Texture2D NightModeTexture;

    public void Start()
    {
        var isNightMode = AppSettings.NightMode;

        if (isNightMode)
        {
            this.RawImage.texture = this.NightModeTexture;
        }
        else
        {
            this.RawImage.texture = this.DefaultTexture;
        }
    }
}
