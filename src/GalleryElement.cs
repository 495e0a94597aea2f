using UnityEngine;

public class GalleryElement : MonoBehaviour
{
    public void OnClick() { }
}
