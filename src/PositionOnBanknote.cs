using Assets.Scripts;
using UnityEngine;
using OpenCVForUnity;

/// <summary>
/// Places this element on the banknote each frame. Y comes from a margin-inset proportion of the
/// parent's height. X comes from a proportion along a band of the parent canvas's height divided by
/// BanknoteRatio.
/// </summary>
public class PositionOnBanknote : MonoBehaviour
{
    public float VericalMargin;
    public float HorizontalMargin;
    public float VericalProportion = 0.5f;
    public float HorizontalProportion = 0.5f;
    public float BanknoteRatio = 2.3f;
    private Canvas CanvasContainer;

    // Use this for initialization
    void Start()
    {
        CanvasContainer = transform.parent.gameObject.GetComponent<Canvas>();
    }

    void Update()
    {
        float y;

        var rect = (RectTransform)transform;
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.zero;
        transform.localPosition = Vector3.zero;

        var rectContainer = (RectTransform)transform.parent.transform;
        float heightContainer = rectContainer.rect.height;

        // VericalProportion 0 puts the element at the top inner edge and 1 at the bottom. For
        // example, a height of 1000, a margin of 50 and a proportion of 0 give y = 500 - 50 - 0 =
        // 450.
        y = heightContainer / 2 - VericalMargin - (heightContainer - VericalMargin * 2) * VericalProportion;

        //Canvas объект квдрат, по этой отношению ширины к высоте нужно определить верхные отступы коте=орые проявили себя в кадре с банкнотой
        var canvasRect = (RectTransform)CanvasContainer.transform;
        float canvasWidthContainer = canvasRect.rect.width;
        float canvasHeightContainer = canvasRect.rect.height / BanknoteRatio;
        // The banknote band is centred in the canvas width. For example, a width of 1000, a height
        // of 1000 and a ratio of 2.3 give a band of about 435 and a margin of about 283.
        float topMargin = (canvasWidthContainer - canvasHeightContainer) / 2;
        float horizontalPosition = -canvasWidthContainer / 2 + topMargin + canvasHeightContainer * HorizontalProportion;

        transform.localPosition = new Vector3(horizontalPosition, y, 0);
    }
}
