/*
 * Static fields hold app-wide state: a nullable back scene, a BanknoteData, an untyped object and
 * three flags.
 */
using Assets.Scripts;
using UnityEngine;

namespace Assets.Scripts
{
    public static class DataTransferer
    {
        /// <summary>
        /// This field is nullable, so null means no back scene has been set.
        /// </summary>
        public static Scenes? BackScene;
        public static BanknoteData TransferObject;
        public static object SignInfoObject;
        public static bool IsDescriptionActivated;
        public static bool IsActionActivated;
        public static bool IsLoadLicenseAgreementSceneFromAppInfo;
    }
}
