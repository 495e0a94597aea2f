/*
 * At start, sizes this RectTransform to its parent's rect, swapping width and height when IsRotate
 * is set.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
public class SetSizesFromParrent : MonoBehaviour
{
    public bool IsRotate;

    private void Start()
    {
        // The parent must carry a RectTransform, and its size is read only once, so later parent
        // resizes are not followed.
        var parentRealWidth = transform.parent.transform.GetComponent<RectTransform>().rect.width;
        var parentRealHeight = transform.parent.transform.GetComponent<RectTransform>().rect.height;

        if (IsRotate)
        {
            // For example, a 1080×1920 parent gives a 1920×1080 sizeDelta.
            transform.GetComponent<RectTransform>().sizeDelta = new Vector2(parentRealHeight, parentRealWidth);
        }
        else
        {
            transform.GetComponent<RectTransform>().sizeDelta = new Vector2(parentRealWidth, parentRealHeight);
        }
    }

    private void Update()
    {
    }
}
