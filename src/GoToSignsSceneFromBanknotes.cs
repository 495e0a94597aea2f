/*
 * Button handler that stores Nominal, Modificaion and Side in DataTransferer.TransferObject,
 * resets the selected sign type to SignType.NULL, then opens AllSignsScreen. If any of the three
 * strings is null or empty, nothing is stored and the scene opens with the values already held.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using static Assets.Scripts.DataTransferer;

public class GoToSignsSceneFromBanknotes : MonoBehaviour
{
    public string Nominal;
    public string Modificaion;
    public string Side = "1";

    public void GoToSignsSceneOnClick()
    {

        if (!string.IsNullOrEmpty(Nominal)
            && !string.IsNullOrEmpty(Modificaion)
            && !string.IsNullOrEmpty(Side))
        {
            TransferObject.Nominal = Nominal;
            TransferObject.Modification = Modificaion;
            TransferObject.Side = Side;
            TransferObject.SelectedSignType = Assets.Scripts.SignType.NULL;
        }

        SceneManager.LoadScene("AllSignsScreen");
    }
}
