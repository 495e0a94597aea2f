/*
 * Handles pinch-zoom, drag and taps on a banknote view through a coroutine loop that reads touches
 * every frame. Two fingers rescale within MinScale and MaxScale and counter-scale the marker
 * children so their on-screen size stays steady. One finger drags only while zoomed past 1.1, and
 * a tap then waits briefly to tell a single tap from a double tap. Crossing the 1.1 threshold
 * hides or restores the surrounding controls through Animator states. _isAllHidden and
 * _isButtonOnBanknoteVisible record which fades were played last, so repeated calls don't replay
 * them. Child canvases are looked up by exact name each time, and Find returns null for a renamed
 * child.
 */
using UnityEngine;
using System.Collections;

public class PinchZoom : MonoBehaviour
{
    /// <summary>
    /// Applied per pixel of change in finger distance; spreading the fingers by 200 px at 0.001
    /// adds 0.2 to the scale.
    /// </summary>
    public float ZoomSpeed = 0.001f;
    public float MinScale = 0.3f;
    public float MaxScale = 3f;
    public Canvas ModificationsCanvas;

    private bool _isAllHidden = false;
    private bool _isButtonOnBanknoteVisible = false;

    private bool _isOneTouch;
    private bool _isDoubleTouch;
    /// <summary>
    /// Seconds the tap handler waits for a second tap.
    /// </summary>
    private float doubleClickTimeLimit = 0.25f;

    /// <summary>
    /// Refreshed at the top of each loop pass and read by Rescale and Move.
    /// </summary>
    private float currentScale;

    protected void Start()
    {
        StartCoroutine(InputListener());
    }

