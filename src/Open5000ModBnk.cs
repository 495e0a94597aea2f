/*
 * Opens the signs scene for the 5000 note with Modificaion 2010 and side 1, but only when TextEl's
 * text contains 5000.
 */
using UnityEngine;
using UnityEngine.UI;

public class Open5000ModBnk : MonoBehaviour
{

    public Text TextEl;

    public void Open5000Bnk()
    {
        string text = TextEl.text;
        if (!text.Contains("5000"))
            return;

        var self = new GoToSignsSceneFromBanknotes();
        self.Nominal = "5000";
        self.Modificaion = "2010";
        self.Side = "1";
        self.GoToSignsSceneOnClick();
    }
}
