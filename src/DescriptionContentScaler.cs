/*
 * Keeps the description container's height equal to the name and description heights plus 30 units
 * before each, e.g. 40 and 200 give 300, and writes sizeDelta only when that height changes.
 */
using UnityEngine;

public class DescriptionContentScaler : MonoBehaviour {

    public GameObject Name;
    public GameObject Description;
    public GameObject DescriptionContent;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        UpdateDescriptionContentSize();
    }

    private void UpdateDescriptionContentSize()
    {
        var newHeight = 30 + Name.GetComponent<RectTransform>().rect.height +
                         30 + Description.GetComponent<RectTransform>().rect.height;

        if (Mathf.Abs(DescriptionContent.GetComponent<RectTransform>().rect.height - newHeight) < 0.0001)
        {
            return;
        }

        DescriptionContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, newHeight);
    }

}
