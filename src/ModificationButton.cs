/*
 * Shows its Modification string as the label and, on click, passes that string to
 * AllSignsScene.UpdateModification; IsActive switches the label between the bold and normal fonts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModificationButton : MonoBehaviour
{
    public AllSignsScene AllSignsSceneScript;
    public Text TextEl;
    public string Modification;

    public Font BoldFont;
    public Font NormalFont;

    private bool _isActive;
    public bool IsActive
    {
        get
        {
            return _isActive;
        }
        // Setting the flag also swaps the font at once, so both fonts should be assigned.
        set
        {
            _isActive = value;
            TextEl.font = value ? BoldFont : NormalFont;
        }
    }

    // Use this for initialization
    public void Start()
    {
        InitText();
    }

    /// <summary>
    /// Public so the label can be refreshed after Modification changes.
    /// </summary>
    public void InitText()
    {
        TextEl.text = Modification;
    }

    public void OnModificationButtonClick()
    {
        // With no scene script assigned, a click does nothing.
        if (AllSignsSceneScript != null)
        {
            AllSignsSceneScript.UpdateModification(Modification);
        }

    }

}
