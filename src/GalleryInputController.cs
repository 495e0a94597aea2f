/*
 * Turns single-finger drags into fractional gallery positions that settle on whole items. Update
 * passes touches in the swipe area to OnPanning. OnPanning waits for movement beyond the
 * EventSystem drag threshold, records the start position, and shifts Gallery.CurrentPosition by
 * each delta, keeping it within one item of the rounded start. On release, OnInputFinished picks a
 * target from the last 500 ms of motion; Update interpolates toward it by MoveValue while
 * IsMoveByAnim is set, and OnAnimationEnds snaps to it. A touch in the click area that never
 * passes the threshold becomes a click on the top element once all fingers lift.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.Experimental.UIElements;
using UnityEngine.UI;

public class GalleryInputController : MonoBehaviour
{
    public Gallery Gallery;

    public Animator Animator;

    public float SlowdownCf = 0.25f;

    /// <summary>
    /// Share of one item step that the release velocity must exceed to count as a swipe to the next
    /// item.
    /// </summary>
    public float SwipeCf = 0.15f;

    public RectTransform SwipeAreaTransform;

    public RectTransform ClickAreaTransform;

    public RectTransform ScreenRectTransform;


    /// <summary>
    /// Interpolation factor: 0 gives the position before the animation and 1 gives the target.
    /// Nothing in this class writes it or IsMoveByAnim.
    /// </summary>
    public float MoveValue;

    public bool IsMoveByAnim;

    public float? _positionValueBeforeAnim;

    public float? _positionValueAfterAnim;

    /// <summary>
    /// Gallery position captured when the current drag passed the threshold. It is null before that
    /// point and after a one-item clamp, which ends handling of that drag.
    /// </summary>
    private float? _startPositionValue = null;



    private List<PanningEvent> PanningEvents;

    private bool _isSwipeToNext;

    /// <summary>
    /// Movement accumulated since the last handled delta, compared with the drag threshold so that
    /// small jitter does not start a drag.
    /// </summary>
    private Vector2 preMoveDeltaDirection = new Vector2();

    private float _aspectRatioCf;

    private bool _isClick;

    private bool _isMoveByOne;

	// Use this for initialization
	void Start ()
	{
	    _aspectRatioCf = GetAspectRatioCf();
	}

    /// <summary>
    /// Scales against a 1440x2560 reference and moves 0.5625 (1080/1920) of the way from the
    /// smaller axis scale to the larger one. For 1080x2400: sx = 1.333 and sy = 1.067, so 1.067 +
    /// 0.267 * 0.5625 = 1.217.
    /// </summary>
    private float GetAspectRatioCf()
    {
        float sx = 1440f / Screen.width;
        float sy = 2560f / Screen.height;
        float smallerMultiplier, largerMultiplier;
        if (sx < sy)
        {
            smallerMultiplier = sx;
            largerMultiplier = sy;
        }
        else
        {
            smallerMultiplier = sy;
            largerMultiplier = sx;
        }

        return smallerMultiplier + ((largerMultiplier - smallerMultiplier) * ((float)(1080 * 1080) / (1920 * 1080)));
    }

    private void OnTap()
    {

    }

    private void OnPanning(Vector2 position, TouchPhase touchPhase, Vector2 deltaDirection)
    {
        // Panning is ignored while IsMoveByAnim is set, and after a one-item move until Update
        // sees no touches.
        if (IsMoveByAnim || this._isMoveByOne)
            return;

        preMoveDeltaDirection = new Vector2(preMoveDeltaDirection.x + deltaDirection.x, preMoveDeltaDirection.y + deltaDirection.y);

        // A drag starts on Began, or on the first Moved that has no start. Until the accumulated
        // movement reaches pixelDragThreshold on either axis, the touch only counts as a possible
        // click. The accumulator is not reset on this path, so it keeps growing.
        if (touchPhase == TouchPhase.Began || (_startPositionValue == null && touchPhase == TouchPhase.Moved))
        {
            if (Math.Abs(preMoveDeltaDirection.x) < UnityEngine.EventSystems.EventSystem.current.pixelDragThreshold && Math.Abs(preMoveDeltaDirection.y) < UnityEngine.EventSystems.EventSystem.current.pixelDragThreshold)
            {
                if (IsTouchInRectTransform(position, ClickAreaTransform))
                {
                    _isClick = true;
                }
            }

            if (Math.Abs(preMoveDeltaDirection.x) < UnityEngine.EventSystems.EventSystem.current.pixelDragThreshold && Math.Abs(preMoveDeltaDirection.y) < UnityEngine.EventSystems.EventSystem.current.pixelDragThreshold)
            {
                _startPositionValue = null;
                return;
            }

            _startPositionValue = Gallery.CurrentPosition;
            PanningEvents = new List<PanningEvent>();
        }

        if (_startPositionValue == null)
            return;

        if (Math.Abs(preMoveDeltaDirection.x) > UnityEngine.EventSystems.EventSystem.current.pixelDragThreshold || Math.Abs(preMoveDeltaDirection.y) > UnityEngine.EventSystems.EventSystem.current.pixelDragThreshold)
        {
            _isClick = false;
        }
            
        preMoveDeltaDirection = new Vector2();

        PanningEvents.Add(new PanningEvent() { DeltaValue = deltaDirection, CurrentDt = DateTime.Now });

        float shiftValue = GetShiftValue(deltaDirection);

        float resultPosition = Gallery.CurrentPosition + shiftValue;

        // Convert.ToInt32 rounds the start to the nearest item. Start 2.0 and result 3.2 differ by
        // 1.2, so the position is clamped to 3, the drag ends, and no release animation follows.
        if (Math.Abs(Convert.ToInt32(_startPositionValue.Value) - resultPosition) > 1)
        {
            this._isMoveByOne = true;
            int currentValue = Convert.ToInt32(_startPositionValue.Value);
            if (resultPosition > currentValue)
            {
                resultPosition = currentValue + 1;
            }
            else
            {
                resultPosition = currentValue - 1;
            }
            _startPositionValue = null;

        }

        Gallery.CurrentPosition = resultPosition;
        if (_startPositionValue == null)
            return;

        if (touchPhase == TouchPhase.Ended || touchPhase == TouchPhase.Canceled)
        {
            OnInputFinished();
        }
    }

    /// <summary>
    /// Short distances play faster: the speed is 1/diff limited to 1..10. A 0.25 move plays at 4x,
    /// a 0.05 move at 10x, and 1.0 or more at 1x. A zero diff gives float infinity, which is
    /// clamped to 10.
    /// </summary>
    private void InitAnimSpeed()
    {
        float diff = Math.Abs(_positionValueBeforeAnim.Value - _positionValueAfterAnim.Value);
        float multiplier = 1 / diff;
        if (multiplier < 1)
            multiplier = 1;

        if (multiplier > 10)
            multiplier = 10;

        Animator.speed = multiplier;
    }

    /// <summary>
    /// Converts a delta into a fraction of an item. When IsHorisontal is false, x drives the shift,
    /// otherwise y; the delta is dropped when the other axis dominates. Example: x = 40, y = 10,
    /// factor 1.333, SlowdownCf 0.25 and step 200 give 40 * 1.333 * 0.25 / 200 = 0.067 items.
    /// </summary>
    private float GetShiftValue(Vector2 deltaDirection)
    {
        float x = deltaDirection.x;
        float y = deltaDirection.y;
        if (!Gallery.IsHorisontal)
        {
            if (Math.Abs(x / y) < 1)
            {
                return 0;
            }

            var resultVelocity = x * _aspectRatioCf * SlowdownCf;
            return resultVelocity / Gallery.ScaledStepBetweenItems;
        }
        else
        {
            if (Math.Abs(y / x) < 1)
            {
                return 0;
            }

            var resultVelocity = y * _aspectRatioCf * SlowdownCf;
            return resultVelocity / Gallery.ScaledStepBetweenItems;
        }
        
    }

    public void OnAnimationEnds()
    {
        Gallery.CurrentPosition = _positionValueAfterAnim.Value;
        _positionValueBeforeAnim = null;
        _positionValueAfterAnim = null;
    }

    /// <summary>
    /// Only the last 500 ms of deltas count, so a drag that ends in a pause snaps instead of
    /// swiping. For a horizontal gallery the axes are swapped, so totalDeltaX holds the same axis
    /// that GetShiftValue uses.
    /// </summary>
    private void OnInputFinished()
    {
        var items = PanningEvents.Where(item => (DateTime.Now - item.CurrentDt).TotalMilliseconds < 500).ToList();
        var totalDeltaX = items.Sum(item => item.DeltaValue.x);
        var totalDeltaY = items.Sum(item => item.DeltaValue.y);
        if (Gallery.IsHorisontal)
        {
            var temp = totalDeltaX;
            totalDeltaX = totalDeltaY;
            totalDeltaY = temp;
        }

        float velocity = totalDeltaX*_aspectRatioCf*SlowdownCf;

        if (Math.Abs(totalDeltaX / totalDeltaY) > 1f && Math.Abs(velocity) > Gallery.ScaledStepBetweenItems*SwipeCf && (!this._isMoveByOne))
        {
            _positionValueBeforeAnim = Gallery.CurrentPosition;

            if (velocity < 0)
            {
                // The target is one item back, truncated to a whole number. Before 2.3 gives 1. If
                // the drag started at 2.6, that target is 1.6 away, more than 1.01, so it becomes
                // 2 to keep the move within one item.
                _positionValueAfterAnim = (float) Math.Truncate(_positionValueBeforeAnim.Value - 1);
                if ((_startPositionValue ?? _positionValueBeforeAnim) - _positionValueAfterAnim > 1.01)
                {
                    _positionValueAfterAnim++;
                }

                InitAnimSpeed();
                Animator.Play("ShiftAnimation", 0, 0f);
            }
            else
            {
                _positionValueAfterAnim = (float)Math.Truncate(_positionValueBeforeAnim.Value + 1);
                if (_positionValueAfterAnim - (_startPositionValue ?? _positionValueBeforeAnim) > 1.01)
                {
                    _positionValueAfterAnim--;
                }
                InitAnimSpeed();
                Animator.Play("ShiftAnimation", 0, 0f);
            }
            _startPositionValue = null;
            return;
        }
        else
        {
            _positionValueBeforeAnim = Gallery.CurrentPosition;
            // Snaps to the nearest item by the fractional part: 2.3 goes to 2, and 2.7 goes to 3.
            float fractionalPart = Gallery.GetNumberDrobPart(Gallery.CurrentPosition);
            int nextPosition;
            if (fractionalPart < 0.5)
            {
                nextPosition = Convert.ToInt32(_positionValueBeforeAnim - fractionalPart);
            }
            else
            {
                nextPosition = Convert.ToInt32(_positionValueBeforeAnim + (1 - fractionalPart));
            }
            _positionValueAfterAnim = nextPosition;
            InitAnimSpeed();
            Animator.Play("ShiftAnimation", 0, 0f);
        }
        _startPositionValue = null;
    }

    private void OnElementClick()
    {
        if (Gallery.FirstSceneController.AutoDetectLoadController.IsWarningActivated)
        {
            return;
        }

        GalleryElement element = Gallery.TopElement;
        if (element == null)
            return;

        element.OnClick();
    }

    private bool IsTouchInRectTransform(Vector2 touchPos, RectTransform transform)
    {
        var point = Assets.Scripts.UiUtils.GetPositionOnUi(touchPos, ScreenRectTransform, transform);
        return (point.x >= 0f && point.x <= 1f && point.y >= 0f && point.y <= 1f);
    }

    void Update()
    {
        if (AppHelpsController.IsViewHelps)
            return;
        if (Gallery.FirstSceneController.AutoDetectLoadController.IsWarningActivated)
        {
            _isClick = false;
            return;
        }
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            // A finger outside the swipe area is ignored; the settle animation below still runs.
            if (IsTouchInRectTransform(touch.position, SwipeAreaTransform))
                OnPanning(touch.position, touch.phase, touch.deltaPosition);
        }

        // All fingers have lifted: panning is unlocked after a one-item move, and a click that
        // survived the drag threshold fires.
        if (Input.touchCount == 0)
        {
            this._isMoveByOne = false;
            if (_isClick)
            {
                OnElementClick();
                _isClick = false;
            }
        }


        if (IsMoveByAnim && _positionValueBeforeAnim != null && _positionValueAfterAnim != null)
        {
            var targetPosition = _positionValueBeforeAnim.Value + (_positionValueAfterAnim.Value - _positionValueBeforeAnim.Value) * MoveValue;
            Gallery.CurrentPosition = targetPosition;
        }
    }


}

class PanningEvent
{
    public Vector2 DeltaValue;
    public DateTime CurrentDt;
}
