/*
 * Runs startup setup once per process, because the static IsStartAlready flag makes later Start
 * calls return at once. It sets the Android theme from a fully transparent white, the status bar
 * text, and the iOS audio session.
 */
using Assets.Scenes.FirstScene;
using UnityEngine;
using UnityEngine.UI;

public class OnAppStart : MonoBehaviour
{
    public static bool IsStartAlready;

    public Text TextView;

    void Start()
    {
        if (IsStartAlready)
            return;

        IsStartAlready = true;

        Assets.Scenes.FirstScene.FullScreenMode.SetupAndroidTheme(Assets.Scenes.FirstScene.FullScreenMode.ToARGB(new Color(1, 1, 1, 0)));
        Assets.Scenes.FirstScene.FullScreenMode.SetStatusBarTextColor(false);
        IOSAudioSessionCategoryManager.InitIOSAudioSessionCategory();
    }
}
