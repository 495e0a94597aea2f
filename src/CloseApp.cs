/*
 * Kills the app's process when Escape (the Android back button) is pressed, unless
 * AppHelpsController reports that help is showing.
 */
using System.Diagnostics;
using UnityEngine;

public class CloseApp : MonoBehaviour
{
    public void Update()
    {
        if (AppHelpsController.IsViewHelps)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Process.GetCurrentProcess().Kill();
        }
    }
}
