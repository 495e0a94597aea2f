/*
 * Every frame, in the editor too, sets ElTransform's width to MagneeteTo's right inset, which is
 * the negated offsetMax.x, ignoring changes under 1 unit. Example: offsetMax.x of -150 gives a
 * width of 150. The last value starts at -1, so the first pass lays out for any inset of 0 or
 * more.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MagneeteLeftToRight : MonoBehaviour
{
    public RectTransform ElTransform;
    public RectTransform MagneeteTo;

    float lastOffsetRight = -1;

    // Update is called once per frame
    void Update()
    {

        if (this.ElTransform == null || this.MagneeteTo == null)
        {
            return;
        }

        var currentOffsetRight = -this.MagneeteTo.offsetMax.x;

        if (Mathf.Abs(lastOffsetRight - currentOffsetRight) < 1)
        {
            return;
        }

        lastOffsetRight = currentOffsetRight;

        this.ElTransform.sizeDelta = new Vector2(currentOffsetRight, this.ElTransform.sizeDelta.y);
    }
}
