/*
 * At start, sizes the title and description text boxes to the scroll view's width minus the layout
 * group's left and right padding, keeping their current heights. For example, a 900-wide scroll
 * view with 40 padding on each side gives 820.
 */
using UnityEngine;
using UnityEngine.UI;

public class StaticSignDescriptionPanelController : MonoBehaviour {

    public GameObject ScrollView;
    public GameObject DescriptionContent;
    public Text Title;
    public Text Description;

	// Use this for initialization
	void Start ()
    {
        var scrollViewWidth = ScrollView.GetComponent<RectTransform>().rect.width;
        var contentVert = DescriptionContent.GetComponent<VerticalLayoutGroup>();
        var textWidth = scrollViewWidth - contentVert.padding.left - contentVert.padding.right;

        var rt = Title.GetComponent<RectTransform>().rect;
        Title.GetComponent<RectTransform>().sizeDelta = new Vector2(textWidth, rt.height);

        rt = Description.GetComponent<RectTransform>().rect;
        Description.GetComponent<RectTransform>().sizeDelta = new Vector2(textWidth, rt.height);
    }
}
