/*
 * Tints every listed object's RawImage and legacy Text with one color from
 * AppResources.GetColorBySignTypeForBanknote. The inputs are the nominal and selected sign type in
 * DataTransferer.TransferObject, plus two flags saying whether each should count. The color is
 * applied on Start and again on each call to UpdateColors. Objects with both components get both
 * tinted, and objects with neither are skipped.
 */
using static Assets.Scripts.DataTransferer;
using Assets.Resources.StringResources;
using Assets.Resources;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts;

public class InitColorBySignType : MonoBehaviour
{
    public GameObject[] Images;
    public bool IsInitByNominal;

    public bool IsInitBySignType;

    // Use this for initialization
    void Start()
    {
        this.UpdateColors();
    }

    public void UpdateColors()
    {
        // A null or empty array returns before the color is looked up.
        if (this.Images == null)
        {
            return;
        }

        if (Images.Length <= 0)
        {
            return;
        }

        var color = Assets.Resources.AppResources.GetColorBySignTypeForBanknote(TransferObject.Nominal, this.IsInitByNominal, TransferObject.SelectedSignType, IsInitBySignType);

        foreach (var image in this.Images)
        {
            var rawImage = image.GetComponent<RawImage>();
            if (rawImage != null)
            {
                rawImage.color = color;
            }

            var text = image.GetComponent<Text>();
            if (text != null)
            {
                text.color = color;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
            
    }
}
