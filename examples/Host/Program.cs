// The start: plays the host's part for the app's first scene, LicenseAgreementScene. It builds the
// scene's objects, wires the controller's and the text label's fields, calls Start as Unity would
// and prints the agreement's first line and the active scene, and the buttons while that scene is
// still active. With the argument "accept" it then clicks Accept and prints the scene that follows
// and the PlayerPrefs value written. PlayerPrefs live under persistentDataPath, so a later run
// remembers.
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    static GameObject Go(string name, GameObject parent)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    static void Call(object target, string method) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, null);

    public static int Main(string[] args)
    {
        var root = Go("CanvasAll", null);
        root.SetActive(false);
        var c = Go("Controller", root).AddComponent<LicenseAgreementSceneController>();
        c.CanvasAll = root;
        c.CanvasContent = Go("CanvasContent", root);
        c.CanvasBottom = Go("CanvasBottom", root);
        c.CloseButton = Go("CloseButton", root);
        c.AcceptButton = (RectTransform)Go("AcceptButton", c.CanvasBottom).transform;
        c.NotAcceptButton = (RectTransform)Go("NotAcceptButton", c.CanvasBottom).transform;
        c.CenterBorder = Go("CenterBorder", c.CanvasBottom);
        c.LicenseAgreementText = Go("LicenseAgreementText", c.CanvasContent).AddComponent<TextMeshProUGUI>();
        var label = c.LicenseAgreementText.gameObject.AddComponent<Assets.Scripts.InitTextMeshProStringValue>();
        label.TextMeshProEl = (TextMeshProUGUI)c.LicenseAgreementText;
        label.StringResource = Assets.Resources.StringResources.StringResources.LicenseAgreementText;
        c.OpenLinkWarningController = Go("OpenLinkWarning", root).AddComponent<OpenLinkWarningController>();
        c.OpenLinkWarningController.OpenLinkWarning = Go("WarningPanel", root);
        root.SetActive(true);

        SceneManager.LoadScene("LicenseAgreementScene");
        Call(label, "Start");
        Call(c.OpenLinkWarningController, "Start");
        Call(c, "Start");
        Console.WriteLine("Agreement: " + c.LicenseAgreementText.text.Split('\n')[0].TrimEnd('\r'));
        Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);
        if (SceneManager.GetActiveScene().name == "LicenseAgreementScene")
            Console.WriteLine("Buttons: Accept " + (c.AcceptButton.gameObject.activeSelf ? "shown" : "hidden")
                + ", Decline " + (c.NotAcceptButton.gameObject.activeSelf ? "shown" : "hidden"));

        if (args.Length > 0 && args[0] == "accept")
        {
            c.OnAcceptClick();
            Console.WriteLine("After Accept: " + SceneManager.GetActiveScene().name);
            Console.WriteLine(LicenseAgreementSceneController.KeyCode + " = " + PlayerPrefs.GetInt(LicenseAgreementSceneController.KeyCode));
        }
        return 0;
    }
}
