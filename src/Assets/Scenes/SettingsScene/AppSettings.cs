/*
 * Read-only settings backed by PlayerPrefs integers, each with a default when its key is missing.
 * Flags count only the value 1 as set, and the two enum settings cast the stored integer without a
 * range check.
 */
using UnityEngine;

namespace Assets.Scenes.SettingsScene
{
    public static class AppSettings
    {
        public static bool Helps
        {
            get
            {
                // Help is on by default and is turned off only by a stored 1; any other stored
                // value keeps it on.
                if (!PlayerPrefs.HasKey("HelpsDiasbled"))
                    return true;
                var value = PlayerPrefs.GetInt("HelpsDiasbled");
                return !(value == 1);
            }
        }

        public static bool Debug
        {
            get
            {
                if (!PlayerPrefs.HasKey("IsDebug"))
                    return false;
                var value = PlayerPrefs.GetInt("IsDebug");
                return (value == 1);
            }
        }

        public static bool NightMode
        {
            get
            {
                if (!PlayerPrefs.HasKey("IsNightMode"))
                    return false;
                var value = PlayerPrefs.GetInt("IsNightMode");
                return (value == 1);
            }
        }

        public static AutoRotateMode AutoRotateMode
        {
            get
            {
                // A missing key means Auto, which matches the settings screens that delete the key
                // to select Auto.
                var mode = (AutoRotateMode) (PlayerPrefs.HasKey("AutoRotateMode")
                    ? PlayerPrefs.GetInt("AutoRotateMode")
                    : (int)AutoRotateMode.Auto);

                return mode;
            }
        }

        public static Scripts.Language CurrentLanguage
        {
            get
            {
                var mode = (Scripts.Language)(PlayerPrefs.HasKey("Language")
                    ? PlayerPrefs.GetInt("Language")
                    : (int)Scripts.Language.Auto);

                return mode;
            }
        }

        public static bool AudioMode
        {
            get
            {
                // Without a HasKey check, a missing key reads as 0 from PlayerPrefs.GetInt, so
                // audio mode defaults to off.
                int audioMode = PlayerPrefs.GetInt("IsAudioMode");
                return (audioMode == 1);
            }

        }
    }
}
