/*
 * Loads the settings scene when OnBackClick is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SupportScene : MonoBehaviour {

    public SupportScene () {

    }
    
    public void OnBackClick()
    {
        SceneManager.LoadScene("SettingsScene");
    }
}
