using UnityEngine;

/// <summary>
/// FirstScene's controller: holds the auto-detect loader, whose warning blocks the gallery's input.
/// </summary>
public class FirstSceneController : MonoBehaviour
{
    public AutoDetectLoadController AutoDetectLoadController;
}
