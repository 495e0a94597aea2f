/*
 * Moves a magnifier canvas over a scaled image and keeps the image's pivot under it. Each Update
 * reads the loupe's anchored position and changes it, either from a one-finger drag after
 * OnPointerDown or, when IsAutoMove is on, by sweeping it between the CoordsBl and CoordsTr
 * bounds. It then writes the position back and sets the scaled image's pivot to the position
 * divided by the image size. Auto sweeping stops on a timer by setting IsPause, whose setter
 * notifies SignInfoScreen. Clearing IsPause or assigning IsAutoMove restarts the timer.
 */
using System;
using UnityEngine;
using Assets.Scripts;

public class LoupeScript : MonoBehaviour
{
    public Canvas CanvasLoupe;
    public Canvas CanvasScaledImage;
    public SignInfoScreen SignInfoScreen;

    /// <summary>
    /// Bottom-left and top-right bounds, in the loupe's anchored coordinates, used by both dragging
    /// and the automatic sweep.
    /// </summary>
    public Vector2 CoordsBl;
    public Vector2 CoordsTr;
    public Vector3? ScaleValue;
    
    public float MoveSpeed;
    /// <summary>
    /// Reference size in portrait; Update swaps the two values in landscape when converting touch
    /// deltas.
    /// </summary>
    public int ScreenWidth;
    public int ScreenHeight;
    
    private float _targetX;
    private float _targetY;
    private bool isMove;
    private Vector3? underFieldMoveVector = null;
    
    public Vector3 SignPictureScale;
    
    /// <summary>
    /// Speed is scaled inversely to the zoom, with 3 as the neutral value. A ScaleValue.x of 6
    /// halves MoveSpeed, and a null ScaleValue leaves it unchanged.
    /// </summary>
    private float _scaledMoveSpeed
    {
        get
        {
            const float beginScaleValue = 3;

            float scaledToScalex = beginScaleValue / (ScaleValue?.x ?? beginScaleValue);
            return MoveSpeed * scaledToScalex;
        }
    }

    private bool _isPause;
    /// <summary>
    /// Unpausing restarts the view timer. Each assignment of true calls
    /// SignInfoScreen.OnAnimationEnds, so SignInfoScreen must be set before pausing.
    /// </summary>
    public bool IsPause
    {
        get { return _isPause; }
        set
        {
            if (value == false)
            {
                _playStartTime = System.DateTime.Now;
            }

            if (value == true)
            {
                SignInfoScreen.OnAnimationEnds();
            }

            _isPause = value;
        }
    }
    
    private System.DateTime _playStartTime;

    private bool _isAutoMove;
    public bool IsAutoMove
    {
        get { return _isAutoMove; }
        // Any assignment, on or off, clears the pause and restarts the timer.
        set
        {
            IsPause = false;
            _isAutoMove = value;
        }
    }

    private float _minX
    {
        get { return CoordsBl.x; }
    }

    private float _maxX
    {
        get { return CoordsTr.x; }
    }

    private float _minY
    {
        get { return CoordsBl.y; }
    }

    private float _maxY
    {
        get { return CoordsTr.y; }
    }

    void Start()
    {
        // Starts the auto-move timer from the first frame.
        IsPause = false;
    }

    private int _viewTimeInSeconds = 15;
    private bool isFirstFrame = true;

