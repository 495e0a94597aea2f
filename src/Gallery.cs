using UnityEngine;

public class Gallery : MonoBehaviour
{
    public FirstSceneController FirstSceneController;
    public bool IsHorisontal;
    public float ScaledStepBetweenItems;
    public GalleryElement TopElement;
    public float CurrentPosition { get; set; }
    public float GetNumberDrobPart(float value) { return value - Mathf.Floor(value); }
}
