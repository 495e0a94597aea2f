/*
 * Wraps Android permission, feature and settings calls made through Unity's JNI bridge.
 * RequestPermission and GetPermissionState both read the SDK level first and treat anything below
 * 23 as already granted. They then map the AndroidPermission value to one or more Android
 * permission strings. RequestPermission records a PlayerPrefs flag per permission before handing
 * the strings to the PermissionProvider, and GetPermissionState later reads that flag to separate
 * a first-time denial from a permanent one. The remaining methods reach the current Unity activity
 * to open this app's settings page or to query a hardware feature.
 */
using System;
using UnityEngine;

public static class AndroidPermissionHelper
{
    /// <summary>
    /// On older SDK levels the callback runs at once with Accepted; otherwise answering it is left
    /// to PermissionProvider.VerifyPermission. For a permission with no mapped strings, neither
    /// branch runs and resultAction is never called.
    /// </summary>
    public static void RequestPermission(PermissionProvider permissionProvider, Action<PermissionState> resultAction, AndroidPermission androidPermission)
    {
        var sdkLevel = GetSDKLevel();
        if (sdkLevel < 23)
        {
            resultAction(PermissionState.Accepted);
            return;
        }

        var androidPermissionConstants = GetAndroidPermissionConstants(androidPermission);
        // The PlayerPrefs key is the prefix plus the enum name, for example
        // IsPermissionRequestedCamera, so each permission keeps its own flag.
        if (androidPermissionConstants.Length > 0)
        {
            // GetPermissionState reads this to tell "never asked" from "asked, do not ask again".
            PlayerPrefs.SetInt("IsPermissionRequested" + androidPermission, 1);
            permissionProvider.VerifyPermission(resultAction, androidPermissionConstants);
            return;
        }
    }

    public static int GetSDKLevel()
    {
        // Reads the static int Build.VERSION.SDK_INT through raw JNI; the "I" signature selects an
        // int field.
        IntPtr clazz = AndroidJNI.FindClass("android.os.Build$VERSION");
        IntPtr fieldID = AndroidJNI.GetStaticFieldID(clazz, "SDK_INT", "I");
        return AndroidJNI.GetStaticIntField(clazz, fieldID);
    }

    public static PermissionState GetPermissionState(AndroidPermission androidPermission)
    {
        var sdkLevel = GetSDKLevel();
        if (sdkLevel < 23)
        {
            return PermissionState.Accepted;
        }

        // Both Java handles sit in using blocks, so their references are disposed whichever branch
        // returns.
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                var permissionConstants = GetAndroidPermissionConstants(androidPermission);

                var isPermissionGranted = true;
                // Every string must be granted, so for Files a denied write permission makes the
                // whole result not granted even if read is granted. An unmapped permission has no
                // strings and comes out Accepted.
                foreach (var androidPermissionConstant in permissionConstants)
                {
                    var checkResult = activity.Call<int>("checkSelfPermission", androidPermissionConstant);
                    if (checkResult != 0)  //PackageManager.PERMISSION_GRANTED
                    {
                        isPermissionGranted = false;
                    }
                }

                if (isPermissionGranted)
                    return PermissionState.Accepted;

                // The result is NotAccepted when every constant has the rationale flag set, or when
                // the permission was never requested (the flag is false before the first request).
                // Otherwise a false flag means "do not ask again", and the result is NotPossible.
                var isPermissionCanBeGranted = true;
                foreach (var androidPermissionConstant in permissionConstants)
                {
                    var shouldShowRequestPermissionRationale =
                        activity.Call<bool>("shouldShowRequestPermissionRationale", androidPermissionConstant);
                    if (!shouldShowRequestPermissionRationale)
                    {
                        isPermissionCanBeGranted = false;
                    }
                }

                if (isPermissionCanBeGranted || !PlayerPrefs.HasKey("IsPermissionRequested" + androidPermission))
                    return PermissionState.NotAccepted;

                return PermissionState.NotPossible;
            }
        }
    }

    /// <summary>
    /// Uses the same SDK threshold of 23 as the permission checks.
    /// </summary>
    public static bool IsAndroidMOrLater()
    {
        var sdkLevel = GetSDKLevel();
        return sdkLevel >= 23;
    }

    public static void OpenAppSettings()
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The settings intent targets this app through a package URI built from the
                // activity's own package name.
                var packageName = activity.Call<string>("getPackageName");

                using (AndroidJavaClass cls_Uri = new AndroidJavaClass("android.net.Uri"))
                {
                    using (AndroidJavaObject appPackUri = cls_Uri.CallStatic<AndroidJavaObject>("fromParts", "package", packageName, null))
                    {
                        using (AndroidJavaObject intentSettings = new AndroidJavaObject("android.content.Intent",
                            "android.settings.APPLICATION_DETAILS_SETTINGS", appPackUri))
                        {
                            intentSettings.Call<AndroidJavaObject>("addCategory", "android.intent.category.DEFAULT");
                            //this code adds flag 'FLAG_ACTIVITY_NEW_TASK'
                            intentSettings.Call<AndroidJavaObject>("setFlags", 0x10000000);
                            activity.Call("startActivity", intentSettings);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Asks the current activity's PackageManager whether the device declares the mapped feature
    /// string; only Camera has a mapping.
    /// </summary>
    public static bool IsDeviceHaveFeature(AndroidFeature feature)
    {
        string constant = GetAndroidFeatureConstant(feature);
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager"))
                {
                    return packageManager.Call<bool>("hasSystemFeature", constant);
                }
            }
        }
    }

    /// <summary>
    /// Maps each supported permission to the Android strings that must all be granted; Files needs
    /// both storage read and write. Any other value returns an empty array, which RequestPermission
    /// ignores and GetPermissionState reports as Accepted.
    /// </summary>
    private static string[] GetAndroidPermissionConstants(AndroidPermission androidPermission)
    {
        switch (androidPermission)
        {
            case AndroidPermission.Camera:
                return new string[1] { "android.permission.CAMERA" };
            case AndroidPermission.Files:
                return new string[2] { "android.permission.READ_EXTERNAL_STORAGE", "android.permission.WRITE_EXTERNAL_STORAGE" };
        }

        return new string[0];
    }

    private static string GetAndroidFeatureConstant(AndroidFeature androidFeature)
    {
        switch (androidFeature)
        {
            case AndroidFeature.Camera: return "android.hardware.camera";
        }

        return string.Empty;
    }
}
