/*
 * Loads a fixed test photo for a nominal and side through TextureManager. Only side 1 of nominals
 * 5000, 2000 and 1000 has photos, so every other combination returns null.
 */
using Assets.Scripts;
using UnityEngine;

namespace Assets.SignCheck
{
  public static class TestImage
  {
    /// <summary>
    /// The legal flag picks pos1 when true and pos2 when false, with the same choice for each
    /// nominal.
    /// </summary>
    public static Texture2D GetBnkTexture(int nominal, int side, bool legal)
    {
      if (nominal == 5000 && side == 1)
      {
        if (legal)
          return TextureManager.GetResourceTexture("Image/TestBnkPhotos/5000/pos1");
        else
          return TextureManager.GetResourceTexture("Image/TestBnkPhotos/5000/pos2");
      }
      else if (nominal == 2000 && side == 1)
      {
        if (legal)
          return TextureManager.GetResourceTexture("Image/TestBnkPhotos/2000/pos1");
        else
          return TextureManager.GetResourceTexture("Image/TestBnkPhotos/2000/pos2");
      }
      else if (nominal == 1000 && side == 1)
      {
        if (legal)
          return TextureManager.GetResourceTexture("Image/TestBnkPhotos/1000/pos1");
        else
          return TextureManager.GetResourceTexture("Image/TestBnkPhotos/1000/pos2");
      }
      return null;
    }
  }
}
