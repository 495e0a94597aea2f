using UnityEngine;

/// <summary>
/// Requires an Android runtime, since it calls into the Java player activity.
/// </summary>
public static class AndroidSensorsHelper
{
    public static bool GetSensorAvailableState(AndroidSensor sensor)
    {
        var res = true;
        
        string sensorStr = GetSensorCode(sensor);
        
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject mainActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        using (var jo = new AndroidJavaClass("android.content.Context"))
        {
            string context_serv = jo.GetStatic<string>("SENSOR_SERVICE");
            using (AndroidJavaObject sensorManager = mainActivity.Call<AndroidJavaObject>("getSystemService", context_serv))
            using (var jo2 = new AndroidJavaClass("android.hardware.Sensor"))
            {
                // The Sensor field name resolves to the type constant; getDefaultSensor returns
                // null when the device lacks that sensor.
                int magneticField = jo2.GetStatic<int>(sensorStr);
                using (AndroidJavaObject javaObj = sensorManager.Call<AndroidJavaObject>("getDefaultSensor", magneticField))
                {
                    if (javaObj == null)
                    {
                        res = false;
                    }
                }
            }
        }

        return res;
    }

    private static string GetSensorCode(AndroidSensor sensor)
    {
        switch (sensor)
        {
            case AndroidSensor.MAGNETIC_FIELD:
                return "TYPE_MAGNETIC_FIELD";
        }
        
        // Other sensors give an empty name.
        return string.Empty;
    }
}
