/*
 * Pairs an image matrix with its size and Unity texture format; Destroy releases the matrix and
 * clears the reference.
 */
using OpenCVForUnity;
using PedestrianDetection;
using UnityEngine;

namespace Assets.SignCheck
{
  public class LocalTexture2D
  {
    public Mat Data;
    public int Width;
    public int Height;
    public TextureFormat TextureFormat;

    public void Destroy()
    {
      Data.Dispose();
      Data = null;
    }
  }
}
