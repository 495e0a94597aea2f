/*
 * Screen controller that sets the status bar text color on start and returns to the app info scene
 * from the close button or from Escape, unless help overlays are showing.
 */
using Assets.Scenes.FirstScene;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SignCheckRecomendationsController : MonoBehaviour 
{
    public SignCheckRecomendationsController()
    {
    }

    public void Start()
    {
        FullScreenMode.SetStatusBarTextColor(true);
    }
    
    public void OnCloseClick()
    {
        SceneManager.LoadScene("AppInfoScene");
    }

    public void Update()
    {
        if (!AppHelpsController.IsViewHelps)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnCloseClick();
            }
        }
    }
}
