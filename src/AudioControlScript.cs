/*
 * Plays a list of Resources audio clips as one continuous track with a shared slider and a
 * play/pause button. Initialize builds one AudioSource per clip and sets the slider range to their
 * summed length. Update then moves to the next source when one ends and maps the current position
 * onto the slider. While the user holds the slider, LockPointer stops Update from moving it, and
 * on release the slider value is mapped back to a clip and offset. When the last clip ends, the
 * control rebuilds itself and shows the play icon.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AudioControlScript : MonoBehaviour
{
    public Sprite PlayIcon;
    public Sprite PauseIcon;

    private Slider _slider;
    private int _currentAudioNum = 0;
    private Image _buttonImage;
    private AudioSource[] _soundArray;
    /// <summary>
    /// False while the slider is held; OnSliderValueChanged seeks only then, and ReleasePointer
    /// runs one last seek before setting it back to true.
    /// </summary>
    private bool _isButtonFree = true;
    private float _commonDuration;
    public bool IsPlaying;
    private string[] _sounds;

    public void Initialize(string[] sounds)
    {
        _sounds = sounds;
        this._slider = transform.Find("Slider").GetComponent<Slider>();
        this._buttonImage = transform.Find("PlayPause").Find("Image").GetComponent<Image>();
        this._buttonImage.sprite = PauseIcon;
        // Sources from an earlier call are destroyed, so repeated initialization, as done at the
        // end of playback, does not pile up components.
        if (_soundArray != null)
        {
            foreach (var audioSource in _soundArray)
            {
                Destroy(audioSource);
            }
        }
        this._soundArray = new AudioSource[sounds.Length];
        this._commonDuration = 0;
        for (int i = 0; i < sounds.Length; i++)
        {
            var audioObject = this.gameObject.AddComponent<AudioSource>();
            var resource = Resources.Load(sounds[i]);

            // If any name does not load as an AudioClip, the sources added so far are destroyed, the
            // array is emptied and the method stops. The slider range and current index are then
            // left as they were.
            if (resource == null || !(resource is AudioClip))
            {
                for (int j = 0; j < i; j++)
                {
                    Destroy(this._soundArray[j]);
                }
                Destroy(audioObject);
                this._soundArray = new AudioSource[0];
                return;
            }

            audioObject.clip = (AudioClip)Resources.Load(sounds[i]);

            audioObject.playOnAwake = false;
            this._soundArray[i] = audioObject;

            this._commonDuration += audioObject.clip.length;
        }
        if (_soundArray.Length > 0)
            this._soundArray[0].time = 0;

        _slider.maxValue = _commonDuration;
        _currentAudioNum = 0;
    }

    public void RePlay()
    {
        if (_soundArray == null || _soundArray.Length == 0)
        {
            return;
        }

        foreach (var audioSource in _soundArray)
        {
            audioSource.Stop();
        }

        _currentAudioNum = 0;
        _soundArray[0].Play();
    }

    public void OnSliderValueChanged()
    {
        if (_isButtonFree) return;

        if (_soundArray == null || _soundArray.Length <= _currentAudioNum) return;

        this._soundArray[_currentAudioNum].Stop();
        this._soundArray[_currentAudioNum].time = 0;

        var playTime = 0.0f;
        for (int i = 0; i < this._soundArray.Length; i++)
        {
            this._soundArray[i].Pause();

            playTime += this._soundArray[i].clip.length;


            // Finds the first clip whose cumulative end reaches the slider value. Example: with
            // clips of 3 s and 5 s and the slider at 4, the loop stops at index 1 with playTime 8,
            // so playedTime is 3 and the second clip seeks to 1 s.
            if (_slider.value <= playTime + 0.000001)
            {
                _currentAudioNum = i;

                if (IsPlaying) { Play(i); }
                break;
            }
        }

        var playedTime = Math.Abs(playTime) < 0.00001 ? 0 : playTime - this._soundArray[_currentAudioNum].clip.length;
        var currentTime = _slider.value - playedTime;
        this._soundArray[_currentAudioNum].time = currentTime;
    }

    public void Dispose()
    {
        if (_slider != null)
            this._slider.value = 0;
        _currentAudioNum = 0;
    }

    public void DisposeAudio()
    {
        if (_soundArray != null)
        {
            foreach (var audioSource in _soundArray)
            {
                Destroy(audioSource);
            }
            this._soundArray = null;
        }
    }


    public void ReleasePointer()
    {
        OnSliderValueChanged();
        _isButtonFree = true;
    }

    public void LockPointer()
    {
        _isButtonFree = false;
    }

    /// <summary>
    /// Toggles the current source; the icon and IsPlaying are updated through Play or Pause.
    /// </summary>
    public void PlayPause()
    {
        if (_soundArray == null) return;

        if (_soundArray.Length <= _currentAudioNum) return;

        if (_soundArray[_currentAudioNum].isPlaying)
        {
            Pause(_currentAudioNum);
        }
        else
        {
            Play(_currentAudioNum);
        }
    }

    void Start()
    {
        this.transform.Find("Slider").GetComponent<Slider>().value = 0;
    }
    
    void Update()
    {
        if (_soundArray == null) return;

        if (_soundArray.Length <= _currentAudioNum) return;

        var currentTime = _soundArray[_currentAudioNum].time;
        var clipLenght = this._soundArray[_currentAudioNum].clip.length;
        // A clip counts as finished when its time reaches its length, or when IsPlaying is set but
        // the source has stopped on its own.
        if (currentTime + 0.00001 >= clipLenght || (IsPlaying && !_soundArray[_currentAudioNum].isPlaying))
        {
            _currentAudioNum++;
            // Past the last clip, the slider and index return to zero and Initialize reloads every
            // clip, leaving playback stopped.
            if (_currentAudioNum == _soundArray.Length)
            {
                _currentAudioNum = 0;
                this._slider.value = 0;
                this._soundArray[_currentAudioNum].time = 0;
                this.Dispose();
                this.Initialize(_sounds);
                _buttonImage.sprite = PlayIcon;
                IsPlaying = false;
            }
            else
            {
                this._soundArray[_currentAudioNum].time = 0;
                this._soundArray[_currentAudioNum].Play();
                this.IsPlaying = true;
            }
        }
        // While the slider is held, its value is left to the user.
        if (!_isButtonFree) return;
        if (this._soundArray[_currentAudioNum].isPlaying)
        {
            var playedTime = 0.0f;
            // The slider position is the sum of earlier clip lengths plus the current clip's time,
            // for example 3 + 1.5 = 4.5 inside the second clip.
            for (var j = 0; j < this._currentAudioNum; j++)
            {
                playedTime += this._soundArray[j].clip.length;
            }
            this._slider.value = playedTime + this._soundArray[_currentAudioNum].time;
        }
    }

    void Play(int audioNumber)
    {
        if (_soundArray == null || _soundArray.Length <= _currentAudioNum) return;

        this._soundArray[audioNumber].Play();
        _buttonImage.sprite = PauseIcon;
        IsPlaying = true;
    }

    void Pause(int audioNumber)
    {
        if (_soundArray == null || _soundArray.Length <= _currentAudioNum) return;

        this._soundArray[audioNumber].Pause();
        _buttonImage.sprite = PlayIcon;
        IsPlaying = false;
    }
}