    IEnumerator InputListener()
    {
        // Start runs only once, so the loop is not restarted after the component is disabled.
        while (enabled)
        {
            //текущее значение масштаба
            currentScale = transform.GetComponent<RectTransform>().localScale.x;

            // With no fingers down and the view near unzoomed, it snaps back to the center.
            if (Input.touchCount == 0 && currentScale < 1.1)
            {
                transform.localPosition = Vector3.zero;
            }

            if (Input.touchCount == 2)
            {
                Rescale();
            }
            else if (Input.touchCount == 1 && currentScale > 1.1)
            {
                // Dragging is allowed only when zoomed past 1.1; at lower scales a single finger
                // does nothing.
                Move();

                if (Input.touchCount == 1)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        // Yielding the nested coroutine pauses this loop for up to
                        // doubleClickTimeLimit, so no drag or pinch is handled until the tap is
                        // classified.
                        yield return ClickEvent();
                    }
                }
            }
            yield return null;
        }
    }

    IEnumerator ClickEvent()
    {
        //pause before double click 
        yield return new WaitForEndOfFrame();
        // Time is summed from Time.deltaTime; at 60 fps about 15 frames fit into 0.25 s.
        float elapsed = 0f;

        while (elapsed < doubleClickTimeLimit)
        {
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    // A tapCount of 2 marks a quick repeat tap, which resets the view.
                    if (Input.GetTouch(0).tapCount == 2)
                    {
                        DoubleClick();
                        yield break;
                    }
                }
            }
            elapsed += Time.deltaTime;
            yield return null;
        }
        // If no second tap arrives in time, the tap counts as a single tap.
        SingleClick();
    }
    void SingleClick()
    {
        // Acts only once the finger is lifted; a finger still held when the wait ends toggles
        // nothing.
        if (Input.touchCount == 0)
        {
            // The flag is set true after FadeOut and false after FadeIn, the same pairing
            // HideAlmostAll and UnhideAlmostAll use, so each tap plays the opposite state to the
            // last one.
            if (_isButtonOnBanknoteVisible)
            {
                transform.Find("Canvas [Signs on banknote]").GetComponent<Animator>().Play("FadeIn");
                _isButtonOnBanknoteVisible = false;
            }
            else
            {
                transform.Find("Canvas [Signs on banknote]").GetComponent<Animator>().Play("FadeOut");
                _isButtonOnBanknoteVisible = true;
            }
        }
    }
    void DoubleClick()
    {
        ReturnToDefaults();
    }

    void HideAlmostAll()
    {
        // Rescale calls this on every pinch frame above 1.1, and the guard lets the animations
        // play only once.
        if (!_isAllHidden)
        {
            ModificationsCanvas.GetComponent<Animator>().Play("Modifications Canvas BgFadeOut Animation");
            transform.Find("Canvas [Sign buttons]").GetComponent<Animator>().Play("FadeIn");
            transform.Find("Canvas [Loupe]").GetComponent<Animator>().Play("FadeIn");
            transform.Find("Canvas [Rotate]").GetComponent<Animator>().Play("FadeIn");
            transform.Find("Canvas [Signs on banknote]").GetComponent<Animator>().Play("FadeOut");
            _isButtonOnBanknoteVisible = true;
            _isAllHidden = true;
        }
    }

    void UnhideAlmostAll()
    {
        // In the same way, this acts only once when the scale returns to 1.1 or below.
        if (_isAllHidden)
        {
            ModificationsCanvas.GetComponent<Animator>().Play("Modifications Canvas BgFadeIn Animation");
            transform.Find("Canvas [Sign buttons]").GetComponent<Animator>().Play("FadeOut");
            transform.Find("Canvas [Loupe]").GetComponent<Animator>().Play("FadeOut");
            transform.Find("Canvas [Rotate]").GetComponent<Animator>().Play("FadeOut");
            _isAllHidden = false;

            // Brings the markers back only if the last state played on them was FadeOut.
            if (_isButtonOnBanknoteVisible)
            {
                transform.Find("Canvas [Signs on banknote]").GetComponent<Animator>().Play("FadeIn");
                _isButtonOnBanknoteVisible = false;
            }
        }
    }

    void Rescale()
    {
        _isDoubleTouch = true;
       
        Touch touch0 = Input.GetTouch(0);
        Touch touch1 = Input.GetTouch(1);

        // Last frame's positions come from subtracting deltaPosition.
        Vector2 oldTouchPos1 = touch0.position - touch0.deltaPosition;
        Vector2 oldTouchPos2 = touch1.position - touch1.deltaPosition;

        float oldTouchDistance = (oldTouchPos1 - oldTouchPos2).magnitude;
        float currentTouchDistance = (touch0.position - touch1.position).magnitude;

        // Positive when the fingers move together, so the scale shrinks; scale 1.5 with fingers
        // 100 px closer at ZoomSpeed 0.001 gives 1.4.
        float deltaDistance = oldTouchDistance - currentTouchDistance;

        float scale = currentScale - deltaDistance * ZoomSpeed;

        if (scale < MinScale)
        {
            scale = MinScale;
        }
        if (scale > MaxScale)
        {
            scale = MaxScale;
        }

        // The two-argument Vector3 leaves z at 0.
        transform.localScale = new Vector3(scale, scale);

        var childrenList = new System.Collections.Generic.List<GameObject>();
        foreach (Transform child in transform.Find("Canvas [Signs on banknote]").transform) {
            childrenList.Add(child.gameObject);
        }

        childrenList.ForEach((GameObject child) => {
            // Each marker gets 1.3 / scale, so at scale 2 it is 0.65 and scale times marker stays
            // 1.3.
            child.transform.localScale = new Vector3(0.3f / scale + 1f / scale, 0.3f / scale + 1f / scale);
        });

        // 1.1 is the same threshold the loop uses for dragging and recentering.
        if (scale > 1.1)
        {
            HideAlmostAll();
        }
        else
        {
            UnhideAlmostAll();
        }
    }

    void Move()
    {
        Touch touch = Input.GetTouch(0);
        Vector2 currentPos = touch.position;
        Vector2 previousPos = touch.position - touch.deltaPosition;
        Vector2 delta = currentPos - previousPos;

        // Each axis is bounded by half the screen size times the scale; a width of 1080 at scale 2
        // allows x within ±1080. If any bound fails, the whole delta is dropped, not clamped.
        if (transform.localPosition.x + delta.x < (Screen.width * 0.5f) * currentScale)
        {
            if (transform.localPosition.x + delta.x > -(Screen.width * 0.5f) * currentScale)
            {
                if (transform.localPosition.y + delta.y < (Screen.height * 0.5f) * currentScale)
                {
                    if (transform.localPosition.y + delta.y > -(Screen.height * 0.5f) * currentScale)
                    {
                        //Применяем смещение
                        transform.localPosition = (Vector2)transform.localPosition + delta;
                        _isOneTouch = true;
                        _isDoubleTouch = false;
                    }
                }
            }
        }
    }

    void ReturnToDefaults()
    {
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        // Restores the center pivot along with position and scale.
        transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        // The markers take the counter-scale Rescale gives at scale 1.
        foreach (Transform child in transform.Find("Canvas [Signs on banknote]").transform)
        {
            child.localScale = new Vector3(1.3f, 1.3f);
        }
        // UnhideAlmostAll acts only if the controls were hidden.
        UnhideAlmostAll();
    }
}
