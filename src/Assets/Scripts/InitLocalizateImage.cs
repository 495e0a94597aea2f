/*
 * On Start, resolves the chosen StringResources key to a string through StringResourcesHelper,
 * then shows the texture that TextureManager.GetTexture loads for that string. The string resource
 * value, not a fixed path, therefore decides which image appears.
 */
using Assets.Resources.StringResources;
using Assets.Resources;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts;

namespace Assets.Scripts
{
    public class InitLocalizateImage : MonoBehaviour
    {
        public RawImage RawImage;

        public global::Assets.Resources.StringResources.StringResources StringResource;

        // Use this for initialization
        void Start()
        {
            this.RawImage.texture = TextureManager.GetTexture(StringResourcesHelper.GetResource(this.StringResource));
        }
    }

}
