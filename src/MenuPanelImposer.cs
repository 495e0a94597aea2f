/*
 * Each frame compares Screen.orientation with the last value seen and, only when it changes,
 * passes the new orientation and the current safe-area insets to the MenuPanel component. The
 * nullable field starts empty, so the first frame always triggers a layout.
 */
using Assets.Resources;
using Assets.Resources.StringResources;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuPanelImposer : MonoBehaviour
{
    private ScreenOrientation? currentScreenOrientation;

    public GameObject MenuPanel;

    void Update()
    {
        var newScreenOrientation = Screen.orientation;

        if (newScreenOrientation == this.currentScreenOrientation)
        {
            return;
        }

        this.currentScreenOrientation = newScreenOrientation;

        this.MenuPanel.GetComponent<MenuPanel>().UpdateOrientation(newScreenOrientation, GetSafeAreaBounds.GetSafeAreaValues());
    }
}
