/*
 * Moves or sizes a UI element to make room for the status bar. InitStatusBar runs at start and
 * again when orientation watchers call it. It reads the bar height in pixels from the Android SDK
 * level and screen density, then gets the pixels-per-canvas-unit factor from PixelScaleCf.
 * SetMargins converts that height to canvas units and applies it as a top offset, a height, or
 * both.
 */
using System;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
public class StatusBarUiMover : MonoBehaviour
{
    public RectTransform UiRectTransform;
    public CanvasScaler CanvasScaler;
    public bool IsTopMargin;
    public bool IsHeight;
    public int AddStatusBarValue;
    private int _screenStatusBarHeight;
    private float _scaleFactor;
    private int _debugStatusBarHeight = 60;

    // ReSharper disable once UnusedMember.Local
    private void Start()
    {
        InitStatusBar();
    }

    public void InitStatusBar()
    {
        _screenStatusBarHeight = GetStatusBarHeight();
        _scaleFactor = PixelScaleCf.GetScaleCf();
        SetMargins();
    }

    private void SetMargins()
    {
        // Pixels become canvas units before AddStatusBarValue is added; for example, 72 px at a
        // factor of 0.75 gives 96, and adding 10 gives 106.
        var realMargin = Convert.ToInt32(Convert.ToDouble(_screenStatusBarHeight) / _scaleFactor);
        realMargin = realMargin + AddStatusBarValue;

        if (IsTopMargin)
        {
            // Also sets the right offset to 0.
            UiRectTransform.offsetMax = new Vector2(0, -realMargin);
        }

        if (IsHeight)
        {
            // The width is kept; only the height becomes the margin.
            UiRectTransform.sizeDelta = new Vector2(UiRectTransform.sizeDelta.x, realMargin);
        }
    }

    private int GetStatusBarHeight()
    {
        var sdkVersion = new AndroidJavaClass("android.os.Build$VERSION").GetStatic<int>("SDK_INT");

        // On SDK levels 1 to 21 the bar height is 0, so the margin reduces to AddStatusBarValue.
        if (sdkVersion > 0 && sdkVersion <= 21)
        {
            return 0;
        }

        const float statusBarHeightInDp = 24f; // 24dp
        // Converts 24 dp at 160 dpi per dp unit; for example, at 480 dpi this is 72 pixels, and a
        // reported dpi of 0 yields 0.
        var statusBarHeight = statusBarHeightInDp * (Screen.dpi / 160f);
        return Convert.ToInt32(statusBarHeight);
    }

    private int GetIphoneStatusBarHeight()
    {
        // Base values are multiplied per matched resolution. Only exact sizes match, and any
        // unlisted size reaches the final return of 40.
        var standartCf = 20;
        var iphoneXCf = 44;
        var oldIpadCf = 20;
        var screenWidth = Screen.width;
        var screenHeight = Screen.height;

        // Orders the sides so the width is the shorter one, which makes the matches below
        // independent of orientation.
        if (screenHeight < screenWidth)
        {
            var temp = screenWidth;
            screenWidth = screenHeight;
            screenHeight = temp;
        }

        // iphone 3
        if (screenWidth == 320 && screenHeight == 480)
        {
            return standartCf;
        }

        // iphone 4
        if (screenWidth == 640 && screenHeight == 960)
        {
            return standartCf * 2;
        }

        // iphone 5
        if (screenWidth == 640 && screenHeight == 1136)
        {
            return standartCf * 2;
        }

        // iphone 6
        if (screenWidth == 750 && screenHeight == 1334)
        {
            return standartCf * 2;
        }

        // iphone 6+
        if (screenWidth == 1242 && screenHeight == 2208)
        {
            return standartCf * 3;
        }

        // samsung galaxy s9 and etc
        if (screenWidth == 1080 && screenHeight == 1920)
        {
            // 20 × 3 × 1.15 rounds to 69.
            return Convert.ToInt32(standartCf * 3 * 1.15f);
        }

        if (screenWidth == 1125 && screenHeight == 2436)
        {
            return iphoneXCf * 3;
        }

        // first generation ipad, ipad2, ipad mini
        if (screenWidth == 768 && screenHeight == 1024)
        {
            return oldIpadCf;
        }

        // ipad 3, ipad4, ipad air, 12itaming ipad
        if (screenWidth == 1536 && screenHeight == 2048)
        {
            return oldIpadCf * 2;
        }

        if (screenWidth == 1668 && screenHeight == 2224)
        {
            return oldIpadCf * 2;
        }

        if (screenWidth == 2048 && screenHeight == 2732)
        {
            return oldIpadCf * 2;
        }

        // simulator value
        return standartCf * 2;
    }
}
