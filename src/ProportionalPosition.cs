/*
 * Places a label inside its parent at a margin-based vertical proportion and at a fixed indent
 * from the left or right edge. It then draws a line from the label toward a point on the banknote
 * area of the parent canvas. Start finds the parent Canvas, instantiates the line prefab from
 * Resources under it and plays the fade-out state. OnGUI then repositions the label and the line
 * on every GUI event. The line's color copies the label's first child RawImage at half alpha.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;
using OpenCVForUnity;

public class ProportionalPosition : MonoBehaviour
{
    public IndentSide IndentSide;
    public float IndentValue;
    public float VericalMargin;
    public float HorizontalMargin; 
    public float VericalProportion  = 0.5f;
    public float HorizontalProportion  = 0.5f;
    public float BanknoteRatio = 2.3f;
    private Canvas _canvasContainer;
    public GameObject LineGo;

    // Use this for initialization
    void Start()
    {
        _canvasContainer = transform.parent.gameObject.GetComponent<Canvas>();

        // Resources.Load reads from a Resources folder; if the prefab is not at this path, the
        // cast yields null.
        LineGo = Instantiate(Resources.Load("Prefabs/RawImage [Line]") as GameObject, _canvasContainer.transform);

        GetComponent<Animator>().Play("SignFadeOutAnimation");
    }

    /// <summary>
    /// OnGUI can run several times a frame, so this layout work repeats on each GUI event.
    /// </summary>
    void OnGUI()
    {
        var rect = (RectTransform) transform;
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.zero;
        transform.localPosition = Vector3.zero;

        var rectContainer = (RectTransform) transform.parent.transform;
        float widthContainer  = rectContainer.rect.width;
        float heightContainer  = rectContainer.rect.height;

        // Example: height 800, margin 40 and proportion 0.5 give y = 400 - 40 - 720 * 0.5 = 0.
        float y = heightContainer/2 - VericalMargin - (heightContainer-VericalMargin*2)*VericalProportion;
        float x;

        if (IndentSide == IndentSide.Left)
        {
            // Width 1000, margin 20 and indent 100 give x = -500 + 20 + 100 = -380.
            x = -widthContainer / 2 + HorizontalMargin + IndentValue;
        }
        else
        {
            // The right side mirrors it: the same inputs give -500 - 20 + 1000 - 100 = 380.
            x = -widthContainer / 2 - HorizontalMargin + widthContainer - IndentValue;
        }

        transform.localPosition = new Vector3(x, y, 0);

        //Расчитать линию
        var canvasRect = (RectTransform)_canvasContainer.transform;
        float canvasWidthContainer = canvasRect.rect.width;
        // The banknote length is the canvas height divided by BanknoteRatio, and topMargin centers
        // it along the width. On a 1000 by 1000 canvas at 2.3 that is about 434.8, with topMargin
        // about 282.6, so proportion 0.5 lands at 0.
        float canvasHeightContainer = canvasRect.rect.height/BanknoteRatio;
        float topMargin = (canvasWidthContainer - canvasHeightContainer) / 2;
        float horizontalPosition = -canvasWidthContainer/2 + topMargin + canvasHeightContainer*HorizontalProportion;
        float lineWidth;

        if (this.IndentSide == IndentSide.Right)
        {
            lineWidth = x - rect.rect.width/2;
        }
        else
        {
            // The same 50 is taken off the line length below.
            lineWidth = (x + rect.rect.width/2) + System.Math.Abs(x - horizontalPosition) - 50;
        }

        LineGo.transform.localPosition = new Vector3(lineWidth, y);
        var lineGoRect = (RectTransform) LineGo.transform;
        // The length is the horizontal gap between label and target minus 50, and the height keeps
        // the prefab's value.
        lineGoRect.sizeDelta = new Vector2(System.Math.Abs(x - horizontalPosition) - 50, lineGoRect.sizeDelta.y);

        var rawImageFirst = LineGo.GetComponent<RawImage>();
        // The label's first child must carry a RawImage.
        var rawImageSecond = transform.GetChild(0).GetComponent<RawImage>();

        rawImageFirst.color = new Color(rawImageSecond.color.r, rawImageSecond.color.g, rawImageSecond.color.b, rawImageSecond.color.a/2);
  
    }
}
