/*
 * Applies tilt and turn values to the sign picture's RectTransform every frame; other components
 * write these values into its public fields. A static image is laid flat: it is turned only by
 * ShiftedRotZ in HMC mode or in Kipp mode without the compass, and is otherwise left unrotated. A
 * moving image takes RotationX, RotationY and ShiftedRotZ as Euler angles. In move-by-X mode the
 * pivot x is set from MoveXValue; while movement is frozen it is kept in TargetPivot instead,
 * where BanknoteSignChanger reads it. GetNormRotationX and GetNormRotationY project the X tilt
 * onto screen axes for the current Z turn.
 */
using System;
using Assets.Scenes.FirstScene;
using Assets.Scenes.SignInfoScreen;
using UnityEngine;
using UnityEngine.UI;

public class BanknoteTransformer : MonoBehaviour
{
    public Canvas SignPicture;
    public RectTransform BnkImageShadow;
    public float MaxAngleX;
    public float MaxAngleY;
    public float RotationX;
    public float RotationY;
    public float RotationZ;
    public float MoveXValue = 0.5f;
    public float CompassValue;
    public bool IsRotateByZ;
    public float StartRotZAngle;
    public float LumenValue;
    public float HorisontalValue;
    public float TouchSignImageSize;
    public float TouchSignFingerScale;
    public float TouchSignFingerPosition;
    public bool IsFreezeMovement;
    public bool IsMoveByX;
    public float MoveXMinValue;
    public float MoveXMaxValue;
    public Vector2 TargetPivot;
    public SignInfoScreen SignInfoScreen;

    private bool _isImageStatic;
    /// <summary>
    /// Cached in Start and read by Update, so SignPicture must carry a RectTransform.
    /// </summary>
    public RectTransform SignPictureRectTransform;

    public float ShiftedRotZ
    {
        get
        {
            return RotationZ + StartRotZAngle;
        }
    }

    public float NormRotationX
    {
        get
        {
            return GetNormRotationX();
        }
    }

    /// <summary>
    /// Scales RotationX by a triangle wave of the turn: full at 0, zero at 90, negative full at
    /// 180, zero at 270, and linear in between. E.g. RotationX 20 at 45 degrees gives 10. Without Z
    /// rotation, or for a static image, RotationX is returned unchanged.
    /// </summary>
    public float GetNormRotationX(float shiftByZ = 0f)
    {
        if (!IsRotateByZ)
        {
            return RotationX;
        }

        if (IsImageStatic)
        {
            return RotationX;
        }

        var alpha = ShiftedRotZ + shiftByZ;

        // The % operator keeps the sign of its left operand, so negative angles are first lifted
        // by whole turns; -30 becomes 330.
        while (alpha < 0)
        {
            alpha += 360;
        }

        alpha = alpha % 360f;

        if (alpha >= 0 && alpha < 90)
        {
            return (1 - (alpha / 90)) * RotationX;
        }

        if (alpha >= 90 && alpha < 180)
        {
            return -((alpha - 90) / 90) * RotationX;
        }

        if (alpha >= 180 && alpha < 270)
        {
            return -(1 - ((alpha - 180) / 90)) * RotationX;
        }

        if (alpha >= 270 && alpha < 360)
        {
            return (alpha - 270) / 90 * RotationX;
        }

        // Reached only when alpha is not a number, since every other value now lies in [0, 360).
        return RotationX;
    }

    public float NormRotationY
    {
        get
        {
            return GetNormRotationY();
        }
    }

    /// <summary>
    /// Same wave shifted a quarter turn: 0 at 0, -RotationX at 90, 0 at 180 and RotationX at 270.
    /// Each quadrant scales RotationX; RotationY is returned only when not rotating by Z, for a
    /// static image, or on the fallback.
    /// </summary>
    public float GetNormRotationY(float shiftByZ = 0f)
    {
        if (!IsRotateByZ)
        {
            return RotationY;
        }

        if (IsImageStatic)
        {
            return RotationY;
        }

        var alpha = ShiftedRotZ + shiftByZ;

        while (alpha < 0)
        {
            alpha += 360;
        }

        alpha = alpha % 360f;

        if (alpha >= 0 && alpha < 90)
        {
            return -(alpha / 90) * RotationX;
        }

        if (alpha >= 90 && alpha < 180)
        {
            return -(1 - ((alpha - 90) / 90)) * RotationX;
        }

        if (alpha >= 180 && alpha < 270)
        {
            return ((alpha - 180) / 90) * RotationX;
        }

        if (alpha >= 270 && alpha < 360)
        {
            return (1 - ((alpha - 270) / 90)) * RotationX;
        }

        return RotationY;
    }

