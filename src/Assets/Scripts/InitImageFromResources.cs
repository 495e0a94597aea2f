/*
 * On Start, sets the RawImage texture to whatever TextureManager.GetResourceTexture returns for
 * ImagePath. It is set once and not refreshed later.
 */
using Assets.Resources.StringResources;
using Assets.Resources;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    public class InitImageFromResources : MonoBehaviour
    {
        public RawImage RawImage;

        public string ImagePath;

        // Use this for initialization
        void Start()
        {
            this.RawImage.texture = TextureManager.GetResourceTexture(ImagePath);
        }
    }
}
