using System;
using UnityEngine;
using Object = UnityEngine.Object;


namespace Vuforia
{
	/// <summary>
	/// This class is used to early inject the NativePlugin to enable various
	/// things.
	/// </summary>
	internal static class VuforiaRuntimeInitialization
	{
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void InitPlatform()
        {
            VuforiaUnity.SetStandardInitializationParameters();
            VuforiaRuntime.Instance.InitPlatform(CreateUnityPlayer());
        }

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        private static void InitVuforia()
        {
#if !UNITY_IOS  // Camera is set later on iOS
            if (!VuforiaAbstractConfiguration.Instance.Vuforia.DelayedInitialization)
            {
                VuforiaRuntime.Instance.InitVuforia();
            }
#endif
        }

        private static IUnityPlayer CreateUnityPlayer()
        {
            IUnityPlayer player = new NullUnityPlayer();
            if (Application.platform == RuntimePlatform.Android)
            {
                player = new AndroidUnityPlayer();
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                player = new IOSUnityPlayer();
            }
            else if (VuforiaRuntimeUtilities.IsPlayMode())
            {
                player = new PlayModeUnityPlayer();
            }
            else if (VuforiaRuntimeUtilities.IsWSARuntime())
            {
                player = new WSAUnityPlayer();
            }
            return player;
        }
    }
}
