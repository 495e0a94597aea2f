/*
 * Controls the Android status bar from Unity by getting the current activity through the Java
 * bridge and queuing window changes on the Android UI thread. SetupAndroidTheme takes the window
 * out of full screen and colors the status bar. SetStatusBarColor only recolors the bar, and
 * SetStatusBarTextColor replaces the decor view's visibility flags to choose dark or light status
 * icons. ToARGB packs a Unity color into the int that the color calls take. Each call reads the
 * device SDK level itself, so the calls do not depend on one another's state.
 */
using UnityEngine;
using Assets.Scenes.SettingsScene;

namespace Assets.Scenes.FirstScene
{
    public static class FullScreenMode
    {
        public static void SetupAndroidTheme(int darkARGB, string label = null)
        {
            SetupFullScreenForAndroid(darkARGB, label);
        }

        /// <summary>
        /// The branch depends on SDK level. Above 21 it adds the bar-drawing flags and sets the
        /// status bar color. At 21 or below it clears FLAG_FULLSCREEN and resets the decor
        /// visibility to 0, and darkARGB is not applied there.
        /// </summary>
        private static void SetupFullScreenForAndroid(int darkARGB, string label = null)
        {
            label = label ?? Application.productName;

            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            // Window and decor-view calls are posted with runOnUiThread because Android only
            // accepts them on its UI thread, while Unity scripts run on their own thread. The
            // lambda runs later, so this method returns before the change is made.
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                AndroidJavaClass buildVersion = new AndroidJavaClass("android.os.Build$VERSION");
                int buildSDK = buildVersion.GetStatic<int>("SDK_INT");

                int LOLLIPOP_SDK = 21;

                AndroidJavaClass layoutParams = new AndroidJavaClass("android.view.WindowManager$LayoutParams");
                AndroidJavaObject window = activity.Call<AndroidJavaObject>("getWindow");

                // The test is strictly greater, so SDK 21 itself takes the else branch.
                // SetStatusBarColor below uses >= 21 and does set the color at 21.
                if (buildSDK > LOLLIPOP_SDK)
                {
                    int FLAG_FORCE_NOT_FULLSCREEN = layoutParams.GetStatic<int>("FLAG_FORCE_NOT_FULLSCREEN");
                    //Отрисовка системных панелей
                    int FLAG_DRAWS_SYSTEM_BAR_BACKGROUNDS = layoutParams.GetStatic<int>("FLAG_DRAWS_SYSTEM_BAR_BACKGROUNDS");

                    window.Call("addFlags", FLAG_FORCE_NOT_FULLSCREEN);

                 
                    // The bar-background flag is added before setStatusBarColor because Android
                    // paints the status bar color only when the window draws system bar
                    // backgrounds.
                    window.Call("addFlags", FLAG_DRAWS_SYSTEM_BAR_BACKGROUNDS);

                    window.Call("setStatusBarColor", darkARGB);//int color 

                    // Turns off Unity's own full-screen setting so it agrees with the window
                    // flags. This runs on the Android UI thread inside the runnable.
                    Screen.fullScreen = false;
                }
                else
                {

                    int FLAG_FULLSCREEN = layoutParams.GetStatic<int>("FLAG_FULLSCREEN");
                    window.Call("clearFlags", FLAG_FULLSCREEN);
                    AndroidJavaObject decorView = window.Call<AndroidJavaObject>("getDecorView");
                    int SYSTEM_UI_FLAG_VISIBLE = 0;
                    // setSystemUiVisibility replaces the whole flag mask, so 0 clears every system
                    // UI flag set before.
                    decorView.Call("setSystemUiVisibility", SYSTEM_UI_FLAG_VISIBLE);

                    Screen.fullScreen = false;
                }

            }));



        }

        /// <summary>
        /// Sets only the color, without the flags SetupAndroidTheme adds, so the color shows only
        /// if the window already draws bar backgrounds, for example after SetupAndroidTheme.
        /// </summary>
        public static void SetStatusBarColor(int darkARGB, string label = null)
        {
            label = label ?? Application.productName;

            AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                AndroidJavaClass layoutParams = new AndroidJavaClass("android.view.WindowManager$LayoutParams");

                AndroidJavaObject window = activity.Call<AndroidJavaObject>("getWindow");

                AndroidJavaClass buildVersion = new AndroidJavaClass("android.os.Build$VERSION");
                int buildSDK = buildVersion.GetStatic<int>("SDK_INT");
                int LOLLIPOP_SDK = 21;
                if (buildSDK >= LOLLIPOP_SDK)
                {
                    window.Call("setStatusBarColor", darkARGB);
                }
            }));
        }

        /// <summary>
        /// Night mode and the help view both force isDarkText to false, whatever the caller passed.
        /// </summary>
        public static void SetStatusBarTextColor(bool isDarkText, string label = null)
        {
            if (AppSettings.NightMode || AppHelpsController.IsViewHelps)
            {
                isDarkText = false;
            }

            AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                AndroidJavaClass layoutParams = new AndroidJavaClass("android.view.WindowManager$LayoutParams");

                AndroidJavaObject window = activity.Call<AndroidJavaObject>("getWindow");

                AndroidJavaClass buildVersion = new AndroidJavaClass("android.os.Build$VERSION");
                int buildSDK = buildVersion.GetStatic<int>("SDK_INT");
                int LOLLIPOP_SDK = 21;
                if (buildSDK > LOLLIPOP_SDK)
                {
                    using (AndroidJavaObject decorView = window.Call<AndroidJavaObject>("getDecorView"))
                    {

                        // setSystemUiVisibility replaces the whole mask, so each branch leaves
                        // only its single flag and drops any flags set before.
                        if (isDarkText)
                        {
                            int LIGHT_STATUS_BAR_FLAG = 0x2000;
                            decorView.Call("setSystemUiVisibility", LIGHT_STATUS_BAR_FLAG);

                            decorView.Call<int>("getSystemUiVisibility");
                        }
                        else
                        {
                            // 0x04 << 14 evaluates to 0x10000, a different bit from the 0x2000
                            // used in the other branch.
                            var SYSTEM_UI_FLAG_LIGHT_STATUS_BAR = 0x04 << 14;//Флаг для иконок и цвета статус бара
                            decorView.Call("setSystemUiVisibility", SYSTEM_UI_FLAG_LIGHT_STATUS_BAR);

                        }
                    }
                }
            }));

        }

        public static int ToARGB(Color color)
        {
            // The implicit conversion scales each 0..1 float channel to a 0..255 byte.
            Color32 c = color;
            byte[] bgra = { c.b, c.g, c.r, c.a };

            // BitConverter reads in the machine's byte order, so on little-endian devices the
            // bytes b, g, r, a become 0xAARRGGBB. For example, opaque red gives Color32
            // (255,0,0,255), bytes {0,0,255,255}, and the int 0xFFFF0000, which is -65536.
            return System.BitConverter.ToInt32(bgra, 0);
        }
    }

}
