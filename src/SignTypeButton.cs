/*
 * Styles a sign-type tab's text and selection border in three looks: selected, not selected, and
 * highlighted during shaking. Each look comes in day or night colors, picked from
 * AppSettings.NightMode. Setting IsAvailable to false greys the text, switches to the unselected
 * font and hides the border. The pointer handlers then keep that look instead of giving press
 * feedback. NightMode is read at each call, so a mode change appears only with the next styling
 * call.
 */
using Assets.Scenes.SettingsScene;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts;

public class SignTypeButton : MonoBehaviour
{
    public SignType SignType;
    private bool _isAvailable;
    public GameObject SelectedBorder;
    public Text TextEl;
    public Color PressedColor;
    public Color DefaultColor;
    public Color NotAvailableColor;
    public Color DynamicSelectedColor;

    public Color NightPressedColor;
    public Color NightDefaultColor;
    public Color NightNotAvailableColor;
    public Color NightDynamicSelectedColor;

    public Font SelectedFont;
    public Font NotSelectedFont;

    /// <summary>
    /// Setting true only restores the default color; the font and border keep whatever they had.
    /// </summary>
    public bool IsAvailable
    {
        get { return _isAvailable; }
        set
        {
            _isAvailable = value;

            if(_isAvailable)
                TextEl.color = AppSettings.NightMode ? NightDefaultColor : DefaultColor;
            else
            {
                TextEl.color = AppSettings.NightMode ? NightNotAvailableColor : NotAvailableColor;
                TextEl.font = NotSelectedFont;
                SelectedBorder.gameObject.SetActive(false);
           }
        }
    }

    /// <summary>
    /// An available button gets the pressed color while held, and OnPointerUp and OnPointerExit
    /// restore the default.
    /// </summary>
    public void OnPointerDown()
    {
        if (!IsAvailable)
        {
            TextEl.color = AppSettings.NightMode ? NightNotAvailableColor : NotAvailableColor;
            SelectedBorder.gameObject.SetActive(false);
        }
        else
        {
            TextEl.color = AppSettings.NightMode ? NightPressedColor : PressedColor;
        }
    }

    public void OnPointerUp()
    {
        // The unavailable branch reapplies the grey and hides the border on every pointer event.
        if (!IsAvailable)
        {
            TextEl.color = AppSettings.NightMode ? NightNotAvailableColor : NotAvailableColor;
            SelectedBorder.gameObject.SetActive(false);
        }
        else
        {
            TextEl.color = AppSettings.NightMode ? NightDefaultColor : DefaultColor;
        }
    }
    public void OnPointerExit()
    {
        if (!IsAvailable)
        {
            TextEl.color = AppSettings.NightMode ? NightNotAvailableColor : NotAvailableColor;
            SelectedBorder.gameObject.SetActive(false);
        }
        else
        {
            TextEl.color = AppSettings.NightMode ? NightDefaultColor : DefaultColor;
        }
    }

    public void ActivateSignType()
    {
        // Selection uses the selected font and a border tinted with the default text color.
        TextEl.font = SelectedFont;
        TextEl.color = AppSettings.NightMode ? NightDefaultColor : DefaultColor;
        SelectedBorder.gameObject.SetActive(true);
        SelectedBorder.GetComponent<RawImage>().color = AppSettings.NightMode ? NightDefaultColor : DefaultColor;
    }

    public void DeActivateSignType()
    {
        TextEl.font = NotSelectedFont;
        TextEl.color = AppSettings.NightMode ? NightDefaultColor : DefaultColor;
        SelectedBorder.gameObject.SetActive(false);
        SelectedBorder.GetComponent<RawImage>().color = AppSettings.NightMode ? NightDefaultColor : DefaultColor;
    }

    public void ActivateSignTypeInDynamic()//Подцветка что знак есть на кнопке во время тряски
    {
        // Keeps the unselected font but shows the border in DynamicSelectedColor, so this look
        // differs from a selected tab by font and border color.
        TextEl.font = NotSelectedFont;
        TextEl.color = AppSettings.NightMode ? NightDefaultColor : DefaultColor;
        SelectedBorder.gameObject.SetActive(true);
        SelectedBorder.GetComponent<RawImage>().color = AppSettings.NightMode ? NightDynamicSelectedColor : DynamicSelectedColor;
    }
}
