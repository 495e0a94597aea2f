/*
 * Drives a slide-out menu whose button toggles between the MenuShowing and MenuHiding animator
 * states, tracked in isShowing. The settings, app info and detection handlers first record
 * CurrentScene as DataTransferer.BackScene so that back navigation returns here; the home handler
 * does not record it. UpdateOrientation resizes the cancel button and the item list for landscape
 * or portrait and shifts them right by the safe area's left inset.
 */
using UnityEngine;
using Assets.Scripts;
using static Assets.Scripts.DataTransferer;
using UnityEngine.SceneManagement;

public class MenuPanel : MonoBehaviour
{
    public Scenes CurrentScene;

    public GameObject ButtonCancel;

    public GameObject MenuItems;

    public AutoDetectLoadController AutoDetectLoadController;

    /// <summary>
    /// Starts false, so the first click shows the menu. MenuHiding also resets it, so the next
    /// click shows the menu again.
    /// </summary>
    bool isShowing = false;

    public void OnMenuButtonClick()
    {
        if (this.isShowing)
        {
            base.GetComponent<Animator>().Play("MenuHiding");
            this.isShowing = false;
        }
        else
        {
            base.GetComponent<Animator>().Play("MenuShowing");
            this.isShowing = true;
        }
    }

    public void MenuHiding()
    {
        base.GetComponent<Animator>().Play("MenuHiding");
        this.isShowing = false;
    }

    public void GoToFirstScreen()
    {
        SceneManager.LoadScene("FirstScene");
    }

    public void GoToAutoDetectScreen()
    {
        // Without a load controller, the scene opens directly with the back flag cleared, so the
        // detect scene sees a forward entry. With a controller, opening is handed over to it
        // together with the current scene.
        if (this.AutoDetectLoadController == null)
        {
            this.InitBackScene();
            AutoDetectSceneOpen.IsBackActionForAutoDetectScene = false;
            SceneManager.LoadScene("PreDetectScreenScene");
        }
        else
        {
            this.AutoDetectLoadController.OpenAutoDetectScene(this.CurrentScene);
        }
    }

    public void GoToSettingsScreen()
    {
        this.InitBackScene();
        SceneManager.LoadScene("SettingsScene");
    }

    public void GoToAppInfoScreen()
    {
        this.InitBackScene();
        SceneManager.LoadScene("AppInfoScene");
    }

    private void InitBackScene()
    {
        DataTransferer.BackScene = CurrentScene;
    }

    public void UpdateOrientation(ScreenOrientation orientation, SafeAreaValues safeAreaValues)
    {
        bool isHorizontal = (
            orientation == ScreenOrientation.Landscape
            || orientation == ScreenOrientation.LandscapeRight
            || orientation == ScreenOrientation.LandscapeLeft);

        if (isHorizontal)
        {
            // Landscape uses a 270x180 cancel button and a 180 top inset for the items; portrait
            // uses 270x270 and 270. In both cases the item list starts just below the button's
            // height.
            this.ButtonCancel.GetComponent<RectTransform>().sizeDelta = new Vector2(270, 180);
            this.MenuItems.GetComponent<RectTransform>().offsetMax = new Vector2(0, -180);
        }
        else
        {
            this.ButtonCancel.GetComponent<RectTransform>().sizeDelta = new Vector2(270, 270);
            this.MenuItems.GetComponent<RectTransform>().offsetMax = new Vector2(0, -270);
        }

        // The left inset moves both elements clear of a notch or rounded edge on that side.
        this.MenuItems.GetComponent<RectTransform>().offsetMin = new Vector2(safeAreaValues.Left, 0);
        this.ButtonCancel.GetComponent<RectTransform>().anchoredPosition = new Vector2(safeAreaValues.Left, this.ButtonCancel.GetComponent<RectTransform>().anchoredPosition.y);
    }
}
