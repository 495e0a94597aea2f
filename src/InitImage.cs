using Assets.Resources.StringResources;
using Assets.Resources;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class InitImage : MonoBehaviour
{
    public RawImage RawImage;

    public string ImagePath;

    // Use this for initialization
    void Start()
    {
        // No RawImage means nothing is loaded. The texture path is looked up through
        // TextureManager.
        if (this.RawImage != null)
        {
            this.RawImage.texture = TextureManager.GetTexture(ImagePath);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
