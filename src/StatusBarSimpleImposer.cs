/*
 * Keeps the screen awake and triggers auto-rotation setup. Each time the orientation changes, it
 * asks every StatusBarUiMover in the scene to recompute its status-bar margins.
 */
using System.Linq;
using UnityEngine;

// ReSharper disable once CheckNamespace
public class StatusBarSimpleImposer : MonoBehaviour
{
    public bool IsDebug;
    public int CurrentOrientation;
    /// <summary>
    /// Starts at the enum's default value, so a first frame with any other orientation triggers a
    /// re-init right away.
    /// </summary>
    private ScreenOrientation currentScreenOrientation;

    // ReSharper disable once UnusedMember.Local
    private void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        AutoRotateInitier.InitAutoRotate();
    }

    // ReSharper disable once UnusedMember.Local
    private void Update()
    {
        var newScreenOrientation = IsDebug ? (ScreenOrientation) CurrentOrientation : Screen.orientation;

        if (newScreenOrientation == currentScreenOrientation)
        {
            return;
        }

        currentScreenOrientation = newScreenOrientation;
        // Only movers found at that moment are updated; ones created later initialize through
        // their own Start.
        var allSbUiMovers = FindObjectsOfType<StatusBarUiMover>().ToList();
        allSbUiMovers.ForEach(item => item.InitStatusBar());
    }
}