    void Update()
    {
        var x = CanvasLoupe.GetComponent<RectTransform>().anchoredPosition.x;
        var y = CanvasLoupe.GetComponent<RectTransform>().anchoredPosition.y;
        var w = CanvasScaledImage.GetComponent<RectTransform>().rect.width;
        var h = CanvasScaledImage.GetComponent<RectTransform>().rect.height;

        if (!IsAutoMove)
        {
            // Manual mode moves only between OnPointerDown and the frame where no single touch is
            // found. That frame returns before the pivot update.
            if (!isMove)
                return;

            var touch = TouchManager.GetOneTouch();
            if (touch == null)
            {
                isMove = false;
                return;
            }
            HelpsController.IsActionHappen = true;
            var deltaX = touch.Value.deltaPosition.x;
            var deltaY = touch.Value.deltaPosition.y;

            // The touch delta becomes a world-space offset by transforming it and the origin
            // through the loupe and subtracting the two. The result is then divided by
            // SignPictureScale.x and by the loupe's own scale to undo both scales.
            var lastPosition = CanvasLoupe.transform.TransformPoint(Vector3.zero);
            var targetPosition = CanvasLoupe.transform.TransformPoint(new Vector3(deltaX, deltaY, 0));
            targetPosition = (targetPosition - lastPosition) / SignPictureScale.x;
            targetPosition = targetPosition / CanvasLoupe.transform.localScale.x;

            // ScreenWidth and ScreenHeight are portrait values, so they swap in landscape before
            // the offset is scaled by reference size over actual pixel size.
            var isLandscapeScreenOrientation = Screen.orientation == ScreenOrientation.LandscapeLeft ||
                                              Screen.orientation == ScreenOrientation.LandscapeRight;
            var projectWidth = isLandscapeScreenOrientation ? ScreenHeight : ScreenWidth;
            var projectHeight = isLandscapeScreenOrientation ? ScreenWidth : ScreenHeight;

            targetPosition.x = (float)(targetPosition.x * (Convert.ToDouble(projectWidth) / Convert.ToDouble(Screen.width)));
            targetPosition.y = (float)(targetPosition.y * (Convert.ToDouble(projectHeight) / Convert.ToDouble(Screen.height)));
            
            targetPosition.z = 0;

            var newPosition = targetPosition + lastPosition;

            CanvasLoupe.GetComponent<RectTransform>().position = newPosition;



            x = CanvasLoupe.GetComponent<RectTransform>().anchoredPosition.x;
            y = CanvasLoupe.GetComponent<RectTransform>().anchoredPosition.y;

            // If the step pushes the loupe outside the bounds on an axis, only that axis's part of
            // the step is undone, so the loupe can still slide along an edge.
            if (x < _minX || x > _maxX)
            {
                newPosition -= new Vector3 { x = targetPosition.x, y = 0, z = 0 };
                CanvasLoupe.GetComponent<RectTransform>().position = newPosition;

                x = CanvasLoupe.GetComponent<RectTransform>().anchoredPosition.x;
                y = CanvasLoupe.GetComponent<RectTransform>().anchoredPosition.y;
            }


            if (y < _minY || y > _maxY)
            {
                newPosition -= new Vector3 { x = 0, y = targetPosition.y, z = 0 };
                CanvasLoupe.GetComponent<RectTransform>().position = newPosition;

                x = CanvasLoupe.GetComponent<RectTransform>().anchoredPosition.x;
                y = CanvasLoupe.GetComponent<RectTransform>().anchoredPosition.y;
            }
        }
        else
        {
            if (IsPause) return;

            // Compares the Seconds component of the elapsed TimeSpan. Once it exceeds the limit,
            // pause is set, but this frame still moves.
            if ((System.DateTime.Now - _playStartTime).Seconds > _viewTimeInSeconds)
            {
                IsPause = true;
            }

            // A loupe found outside the bounds on an axis is sent back toward the centre of the
            // rectangle on that axis.
            if (x < CoordsBl.x || x > CoordsTr.x)
            {
                _targetX = (CoordsTr.x + CoordsBl.x)/2;
            }

            if (y < CoordsBl.y || y > CoordsTr.y)
            {
                _targetY = (CoordsTr.y + CoordsBl.y)/2;
            }

            // Equal corners leave no room to move, so the loupe stays where it is.
            if (CoordsTr != CoordsBl)
            {
                // The first auto frame ever picks a random starting target; isFirstFrame is never
                // set back to true.
                if (isFirstFrame)
                {
                    GetTargetCoords();
                    isFirstFrame = false;
                }
                
                // Each axis steps by deltaTime × speed toward its target and snaps to it instead
                // of overshooting. The comparisons use rounded values, so being within about half
                // a unit counts as arrived.
                if (Math.Round(x) != Math.Round(_targetX))
                {
                    if (Math.Round(x) < Math.Round(_targetX))
                    {
                        x = x + (Time.deltaTime*_scaledMoveSpeed);
                        if (x > _targetX)
                        {
                            x = _targetX;
                        }
                    }
                    else if (Math.Round(x) > Math.Round(_targetX))
                    {
                        x = x - (Time.deltaTime*_scaledMoveSpeed);
                        if (x < _targetX)
                        {
                            x = _targetX;
                        }
                    }
                }
                else
                {
                    // On arrival the X target flips between the left and right bounds, producing a
                    // back-and-forth sweep.
                    if (Math.Round(CoordsBl.x) == Math.Round(_targetX))
                    {
                        _targetX = CoordsTr.x;
                    }
                    else
                    {
                        _targetX = CoordsBl.x;
                    }
                }

                if (Math.Round(y) != Math.Round(_targetY))
                {
                    if (Math.Round(y) < Math.Round(_targetY))
                    {
                        y = y + (Time.deltaTime*_scaledMoveSpeed);
                        if (y > _targetY)
                        {
                            y = _targetY;
                        }
                    }
                    else if (Math.Round(y) > Math.Round (_targetY))
                    {
                        y = y - (Time.deltaTime*_scaledMoveSpeed);
                        if (y < _targetY)
                        {
                            y = _targetY;
                        }
                    }
                }
                else
                {
                    // Y decides from the current position: at the bottom bound it heads to the
                    // top, otherwise to the bottom.
                    if (Math.Round(CoordsBl.y) == Math.Round(y))
                    {
                        _targetY = CoordsTr.y;
                    }
                    else
                    {
                        _targetY = CoordsBl.y;
                    }
                }
            }
        }

        // The pivot is the loupe position as a fraction of the scaled image size. For example, x =
        // 200 on an 800-wide image gives pivot.x 0.25.
        CanvasLoupe.GetComponent<RectTransform>().anchoredPosition = new Vector3(x, y);

        var xPivot = x/w;
        var yPivot = y/h;

        var newPivot = new Vector2(xPivot, yPivot);
        CanvasScaledImage.GetComponent<RectTransform>().pivot = newPivot;
    }
    

