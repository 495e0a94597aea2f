/*
 * Handles back navigation. StaticGoBack maps DataTransferer.BackScene to a scene name, rewrites
 * the looping cases to FirstScene, and clears BackScene. It then tells the target scene it is
 * being entered by a back action and loads it. Pressing Escape runs the same path unless the help
 * view is showing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Assets.Scripts;

public class GoBackScript : MonoBehaviour
{
    public void GoBack()
    {
        GoBackScript.StaticGoBack();
    }

    public static void StaticGoBack()
    {
        var backSceneName = GoBackScript.GetBackSceneName();

        var currentSceneName = SceneManager.GetActiveScene().name;

        //Защита от циклического перехода из PreDetectScreenScene в DetectScene и обратно.
        if (backSceneName == currentSceneName
            || (backSceneName == "PreDetectScreenScene" && currentSceneName == "DetectScene"))
        {
            backSceneName = "FirstScene";
        }

        // Example: from DetectScene with BackScene set to SignCheckScene, the name maps to
        // SignCheckResultScene and is replaced by FirstScene.
        if (currentSceneName == "DetectScene" && backSceneName == "SignCheckResultScene")
        {
            backSceneName = "FirstScene";

        }
            // Cleared before loading, so a second back press from the target scene returns to
            // FirstScene unless that scene sets BackScene again.
            DataTransferer.BackScene = null;

        if (backSceneName == "PreDetectScreenScene")
        {
            AutoDetectSceneOpen.IsBackActionForAutoDetectScene = true;
        }

        if (backSceneName == "SignCheckResultScene")
        {
            SignCheckResultTransferObject.IsBackActionForSignCheckResult = true;
        }

        SceneManager.LoadScene(backSceneName);
    }

    /// <summary>
    /// A null BackScene, and any value not listed in the switch, both give FirstScene. DetectScene
    /// maps to PreDetectScreenScene, not to DetectScene itself.
    /// </summary>
    public static string GetBackSceneName()
    {
        if (DataTransferer.BackScene == null)
        {
            return "FirstScene";
        }

        switch (DataTransferer.BackScene)
        {
            case Scenes.FirstScene:
              return "FirstScene";
            case Scenes.DetectScene:
              return "PreDetectScreenScene";
            case Scenes.AllSignsScene:
              return "AllSignsScreen";
            case Scenes.SignInfoScene:
              return "SignInfoScreen";
            case Scenes.SettingsScene:
              return "SettingsScene";
            case Scenes.AppInfoScene:
              return "AppInfoScene";
            case Scenes.SignCheckScene:
              return "SignCheckResultScene";
        }

        return "FirstScene";
    }

    // Update is called once per frame
    void Update()
    {
        // Ignored while AppHelpsController reports that the help view is showing.
        if (!AppHelpsController.IsViewHelps && Input.GetKeyDown(KeyCode.Escape))
        {
            this.GoBack();
        }
    }
}
