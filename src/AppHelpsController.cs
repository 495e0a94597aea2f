/*
 * Runs a 12-slide in-app help walkthrough as global static state. Starting help saves the current
 * banknote selection, sign info and auto-rotate mode, puts fixed demo values into DataTransferer
 * and forces portrait; stopping help restores the saved values. Callers move CurrentSlide with the
 * increment and decrement methods and ask GetCurrentSceneName which scene to load. That method
 * starts help on its first call and stops it, returning the entry scene, once the slides run out.
 */
using Assets.Scenes.SettingsScene;
using Assets.Scripts;

public static class AppHelpsController
{
    public static bool IsViewHelps;

    public static bool IsStatFromAppInfo;

    public const int SlidesCount = 12;

    /// <summary>
    /// -1 means help is not running; StartHelp sets it to 0 and StopHelp sets it back to -1.
    /// </summary>
    public static int CurrentSlide = -1; // [0;SlidesCount];
    
    private static BanknoteData _beforeStartBnkData;
    private static object _beforeSignInfo;
    private static AutoRotateMode _beforeAutoRotateMode;

    /// <summary>
    /// There is no upper bound here; GetCurrentSceneName treats any value at or past SlidesCount as
    /// the end of help.
    /// </summary>
    public static void IncCurrentSlide()
    {
        CurrentSlide++;
    }

    /// <summary>
    /// Clamped at 0, so going back from the first slide stays on it.
    /// </summary>
    public static void DecCurrentSlide()
    {
        CurrentSlide--;
        if (CurrentSlide < 0)
        {
            CurrentSlide = 0;
        }
    }

    /// <summary>
    /// The snapshot is read from DataTransferer before InitDataTransfererValues overwrites it, so
    /// the order of these steps matters; StopHelp copies back whatever these saved fields hold.
    /// </summary>
    public static void StartHelp()
    {
        _beforeStartBnkData.Nominal = DataTransferer.TransferObject.Nominal;
        _beforeStartBnkData.Modification = DataTransferer.TransferObject.Modification;
        _beforeStartBnkData.Side = DataTransferer.TransferObject.Side;
        _beforeStartBnkData.SelectedSignType = DataTransferer.TransferObject.SelectedSignType;

        _beforeSignInfo = DataTransferer.SignInfoObject;

        _beforeAutoRotateMode = AppSettings.AutoRotateMode;

        InitDataTransfererValues();

        IsViewHelps = true;
        CurrentSlide = 0;

        AutoRotateSettings.SetPlayerPrefsAutoRotateMode(AutoRotateMode.Portrait);
    }

    public static void StopHelp()
    {
        DataTransferer.TransferObject.Nominal = _beforeStartBnkData.Nominal;
        DataTransferer.TransferObject.Modification = _beforeStartBnkData.Modification;
        DataTransferer.TransferObject.Side = _beforeStartBnkData.Side;
        DataTransferer.TransferObject.SelectedSignType = _beforeStartBnkData.SelectedSignType;
        DataTransferer.SignInfoObject = _beforeSignInfo;

        AutoRotateSettings.SetPlayerPrefsAutoRotateMode(_beforeAutoRotateMode);        
        
        IsViewHelps = false;        
        CurrentSlide = -1;                
    }

    private static void InitDataTransfererValues()
    {
        DataTransferer.TransferObject.Nominal = "5000";
        DataTransferer.TransferObject.Modification = "2010";
        DataTransferer.TransferObject.Side = "1";
        DataTransferer.TransferObject.SelectedSignType = SignType.NULL;
        DataTransferer.SignInfoObject = 1L;
    }
    
    /// <summary>
    /// Slides map to scenes in blocks: 0–1 FirstScene, 2–5 AllSignsScreen, 6–7 SignInfoScreen, 8–11
    /// DetectSceneResultDemo. For example, incrementing from 5 to 6 switches to SignInfoScreen. A
    /// negative slide starts help first, so the first call returns FirstScene.
    /// </summary>
    public static string GetCurrentSceneName()
    {
        if (CurrentSlide < 0)
        {
            StartHelp();
        }
        
        if (CurrentSlide >= 0 && CurrentSlide <= 1)
        {
            return "FirstScene"; // 2
        }

        if (CurrentSlide >= 2 && CurrentSlide <= 5)
        {
            return "AllSignsScreen"; // 4
        }

        if (CurrentSlide >= 6 && CurrentSlide <= 7)
        {
            return "SignInfoScreen"; // 2
        }

        if (CurrentSlide >= 8 && CurrentSlide <= 11)
        {
            return "DetectSceneResultDemo"; // 4
        }

        // Past the last slide, help is stopped: CurrentSlide goes back to -1, the saved values are
        // restored and the caller is sent to the scene help was launched from.
        if (CurrentSlide >= SlidesCount)
        {
            StopHelp();
            return GetStartFromScene();
        }

        return string.Empty;
    }

    public static string GetStartFromScene()
    {
        if (IsStatFromAppInfo)
        {
            return "AppInfoScene";
        }

        return "FirstScene";
    }
}
