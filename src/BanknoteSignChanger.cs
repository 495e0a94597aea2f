/*
 * Blends the sign picture's pivot, local position, rotation and scale from a Last to a New value
 * by MoveValue, where 0 gives Last and 1 gives New. Update does nothing unless IsMove is set, and
 * it touches each property only when both of its ends are non-null. When the picture's
 * BanknoteTransformer is in move-by-X mode, the pivot's target x comes from that transformer's
 * TargetPivot instead of NewPivot. The remaining methods forward step notifications to
 * SignInfoScreen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BanknoteSignChanger : MonoBehaviour
{
    public Canvas SignPicture;
    public Vector3? LastPosition;
    public Vector3? NewPosition;
    public Vector2? LastPivot;
    public Vector2? NewPivot;
    /// <summary>
    /// With these defaults the picture shrinks from full size to 70%.
    /// </summary>
    public Vector3? LastScale = new Vector3(1f, 1f, 1f);
    public Vector3? NewScale = new Vector3(0.7f, 0.7f, 0.7f);
    public Quaternion? LastRotation;
    public Quaternion? NewRotation;
    public SignInfoScreen SignInfoScreen;

    public float MoveValue;
    public bool IsMove;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Straight-line distance between the two pivots, or 0 when either is missing; (0.5, 0.5) to
    /// (0.8, 0.9) gives dx 0.3, dy 0.4 and 0.5.
    /// </summary>
    public float GetPivotDelta()
    {
        if (LastPivot == null || NewPivot == null)
        {
            return 0f;
        }

        var dx = Math.Abs(NewPivot.Value.x - LastPivot.Value.x);
        var dy = Math.Abs(NewPivot.Value.y - LastPivot.Value.y);
        
        return (float)Math.Sqrt(dx*dx + dy*dy);
    }

    public void InitSignResources()
    {
        // Resources are initialised before the step-two callback runs.
        SignInfoScreen.InitSignResources();
        SignInfoScreen.OnChangeSignWithSideStep2Finished();
    }

    public void OnChangeSignWithSideStep1Finished()
    {
        SignInfoScreen.OnChangeSignWithSideStep1Finished();
    }

    public void OnChangeSignWithSideStep2Finished()
    {
        SignInfoScreen.OnChangeSignWithSideStep2Finished();
    }
    
    // Update is called once per frame
    public void Update()
    {
        if (!IsMove)
        {
            return;
        }

        if (LastPivot != null && NewPivot != null)
        {
            var pivot = NewPivot.Value;
            // Requires a BanknoteTransformer on SignPicture, which is looked up again every frame.
            var cmpTransformer = SignPicture.GetComponent<BanknoteTransformer>();

            if (cmpTransformer.IsMoveByX)
            {
                pivot.x = cmpTransformer.TargetPivot.x;
            }

            // E.g. last x 0.5, target 0.8 and MoveValue 0.5 give 0.65.
            var resPivotX = LastPivot.Value.x + (pivot.x - LastPivot.Value.x) * MoveValue;
            var resPivotY = LastPivot.Value.y + (pivot.y - LastPivot.Value.y) * MoveValue;
            var newPivot = new Vector2(resPivotX, resPivotY);

            SignPicture.GetComponent<RectTransform>().pivot = newPivot;
        }

        if (LastPosition != null && NewPosition != null)
        {
            var resLocalPositionX = LastPosition.Value.x + (NewPosition.Value.x - LastPosition.Value.x) * MoveValue;
            var resLocalPositionY = LastPosition.Value.y + (NewPosition.Value.y - LastPosition.Value.y) * MoveValue;
            var resLocalPositionZ = LastPosition.Value.z + (NewPosition.Value.z - LastPosition.Value.z) * MoveValue;

            SignPicture.transform.localPosition = new Vector3(resLocalPositionX, resLocalPositionY, resLocalPositionZ);
        }

        if (LastRotation != null && NewRotation != null)
        {
            // Each of the four quaternion components is blended on its own, in the same way as the
            // vectors.
            var resLocalRotationX = LastRotation.Value.x + (NewRotation.Value.x - LastRotation.Value.x) * MoveValue;
            var resLocalRotationY = LastRotation.Value.y + (NewRotation.Value.y - LastRotation.Value.y) * MoveValue;
            var resLocalRotationZ = LastRotation.Value.z + (NewRotation.Value.z - LastRotation.Value.z) * MoveValue;
            var resLocalRotationW = LastRotation.Value.w + (NewRotation.Value.w - LastRotation.Value.w) * MoveValue;

            SignPicture.transform.localRotation = new Quaternion(resLocalRotationX, resLocalRotationY, resLocalRotationZ, resLocalRotationW);
        }

        if (LastScale != null && NewScale != null)
        {
            var resLocalScaleX = LastScale.Value.x + (NewScale.Value.x - LastScale.Value.x)*MoveValue;
            var resLocalScaleY = LastScale.Value.y + (NewScale.Value.y - LastScale.Value.y)*MoveValue;
            var resLocalScaleZ = LastScale.Value.z + (NewScale.Value.z - LastScale.Value.z)*MoveValue;

            SignPicture.transform.localScale = new Vector3(resLocalScaleX, resLocalScaleY, resLocalScaleZ);
        }
    }
}
