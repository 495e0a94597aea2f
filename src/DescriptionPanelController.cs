/*
 * Drives a panel that shows a sign's name, its text description and an audio player for its
 * recordings. InitDescription fills the name, gathers the audio paths and blanks the description.
 * Update then writes the description text about 200 ms later and repositions the panel when
 * CurrentPosition changes. Each frame it also recomputes the content's top offset from the name
 * height and the audio player's visibility. Show and Hide play Animator states, Hide also stops
 * audio, and PlayAudio and StopAudio switch the play and stop buttons and the player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts;
using Assets.Scripts.Db;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using Assets.Resources.StringResources;
public class DescriptionPanelController : MonoBehaviour
{
    public Animator Animator;
    public int AnimatorLayer;
    public bool IsShow;

    public GameObject BnkName;
    public GameObject ScrollViewContainer;
    public GameObject BnkDescription;

    /// <summary>
    /// Fraction used by UpdatePanelOffsets: it multiplies PanelWidth in landscape and the space
    /// below a 270-unit top inset in portrait. Update watches it for changes.
    /// </summary>
    public float CurrentPosition;
    public float PanelWidth;
    public float PanelHeight;

    public RectTransform ScrollableTransform;
    public SignInfoScreenImposer SignInfoScreenImposer;

    public GameObject CanvasContent;

    public GameObject AudioPlayer;
    public AudioControlScript AudioControlScript;

    public GameObject ButtonAudioPlay;
    public GameObject ButtonAudioStop;

    public RectTransform AppHelpPanelBg;

    /// <summary>
    /// Non-empty audio paths, those of the name first and then those of the description. It stays
    /// null until InitDescription runs.
    /// </summary>
    List<string> _audioFiles;

    private StringResource _description;
    private TextMeshProUGUI _bnkDescriptionTMPValue;
    private bool flag;

    /// <summary>
    /// Caches the TextMeshProUGUI from BnkDescription on first use. Unity's overloaded == treats a
    /// destroyed component as null, so it is fetched again.
    /// </summary>
    private TextMeshProUGUI _bnkDescriptionTMP
    {
        get
        {
            if (_bnkDescriptionTMPValue == null)
            {
                _bnkDescriptionTMPValue = this.BnkDescription.GetComponent<TextMeshProUGUI>();
            }
            return _bnkDescriptionTMPValue;
        }
    }

    // Use this for initialization
    public void Start()
    {
        // The player starts hidden, which also keeps its height out of the top offset that
        // UpdateScrollViewPosition computes.
        this.AudioPlayer.gameObject.SetActive(false);
    }

    public void Show()
    {
        // Layer 0 is the base layer and needs no weight; any higher layer is given weight before
        // its state plays.
        if (AnimatorLayer > 0)
        {
            Animator.SetLayerWeight(AnimatorLayer, 10.0f);
        }
        // Normalized time 0 restarts the state from its beginning, even if it is already playing.
        Animator.Play("ShowDescriptionPanel", AnimatorLayer, 0f);
        IsShow = true;
    }

    public void Hide()
    {
        // Stopping audio first also hides the player and switches the buttons back before the hide
        // animation plays.
        StopAudio();
        Animator.Play("HideDescriptionPanel", AnimatorLayer, 0f);
        IsShow = false;
    }

    /// <summary>
    /// Обновление kоординат панели с описанием и звуком права. Высчитывается на основании фонового изображения на панели.
    /// </summary>
    private void UpdateScrollViewPosition()
    {
        // Top offset is 40 + name height + 40 + 5, plus the player height and 5 more when the
        // player is shown. Example: a name 100 tall gives 185, and a 120-tall player makes it 310.
        // The tolerance check skips rewriting the layout when the offset is unchanged, because
        // this runs every frame.
        var containersTopOffset = 40f;
        var containersBottomOffset = 40f;

        float topOffset = containersTopOffset + BnkName.GetComponent<RectTransform>().rect.height + containersBottomOffset + 5;

        if (this.AudioPlayer.gameObject.activeSelf)
        {
            topOffset += this.AudioPlayer.GetComponent<RectTransform>().sizeDelta.y;
            topOffset += 5;
        }

        if (Mathf.Abs((- this.CanvasContent.GetComponent<RectTransform>().offsetMax.y) - topOffset) < 0.0001)
        {
            return;
        }

        // Moves the content's top edge down by topOffset so the scroll area starts below the name
        // and the player. The help background is given the same height so it covers that band.
        this.CanvasContent.GetComponent<RectTransform>().offsetMax = new Vector2(0, -topOffset);

        if(this.AppHelpPanelBg != null)
        {
            AppHelpPanelBg.sizeDelta = new Vector2(AppHelpPanelBg.sizeDelta.x, topOffset);
        }
    }

    internal void InitDescription(StringResource name, StringResource description)
    {
        // Kept for Update, which writes the text later rather than here.
        _description = description;

        this.BnkName.GetComponent<TextMeshProUGUI>().SetText(name.Value);
        _audioFiles = new List<string>();
        _audioFiles.AddRange(name.AudioPaths);
        _audioFiles.AddRange(description.AudioPaths);
        // Drops null and empty entries, so ["a.mp3", "", null] becomes ["a.mp3"].
        _audioFiles = _audioFiles.Where(item => !string.IsNullOrEmpty(item)).ToList();

        this.AudioControlScript.Initialize(_audioFiles.ToArray());

        // RePlay is called only when audio was already playing before this call, after the new
        // list is loaded. Otherwise playback waits for PlayAudio.
        if (this.AudioControlScript.IsPlaying)
        {
            this.AudioControlScript.RePlay();
        }

        // When the text differs, it is cleared and the time is recorded, and Update writes the
        // full text once more than 200 ms have passed. Identical text leaves initTextDt untouched.
        if (this._bnkDescriptionTMP.text.CompareTo(_description.Value) != 0)
        {
            this._bnkDescriptionTMP.SetText(string.Empty);
            this.initTextDt = DateTime.Now;
        }
    }

    // Показать аудиоплеер.
    public void PlayAudio()
    {
        this.ButtonAudioPlay.gameObject.SetActive(false);
        this.ButtonAudioStop.gameObject.SetActive(true);
        this.AudioPlayer.gameObject.SetActive(true);

        // The player is shown even with no audio files, but PlayPause is called only when there is
        // something to play.
        if (_audioFiles == null || _audioFiles.Count == 0)
        {
            return;
        }

        this.AudioControlScript.PlayPause();
    }

    // Скрыть аудиоплеер.
    public void StopAudio()
    {
        this.ButtonAudioPlay.gameObject.SetActive(true);
        this.ButtonAudioStop.gameObject.SetActive(false);
        this.AudioPlayer.gameObject.SetActive(false);
        this.AudioControlScript.Dispose();
    }

    private void OnSoundComplete(SoundTrack track, float time_offset)
    {
    }

    /// <summary>
    /// Обновление позиции панели в зависимости от горизонтальной/вертикальной ориентации.
    /// </summary>
    public void UpdatePanelOffsets()
    {
        if (this.ScrollableTransform == null || this.SignInfoScreenImposer == null)
        {
            return;
        }

        var isHorizontal = this.SignInfoScreenImposer.IsHorisontal;

        float lMin = 0;
        float rMax = 0;
        float topOffset = 0;
        float bottomOffset = 0;

        // Example in landscape: PanelWidth 800 at position 0.5 gives a right inset of 400 and no
        // top or bottom inset. Example in portrait: PanelHeight 1000 at 0.5 gives top 270 and
        // bottom 270 + 730 * 0.5 = 635.
        if (isHorizontal)
        {
            rMax = PanelWidth * CurrentPosition;
        }
        else
        {
            topOffset = 270;
            bottomOffset = topOffset + (PanelHeight - topOffset) * CurrentPosition;
        }

        ScrollableTransform.offsetMin = new Vector2(lMin, bottomOffset);
        ScrollableTransform.offsetMax = new Vector2(-rMax, -topOffset);

        // Remembered so that Update recomputes only after CurrentPosition moves by more than
        // 0.001.
        lastPos = CurrentPosition;
    }

    DateTime lastUpdateDt = DateTime.MinValue;

    /// <summary>
    /// MinValue until InitDescription records a time. It is set to MaxValue after the text is
    /// written, which makes the elapsed time negative and stops further writes.
    /// </summary>
    DateTime initTextDt = DateTime.MinValue;

    /// <summary>
    /// Starts at -1, so the first Update sees a change for any non-negative CurrentPosition.
    /// </summary>
    double lastPos = -1;

    // Update is called once per frame
    public void Update()
    {

        if (
            this.ScrollableTransform != null
            && this.SignInfoScreenImposer != null
            && Math.Abs(lastPos - CurrentPosition) > 0.001
        )
        {
            this.UpdatePanelOffsets();
        }

        if(_description != null)
        {
            // The text is written whole, more than 200 ms after InitDescription cleared it.
            if((DateTime.Now - this.initTextDt).TotalMilliseconds > 200)
            {
                this._bnkDescriptionTMP.text = _description.Value;
                this.initTextDt = DateTime.MaxValue;
            }
        }

        if (_description != null)
        {
            if ((DateTime.Now - lastUpdateDt).TotalMilliseconds > 1000)
            {
                lastUpdateDt = DateTime.Now;
            }
        }
        // Runs every frame; its own tolerance check leaves the RectTransform alone when nothing
        // has changed.
        UpdateScrollViewPosition();
    }


}
