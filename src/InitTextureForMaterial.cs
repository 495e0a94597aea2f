/*
 * Loads the texture at TexturePath through TextureManager and assigns it to Material: as
 * mainTexture when TextureName is empty, otherwise to the property with that name. The coroutine
 * does all its work before its only yield, so it finishes within Start.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts;

public class InitTextureForMaterial : MonoBehaviour
{
    public Material Material;

    public string TextureName;

    public string TexturePath;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(InitMaterial());
    }

    IEnumerator InitMaterial()
    {
        if (string.IsNullOrEmpty(TextureName))
        {
            Material.mainTexture = TextureManager.GetTexture(TexturePath);
        }
        else
        {
            Material.SetTexture(TextureName, TextureManager.GetTexture(TexturePath));
        }
        yield return null;
    }
}
