/*
 * Colours the four corner images of a frame together; Start makes them white.
 */
using UnityEngine;
using UnityEngine.UI;

public class BnkBorderController : MonoBehaviour
{
    public RawImage Corner1;
    public RawImage Corner2;
    public RawImage Corner3;
    public RawImage Corner4;

    // Use this for initialization
    public void Start()
    {
        SetColorToCorners(Color.white);
    }

    public void SetColorToCorners(Color newColor)
    {
        SetColorToCorner(Corner1, newColor);
        SetColorToCorner(Corner2, newColor);
        SetColorToCorner(Corner3, newColor);
        SetColorToCorner(Corner4, newColor);
    }

    public void SetColorToCorner(RawImage corner, Color newColor)
    {
        if (corner == null) return;
        // Unassigned corners are skipped, and a corner is written only when its colour actually
        // changes.
        if (corner.color != newColor)
        {
            corner.color = newColor;
        }
    }
}
