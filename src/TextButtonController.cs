/*
 * Recolors a button's text and icon on pointer down, up and exit. It picks the day or night color
 * pair from AppSettings.NightMode on each call, so a mode change shows on the next pointer event.
 */
using Assets.Scenes.SettingsScene;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
public class TextButtonController : MonoBehaviour
{
    public Text TextEl;
    public Image IconEl;
    public Color PressedColor;
    public Color DefaultColor;
    public Color NightPressedColor;
    public Color NightDefaultColor;

    public void Start()
    {
        // Starts in the released state.
        OnPointerUp();
    }

    public void OnPointerDown()
    {
        TextEl.color = AppSettings.NightMode ? NightPressedColor : PressedColor;
        IconEl.color = AppSettings.NightMode ? NightPressedColor : PressedColor;
    }

    public void OnPointerUp()
    {
        TextEl.color = AppSettings.NightMode ? NightDefaultColor : DefaultColor;
        IconEl.color = AppSettings.NightMode ? NightDefaultColor : DefaultColor;
    }

    /// <summary>
    /// Leaving the button while pressed restores the released colors, the same as lifting the
    /// pointer.
    /// </summary>
    public void OnPointerExit()
    {
        TextEl.color = AppSettings.NightMode ? NightDefaultColor : DefaultColor;
        IconEl.color = AppSettings.NightMode ? NightDefaultColor : DefaultColor;
    }
}
