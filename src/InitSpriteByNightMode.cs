/*
 * Swaps a SpriteRenderer's sprite once on Start: NightModeSprite when AppSettings.NightMode is on,
 * otherwise DefaultSprite. An unassigned field leaves the renderer with no sprite.
 */
using Assets.Resources;
using Assets.Scenes.SettingsScene;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class InitSpriteByNightMode : MonoBehaviour
{
    public SpriteRenderer SpriteRenderer;
    public Sprite DefaultSprite;
    public Sprite NightModeSprite;

    public void Start()
    {
        var isNightMode = AppSettings.NightMode;

        if (isNightMode)
        {
            this.SpriteRenderer.sprite = this.NightModeSprite;
        }
        else
        {
            this.SpriteRenderer.sprite = this.DefaultSprite;
        }
    }
}
