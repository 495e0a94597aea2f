/*
 * Opens the result screen at startup with a fixed Bnk5000, Year2010, front-side banknote.
 */
using UnityEngine;
using Assets.Scripts;

public class DetectSceneResultDemoController : MonoBehaviour
{
    public DetectResultSceneController DetectResultSceneController;

    // Use this for initialization
    void Start()
    {
        DetectResultSceneController.InitBanknote(new Banknote(Nominal.Bnk5000, Modification.Year2010, Side.Front));

    }
}