    public bool IsImageStatic
    {
        get
        {
            return _isImageStatic;
        }
        set
        {
            if (_isImageStatic != value)
            {
                _isImageStatic = value;
            }
        }
    }


    public void Start()
    {
        SignPictureRectTransform = SignPicture.GetComponent<RectTransform>();
    }

    public void Update()
    {
        // Frozen, the note stays as it is; in move-by-X mode the target pivot is still worked out
        // below for the changer to read.
        if (IsFreezeMovement && (!IsMoveByX || IsImageStatic))
        {
            return;
        }

        var cmpSignPictureRectTransform = SignPictureRectTransform;

        if (IsImageStatic)
        {
             if (SignInfoScreen.CurrentSignShowType == SignShowType.HMCMode ||
                (SignInfoScreen.CurrentSignShowType == SignShowType.KippMode && !SignInfoScreen.IsCompassEnabled))
            {
                // Euler angles are written only when they differ from the target by more than
                // 1e-5.
                if (Math.Abs(cmpSignPictureRectTransform.eulerAngles.x) > 0.00001 ||
                    Math.Abs(cmpSignPictureRectTransform.eulerAngles.y) > 0.00001 ||
                    Math.Abs(cmpSignPictureRectTransform.eulerAngles.z - ShiftedRotZ) > 0.00001)
                {
                    cmpSignPictureRectTransform.eulerAngles = new Vector3(0, 0, ShiftedRotZ);
                }
            }
            else
            {
                if (Math.Abs(cmpSignPictureRectTransform.eulerAngles.x) > 0.00001 ||
                    Math.Abs(cmpSignPictureRectTransform.eulerAngles.y) > 0.00001 ||
                    Math.Abs(cmpSignPictureRectTransform.eulerAngles.z) > 0.00001)
                {
                    cmpSignPictureRectTransform.eulerAngles = new Vector3(0, 0, 0);
                }
            }
        }
        else
        {
            if (!IsFreezeMovement && (Math.Abs(cmpSignPictureRectTransform.eulerAngles.x - RotationX) > 0.00001 ||
                Math.Abs(cmpSignPictureRectTransform.eulerAngles.y - RotationY) > 0.00001 ||
                Math.Abs(cmpSignPictureRectTransform.eulerAngles.z - ShiftedRotZ) > 0.00001))
            {
                cmpSignPictureRectTransform.eulerAngles = new Vector3(RotationX, RotationY, ShiftedRotZ);
            }

            if (IsMoveByX)
            {
                // Linear between the bounds: min 0.2, max 0.8 and MoveXValue 0.5 give 0.5.
                var pivotX = MoveXMinValue + (MoveXMaxValue - MoveXMinValue)*MoveXValue;
                var newPivot = new Vector2(pivotX, cmpSignPictureRectTransform.pivot.y);

                if (!IsFreezeMovement)
                {
                    cmpSignPictureRectTransform.pivot = new Vector2(pivotX, cmpSignPictureRectTransform.pivot.y);
                }
                else
                {
                    TargetPivot = newPivot;
                }
            }
        }
    }

    public void OnAnimationEnds()
    {
        SignInfoScreen.OnAnimationEnds();
    }

    /// <summary>
    /// Returns the tilt, turn and lumen values to zero and MoveXValue to its midpoint. The flags,
    /// CompassValue and StartRotZAngle are kept.
    /// </summary>
    public void Clear()
    {
        RotationX = 0;
        RotationY = 0;
        RotationZ = 0;
        LumenValue = 0;
        MoveXValue = 0.5f;
    }
}
