using UnityEngine;

public class FirstSceneController : MonoBehaviour
{
    public AutoDetectLoadController AutoDetectLoadController;
}
