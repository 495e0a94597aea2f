using System.Runtime.InteropServices;
using UnityEngine;

public static class iOSCameraPermission
{
    public static void VerifyPermission(string gameObjectName, string callbackName)
    {
#if !UNITY_EDITOR && UNITY_IOS
	VerifyCameraPermission(gameObjectName, callbackName);
#endif
    }

#if !UNITY_EDITOR && UNITY_IOS
    [DllImport("__Internal")]
    private static extern void VerifyCameraPermission(string gameObjectName, string callbackMethod);

#endif
}
