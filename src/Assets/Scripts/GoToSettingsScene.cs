/*
 * Button handler that loads SettingsScene by name. The handler does not read CurrentScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts
{
    public class GoToSettingsScene : MonoBehaviour
    {
        public Scenes CurrentScene;
        public void GoToSettingsSceneOnClick()
        {
            SceneManager.LoadScene("SettingsScene");
        }
    }
}
