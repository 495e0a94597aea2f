using System.Linq;
using UnityEngine;

/// <summary>
/// FirstScene's banknote carousel. Its GalleryElement children stand in a ring, one
/// ScaledStepBetweenItems apart along the scroll axis (x in portrait, y in landscape, as
/// GalleryInputController reads the finger); CurrentPosition turns the ring, and the element
/// nearest it is the top one: drawn last and at full size.
/// </summary>
public class Gallery : MonoBehaviour
{
    public FirstSceneController FirstSceneController;

    /// <summary>
    /// Distance between neighbouring elements, in the canvas' 1440x2560 reference units.
    /// </summary>
    public float ScaledStepBetweenItems = 600;

    private GalleryElement[] _elements;
    private float _currentPosition;

    public GalleryElement TopElement { get; private set; }

    public bool IsHorisontal
    {
        get { return Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight; }
    }

    public float CurrentPosition
    {
        get { return _currentPosition; }
        set
        {
            _currentPosition = value;
            _elements = _elements ?? GetComponentsInChildren<GalleryElement>(true);
            var n = _elements.Length;
            // Offsets from the position wrap into [-n/2, n/2), so the ring has no ends. Elements
            // are laid out farthest first, so the nearest one ends on top.
            var offsets = _elements.Select((e, i) => i - value - n * Mathf.Floor((i - value) / n + 0.5f)).ToArray();
            foreach (var i in Enumerable.Range(0, n).OrderByDescending(i => Mathf.Abs(offsets[i])))
            {
                var rect = (RectTransform)_elements[i].transform;
                var shift = -offsets[i] * ScaledStepBetweenItems;
                var scale = 1 / (1 + Mathf.Abs(offsets[i]) * 0.25f);
                rect.anchoredPosition = IsHorisontal ? new Vector2(0, shift) : new Vector2(shift, 0);
                rect.localScale = new Vector3(scale, scale, 1);
                rect.SetAsLastSibling();
                TopElement = _elements[i];
            }
        }
    }

    void Start()
    {
        CurrentPosition = _currentPosition;
    }

    public float GetNumberDrobPart(float value) { return value - Mathf.Floor(value); }
}
