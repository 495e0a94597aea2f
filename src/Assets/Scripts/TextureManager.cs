/*
 * Loads textures either from raw image bytes read by path or from a Sprite in Unity's Resources
 * folder. Both paths first pass through GetImagePath, which adds an image extension when missing
 * and converts the path to forward slashes.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public static class TextureManager
    {
        public static Texture2D GetTexture(string imagePath)
        {
            // A null or empty path yields a blank 1×1 texture instead of reading a file.
            if (string.IsNullOrEmpty(imagePath))
                return new Texture2D(1, 1);

            imagePath = GetImagePath(imagePath);

            var imageData = AssetPath.GetFileBytes(imagePath);

            var tex = new Texture2D(1, 1, TextureFormat.RGBA32, false);
            tex.LoadImage(imageData); //..this will auto-resize the texture dimensions.

            return tex;
        }

        public static Texture2D GetResourceTexture(string imagePath)
        {
            imagePath = GetImagePath(imagePath);

            // Resources.Load expects a path without an extension, so the text from the first dot
            // onward is dropped; for example, "icons/star.png" becomes "icons/star".
            var pointIndex = imagePath.IndexOf('.');
            var realPath = imagePath.Substring(0, pointIndex);
            var realSprite = UnityEngine.Resources.Load<Sprite>(realPath);
            return realSprite.texture;
        }

        private static string GetImagePath(string imagePath)
        {
            // Only these four exact spellings are recognized, and LastIndexOf finds them anywhere
            // in the string. Any other path, such as "photo", gets ".jpg" appended and becomes
            // "photo.jpg".
            if (imagePath.LastIndexOf(".jpg") < 0 && imagePath.LastIndexOf(".png") < 0 &&
                imagePath.LastIndexOf(".JPG") < 0 && imagePath.LastIndexOf(".PNG") < 0)
            {
                imagePath += ".jpg";
            }

            // Backslashes become forward slashes, so a path written with backslash separators
            // becomes usable with either loader.
            imagePath = imagePath.Replace("\\", "/");
            return imagePath;
        }
    }
}
