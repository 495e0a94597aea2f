/*
 * Records whether the detection screen is being opened as a back action, then loads the pre-detect
 * scene.
 */
using UnityEngine.SceneManagement;

public static class AutoDetectSceneOpen
{
    public static bool IsBackActionForAutoDetectScene;

    public static void OpenAutoDetectScene(bool isBackAction)
    {
        IsBackActionForAutoDetectScene = isBackAction;
        SceneManager.LoadScene("PreDetectScreenScene");
    }
}
