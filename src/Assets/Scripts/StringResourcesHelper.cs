/*
 * Resolves a string resource key to text in the app's current language. The language is read on
 * every call, so a language switch applies to the next lookup.
 */
using Assets.Resources;
using Assets.Resources.StringResources;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts
{
    public static class StringResourcesHelper
    {
        public static string GetResource(StringResources res)
        {
            var currentLanguage = AppResources.GetCurrentLanguage();
            switch (currentLanguage)
            {
                case Language.Rus:
                    return StringResourcesRus.GetResource(res);
                case Language.Eng:
                    return StringResourcesEng.GetResource(res);
                // Any language other than the two handled falls back to the Rus table.
                default:
                    return StringResourcesRus.GetResource(res);
            }
        }
    }
}
