using System;
using UnityEngine;

/// <summary>
/// Bridge to a Java compass plugin; the plugin sends results back by Unity message to this object's
/// name.
/// </summary>
public class AndroidCompassProvider : MonoBehaviour
{
    /// <summary>
    /// Per instance, so a reading reaches only the subscribers of the object the plugin messages.
    /// </summary>
    public event Action<string> CompassCallbackEvent;
    private AndroidJavaClass _request;

    public AndroidJavaClass Request
    {
        get
        {
            // The Java class handle is created on first use and then reused.
            if (_request == null)
            {
                _request =
                    new AndroidJavaClass("net.kibotu.unity.android.compass.CompassProvider");
            }

            return _request;
        }
    }

    /// <summary>
    /// A handler already added is not added again, so repeated starts fire it once per reading.
    /// </summary>
    public void RequestCompass(Action<string> action)
    {
        CompassCallbackEvent -= action;
        CompassCallbackEvent += action;
        // The 1101 request id must match the check in CompassCallback, or every reading is
        // dropped.
        Request.CallStatic("startGetCompassValues", gameObject.name, 1101);
    }

    public void StopCompassRequests()
    {
        Request.CallStatic("endGetCompassValues");
    }

    /// <summary>
    /// Expects "requestId;value"; input without exactly one ';' or with another id is ignored.
    /// </summary>
    public void CompassCallback(string resultStr)
    {
        if (resultStr.IndexOf(';') < 0) return;
        var arr = resultStr.Split(';');
        if (arr.Length != 2) return;
        var requestId = arr[0];
        var result = arr[1];
        if (!requestId.Equals("1101")) return;
        // Throws if nothing has subscribed, since the event is raised without a null check.
        CompassCallbackEvent(result);
    }
}
