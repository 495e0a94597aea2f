/*
 * Scales the event system's drag threshold at start, so a threshold chosen for a 2560-pixel long
 * side keeps the same proportion on other screens.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts
{
    // ReSharper disable once UnusedMember.Global
    public class SetCurrentDragThreshold : MonoBehaviour
    {
        public int DragThreshold;
        public EventSystem EventSystem;

        // ReSharper disable once UnusedMember.Local
        public void Start()
        {
            var longerSide = (Screen.width > Screen.height ? Screen.width : Screen.height);
            var scale = (double) longerSide / 2560;
            // For example, a threshold of 10 on a 1080×1920 screen gives 10 × 1920/2560 = 7.5,
            // which Convert.ToInt32 rounds to the even 8.
            var currentDragThreshold = Convert.ToInt32(DragThreshold * scale);
            EventSystem.pixelDragThreshold = currentDragThreshold;
        }
    }
}
