/*
 * Plain holder that pairs a Texture2D with the path it was loaded from.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class LoadedTexture
    {
        public string TexturePath;
        public Texture2D Texture;
    }
}