     public void OnPointerDown()
    {
        if (IsAutoMove)
            return;

        // Only arms dragging; Update clears the flag when the touch ends.
        isMove = true;

    }

    public void OnPointerExit()
    {
        if (IsAutoMove)
            return;
    }
 
    /// <summary>
    /// The X target is one bound or the other. rand lies in [0.01, 1], and Math.Round gives 0 up to
    /// 0.5 (0.5 rounds to even) and 1 above it, so each bound is chosen about half the time. The Y
    /// target is uniform between the bounds.
    /// </summary>
    private void GetTargetCoords()
    {
        double rand = UnityEngine.Random.Range(1f, 100f)/100f;
        var rounded = (int) Math.Round(rand);

        if (rounded == 0)
        {
            _targetX = CoordsBl.x;
        }
        else
        {
            _targetX = CoordsTr.x;
        }

        rand = UnityEngine.Random.Range(CoordsBl.y, CoordsTr.y);
        _targetY = (float) rand;

    }

    /// <summary>
    /// Places the loupe at the bounds' centre and sets the matching pivot at once, without waiting
    /// for Update.
    /// </summary>
    internal void CenterLoupe()
    {
        var xValue = (CoordsTr.x + CoordsBl.x)/2;
        var yValue = (CoordsTr.y + CoordsBl.y)/2;
        CanvasLoupe.GetComponent<RectTransform>().anchoredPosition = new Vector3(xValue, yValue);

        var w = CanvasScaledImage.GetComponent<RectTransform>().rect.width;
        var h = CanvasScaledImage.GetComponent<RectTransform>().rect.height;
        var xPivot = xValue / w;
        var yPivot = yValue / h;

        var newPivot = new Vector2(xPivot, yPivot);
        CanvasScaledImage.GetComponent<RectTransform>().pivot = newPivot;
    }
}
