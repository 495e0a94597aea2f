/*
 * At start, colors a TextMeshPro text for night or day mode and, when a font asset is assigned,
 * swaps its font.
 */
using Assets.Scenes.SettingsScene;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
public class InitTMPColorByNightMode : MonoBehaviour
{
    public TextMeshProUGUI TextEl;
    public TMP_FontAsset TMP_Font;
    public Color DefaultColor = Color.black;
    public Color NightModeColor = Color.white;

    public void Start()
    {
        // Read only once, so a later night-mode change does not recolor this text.
        var nightMode = AppSettings.NightMode;

        if (nightMode)
        {
            TextEl.color = NightModeColor;
        }
        else
        {
            TextEl.color = DefaultColor;
        }

        if (TMP_Font != null)
        {
            // After the font is assigned, the font asset and mesh padding are refreshed for it.
            TextEl.font = TMP_Font;
            TextEl.UpdateFontAsset();
            TextEl.UpdateMeshPadding();
        }
    }
}
