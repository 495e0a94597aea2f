using Assets.Scenes.SettingsScene;
using Assets.Scripts;
using UnityEngine;

namespace Assets.Resources
{
    public static class AppResources
    {
        /// <summary>
        /// The stored language, or with Auto (nothing stored) Russian on a Russian system and
        /// English on any other.
        /// </summary>
        public static Language GetCurrentLanguage()
        {
            var language = AppSettings.CurrentLanguage;
            if (language == Language.Rus || language == Language.Eng)
            {
                return language;
            }

            return Application.systemLanguage == SystemLanguage.Russian ? Language.Rus : Language.Eng;
        }

        /// <summary>
        /// White, unless the note's own colour (byNominal) or the sign type's colour (bySignType) is
        /// asked for; with both, the two are mixed.
        /// </summary>
        public static Color GetColorBySignTypeForBanknote(string nominal, bool byNominal, SignType signType, bool bySignType)
        {
            var color = Color.white;
            if (byNominal)
            {
                switch (nominal)
                {
                    case "5000": color = new Color(0.91f, 0.45f, 0.27f); break;
                    case "2000": color = new Color(0.27f, 0.51f, 0.85f); break;
                    case "1000": color = new Color(0.29f, 0.69f, 0.6f); break;
                }
            }

            if (!bySignType || signType == SignType.NULL)
            {
                return color;
            }

            Color signTypeColor;
            switch (signType)
            {
                case SignType.LumenSign: signTypeColor = new Color(1f, 0.84f, 0.31f); break;
                case SignType.LoupeSign: signTypeColor = new Color(0.4f, 0.8f, 1f); break;
                case SignType.InclineSign: signTypeColor = new Color(0.74f, 0.52f, 1f); break;
                default: signTypeColor = new Color(0.47f, 0.9f, 0.47f); break;
            }

            return byNominal ? Color.Lerp(color, signTypeColor, 0.5f) : signTypeColor;
        }
    }
}
