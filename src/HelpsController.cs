/*
 * Shows an animated hint for the current sign type and hides it once the user acts. InitHelpIcon
 * loads the frame textures and hint text, ShowAfterTime starts a 500 ms wait after which Update
 * shows the hint, and Update then steps through the frames every 300 ms. Other components set the
 * static IsActionHappen flag. While that flag is true Update does not show the hint, and if it
 * becomes true while the hint is shown, Update hides it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Resources.StringResources;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class HelpsController : MonoBehaviour
{
    private SignType _currentSignType;

    public GameObject HelpsContainer;
    public SignInfoScreen SignInfoScreen;
    public RawImage HelpsIcon;
    public Text InfoText;
    public bool IsShow;
    /// <summary>
    /// Copied from the static IsActionHappen at the start of each Update.
    /// </summary>
    public bool IsActionHappen2;

    private List<Texture> _frames;

    private int _framesChangedTimeInMs = 300;
    private int _currentFrame = 1;
    /// <summary>
    /// The MaxValue start times make Now minus them negative, so no frame change or delayed show
    /// happens until InitHelpIcon or ShowAfterTime sets a real time. Until then the still-null
    /// _frames is never read.
    /// </summary>
    private DateTime _framesChangedDateTime = DateTime.MaxValue;
    private DateTime _dynamicModeOpenTime = DateTime.MaxValue;
    private DateTime _helpsOpenTime = DateTime.MaxValue;

    public static bool IsActionHappen = false;

    // Use this for initialization
    internal void Start()
    {
    }

    /// <summary>
    /// Frame counts per sign type; any other type gets 0 frames and an empty list.
    /// </summary>
    public int GetFramesCount(SignType currentSignType)
    {
        switch (currentSignType)
        {
            case SignType.InclineSign:
                return 10;
            case SignType.LoupeSign:
                return 9;
            case SignType.LumenSign:
                return 9;
            case SignType.TouchSign:
                return 14;
            default:
                return 0;
        }
    }

    public Texture GetDynamicModeSmallIcon(SignType currentSignType)
    {
        switch (currentSignType)
        {
            case SignType.InclineSign:
                return TextureManager.GetResourceTexture("Image/Icons/Actions/ActionIncline");
            case SignType.LoupeSign:
                return TextureManager.GetResourceTexture("Image/Icons/Actions/ActionLoupe");
            case SignType.LumenSign:
                return TextureManager.GetResourceTexture("Image/Icons/Actions/ActionLight");
            case SignType.TouchSign:
                return TextureManager.GetResourceTexture("Image/Icons/Actions/ActionTouch");
            default:
                return new Texture();
        }
    }

    public Texture GetDynamicModeFrame(SignType currentSignType, int frame)
    {
        switch (currentSignType)
        {
            case SignType.InclineSign:
                return TextureManager.GetTexture(String.Format("Image/UI/SignInfoScreen/DynamicHelps/Incline/Incline{0}.png", frame));
            case SignType.LoupeSign:
                return TextureManager.GetTexture(String.Format("Image/UI/SignInfoScreen/DynamicHelps/Loupe/Loupe{0}.png", frame));
            case SignType.LumenSign:
                return TextureManager.GetTexture(String.Format("Image/UI/SignInfoScreen/DynamicHelps/Lumen/Lumen{0}.png", frame));
            case SignType.TouchSign:
                return TextureManager.GetTexture(String.Format("Image/UI/SignInfoScreen/DynamicHelps/Touch/Touch{0}.png", frame));
            default:
                return new Texture();
        }
    }

    public List<Texture> GetDynamicModeFrames(SignType currentSignType)
    {
        var res = new List<Texture>();

        var framesCount = GetFramesCount(currentSignType);

        // Frames are numbered from 1 in the file names, while the list is indexed from 0.
        for (int i = 1; i <= framesCount; i++)
        {
            res.Add(GetDynamicModeFrame(currentSignType, i));
        }

        return res;
    }

    public void InitHelpIcon(SignType signType)
    {
        _currentSignType = signType;
        // NULL (no sign type) has no frames, so stop before the first frame is indexed.
        if (signType == SignType.NULL)
        {
            return;
        }

        _frames = GetDynamicModeFrames(signType);
        // The first frame is shown at once, and the 300 ms timer starts from now.
        _currentFrame = 1;

        HelpsIcon.texture = _frames[_currentFrame - 1];
        _framesChangedDateTime = DateTime.Now;

        switch (signType)
        {
            case SignType.LumenSign:
                InfoText.text = StringResourcesHelper.GetResource(StringResources.LumenSignActionHelp);
                break;
            case SignType.LoupeSign:
                InfoText.GetComponent<Text>().text = StringResourcesHelper.GetResource(StringResources.LoupeSignActionHelp);
                break;
            case SignType.InclineSign:
                InfoText.text = StringResourcesHelper.GetResource(StringResources.InclineSignActionHelp);
                break;
            case SignType.TouchSign:
                InfoText.text = StringResourcesHelper.GetResource(StringResources.TouchSignActionHelp);
                break;
        }
    }

    public void Show()
    {
        if (AppHelpsController.IsViewHelps)
        {
            return;
        }

        HelpsContainer.gameObject.SetActive(true);
        _currentFrame = 1;
        IsShow = true;

        _helpsOpenTime = DateTime.Now;
    }

    public void ShowAfterTime()
    {
        _dynamicModeOpenTime = DateTime.Now;
    }

    public void Hide()
    {
        // Hide sets the shared flag itself, so Update will not show the hint again until something
        // resets the flag to false.
        IsActionHappen = true;
        HelpsContainer.gameObject.SetActive(false);
        _currentFrame = 1;
        IsShow = false;
    }

    // Update is called once per frame
    public void Update()
    {
        IsActionHappen2 = IsActionHappen;
        if (IsShow == false && IsActionHappen == false)
        {
            if ((DateTime.Now - _dynamicModeOpenTime).TotalMilliseconds > 500)
            {
                Show();
            }
        }

        if (IsShow == true && IsActionHappen == true)
        {
            Hide();
        }

        if (!HelpsContainer.gameObject.activeSelf)
        {
            return;
        }

        if ((DateTime.Now - _framesChangedDateTime).TotalMilliseconds > _framesChangedTimeInMs)
        {
            _currentFrame++;

            // Wraps after the last frame, checked against both the expected count and the loaded
            // list; e.g. the 14-frame touch hint goes from frame 14 back to 1.
            if (_currentFrame > GetFramesCount(_currentSignType) || _currentFrame > _frames.Count)
            {
                _currentFrame = 1;
            }

            // When _frames is empty this check skips the texture change.
            if (_currentFrame <= _frames.Count)
            {
                HelpsIcon.texture = _frames[_currentFrame - 1];
            }

            _framesChangedDateTime = DateTime.Now;
        }
    }
}
