/*
 * Marker button for one sign. A click reports its SignId to the sign info screen, and the
 * selection flag grows the round image to 120×120 or shrinks it to 80×80.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignMarkController : MonoBehaviour
{
    public long SignId;
    public SignInfoScreen SignInfoScreen;

    public GameObject RoundRawImage;
    
    private bool _isSelected;
    public bool IsSelected
    {
        get { return _isSelected; }
        set
        {
            // Resizes only on an actual change, so Start applies the initial size for the default
            // unselected state.
            if (_isSelected == value)
            {
                return;
            }
               
            _isSelected = value;
            UpdateBtnSize();
        }
    }

    private void UpdateBtnSize()
    {
        RoundRawImage.GetComponent<RectTransform>().sizeDelta = IsSelected ? new Vector2(120, 120) : new Vector2(80, 80);
    }
    
    public void OnSignButtonClick()
    {
        SignInfoScreen.OnSignButtonClick(SignId);
    }

	// Use this for initialization
	void Start ()
    {
        UpdateBtnSize();
    }
}
