/*
 * Computes safe-area insets and applies them to a RectTransform. SafeAreaMover polls the screen
 * orientation each frame and, only when it changes, fetches insets from GetSafeAreaBounds and
 * writes them into the rect's offsets. In debug mode the orientation comes from an inspector
 * integer. The insets then come from fixed presets divided by PixelScaleCf's factor, which turns
 * pixels into canvas units. SafeAreaValues holds the four insets along with helpers for emptiness
 * and equality.
 */
using System;
using Assets.Scripts;
using UnityEngine;

public static class GetSafeAreaBounds
{
    public static SafeAreaValues GetSafeAreaValues()
    {
        const float xOffset = 0;
        const float yOffset = 0;
        var screenWidth = Screen.width;
        var screenHeight = Screen.height;
        // With both offsets zero and each screen size subtracted from itself, every inset here
        // works out to 0.
        var unscaledValues = new SafeAreaValues
        {
            Left = Convert.ToInt32(xOffset),
            Top = Convert.ToInt32(Screen.height - yOffset - screenHeight),
            Right = Convert.ToInt32(Screen.width - xOffset - screenWidth),
            Bottom = Convert.ToInt32(yOffset)
        };

        var currentCf = PixelScaleCf.GetScaleCf();

        var convertedValues = new SafeAreaValues
        {
            Left = Convert.ToInt32(Convert.ToDouble(unscaledValues.Left) / currentCf),
            Top = Convert.ToInt32(Convert.ToDouble(unscaledValues.Top) / currentCf),
            Right = Convert.ToInt32(Convert.ToDouble(unscaledValues.Right) / currentCf),
            Bottom = Convert.ToInt32(Convert.ToDouble(unscaledValues.Bottom) / currentCf)
        };

        return unscaledValues;
    }

    public static SafeAreaValues GetIPhoneXVerticalSafeAreaValues()
    {
        return new SafeAreaValues
        {
            Left = 0,
            Top = 132,
            Right = 0,
            Bottom = 102
        };
    }

    public static SafeAreaValues GetIPhoneXHorisontalSafeAreaValues()
    {
        return new SafeAreaValues
        {
            Left = 132,
            Top = 0,
            Right = 132,
            Bottom = 63
        };
    }

    public static SafeAreaValues GetIPhoneXSafeAreaValues(ScreenOrientation? orientation)
    {
        // Both landscape orientations use the landscape preset; every other value, including null,
        // uses the portrait preset.
        var curSa = orientation == ScreenOrientation.LandscapeLeft ||
                    orientation == ScreenOrientation.LandscapeRight
            ? GetIPhoneXHorisontalSafeAreaValues()
            : GetIPhoneXVerticalSafeAreaValues();
        var currentCf = PixelScaleCf.GetScaleCf();

        // Pixels become canvas units by dividing by the factor; for example, Top 132 at a factor
        // of 0.75 gives 176.
        return new SafeAreaValues
        {
            Left = Convert.ToInt32(Convert.ToDouble(curSa.Left) / currentCf),
            Top = Convert.ToInt32(Convert.ToDouble(curSa.Top) / currentCf),
            Right = Convert.ToInt32(Convert.ToDouble(curSa.Right) / currentCf),
            Bottom = Convert.ToInt32(Convert.ToDouble(curSa.Bottom) / currentCf)
        };
    }
}

public class SafeAreaValues
{
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;

    /// <summary>
    /// True only when all four insets are 0.
    /// </summary>
    public bool IsEmpty => Left == 0 && Top == 0 && Right == 0 && Bottom == 0;

    /// <summary>
    /// Each access builds a new all-zero instance, so changing one does not affect others.
    /// </summary>
    public static SafeAreaValues Empty => new SafeAreaValues();

    public static bool IsEquals(SafeAreaValues value1, SafeAreaValues value2)
    {
        // Any null argument, including both being null, counts as not equal.
        if (value1 == null ||
            value2 == null)
        {
            return false;
        }

        if (value1.Left == value2.Left &&
            value1.Top == value2.Top &&
            value1.Right == value2.Right &&
            value1.Bottom == value2.Bottom)
            return true;

        return false;
    }
}

// ReSharper disable once CheckNamespace
public class SafeAreaMover : MonoBehaviour
{
    public RectTransform RectTransform;
    public bool IsDebug;
    /// <summary>
    /// Cast to ScreenOrientation in debug mode, so it must hold a value of that enum.
    /// </summary>
    public int DeviceScreenOrientation;
    public bool IsIphoneX;
    /// <summary>
    /// Starts as null, so the first Update always sees a change and applies the insets.
    /// </summary>
    private ScreenOrientation? currentScreenOrientation;
    private SafeAreaValues currentSafeArea = new SafeAreaValues();

    private SafeAreaValues GetSafeAreaValues()
    {
        if (!IsDebug)
        {
            return GetSafeAreaBounds.GetSafeAreaValues();
        }

        return IsIphoneX
            ? GetSafeAreaBounds.GetIPhoneXSafeAreaValues(currentScreenOrientation)
            : SafeAreaValues.Empty;
    }

    private void UpdateRectTransformSafeArea()
    {
        // Left and Bottom push the lower-left corner in, and Right pulls the upper-right corner
        // in. Top is not applied, so the top edge keeps its current offset.
        RectTransform.offsetMin = new Vector2(currentSafeArea.Left, currentSafeArea.Bottom);
        RectTransform.offsetMax = new Vector2(-currentSafeArea.Right, RectTransform.offsetMax.y);
    }

    private void Update()
    {
        var newScreenOrientation = IsDebug ? (ScreenOrientation) DeviceScreenOrientation : Screen.orientation;

        // Recomputing only on an orientation change keeps the per-frame work to a single
        // comparison.
        if (newScreenOrientation == currentScreenOrientation)
        {
            return;
        }

        currentScreenOrientation = newScreenOrientation;
        currentSafeArea = GetSafeAreaValues();

        UpdateRectTransformSafeArea();
    }
}
