/*
 * Extension methods that turn a SignType into localized text through StringResourcesHelper, in the
 * current language. One method returns a plain description and the other a dynamic description.
 */
using System;
using Assets.Resources.StringResources;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts
{
    public static class SignTypeConverters
    {
        /// <summary>
        /// Each listed sign maps to its own resource key. A new SignType needs a case here and in
        /// GetSignTypeDynamicDescription, or it falls to the default.
        /// </summary>
        public static string GetSignTypeDescription(this SignType signType)
        {
            switch (signType)
            {
                case SignType.LumenSign:
                    return StringResourcesHelper.GetResource(StringResources.LumenSign);
                case SignType.LoupeSign:
                    return StringResourcesHelper.GetResource(StringResources.LoupeSign);
                case SignType.InclineSign:
                    return StringResourcesHelper.GetResource(StringResources.InclineSign);
                case SignType.TouchSign:
                    return StringResourcesHelper.GetResource(StringResources.TouchSign);
                // Any value without a case yields an empty string rather than an exception.
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Mirrors GetSignTypeDescription case for case, but picks the Dynamic-prefixed resource
        /// keys.
        /// </summary>
        public static string GetSignTypeDynamicDescription(this SignType signType)
        {
            switch (signType)
            {
                case SignType.LumenSign:
                    return StringResourcesHelper.GetResource(StringResources.DynamicLumenSign);
                case SignType.LoupeSign:
                    return StringResourcesHelper.GetResource(StringResources.DynamicLoupeSign);
                case SignType.InclineSign:
                    return StringResourcesHelper.GetResource(StringResources.DynamicInclineSign);
                case SignType.TouchSign:
                    return StringResourcesHelper.GetResource(StringResources.DynamicTouchSign);
                default:
                    return String.Empty;
            }
        }
    }
}
