/*
 * Bridges AndroidCompassProvider to callers. StartCompass subscribes AndroidCompassCallback and
 * starts readings, and each callback parses its reading into _compassValue. GetCompassValue
 * returns the latest reading, or null before any arrives. While enabled, pausing stops the
 * provider and resuming requests it again.
 */
using System;
using System.Globalization;
using UnityEngine;

public class CompassHelper : MonoBehaviour
{
    public AndroidCompassProvider AndroidCompassProvider;

    private float? _compassValue;

    private bool _isIOSCompassEnabled;
    private bool _isAndroidCompassEnabled;

    public float? GetCompassValue()
    {
        return _compassValue;
    }

    public void StartCompass()
    {
        InitAndroidCompass();
        _isAndroidCompassEnabled = true;
    }

    public void StopCompass()
    {
        StopAndroidCompass();
        _isAndroidCompassEnabled = false;
    }

    private void InitAndroidCompass()
    {
        AndroidCompassProvider.RequestCompass(AndroidCompassCallback);
    }

    private void StopAndroidCompass()
    {
        AndroidCompassProvider.StopCompassRequests();
    }


    public void AndroidCompassCallback(string angleValue)
    {
        // Commas are turned into dots before an invariant-culture parse, so "12,5" and "12.5" both
        // give 12.5.
        float value = (float)Convert.ToDouble(
            angleValue.Replace(',', '.'), CultureInfo.InvariantCulture);
        _compassValue = value;
    }

    public void OnApplicationPause(bool pause)
    {
        // Requests again after a pause only when StartCompass was called more recently than
        // StopCompass.
        if (_isAndroidCompassEnabled)
        {
            if (!pause)
            {
                InitAndroidCompass();
            }
            else
            {
                StopAndroidCompass();
            }
        }
    }

    // Update is called once per frame
    public void Update()
    {

    }
}
