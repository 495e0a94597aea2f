/*
 * Rotates the screen to follow the device, checking at most every 250 ms and only toward
 * orientations whose flag is enabled. Unknown, face-up and face-down readings, and readings whose
 * orientation is disabled, leave the screen as it is. ChangeOrientation writes Screen.orientation
 * only when it differs; setting it fixes the screen to that orientation instead of Unity's own
 * auto-rotation.
 */
using UnityEngine;
using System;

public class MyAutoRotateScript : MonoBehaviour
{
    public bool EnabledPortrait;

    public bool EnabledPortraitUpsideDown;

    public bool EnabledLandscapeLeft;

    public bool EnabledLandscapeRight;

    /// <summary>
    /// Defaults to DateTime.MinValue, so the first Update passes the throttle.
    /// </summary>
    DateTime lastUpdTime;

    ScreenOrientation currentOrientation;

    // Update is called once per frame
    void Update()
    {
        // Example: with frames at 0, 100 and 300 ms, only the frames at 0 and 300 read the device
        // orientation.
        if ((DateTime.Now - this.lastUpdTime).TotalMilliseconds < 250)
        {
            return;
        }

        this.lastUpdTime = DateTime.Now;

        switch (Input.deviceOrientation)
        {
            case DeviceOrientation.Unknown:
            case DeviceOrientation.FaceUp:
            case DeviceOrientation.FaceDown:
                break;
            case DeviceOrientation.Portrait:
                if (!this.EnabledPortrait) { return; }
                this.ChangeOrientation(ScreenOrientation.Portrait);
                break;
            case DeviceOrientation.PortraitUpsideDown:
                if (!this.EnabledPortraitUpsideDown) { return; }
                this.ChangeOrientation(ScreenOrientation.PortraitUpsideDown);
                break;
            case DeviceOrientation.LandscapeLeft:
                if (!this.EnabledLandscapeLeft) { return; }
                this.ChangeOrientation(ScreenOrientation.LandscapeLeft);
                break;
            case DeviceOrientation.LandscapeRight:
                if (!this.EnabledLandscapeRight) { return; }
                this.ChangeOrientation(ScreenOrientation.LandscapeRight);
                break;
        }
    }

    private void ChangeOrientation(UnityEngine.ScreenOrientation newOrientation)
    {
        // Skipping an unchanged value avoids reassigning the same orientation four times a second.
        if (Screen.orientation == newOrientation)
        { return; }

        Screen.orientation = newOrientation;
    }
}
