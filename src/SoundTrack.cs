using UnityEngine;

/// <summary>
/// Plays one clip on a GameObject of its own and destroys itself when the clip has ended or its
/// AudioSrc was stopped; destroy_action then reports whether the sound reached its end.
/// </summary>
public class SoundTrack : MonoBehaviour
{
    public AudioSource AudioSrc;
    public DestroySound destroy_action;

    private float _delayTime;
    private float _loopTime;
    private float _time;
    private bool _isStarted;

    /// <summary>
    /// loop_time above zero repeats the clip for that many seconds; delay_time waits before the start.
    /// </summary>
    public static SoundTrack PlaySound(AudioClip clip, float volume, float pitch, float loop_time, float delay_time)
    {
        var track = new GameObject("SoundTrack").AddComponent<SoundTrack>();
        track.AudioSrc = track.gameObject.AddComponent<AudioSource>();
        track.AudioSrc.clip = clip;
        track.AudioSrc.volume = volume;
        track.AudioSrc.pitch = pitch;
        track.AudioSrc.loop = loop_time > 0;
        track._loopTime = loop_time;
        track._delayTime = delay_time;
        if (delay_time <= 0)
        {
            track.Begin();
        }
        return track;
    }

    private void Begin()
    {
        _isStarted = true;
        AudioSrc.Play();
    }

    private void Update()
    {
        _time += Time.deltaTime;
        if (!_isStarted)
        {
            if (_time >= _delayTime) Begin();
            return;
        }

        var length = _loopTime > 0 ? _loopTime : AudioSrc.clip.length / Mathf.Max(AudioSrc.pitch, 0.01f);
        var playedTime = _time - _delayTime;
        if (playedTime >= length)
        {
            AudioSrc.Stop();
            Finish(true, playedTime - length);
        }
        else if (!AudioSrc.isPlaying)
        {
            Finish(false, playedTime);
        }
    }

    private void Finish(bool atEndOfSound, float timeOffset)
    {
        Destroy(gameObject);
        if (destroy_action != null) destroy_action(this, atEndOfSound, timeOffset);
    }
}
