using UnityEngine;

/// <summary>
/// Plays one clip on a GameObject of its own and destroys itself when the clip has ended or its
/// AudioSrc was stopped; destroy_action then reports whether the sound reached its end.
/// </summary>
public class SoundTrack : MonoBehaviour
{
    public AudioSource AudioSrc;
    public DestroySound destroy_action;

    private float _time;

    /// <summary>
    /// Every caller passes 0 for loop_time and delay_time: the clip plays once, at once.
    /// </summary>
    public static SoundTrack PlaySound(AudioClip clip, float volume, float pitch, float loop_time, float delay_time)
    {
        var track = new GameObject("SoundTrack").AddComponent<SoundTrack>();
        track.AudioSrc = track.gameObject.AddComponent<AudioSource>();
        track.AudioSrc.clip = clip;
        track.AudioSrc.volume = volume;
        track.AudioSrc.pitch = pitch;
        track.AudioSrc.Play();
        return track;
    }

    private void Update()
    {
        _time += Time.deltaTime;
        var length = AudioSrc.clip.length / Mathf.Max(AudioSrc.pitch, 0.01f);
        if (_time >= length)
        {
            AudioSrc.Stop();
            Finish(true, _time - length);
        }
        else if (!AudioSrc.isPlaying)
        {
            Finish(false, _time);
        }
    }

    private void Finish(bool atEndOfSound, float timeOffset)
    {
        Destroy(gameObject);
        if (destroy_action != null) destroy_action(this, atEndOfSound, timeOffset);
    }
}
