/*
 * Checks whether the Android device has a given hardware sensor through Unity's Java bridge. It
 * takes the current activity from UnityPlayer and asks it for the sensor system service. It then
 * reads the sensor's integer type constant by field name from android.hardware.Sensor and treats a
 * null result from getDefaultSensor as the sensor being absent.
 */
using UnityEngine;

public static class AndroidSensorsHelper
{
    public static bool GetSensorAvailableState(AndroidSensor sensor)
    {
        var res = true;
        
        string sensorStr = GetSensorCode(sensor);
        
        // The nested using blocks dispose each Java proxy once the query finishes, whichever way
        // the result turns out.
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject mainActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
        using (var contextClass = new AndroidJavaClass("android.content.Context"))
        {
            string sensorService = contextClass.GetStatic<string>("SENSOR_SERVICE");
            using (AndroidJavaObject sensorManager = mainActivity.Call<AndroidJavaObject>("getSystemService", sensorService))
            using (var sensorClass = new AndroidJavaClass("android.hardware.Sensor"))
            {
                // The field name comes from GetSensorCode, so the sensor type is resolved at run
                // time from the Android constant rather than hard-coded as a number.
                int sensorType = sensorClass.GetStatic<int>(sensorStr);
                using (AndroidJavaObject defaultSensor = sensorManager.Call<AndroidJavaObject>("getDefaultSensor", sensorType))
                {
                    if (defaultSensor == null)
                    {
                        res = false;
                    }
                }
            }
        }

        return res;
    }

    /// <summary>
    /// Maps the enum to the name of a static field on android.hardware.Sensor. Only MAGNETIC_FIELD
    /// has a mapping; any other value gives an empty string.
    /// </summary>
    private static string GetSensorCode(AndroidSensor sensor)
    {
        switch (sensor)
        {
            case AndroidSensor.MAGNETIC_FIELD:
                return "TYPE_MAGNETIC_FIELD";
        }
        
        return string.Empty;
    }
}
