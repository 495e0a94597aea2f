/*
 * Menu controller for the app info screen, where each button handler loads another scene, plus a
 * static helper that exhausts memory. OnInstructionClick starts the help flow, marks it as started
 * from app info and opens whatever scene AppHelpsController names. The license handler sets a
 * DataTransferer flag before loading, so the license scene can tell where it was opened from.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Assets.Scenes.FirstScene;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Assets.Scripts;

using OpenCVForUnity;
using IEnumerator = System.Collections.IEnumerator;

namespace Assets.Scenes.AppInfoScene 
{
    public static class ErrorImit
    {
        public static void ImitError()
        {
            ErrorThread();
        }

        /// <summary>
        /// Allocates 10000 by 10000 single-byte matrices in an unbounded loop and keeps each one in
        /// the list, so memory grows until allocation fails; it never returns normally.
        /// </summary>
        private static void ErrorThread()
        {
            var mats = new List<Mat>();
            while (true)
            {
                var mat = new Mat(10000, 10000, CvType.CV_8U, new Scalar(999));
                mats.Add(mat);
            }
        }
    }
}


public class AppInfoSceneController : MonoBehaviour 
{
    public AppInfoSceneController()
    {
    }

    public void Start()
    {
        FullScreenMode.SetStatusBarTextColor(true);
    }

    public void OnInstructionClick()
    {
        AppHelpsController.StartHelp();
        AppHelpsController.IsStatFromAppInfo = true;

        // The target scene comes from AppHelpsController rather than a fixed name.
        var sceneName = AppHelpsController.GetCurrentSceneName();
        SceneManager.LoadScene(sceneName);
    }

    public void OnSignCheckRecomendationClick()
    {
        SceneManager.LoadScene("SignCheckRecomendations");
    }

    public void OnLicenseAgreementClick()
    {
        DataTransferer.IsLoadLicenseAgreementSceneFromAppInfo = true;
        SceneManager.LoadScene("LicenseAgreementScene");
    }

    public void OnAboutAppClick()
    {
        SceneManager.LoadScene("AboutAppScene");
    }


    public void OnErrorClick() 
    {
    }
}
