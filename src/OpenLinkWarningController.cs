/*
 * Gates opening a URL behind a confirmation panel. OpenLink stores the URL and shows the panel,
 * OnYesClick opens the stored URL, and both answers hide the panel.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
public class OpenLinkWarningController : MonoBehaviour
{
    public GameObject OpenLinkWarning;
    private string _currentLink;

    private void Start()
    {
        OpenLinkWarning.SetActive(false);
    }

    public void OpenLink(string url)
    {
        _currentLink = url;
        OpenLinkWarning.SetActive(true);
    }

    public void OnYesClick()
    {
        // A null or empty link only closes the panel.
        if (!string.IsNullOrEmpty(_currentLink))
        {
            Application.OpenURL(_currentLink);
        }

        OnNoClick();
    }

    public void OnNoClick()
    {
        OpenLinkWarning.SetActive(false);
    }
}
